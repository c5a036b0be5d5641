/*
 * Four text properties with no logic; each starts null until set.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public class SysParam
    {
        public string FParamNo { get; set; }
        public string FParamName { get; set; }
        public string FValue { get; set; }
        public string FNote { get; set; }
    }
}
