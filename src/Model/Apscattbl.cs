/*
 * Two text properties and no logic; both start null.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 数据字典
    /// </summary>
    public class Apscattbl
    {
        public string aps_tnam { get; set; }
        public string aps_cmnt { get; set; }
    }
}
