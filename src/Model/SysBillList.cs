/*
 * Auto-properties with no logic. Every property starts null: FBillID, FBillLen and FpreLen are
 * int?, FStartID is decimal?, and the rest are text.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 单据编号
    /// </summary>
    public class SysBillList
    {
        public int? FBillID { get; set; }
        public string FBillName { get; set; }
        public string FPrefix { get; set; }
        public string FPostfix { get; set; }
        public decimal? FStartID { get; set; }
        public string Fcont { get; set; }
        public int? FBillLen { get; set; }
        public string Ffillwith { get; set; }
        public string FTableName { get; set; }
        public string FField { get; set; }
        public string FhandInput { get; set; }
        public string FModifyOperator { get; set; }
        public int? FpreLen { get; set; }
    }
}
