/*
 * Records and reads rows of the t_apslogrec table through DbHelperSQL. Add writes one row from a
 * model and reports whether any row was affected. GetList builds a select from an optional row
 * limit, filter text and sort text, runs it, and passes the first result table to DataTableToList,
 * which turns each row into a model object. The class keeps no state of its own, so its methods
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.Model;
using NetDiskPRJ.DBUtility;
namespace NetDiskPRJ.DAL
{
    /// <summary>
    /// 数据访问类:t_apslogrec
    /// </summary>
    public class Apslogrec
    {
        public Apslogrec()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(NetDiskPRJ.Model.Apslogrec model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" insert into t_apslogrec (start_time,over_time,logname,operator,ip_addr,computername,FEntityNo)");
            // The end time is not taken from the model: getdate() fills over_time from the server
            // clock at the moment of insert.
            strSql.Append("values(@start_time,getdate(),@logname,@operator,@ls_ipaddr, @ls_computername,@FEntityNo) ;");
            // Parameters are matched to the statement by name; string values longer than the
            // declared sizes, such as Char 8 for logname or VarChar 20 for the address, are cut to
            // that size when sent.
            SqlParameter[] parameters ={
					new SqlParameter("@start_time", SqlDbType.DateTime),
					new SqlParameter("@over_time", SqlDbType.DateTime),
					new SqlParameter("@logname", SqlDbType.Char,8),
					new SqlParameter("@operator",SqlDbType.VarChar,60),
					new SqlParameter("@ls_ipaddr",SqlDbType.VarChar,20),
					new SqlParameter("@ls_computername",SqlDbType.VarChar,255),
					new SqlParameter("@FEntityNo",SqlDbType.NVarChar,30)};
            // Values are assigned by array position, so this order must match the order in which
            // the parameters are declared above.
            parameters[0].Value = model.start_time;
            parameters[1].Value = model.over_time;
            parameters[2].Value = model.logname;
            parameters[3].Value = model.Operator;
            parameters[4].Value = model.ip_addr;
            parameters[5].Value = model.computername;
            parameters[6].Value = model.FEntityNo;

            // rows is the affected-row count from DbHelperSQL; for this single-row insert any
            // nonzero count is treated as success.
            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
            if (rows != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<NetDiskPRJ.Model.Apslogrec> GetList(string top,string strWhere,string Sort)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select ");
            // An empty top adds no TOP clause; otherwise its text is inserted as written, e.g.
            // "10" gives "select  top 10 seq_id,...".
            if(top!="")
            {
                strSql.Append(" top "+ top );
            }
            // FEntityNo is not selected, so models built from this list leave it unset.
            strSql.Append(" seq_id,start_time,over_time,logname,operator,ip_addr,computername ");
            strSql.Append(" FROM t_apslogrec");
            // strWhere is trimmed only for the emptiness test; the untrimmed text is what follows
            // where.
            if(strWhere.Trim()!="")
            {
                strSql.Append(" where "+strWhere);
            }
            // Sort text is appended directly after the table name, so it has to carry its own
            // leading space and ORDER BY keywords.
            if(Sort!="")
            {
                strSql.Append(Sort);
            }
            // Only the first table of the returned DataSet is converted.
            return DataTableToList(DbHelperSQL.Query(strSql.ToString()).Tables[0]);
        }

        /// <summary>
        /// 从DataSet中稀取数据列表
        /// </summary>
        public List<NetDiskPRJ.Model.Apslogrec> DataTableToList(DataTable dt)
        {
            List<NetDiskPRJ.Model.Apslogrec> modelList = new List<NetDiskPRJ.Model.Apslogrec>();
            int rowsCount = dt.Rows.Count;
            // An empty table skips the loop and yields an empty list, never null.
            if (rowsCount > 0)
            {
                NetDiskPRJ.Model.Apslogrec model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new NetDiskPRJ.Model.Apslogrec();
                    // A column is copied only when its text is non-empty; a DBNull value converts
                    // to an empty string and so leaves the model's default in place.
                    if (dt.Rows[n]["seq_id"] != null && dt.Rows[n]["seq_id"].ToString() != "")
                    {
                        // seq_id and the two times are parsed from their text form, so that text
                        // must be readable by decimal.Parse and DateTime.Parse under the current
                        // culture.
                        model.seq_id = decimal.Parse(dt.Rows[n]["seq_id"].ToString());
                    }
                    if (dt.Rows[n]["start_time"] != null && dt.Rows[n]["start_time"].ToString() != "")
                    {
                        model.start_time = DateTime.Parse(dt.Rows[n]["start_time"].ToString());
                    }
                    if (dt.Rows[n]["over_time"] != null && dt.Rows[n]["over_time"].ToString() != "")
                    {
                        model.over_time = DateTime.Parse(dt.Rows[n]["over_time"].ToString());
                    }
                    if (dt.Rows[n]["logname"] != null && dt.Rows[n]["logname"].ToString() != "")
                    {
                        model.logname = dt.Rows[n]["logname"].ToString();
                    }
                    if (dt.Rows[n]["operator"] != null && dt.Rows[n]["operator"].ToString() != "")
                    {
                        model.Operator = dt.Rows[n]["operator"].ToString();
                    }
                    if (dt.Rows[n]["ip_addr"] != null && dt.Rows[n]["ip_addr"].ToString() != "")
                    {
                        model.ip_addr = dt.Rows[n]["ip_addr"].ToString();
                    }
                    if (dt.Rows[n]["computername"] != null && dt.Rows[n]["computername"].ToString() != "")
                    {
                        model.computername = dt.Rows[n]["computername"].ToString();
                    }
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        #endregion  BasicMethod
    }
}
