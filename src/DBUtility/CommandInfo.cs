/*
 * One SQL text with its parameters; ExecuteSqlTran runs a list of these in list order.
 */
using System.Data.SqlClient;
namespace NetDiskPRJ.DBUtility
{
    /// <summary>
    /// 事务中执行的一条SQL语句及其参数
    /// </summary>
    public class CommandInfo
    {
        public string CommandText { get; set; }
        public SqlParameter[] Parameters { get; set; }
    }
}
