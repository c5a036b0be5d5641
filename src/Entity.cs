/*
 * Reads and writes rows of the t_Entity table through DbHelperSQL, building each statement in a
 * StringBuilder. Values supplied by callers go through typed SqlParameters, except the filter
 * string given to GetList. Single-row readers either pass one DataRow to DataRowToModel or copy
 * the columns inline, and return null when the query yields no row. Add queues an insert into
 * t_Entity and an insert into t_PrvUser as two CommandInfo objects and hands both to DbHelperSQL
 * in one list. GetModel(), GetVersion and GetRegModel use top 1 with no filter or order, so they
 * read whichever t_Entity row the server returns first.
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
    /// 数据访问类:Entity
    /// </summary>
    public class Entity
    {
        public Entity()
        { }
        #region  BasicMethod


        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string entityNo)
        {
            // Counts the rows whose FEntityNo equals the given number, passes that count query to
            // DbHelperSQL.Exists and returns its answer unchanged.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from t_Entity");
            strSql.Append(" where FEntityNo=@FEntityNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FEntityNo", SqlDbType.NVarChar,30)			};
            parameters[0].Value = entityNo;

            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.Entity GetModel(string entityNo)
        {

            StringBuilder strSql = new StringBuilder();
            // Selects the same seventeen columns that DataRowToModel reads, so every
            // Columns.Contains check there passes for a row from this query.
            strSql.Append("select  top 1 FEntityNo,FEntityName,FSerialNo,FStartDate,FUnitLeader,FUnitTel,FLinker,FLinkerMobile,FLinkerTel,FAppVer,FDBVer,FShortName,FBankOpenName ,FBankName ,FBankNo ,FExemptionAmount,FAddress from t_Entity ");
            strSql.Append(" where FEntityNo=@FEntityNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FEntityNo", SqlDbType.NVarChar,30)			};
            parameters[0].Value = entityNo;

            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            // An unknown FEntityNo leaves Tables[0] with no rows, and the method then returns null
            // rather than an empty model.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 得到单位名称
        /// </summary>
        public string GetFEntityName(string entityNo)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 FEntityName from t_Entity ");
            strSql.Append(" where FEntityNo=@FEntityNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FEntityNo", SqlDbType.NVarChar,30)			};
            parameters[0].Value = entityNo;

           // Only a null result becomes null. Any other result is turned into text with ToString,
           // so a DBNull value from GetSingle would come back as an empty string.
           object obj= DbHelperSQL.GetSingle(strSql.ToString(), parameters);
            if (obj !=null)
            {
                return obj.ToString();
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.Entity DataRowToModel(DataRow row)
        {
            // A null row yields a new, unfilled model rather than null. Callers therefore cannot
            // tell a missing row from an empty one by the return value.
            NetDiskPRJ.Model.Entity model = new NetDiskPRJ.Model.Entity();
            if (row != null)
            {
                // The DataRow indexer returns DBNull.Value for a database NULL, not null, so these
                // null checks pass. A NULL text column is stored as the empty string that
                // DBNull.ToString gives. The twelve columns up to FShortName are read without a
                // Columns.Contains guard, so every row passed in must have all of them.
                if (row["FEntityNo"] != null)
                {
                    model.FEntityNo = row["FEntityNo"].ToString();
                }
                if (row["FEntityName"] != null)
                {
                    model.FEntityName = row["FEntityName"].ToString();
                }
                if (row["FSerialNo"] != null)
                {
                    model.FSerialNo = row["FSerialNo"].ToString();
                }
                // The empty-string test is what skips NULL here: DBNull.ToString() is "". A NULL
                // FStartDate therefore leaves the model's value unset instead of reaching
                // DateTime.Parse, which would throw on "".
                if (row["FStartDate"] != null && row["FStartDate"].ToString() != "")
                {
                    model.FStartDate = DateTime.Parse(row["FStartDate"].ToString());
                }
                if (row["FUnitLeader"] != null)
                {
                    model.FUnitLeader = row["FUnitLeader"].ToString();
                }
                if (row["FUnitTel"] != null)
                {
                    model.FUnitTel = row["FUnitTel"].ToString();
                }
                if (row["FLinker"] != null)
                {
                    model.FLinker = row["FLinker"].ToString();
                }
                if (row["FLinkerMobile"] != null)
                {
                    model.FLinkerMobile = row["FLinkerMobile"].ToString();
                }
                if (row["FLinkerTel"] != null)
                {
                    model.FLinkerTel = row["FLinkerTel"].ToString();
                }
                if (row["FAppVer"] != null)
                {
                    model.FAppVer = row["FAppVer"].ToString();
                }
                if (row["FDBVer"] != null)
                {
                    model.FDBVer = row["FDBVer"].ToString();
                }
                if (row["FShortName"] != null)
                {
                    model.FShortName = row["FShortName"].ToString();
                }
                // GetList does not select FExemptionAmount or FAddress. Without these Contains
                // guards, reading such a missing column from a GetList row would throw
                // ArgumentException. With them, the row maps and those properties are left unset.
                if (row.Table.Columns.Contains("FBankOpenName"))
                {
                    if (row["FBankOpenName"] != null)
                    {
                        model.FBankOpenName = row["FBankOpenName"].ToString();
                    }
                }
                if (row.Table.Columns.Contains("FBankName"))
                {
                    if (row["FBankName"] != null)
                    {
                        model.FBankName = row["FBankName"].ToString();
                    }
                }
                if (row.Table.Columns.Contains("FBankNo"))
                {
                    if (row["FBankNo"] != null)
                    {
                        model.FBankNo = row["FBankNo"].ToString();
                    }
                }
                if (row.Table.Columns.Contains("FExemptionAmount"))
                {
                    // As with FStartDate, the empty test skips NULL. Otherwise decimal.Parse reads
                    // the column's text form; for example, a stored 1500.00 becomes 1500.00m on
                    // the model.
                    if (row["FExemptionAmount"] != null && row["FExemptionAmount"].ToString() != "")
                    {
                        model.FExemptionAmount = decimal.Parse(row["FExemptionAmount"].ToString());
                    }
                }
                if (row.Table.Columns.Contains("FAddress"))
                {
                    if (row["FAddress"] != null)
                    {
                        model.FAddress = row["FAddress"].ToString();
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.Entity GetModel()
        {

            StringBuilder strSql = new StringBuilder();
            // There is no where clause, so this reads whichever t_Entity row comes first. It does
            // not look up a particular FEntityNo.
            strSql.Append("select  top 1 FEntityNo,FEntityName,FSerialNo,FStartDate,FUnitLeader,FUnitTel,FLinker,FLinkerMobile,FLinkerTel,FAppVer,FDBVer,FShortName,FBankOpenName ,FBankName ,FBankNo ,FExemptionAmount,FAddress from t_Entity");

            // The model is created before the row check, but it is discarded and null is returned
            // when the table has no rows.
            NetDiskPRJ.Model.Entity model = new NetDiskPRJ.Model.Entity();
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Unlike DataRowToModel, these text columns also test for "". A NULL or empty
                // value therefore leaves the property unset instead of storing an empty string.
                if (ds.Tables[0].Rows[0]["FEntityNo"] != null && ds.Tables[0].Rows[0]["FEntityNo"].ToString() != "")
                {
                    model.FEntityNo = ds.Tables[0].Rows[0]["FEntityNo"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FEntityName"] != null && ds.Tables[0].Rows[0]["FEntityName"].ToString() != "")
                {
                    model.FEntityName = ds.Tables[0].Rows[0]["FEntityName"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FSerialNo"] != null && ds.Tables[0].Rows[0]["FSerialNo"].ToString() != "")
                {
                    model.FSerialNo = ds.Tables[0].Rows[0]["FSerialNo"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FStartDate"] != null && ds.Tables[0].Rows[0]["FStartDate"].ToString() != "")
                {
                    model.FStartDate = DateTime.Parse(ds.Tables[0].Rows[0]["FStartDate"].ToString());
                }
                if (ds.Tables[0].Rows[0]["FUnitLeader"] != null && ds.Tables[0].Rows[0]["FUnitLeader"].ToString() != "")
                {
                    model.FUnitLeader = ds.Tables[0].Rows[0]["FUnitLeader"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FUnitTel"] != null && ds.Tables[0].Rows[0]["FUnitTel"].ToString() != "")
                {
                    model.FUnitTel = ds.Tables[0].Rows[0]["FUnitTel"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FLinker"] != null && ds.Tables[0].Rows[0]["FLinker"].ToString() != "")
                {
                    model.FLinker = ds.Tables[0].Rows[0]["FLinker"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FLinkerMobile"] != null && ds.Tables[0].Rows[0]["FLinkerMobile"].ToString() != "")
                {
                    model.FLinkerMobile = ds.Tables[0].Rows[0]["FLinkerMobile"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FLinkerTel"] != null && ds.Tables[0].Rows[0]["FLinkerTel"].ToString() != "")
                {
                    model.FLinkerTel = ds.Tables[0].Rows[0]["FLinkerTel"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FAppVer"] != null && ds.Tables[0].Rows[0]["FAppVer"].ToString() != "")
                {
                    model.FAppVer = ds.Tables[0].Rows[0]["FAppVer"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FDBVer"] != null && ds.Tables[0].Rows[0]["FDBVer"].ToString() != "")
                {
                    model.FDBVer = ds.Tables[0].Rows[0]["FDBVer"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FShortName"] != null && ds.Tables[0].Rows[0]["FShortName"].ToString() != "")
                {
                    model.FShortName = ds.Tables[0].Rows[0]["FShortName"].ToString();
                }
                // The query always selects these columns, so the Contains checks pass. The bank
                // fields and FAddress have no empty test, so a NULL becomes "" here, as in
                // DataRowToModel.
                if (ds.Tables[0].Columns.Contains("FBankOpenName"))
                {
                    if (ds.Tables[0].Rows[0]["FBankOpenName"] != null)
                    {
                        model.FBankOpenName = ds.Tables[0].Rows[0]["FBankOpenName"].ToString();
                    }
                }
                if (ds.Tables[0].Columns.Contains("FBankName"))
                {
                    if (ds.Tables[0].Rows[0]["FBankName"] != null)
                    {
                        model.FBankName = ds.Tables[0].Rows[0]["FBankName"].ToString();
                    }
                }
                if (ds.Tables[0].Columns.Contains("FBankNo"))
                {
                    if (ds.Tables[0].Rows[0]["FBankNo"] != null)
                    {
                        model.FBankNo = ds.Tables[0].Rows[0]["FBankNo"].ToString();
                    }
                }
                if (ds.Tables[0].Columns.Contains("FExemptionAmount"))
                {
                    // A NULL FExemptionAmount gives "" and is skipped. Any other value is parsed
                    // with decimal.Parse.
                    if (ds.Tables[0].Rows[0]["FExemptionAmount"] != null && ds.Tables[0].Rows[0]["FExemptionAmount"].ToString() != "")
                    {
                        model.FExemptionAmount = decimal.Parse(ds.Tables[0].Rows[0]["FExemptionAmount"].ToString());
                    }
                }
                if (ds.Tables[0].Columns.Contains("FAddress"))
                {
                    if (ds.Tables[0].Rows[0]["FAddress"] != null)
                    {
                        model.FAddress = ds.Tables[0].Rows[0]["FAddress"].ToString();
                    }
                }
                return model;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(NetDiskPRJ.Model.Entity model, NetDiskPRJ.Model.PrvUser PrvUserModel)
        {
            // Builds two commands, one inserting the unit into t_Entity and one inserting a user
            // into t_PrvUser. FSerialNo, FAppVer, FDBVer and FExemptionAmount are not supplied by
            // this insert.
            CommandInfo c = new CommandInfo();
            List<CommandInfo> cmdList = new List<CommandInfo>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into t_Entity(");
            strSql.Append("FEntityNo,FEntityName,FStartDate,FUnitLeader,FUnitTel,FLinker,FLinkerMobile,FLinkerTel,FShortName,FBankOpenName,FBankName,FBankNo,FAddress)");
            strSql.Append(" values (");
            strSql.Append("@FEntityNo,@FEntityName,@FStartDate,@FUnitLeader,@FUnitTel,@FLinker,@FLinkerMobile,@FLinkerTel,@FShortName,@FBankOpenName,@FBankName,@FBankNo,@FAddress)");
            SqlParameter[] parameters = {
					new SqlParameter("@FEntityNo", SqlDbType.NVarChar,30),
					new SqlParameter("@FEntityName", SqlDbType.NVarChar,80),
					new SqlParameter("@FStartDate", SqlDbType.DateTime),
					new SqlParameter("@FUnitLeader", SqlDbType.NVarChar,20),
					new SqlParameter("@FUnitTel", SqlDbType.NVarChar,40),
					new SqlParameter("@FLinker", SqlDbType.NVarChar,20),
					new SqlParameter("@FLinkerMobile", SqlDbType.NVarChar,40),
					new SqlParameter("@FLinkerTel", SqlDbType.NVarChar,40),
					new SqlParameter("@FShortName", SqlDbType.NVarChar,20),
					new SqlParameter("@FBankOpenName", SqlDbType.NVarChar,80),
					new SqlParameter("@FBankName", SqlDbType.NVarChar,80),
					new SqlParameter("@FBankNo", SqlDbType.VarChar,30) ,
                    new SqlParameter("@FAddress", SqlDbType.NVarChar,80)};
            // These index assignments must follow the order of the parameters array above; here
            // that order matches the column list of the insert.
            parameters[0].Value = model.FEntityNo;
            parameters[1].Value = model.FEntityName;
            parameters[2].Value = model.FStartDate;
            parameters[3].Value = model.FUnitLeader;
            parameters[4].Value = model.FUnitTel;
            parameters[5].Value = model.FLinker;
            parameters[6].Value = model.FLinkerMobile;
            parameters[7].Value = model.FLinkerTel;
            parameters[8].Value = model.FShortName;
            parameters[9].Value = model.FBankOpenName;
            parameters[10].Value = model.FBankName;
            parameters[11].Value = model.FBankNo;
            parameters[12].Value = model.FAddress;
            c.CommandText = strSql.ToString();
            c.Parameters = parameters;
            cmdList.Add(c);
            // A fresh CommandInfo and StringBuilder are needed because the first CommandInfo is
            // already in cmdList. Reusing c would overwrite the t_Entity command's text and
            // parameters through the shared reference.
            c = new CommandInfo();
            strSql = new StringBuilder();
            strSql.Append("insert into t_PrvUser(");
            strSql.Append("FLogID,FUserName,FPassword)");
            strSql.Append(" values (");
            strSql.Append("@FLogID,@FUserName,@FPassword)");
            SqlParameter[] para = {
                    new SqlParameter("@FLogID", SqlDbType.NVarChar,30),
                    new SqlParameter("@FUserName", SqlDbType.NVarChar,30),
                    new SqlParameter("@FPassword", SqlDbType.NVarChar,255)};
            para[0].Value = PrvUserModel.FLogID;
            para[1].Value = PrvUserModel.FUserName;
            // The value is copied from the model property Fpassword as it stands. Nothing in this
            // method changes it before the insert.
            para[2].Value = PrvUserModel.Fpassword;
            c.CommandText = strSql.ToString();
            c.Parameters = para;
            cmdList.Add(c);
            if (cmdList.Count > 0)
            {
                // Both commands go to DbHelperSQL.ExecuteSqlTranWithIndentity in one list, with
                // t_Entity first. Whatever that call returns is discarded, so Add reports no
                // outcome to its caller.
                DbHelperSQL.ExecuteSqlTranWithIndentity(cmdList);
            }
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(NetDiskPRJ.Model.Entity model)
        {
            // Overwrites every editable column of the row keyed by FEntityNo. FSerialNo, FAppVer,
            // FDBVer and FExemptionAmount are not touched; FAppVer changes only through
            // UpdateFAppVer.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update t_Entity set ");
            strSql.Append("FEntityName=@FEntityName,");
            strSql.Append("FStartDate=@FStartDate,");
            strSql.Append("FUnitLeader=@FUnitLeader,");
            strSql.Append("FUnitTel=@FUnitTel,");
            strSql.Append("FLinker=@FLinker,");
            strSql.Append("FLinkerMobile=@FLinkerMobile,");
            strSql.Append("FLinkerTel=@FLinkerTel,");
            strSql.Append("FShortName=@FShortName,");
            strSql.Append("FBankOpenName=@FBankOpenName,");
            strSql.Append("FBankName=@FBankName,");
            strSql.Append("FBankNo=@FBankNo,");
            strSql.Append("FAddress=@FAddress");
            strSql.Append(" where FEntityNo=@FEntityNo ");
            // The array order differs from the SET clause. SqlClient binds parameters by name, but
            // the index assignments below must follow this array, where FEntityNo is index 11 and
            // FAddress index 12.
            SqlParameter[] parameters = {
					new SqlParameter("@FEntityName", SqlDbType.NVarChar,80),
					new SqlParameter("@FStartDate", SqlDbType.DateTime),
					new SqlParameter("@FUnitLeader", SqlDbType.NVarChar,20),
					new SqlParameter("@FUnitTel", SqlDbType.NVarChar,40),
					new SqlParameter("@FLinker", SqlDbType.NVarChar,20),
					new SqlParameter("@FLinkerMobile", SqlDbType.NVarChar,40),
					new SqlParameter("@FLinkerTel", SqlDbType.NVarChar,40),
					new SqlParameter("@FShortName", SqlDbType.NVarChar,20),
					new SqlParameter("@FBankOpenName", SqlDbType.NVarChar,80),
					new SqlParameter("@FBankName", SqlDbType.NVarChar,80),
					new SqlParameter("@FBankNo", SqlDbType.VarChar,30) ,
					new SqlParameter("@FEntityNo", SqlDbType.NVarChar,30),
                    new SqlParameter("@FAddress", SqlDbType.NVarChar,80)
            
			};
            parameters[0].Value = model.FEntityName;
            parameters[1].Value = model.FStartDate;
            parameters[2].Value = model.FUnitLeader;
            parameters[3].Value = model.FUnitTel;
            parameters[4].Value = model.FLinker;
            parameters[5].Value = model.FLinkerMobile;
            parameters[6].Value = model.FLinkerTel;
            parameters[7].Value = model.FShortName;
            parameters[8].Value = model.FBankOpenName;
            parameters[9].Value = model.FBankName;
            parameters[10].Value = model.FBankNo;
            parameters[11].Value = model.FEntityNo;
            parameters[12].Value = model.FAddress;

            // DbHelperSQL.ExecuteSql returns a row count here, and the method maps it to a bool.
            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
            // Returns true when at least one row matched. An FEntityNo with no row updates nothing
            // and gives false.
            if (rows > 0)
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
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // FExemptionAmount and FAddress are not selected. Rows from this list therefore map
            // through DataRowToModel with those two properties unset.
            strSql.Append("select FEntityNo,FEntityName,FSerialNo,FStartDate,FUnitLeader,FUnitTel,FLinker,FLinkerMobile,FLinkerTel,FAppVer,FDBVer,FShortName,FBankOpenName,FBankName,FBankNo ");
            strSql.Append(" FROM t_Entity ");
            // strWhere is appended as-is after " where ". For example, "FEntityNo='A1'" yields
            // "... FROM t_Entity  where FEntityNo='A1'". An empty or all-space string returns
            // every row, and a null strWhere throws NullReferenceException at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得程序版本
        /// </summary>
        public string GetVersion()
        {
            StringBuilder strSql = new StringBuilder();
            // Reads FAppVer from the first t_Entity row, with no filter.
            strSql.Append("SELECT TOP 1 FAppVer FROM dbo.t_Entity ");
            object obj=  DbHelperSQL.GetSingle(strSql.ToString());
            // No row, a NULL value returned as null or as DBNull (whose ToString is ""), or an
            // empty FAppVer all give null. Any other value is returned as text.
            if (obj!=null && obj.ToString() !="")
            {
                return obj.ToString();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.Entity GetRegModel()
        {

            StringBuilder strSql = new StringBuilder();
            // Reads only the five columns this method fills, from the first row with no filter.
            // All other model properties stay unset.
            strSql.Append("select  top 1 FEntityNo,FEntityName,FSerialNo,FAppVer,FDBVer from t_Entity");

            NetDiskPRJ.Model.Entity model = new NetDiskPRJ.Model.Entity();
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            // An empty table returns null. A NULL or empty column leaves that property unset,
            // because of the same "" test used in GetModel().
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["FEntityNo"] != null && ds.Tables[0].Rows[0]["FEntityNo"].ToString() != "")
                {
                    model.FEntityNo = ds.Tables[0].Rows[0]["FEntityNo"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FEntityName"] != null && ds.Tables[0].Rows[0]["FEntityName"].ToString() != "")
                {
                    model.FEntityName = ds.Tables[0].Rows[0]["FEntityName"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FSerialNo"] != null && ds.Tables[0].Rows[0]["FSerialNo"].ToString() != "")
                {
                    model.FSerialNo = ds.Tables[0].Rows[0]["FSerialNo"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FAppVer"] != null && ds.Tables[0].Rows[0]["FAppVer"].ToString() != "")
                {
                    model.FAppVer = ds.Tables[0].Rows[0]["FAppVer"].ToString();
                }
                if (ds.Tables[0].Rows[0]["FDBVer"] != null && ds.Tables[0].Rows[0]["FDBVer"].ToString() != "")
                {
                    model.FDBVer = ds.Tables[0].Rows[0]["FDBVer"].ToString();
                }
                return model;
            }
            else
            {
                return null;
            }
        }

        //升级
        public void UpdateFAppVer(string FAppVer,string FEntityNo)
        {
            StringBuilder strSql = new StringBuilder();
            // Sets only FAppVer for the row with the given FEntityNo. The new value is sent as
            // NVarChar of at most 20 characters.
            strSql.Append("UPDATE dbo.t_Entity SET FAppVer=@FAppVer WHERE FEntityNo=@FEntityNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FAppVer", SqlDbType.NVarChar,20),
					new SqlParameter("@FEntityNo", SqlDbType.NVarChar,30)
			};
            parameters[0].Value = FAppVer;
            parameters[1].Value = FEntityNo;
            // The affected-row count from ExecuteSql is dropped, so an FEntityNo with no matching
            // row passes without any signal to the caller.
            DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
        }
        #endregion  BasicMethod
    }
}
