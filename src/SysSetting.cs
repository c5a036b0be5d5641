/*
 * Holds database-wide helpers: setting the connection string, reading the server clock, probing
 * the connection, clearing connection pools, and querying SQL Server's process list for sessions
 * of a given program. SetSqlConnectionString writes the same string into both DbHelperSQL and
 * PubConstant, so it has to run before the other methods if they are to reach the intended server.
 * The online queries read master.dbo.sysprocesses, and GetGridRowNewData assembles a select from a
 * column list, table name and filter passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;

namespace NetDiskPRJ.DAL
{
    public class SysSetting
    {
        public SysSetting()
        { }

        #region BasicMethod
        /// <summary>
        /// 设置SQl连接字符串
        /// </summary>
        public void SetSqlConnectionString(string sqlString)
        {
            // Both static holders are set together so code reading either one sees the same
            // connection.
            DbHelperSQL.connectionString = sqlString;
            PubConstant.ConnectionString = sqlString;
        }
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public DateTime GetServerDatetime()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT GETDATE()");

            object obj = DbHelperSQL.GetSingle(strSql.ToString());
            // When GetSingle yields null the local machine clock is returned instead, so the
            // caller cannot tell which clock the value came from.
            if (obj != null)
            {
                // The cast expects GETDATE() to come back as a boxed DateTime.
                return (DateTime)obj;
            }
            else
            {
                return DateTime.Now;
            }
        }
        /// <summary>
        ///测试数据库是否连接成功
        /// </summary>
        public int DBConnectTest()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT 1");

            // SELECT 1 returns a value on any working connection; 1 means a value came back and -1
            // means GetSingle yielded null.
            object obj = DbHelperSQL.GetSingle(strSql.ToString());
            if (obj != null)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 关闭已创建的数据库连接
        /// </summary>
        public void CloseSqlConnection()
        {
            // ClearAllPools empties every SqlClient connection pool in the process, not only the
            // pool for the current connection string.
            SqlConnection.ClearAllPools();
        }

        /// <summary>
        /// 当前的在线人数（当前连接到数据库，并且程序名不为空）
        /// </summary>
        public int GetOnlineCount(string appName)
        {
            StringBuilder strSql = new StringBuilder();
            // Sessions are counted by the joined text of network address and host name, so several
            // connections from one machine with the same address count once.
            strSql.Append("SELECT  COUNT(DISTINCT net_address + hostname)");
            strSql.Append(" FROM master.dbo.sysprocesses");
            strSql.Append(" where program_name=@program_name ");
            SqlParameter[] parameters ={
	            new SqlParameter("@program_name", SqlDbType.VarChar)};
            parameters[0].Value = appName;
            object obj = DbHelperSQL.GetSingle(strSql.ToString(), parameters);
            if (obj != null)
            {
                // The count is converted through its text form; -1 signals that no value came
                // back.
                return int.Parse(obj.ToString());
            }
            else
            {
                return -1;
            }
        }



        /// <summary>
        /// 当前的在线信息
        /// </summary>
        public DataSet GetOnlineList(string appName,string logidname)
        {
            StringBuilder strSql = new StringBuilder();
            // sysprocesses rows are joined to t_PrvUser where the user's FLogID equals the
            // session's host name, so only sessions whose host name matches a known FLogID appear,
            // further limited by login name and program name.
            strSql.Append(@"SELECT a.spid , kpid , blocked , 
                              waittime ,          rtrim(lastwaittype) as lastwaittype ,           waitresource , 
                              dbid ,           uid ,           cpu ,           physical_io , 
                              memusage ,      b.FLastLoginTime   as  login_time ,           last_batch , 
                              ecid ,           open_tran ,           status ,           hostname , 
                              program_name ,           hostprocess ,           cmd ,           rtrim(nt_domain) as nt_domain , 
                              rtrim(nt_username) as nt_username ,           net_address ,           net_library , 
                              FUserName , FLogID  , FLastLoginIPAddr ,b.FLastLoginIPAddr,b.FLastLoginTime,b.FAppVersionNo
                               FROM master.dbo.sysprocesses a,dbo.t_PrvUser b 
                            WHERE loginame=@loginame AND b.FLogID=a.hostname  AND program_name=@program_name");
            SqlParameter[] parameters ={
	            new SqlParameter("@program_name", SqlDbType.VarChar),
                new SqlParameter("@loginame", SqlDbType.VarChar)};
            parameters[0].Value = appName;
            parameters[1].Value = logidname;
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            return ds;
        }



        
        /// <summary>
        /// 获取网格指定行数量的新数据
        /// </summary>
        public DataTable GetGridRowNewData(List<string> colFiledList,string tableName,string strWhere)
        {
            string selectSql = "";
            DataTable dtResult = null;
            // An empty column list skips the query and returns null.
            if (colFiledList.Count > 0)
            {
                selectSql += "SELECT ";
                foreach (string fieldItem in colFiledList)
                {
                    selectSql += fieldItem + ",";
                }
                // The trailing comma is cut off, e.g. columns A and B give "SELECT A,B," trimmed
                // to "SELECT A,B".
                selectSql = selectSql.Substring(0, selectSql.LastIndexOf(','));
                selectSql += " FROM " + tableName;
                // WHERE is always added, so strWhere must hold a condition; empty text makes the
                // statement fail and the result null.
                selectSql += " WHERE " + strWhere;
                // Any error from the query is swallowed and leaves dtResult null, so a null return
                // covers both an empty column list and a failed query.
                try 
                {
                    DataSet ds = DbHelperSQL.Query(selectSql);
                    dtResult = ds.Tables[0];
                }
                catch 
                {

                }
            }
            return dtResult;
        }
        #endregion  BasicMethod
    }
}
