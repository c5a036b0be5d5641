/*
 * Reads and updates per-column settings in the apscatcol table, where each row is keyed by a table
 * name aps_tnam and a column name aps_cnam. GetTrackColumn and GetListds read rows through
 * DbHelperSQL.Query. DataRowToModel turns one of those rows into a model. UpdateByModelList writes
 * a list of models back as one batch of parameterized updates. The class has no fields, so its
 * methods share no state and can be called in any order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using System.Collections.Generic;
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 数据访问类:Apscatcol
	/// </summary>
	public class Apscatcol
    {
        public Apscatcol()
        { }
        #region  ExtensionMethod
        ///<summary>
        ///  获取可修改列
        ///</summary>
        public DataTable GetTrackColumn(string aps_tnam)
        {
            // Only rows for the given table whose FIsChangeTrack flag is exactly 'Y' are selected,
            // and the first table of the returned DataSet is handed back.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select aps_tnam,aps_cnam,aps_order,aps_defname,aps_usrname,aps_require,aps_def_require,aps_display,aps_default,aps_sys_default,FIsChangeTrack,aps_defhdr,aps_usrhdr ");
            strSql.Append(" FROM apscatcol  where aps_tnam=@aps_tnam AND FIsChangeTrack='Y' ");
            SqlParameter[] parameters = {
					new SqlParameter("@aps_tnam", SqlDbType.NVarChar,255)			};
            parameters[0].Value = aps_tnam;
            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            return ds.Tables[0];
        }

        ///<summary>
        ///   批量更新列设置
        /// </summary>
        public void UpdateByModelList(List<NetDiskPRJ.Model.Apscatcol> ModelUpdateList)
        {
            // One CommandInfo is collected per model, and all of them are run together by a single
            // ExecuteSqlTran call after the loop.
            List<CommandInfo> arrSqlInfo = new List<CommandInfo>();
            CommandInfo cmdInfo = new CommandInfo();
         
            StringBuilder strSql = new StringBuilder();
            foreach (NetDiskPRJ.Model.Apscatcol model in ModelUpdateList)
            {
                // A fresh CommandInfo and builder are made on every pass because the list stores
                // references. Reusing one instance would leave every entry pointing at the last
                // model's command.
                cmdInfo = new CommandInfo();
                strSql = new StringBuilder();
                strSql.Append("update apscatcol set ");
                strSql.Append("aps_usrname=@aps_usrname,");
                strSql.Append("aps_usrhdr=@aps_usrhdr,");
                strSql.Append("FIsChangeTrack=@FIsChangeTrack,");
                strSql.Append("aps_require=@aps_require,");
                strSql.Append("aps_default=@aps_default");
                // Only the user-editable fields are written, and the row is matched on aps_tnam
                // plus aps_cnam. A model whose pair matches no row changes nothing.
                strSql.Append(" where aps_tnam=@aps_tnam and aps_cnam=@aps_cnam ");
                SqlParameter[] parameters = {
					new SqlParameter("@aps_usrname", SqlDbType.NVarChar,255),
					new SqlParameter("@aps_usrhdr", SqlDbType.NVarChar,255),
					new SqlParameter("@FIsChangeTrack", SqlDbType.VarChar,1),
					new SqlParameter("@aps_require", SqlDbType.Decimal,1),
					new SqlParameter("@aps_default", SqlDbType.NVarChar,255),                           
		            new SqlParameter("@aps_tnam", SqlDbType.NVarChar,255),                              
                    new SqlParameter("@aps_cnam", SqlDbType.NVarChar,255)
                    };

                // Values are assigned by index, so this order must follow the parameter array
                // above. For example, index 3 is @aps_require, declared as Decimal.
                parameters[0].Value = model.aps_usrname;
                parameters[1].Value = model.aps_usrhdr;
                parameters[2].Value = model.FIsChangeTrack;
                parameters[3].Value = model.aps_require;
                parameters[4].Value = model.aps_default;
                parameters[5].Value = model.aps_tnam;
                parameters[6].Value = model.aps_cnam;

                cmdInfo.CommandText = strSql.ToString();
                cmdInfo.Parameters = parameters;
                arrSqlInfo.Add(cmdInfo);
            }
            // An empty input list builds no commands, and the database is not called at all.
            if (arrSqlInfo.Count > 0)
            {
                DbHelperSQL.ExecuteSqlTran(arrSqlInfo);
            }
        }

        ///<summary>
        ///   查询所有
        /// </summary>
        public DataSet GetListds()
        {
            StringBuilder strSql = new StringBuilder();
            // Every row of the table is read and sorted only by aps_tnam, so the order of columns
            // within one table is left to the database.
            strSql.Append("select aps_tnam,aps_cnam,aps_order,aps_defname,aps_usrname,aps_require,aps_def_require,aps_display,aps_default,aps_sys_default,FIsChangeTrack,aps_defhdr,aps_usrhdr" +
                "  FROM apscatcol ");
            strSql.Append(" ORDER BY aps_tnam");
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.Apscatcol DataRowToModel(DataRow row)
        {
            NetDiskPRJ.Model.Apscatcol model = new NetDiskPRJ.Model.Apscatcol();
            // A null row yields a new model with none of its fields set.
            if (row != null)
            {
                // A database NULL arrives as DBNull rather than null, so these checks pass and
                // ToString gives an empty string for the text fields.
                if (row["aps_tnam"] != null)
                {
                    model.aps_tnam = row["aps_tnam"].ToString();
                }
                if (row["aps_cnam"] != null)
                {
                    model.aps_cnam = row["aps_cnam"].ToString();
                }
                // Numeric columns also need the empty-string test, because DBNull.ToString is
                // empty and int.Parse would throw on it. A stored 3 becomes aps_order 3, while
                // NULL leaves the model's own value.
                if (row["aps_order"] != null && row["aps_order"].ToString() != "")
                {
                    model.aps_order = int.Parse(row["aps_order"].ToString());
                }
                if (row["aps_defname"] != null)
                {
                    model.aps_defname = row["aps_defname"].ToString();
                }
                if (row["aps_usrname"] != null)
                {
                    model.aps_usrname = row["aps_usrname"].ToString();
                }
                if (row["aps_require"] != null && row["aps_require"].ToString() != "")
                {
                    // decimal.Parse reads the text with the current culture, the same culture
                    // ToString used to produce it, so a value such as 1 or 0 round-trips.
                    model.aps_require = decimal.Parse(row["aps_require"].ToString());
                }
                if (row["aps_def_require"] != null && row["aps_def_require"].ToString() != "")
                {
                    model.aps_def_require = decimal.Parse(row["aps_def_require"].ToString());
                }
                if (row["aps_display"] != null && row["aps_display"].ToString() != "")
                {
                    model.aps_display = decimal.Parse(row["aps_display"].ToString());
                }
                if (row["aps_default"] != null)
                {
                    model.aps_default = row["aps_default"].ToString();
                }
                if (row["aps_sys_default"] != null && row["aps_sys_default"].ToString() != "")
                {
                    model.aps_sys_default = decimal.Parse(row["aps_sys_default"].ToString());
                }
                if (row["FIsChangeTrack"] != null)
                {
                    model.FIsChangeTrack = row["FIsChangeTrack"].ToString();
                }
                if (row["aps_defhdr"] != null)
                {
                    model.aps_defhdr = row["aps_defhdr"].ToString();
                }
                if (row["aps_usrhdr"] != null)
                { 
                    model.aps_usrhdr = row["aps_usrhdr"].ToString();
                }
            }
            return model;
        }


        #endregion  ExtensionMethod
    }
}
