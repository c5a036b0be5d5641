namespace NetDiskPRJ.DBUtility
{
    /// <summary>
    /// 连接字符串
    /// </summary>
    public class PubConstant
    {
        /// <summary>
        /// 数据库连接字符串(由SysSetting.SetSqlConnectionString设置)
        /// </summary>
        public static string ConnectionString { get; set; }
    }
}
