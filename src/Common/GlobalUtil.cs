namespace NetDiskPRJ.Common
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class GlobalUtil
    {
        /// <summary>
        /// 进度条已完成的步数(EDI导入每完成一张表加1)
        /// </summary>
        public static int ProgressStepCount;
    }
}
