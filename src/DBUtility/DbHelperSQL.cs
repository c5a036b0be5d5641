/*
 * Runs SQL Server commands for the DAL, opening and disposing a fresh connection from
 * connectionString on each call. connectionString copies PubConstant.ConnectionString once, when
 * the class is initialized, so that value must be set before the first call. Every method builds
 * its command through PrepareCommand. Exists reads GetSingle's result, and
 * ExecuteSqlTranWithIndentity hands its list to ExecuteSqlTran.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace NetDiskPRJ.DBUtility
{
    /// <summary>
    /// 数据访问基础类(基于SQLServer),每次调用打开一个连接
    /// </summary>
    public static class DbHelperSQL
    {
        //数据库连接字符串
        public static string connectionString = PubConstant.ConnectionString;

        /// <summary>
        /// 执行查询语句,返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                SqlCommand cmd = PrepareCommand(connection, null, SQLString, cmdParms);
                DataSet ds = new DataSet();
                new SqlDataAdapter(cmd).Fill(ds, "ds");
                // Clearing detaches the caller's SqlParameter objects, which can belong to only
                // one command's collection at a time, so they can be passed to another command
                // afterwards.
                cmd.Parameters.Clear();
                return ds;
            }
        }

        /// <summary>
        /// 执行查询语句,返回第一行第一列的值(无记录或为DBNull时返回null)
        /// </summary>
        public static object GetSingle(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                SqlCommand cmd = PrepareCommand(connection, null, SQLString, cmdParms);
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                // ExecuteScalar gives null when there is no row and DBNull when the first column
                // is NULL; both come back as null, so callers cannot tell them apart.
                return (obj == null || obj == System.DBNull.Value) ? null : obj;
            }
        }

        /// <summary>
        /// 查询的记录数大于0时返回true
        /// </summary>
        public static bool Exists(string strSql, params SqlParameter[] cmdParms)
        {
            object obj = GetSingle(strSql, cmdParms);
            // The value goes through its text, so a count of 3 gives true and 0 or no row gives
            // false; a value whose text is not an integer, such as 2.5, throws FormatException.
            return obj != null && int.Parse(obj.ToString()) > 0;
        }

        /// <summary>
        /// 执行SQL语句,返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                SqlCommand cmd = PrepareCommand(connection, null, SQLString, cmdParms);
                int rows = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 在一个事务中依次执行多条SQL语句,失败时回滚并抛出异常
        /// </summary>
        public static void ExecuteSqlTran(List<CommandInfo> cmdList)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                // A command on a connection with an open local transaction must carry that
                // transaction, which is why PrepareCommand gets trans; the commands run in list
                // order, and an empty list commits nothing.
                using (SqlTransaction trans = connection.BeginTransaction())
                {
                    try
                    {
                        foreach (CommandInfo myDE in cmdList)
                        {
                            SqlCommand cmd = PrepareCommand(connection, trans, myDE.CommandText, myDE.Parameters);
                            cmd.ExecuteNonQuery();
                            cmd.Parameters.Clear();
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 在一个事务中依次执行多条SQL语句(含自增列的插入),失败时回滚并抛出异常
        /// </summary>
        public static void ExecuteSqlTranWithIndentity(List<CommandInfo> cmdList)
        {
            ExecuteSqlTran(cmdList);
        }

        private static SqlCommand PrepareCommand(SqlConnection conn, SqlTransaction trans, string cmdText, SqlParameter[] cmdParms)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn, trans);
            if (cmdParms != null)
            {
                cmd.Parameters.AddRange(cmdParms);
            }
            return cmd;
        }
    }
}
