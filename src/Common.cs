/*
 * Loads exported table data from per-table XML files into SQL Server and offers a pass-through
 * query and a test progress loop. UpdateByEDI opens its own connection and runs one transaction
 * across every table row it is given, so a failure on any table rolls back all of them and
 * rethrows. For each table it reads <tableName>.xml from filePath. A table with no key is
 * truncated and bulk-loaded. A keyed table is staged in a temp table, its matching rows are
 * deleted, and the staged rows are inserted. GlobalUtil.ProgressStepCount is reset before the loop
 * and counts finished tables.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using NetDiskPRJ.Common;

namespace NetDiskPRJ.DAL
{
    /// <summary>
    /// 数据访问类:Common
    /// </summary>
    public class Common
    {
        #region 下载
        /// <summary>
        /// 下载状态事件
        /// </summary>
        public delegate void dDownloadProgress(long total, long current);

        /// <summary>
        /// 下载状态事件
        /// </summary>
        public event dDownloadProgress onDownLoadProgress;

        /// <summary>
        /// 测试用
        /// </summary>
        public void Start()
        {
            // Raises the event with total 100 and current 0 to 99, so current never equals total.
            // It sleeps 100 ms each step, blocking the caller for about 10 seconds; with no
            // handlers it only sleeps.
            int currentIndex = 0;
            for (; currentIndex < 100; currentIndex++)
            {
                if (onDownLoadProgress != null) onDownLoadProgress(100, currentIndex);
                Thread.Sleep(100);
            }
        }




        /// <summary>
        /// 按照EDI提供的DataRow更新数据,默认不超时
        /// </summary>
        /// <param name="outTimes">超时时间,单位毫秒,0为不超时</param>
        public void UpdateByEDI(DataRow[] rows, string filePath, int outTimes = 0)
        {
            StringBuilder strSql = new StringBuilder();
            // Every command and bulk copy below shares this connection and transaction, so the
            // single Commit covers all tables.
            SqlConnection conn = new SqlConnection(DbHelperSQL.connectionString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            // Each step replaces this command and sets CommandTimeout again, because a new
            // SqlCommand starts at 30 seconds; 0 means no limit.
            SqlCommand cmdTmp = new SqlCommand();
            //默认不超时
            cmdTmp.CommandTimeout = outTimes;

            // After k tables succeed the counter is k; on failure it keeps the count of finished
            // tables even though their work is rolled back.
            GlobalUtil.ProgressStepCount = 0;
            try
            {
                //循环每张表
                foreach (DataRow row in rows)
                {
                    #region init
                    //表名
                    string tableName = row["tableName"].ToString().Trim();
                    //表名.xml
                    string tableXml = tableName + ".xml";
                    //主键
                    string keyField = row["KEYField"].ToString().Trim();
                    //主键自增
                    string identity = row["identity"].ToString().Trim();
                    //是否要操作触发器
                    string trigger = row["trigger"].ToString().Trim();
                    // QuoteName gives "[dbo].[Orders]" for "dbo.Orders". The temp name is not
                    // split, giving the single identifier "[#dbo.Orders]", a local temp table
                    // visible only to this connection.
                    string quotedTable = QuoteName(tableName);
                    string tempTable = "[#" + tableName.Replace("]", "]]") + "]";
                    DataSet dsTmp = new DataSet();
                    // ReadSchema takes column types from the file's inline schema; only the first
                    // table in the file is used.
                    dsTmp.ReadXml(System.IO.Path.Combine(filePath, tableXml), XmlReadMode.ReadSchema);
                    #endregion

                    #region 释放所有表的触发器
                    ////放触发器全不开启
                    if (trigger == "on")
                    {
                        strSql = new StringBuilder();
                        strSql.Append("alter table " + quotedTable + " disable trigger all ");
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();
                    }
                    #endregion

                    //当前表没有主键,则全删
                    if (keyField.Trim() == "")
                    {
                        //清空数据
                        strSql = new StringBuilder();
                        // TRUNCATE also resets the identity seed, and KeepIdentity then keeps the
                        // identity values from the file.
                        strSql.Append("TRUNCATE TABLE " + quotedTable);
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();

                        //批量插入
                        SqlBulkCopy s = new SqlBulkCopy(conn, SqlBulkCopyOptions.KeepIdentity, trans);
                        // With no ColumnMappings, SqlBulkCopy maps columns by position, so the XML
                        // column order must match the destination.
                        s.DestinationTableName = quotedTable;
                        s.BulkCopyTimeout = outTimes;
                        s.WriteToServer(dsTmp.Tables[0]);
                    }
                    else
                    {
                        #region 有主键,则按主键更新
                        //新建临时表
                        strSql = new StringBuilder();
                        strSql.Append("SELECT  * ");
                        strSql.Append(" INTO    " + tempTable);
                        strSql.Append(" FROM  " + quotedTable);
                        // WHERE 0 = 1 copies no rows, giving an empty temp table with the
                        // destination's columns and identity property.
                        strSql.Append(" WHERE   0 = 1");
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();

                        //将数据装载到临时表
                        SqlBulkCopy s = new SqlBulkCopy(conn, SqlBulkCopyOptions.KeepIdentity, trans);
                        s.DestinationTableName = tempTable;
                        s.BulkCopyTimeout = outTimes;
                        s.WriteToServer(dsTmp.Tables[0]);

                        //主键字段
                        string[] fields = keyField.Trim().Split(',');

                        //删除原表
                        strSql = new StringBuilder();
                        strSql.Append(" DELETE  FROM " + quotedTable);
                        strSql.Append(" WHERE   EXISTS ( SELECT * ");
                        strSql.Append(" FROM   " + tempTable + " WHERE 1=1 ");
                        for (int i = 0; i < fields.Length; i++)
                        {
                            string quotedField = QuoteName(fields[i]);
                            // For keys A,B on table T the filter becomes WHERE 1=1 AND [A]=[T].[A]
                            // AND [B]=[T].[B]. The unqualified column resolves to the temp table,
                            // and rows whose key is NULL never match.
                            strSql.Append(" AND " + quotedField + "=" + quotedTable + "." + quotedField);
                        }
                        strSql.Append(" ) ");
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();

                        //插入数据(按字段列表,IDENTITY_INSERT开启时须列出字段)
                        string columns = string.Join(",", dsTmp.Tables[0].Columns.Cast<DataColumn>().Select(c => QuoteName(c.ColumnName)));
                        strSql = new StringBuilder();
                        if (identity == "on")
                        {
                            strSql.Append("set IDENTITY_INSERT " + quotedTable + " on;");
                        }
                        strSql.Append(" INSERT  INTO  " + quotedTable + " (" + columns + ")");
                        strSql.Append(" SELECT  " + columns);
                        strSql.Append(" FROM    " + tempTable);
                        if (identity == "on")
                        {
                            strSql.Append("; set IDENTITY_INSERT " + quotedTable + " off;");
                        }
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();


                        //删除临时表
                        strSql = new StringBuilder();
                        // Dropping the temp table lets a later row naming the same table run
                        // SELECT INTO again, which would fail if the table still existed.
                        strSql.Append(" DROP TABLE " + tempTable);
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();

                        #endregion
                    }
                    #region 开启所有表的触发器
                    if (trigger == "on")
                    {
                        strSql = new StringBuilder();
                        strSql.Append("alter table " + quotedTable + " enable trigger all ");
                        cmdTmp = new SqlCommand(strSql.ToString(), conn, trans);
                        cmdTmp.CommandTimeout = outTimes;
                        cmdTmp.ExecuteNonQuery();
                    }
                    #endregion

                    GlobalUtil.ProgressStepCount++;
                }//循环每张表

                //提交
                trans.Commit();

            }
            catch
            {
                //失败回滚
                trans.Rollback();
                // A bare throw rethrows the original exception with its stack trace after the
                // rollback.
                throw;
            }
            finally
            {
                //关闭数据库
                conn.Close();

            }
        }

        /// <summary>
        /// 将表名或字段名(可带架构前缀)按SQL Server规则加方括号
        /// </summary>
        private static string QuoteName(string name)
        {
            // Splits on every dot and brackets each trimmed part, doubling any ']', so
            // "dbo.my]tab" becomes "[dbo].[my]]tab]".
            string[] parts = name.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = "[" + parts[i].Trim().Replace("]", "]]") + "]";
            }
            return string.Join(".", parts);
        }

        #endregion



        #region BasicMethod

        /// <summary>
        /// 根据sql语句返回相应的dataset
        /// </summary>
        public DataSet getListBySql(string SQLSyntax)
        {
            // Passes the text unchanged to DbHelperSQL.Query.
            return DbHelperSQL.Query(SQLSyntax);
        }

        #endregion  BasicMethod
    }
}
