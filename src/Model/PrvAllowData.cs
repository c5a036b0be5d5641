/*
 * Pairs FTaxUnitCd with FLogID; two text properties, no logic.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 使用人权限
    /// </summary>
    public class PrvAllowData
    {
        public string FTaxUnitCd { get; set; }
        public string FLogID { get; set; }
    }
}
