/*
 * Pairs FLogID with FGroupNo; two text properties, no logic.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 使用人群组
    /// </summary>
    public class PrvUserGroup
    {
        public string FLogID { get; set; }
        public string FGroupNo { get; set; }
    }
}
