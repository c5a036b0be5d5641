/*
 * Data access for the t_PrvUser login table and the two tables that share its FLogID key,
 * t_PrvUserGroup and t_PrvAllowData, all through the static DbHelperSQL helper. The single-value
 * lookups bind the login ID as a SQL parameter and return an empty string when nothing comes back.
 * GetList reads whole user rows into a DataSet, and DataRowToModel turns one of those rows into a
 * Model.PrvUser. Delete and SavePrvUser each queue several CommandInfo statements in a set order
 * and pass the whole list to ExecuteSqlTranWithIndentity in one call. GetKPIReport builds one
 * large query that counts activity per user name across several business tables.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;//Please add references
using System.Collections.Generic;
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 系统使用人
	/// </summary>
	public class PrvUser
	{
		public PrvUser()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string logID)
		{
			StringBuilder strSql=new StringBuilder();
			// The answer comes from DbHelperSQL.Exists over a count(1) query. One matching row and
			// several duplicates give the same result.
			strSql.Append("select count(1) from t_PrvUser");
			strSql.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
			parameters[0].Value = logID;

			return DbHelperSQL.Exists(strSql.ToString(),parameters);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select FLogID,FUserName,Fpassword,FLastLoginTime,FLastLoginIPAddr,FLoginCnt,FProhibitLogin,FForeverAvailable,FAvailableDate,FAppVersionNo ");
			strSql.Append(" FROM t_PrvUser ");
			// strWhere is appended to the SQL as raw text and is not bound as a parameter, so it
			// must be a complete condition in SQL syntax. A blank or whitespace-only string
			// returns every user, and a null string throws on Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		/// <summary>
		/// 更新密码
		/// </summary>
		public bool UpdatePassword(string logid,string password)
		{
			
			StringBuilder strSql=new StringBuilder();
			// The value is stored exactly as passed. Nothing here hashes it, unlike the starting
			// password that SavePrvUser sets for new users.
			strSql.Append("update t_PrvUser set ");
			strSql.Append("Fpassword=@Fpassword");
			strSql.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters = {
					new SqlParameter("@Fpassword", SqlDbType.VarChar,254),
					new SqlParameter("@FLogID", SqlDbType.VarChar,30)};
            parameters[0].Value = password;
			parameters[1].Value = logid;

			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
			// rows is the number of rows the update matched, so false means no user has this login
			// ID.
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
		/// 获取密码
		/// </summary>
		/// <param name="logID"></param>
		/// <returns></returns>
		public string GetUserPassword(string logID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("SELECT Fpassword FROM t_PrvUser");
			strSql.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
			parameters[0].Value = logID;

			// When GetSingle yields null, the method returns an empty string. A caller therefore
			// cannot tell a missing user from an empty stored password by the result alone.
			Object pwd = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			if (pwd != null)
			{
				return pwd.ToString();
			}
			else
			{
				return "";
			}
		}

		public void Delete(string FLogID)
		{
			// Three deletes keyed on the same login ID are queued and sent together in this order:
			// the user's group links, then the user row, then the user's t_PrvAllowData rows.
			CommandInfo cmd1 = new CommandInfo();
			List<CommandInfo> lis = new List<CommandInfo>();

			//1.删除使用人群组
			StringBuilder strSql1=new StringBuilder();
			strSql1.Append("delete from t_PrvUserGroup ");
			strSql1.Append(" where FLogID=@FLogID");
			SqlParameter[] parameters1 = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
			parameters1[0].Value = FLogID;
			cmd1.CommandText = strSql1.ToString();
			cmd1.Parameters = parameters1;
			lis.Add(cmd1);

			//2.删除使用人
			cmd1 = new CommandInfo();
			StringBuilder strSql2=new StringBuilder();
			strSql2.Append("delete from t_PrvUser ");
			strSql2.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters2 = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
			parameters2[0].Value = FLogID;
			cmd1.CommandText = strSql2.ToString();
			cmd1.Parameters = parameters2;
			lis.Add(cmd1);

			//3.删除使用人权限
			cmd1 = new CommandInfo();
			StringBuilder strSql3=new StringBuilder();
			strSql3.Append("delete from t_PrvAllowData ");
			strSql3.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters3 = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
			parameters3[0].Value = FLogID;
			cmd1.CommandText = strSql3.ToString();
			cmd1.Parameters = parameters3;
			lis.Add(cmd1);

			if (lis.Count > 0)
			{
				DbHelperSQL.ExecuteSqlTranWithIndentity(lis);
			}
		}

		#endregion  BasicMethod

		#region  ExtensionMethod

		/// <summary>
		/// Saves users in one batch: it inserts new users, updates edited ones, then rebuilds
		/// t_PrvUserGroup and t_PrvAllowData from scratch. Both link tables are emptied by deletes
		/// with no condition, so PrvUserGroupList and PrvAllowDataList must hold the full set of
		/// rows for every user, not only the changed ones. If any of the four lists is null, its
		/// foreach throws before anything is sent.
		/// </summary>
		public void SavePrvUser(List<NetDiskPRJ.Model.PrvUser> AddPrvUser, List<Model.PrvUser> UpdatePrvUser, List<Model.PrvUserGroup> PrvUserGroupList, List<Model.PrvAllowData> PrvAllowDataList)
		{
			CommandInfo cmd1 = new CommandInfo();
			List<CommandInfo> lis = new List<CommandInfo>();

			//增加使用人
			StringBuilder strSql = new StringBuilder();
			foreach (NetDiskPRJ.Model.PrvUser model in AddPrvUser)
			{
				// A new user's starting password is MD5Encrypt of the lowercased login ID, so
				// login IDs "Admin" and "admin" give the same hash. Any password already on the
				// incoming model is overwritten.
				model.Fpassword = NetDiskPRJ.Common.MD5.MD5Encrypt(model.FLogID.ToLower() + "");

				//1.增加
				cmd1 = new CommandInfo();
				strSql=new StringBuilder();
				strSql.Append("insert into t_PrvUser(");
				// Only these six columns are inserted. The last-login fields, login count and app
				// version are left to the table's defaults.
				strSql.Append("FLogID,FUserName,Fpassword,FProhibitLogin,FForeverAvailable,FAvailableDate)");
				strSql.Append(" values (");
				strSql.Append("@FLogID,@FUserName,@Fpassword,@FProhibitLogin,@FForeverAvailable,@FAvailableDate)");
				SqlParameter[] parameters1 = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30),
					new SqlParameter("@FUserName", SqlDbType.NVarChar,30),
					new SqlParameter("@Fpassword", SqlDbType.NVarChar,255),
					new SqlParameter("@FProhibitLogin", SqlDbType.VarChar,1),
					new SqlParameter("@FForeverAvailable", SqlDbType.VarChar,1),
					new SqlParameter("@FAvailableDate", SqlDbType.DateTime)};
				parameters1[0].Value = model.FLogID;
				parameters1[1].Value = model.FUserName;
				parameters1[2].Value = model.Fpassword;
				parameters1[3].Value = model.FProhibitLogin;
				parameters1[4].Value = model.FForeverAvailable;
				parameters1[5].Value = model.FAvailableDate;
				cmd1.CommandText = strSql.ToString();
				cmd1.Parameters = parameters1;
				lis.Add(cmd1);
			}

			//修改使用人
			foreach (Model.PrvUser model in UpdatePrvUser)
			{
				//2.修改
				cmd1 = new CommandInfo();
				strSql = new StringBuilder();
				// Updates leave Fpassword and the login statistics untouched. A model whose FLogID
				// matches no row changes nothing and raises no error here.
				strSql.Append("update t_PrvUser set ");
				strSql.Append("FUserName=@FUserName,");
				strSql.Append("FProhibitLogin=@FProhibitLogin,");
				strSql.Append("FForeverAvailable=@FForeverAvailable,");
				strSql.Append("FAvailableDate=@FAvailableDate");
				strSql.Append(" where FLogID=@FLogID ");
				SqlParameter[] parameters1 = {
					new SqlParameter("@FUserName", SqlDbType.NVarChar,30),
					new SqlParameter("@FProhibitLogin", SqlDbType.VarChar,1),
					new SqlParameter("@FForeverAvailable", SqlDbType.VarChar,1),
					new SqlParameter("@FAvailableDate", SqlDbType.DateTime),
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
				parameters1[0].Value = model.FUserName;
				parameters1[1].Value = model.FProhibitLogin;
				parameters1[2].Value = model.FForeverAvailable;
				parameters1[3].Value = model.FAvailableDate;
				parameters1[4].Value = model.FLogID;
				cmd1.CommandText = strSql.ToString();
				cmd1.Parameters = parameters1;
				lis.Add(cmd1);
			}

			//更新使用人-使用人群组
			//1.删除
			List<SqlParameter> parameters = new List<SqlParameter>();
			cmd1 = new CommandInfo();
			strSql = new StringBuilder();
			// This delete has no where clause, so it clears the group links of all users. It is
			// queued after the user statements and before the group inserts, so the rows inserted
			// below are the ones that remain.
			strSql.Append("delete from t_PrvUserGroup ");
			cmd1.CommandText = strSql.ToString();
			// An empty parameter array is passed because the statement has no placeholders.
			cmd1.Parameters = parameters.ToArray();
			lis.Add(cmd1);

			//2.增加
			foreach (NetDiskPRJ.Model.PrvUserGroup model in PrvUserGroupList)
			{
				cmd1 = new CommandInfo();
				strSql = new StringBuilder();
				strSql.Append("insert into t_PrvUserGroup(");
				strSql.Append("FLogID,FGroupNo)");
				strSql.Append(" values (");
				strSql.Append("@FLogID,@FGroupNo)");
				SqlParameter[] parameters1 = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30),
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)};
				parameters1[0].Value = model.FLogID;
				parameters1[1].Value = model.FGroupNo;
				cmd1.CommandText = strSql.ToString();
				cmd1.Parameters = parameters1;
				lis.Add(cmd1);
			}

			//更新使用人权限
			//1.删除
			parameters = new List<SqlParameter>();
			cmd1 = new CommandInfo();
			strSql = new StringBuilder();
			// The same all-users clear is applied to t_PrvAllowData, queued ahead of the inserts
			// that follow.
			strSql.Append("delete from t_PrvAllowData ");
			cmd1.CommandText = strSql.ToString();
			cmd1.Parameters = parameters.ToArray();
			lis.Add(cmd1);

			//2.增加
			foreach (Model.PrvAllowData model in PrvAllowDataList)
			{
				cmd1 = new CommandInfo();
				strSql = new StringBuilder();
				strSql.Append("insert into t_PrvAllowData(");
				strSql.Append("FTaxUnitCd,FLogID)");
				strSql.Append(" values (");
				strSql.Append("@FTaxUnitCd,@FLogID)");
				SqlParameter[] parameters1 = {
						new SqlParameter("@FTaxUnitCd", SqlDbType.NVarChar,16),
						new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
				parameters1[0].Value = model.FTaxUnitCd;
				parameters1[1].Value = model.FLogID;
				cmd1.CommandText = strSql.ToString();
				cmd1.Parameters = parameters1;
				lis.Add(cmd1);
			}

			// The list always holds at least the two delete statements, so the batch is sent even
			// when all four input lists are empty. In that case both link tables are wiped.
			if (lis.Count > 0)
			{
				DbHelperSQL.ExecuteSqlTranWithIndentity(lis);
			}
		}

		/// <summary>
		/// Copies one t_PrvUser row into a Model.PrvUser, and a null row gives an empty model. The
		/// row must contain every column named here, because indexing a missing column throws
		/// rather than returning null. Rows from GetList, which selects all ten columns, meet this.
		/// </summary>
		public NetDiskPRJ.Model.PrvUser DataRowToModel(DataRow row)
		{
			NetDiskPRJ.Model.PrvUser model=new NetDiskPRJ.Model.PrvUser();
			if (row != null)
			{
				// For text columns, a DBNull cell passes the null check and becomes an empty
				// string, because DBNull.ToString returns empty.
				if(row["FLogID"]!=null)
				{
					model.FLogID=row["FLogID"].ToString();
				}
				if(row["FUserName"]!=null)
				{
					model.FUserName=row["FUserName"].ToString();
				}
				if(row["Fpassword"]!=null)
				{
					model.Fpassword=row["Fpassword"].ToString();
				}
				// Date and number columns are parsed only when their text is non-empty. A DBNull
				// therefore leaves the property unset instead of making Parse throw.
				if(row["FLastLoginTime"]!=null && row["FLastLoginTime"].ToString()!="")
				{
					model.FLastLoginTime=DateTime.Parse(row["FLastLoginTime"].ToString());
				}
				if(row["FLastLoginIPAddr"]!=null)
				{
					model.FLastLoginIPAddr=row["FLastLoginIPAddr"].ToString();
				}
				if(row["FLoginCnt"]!=null && row["FLoginCnt"].ToString()!="")
				{
					model.FLoginCnt=decimal.Parse(row["FLoginCnt"].ToString());
				}
				if(row["FProhibitLogin"]!=null)
				{
					model.FProhibitLogin=row["FProhibitLogin"].ToString();
				}
				if(row["FForeverAvailable"]!=null)
				{
					model.FForeverAvailable=row["FForeverAvailable"].ToString();
				}
				if(row["FAvailableDate"]!=null && row["FAvailableDate"].ToString()!="")
				{
					model.FAvailableDate=DateTime.Parse(row["FAvailableDate"].ToString());
				}
				if(row["FAppVersionNo"]!=null)
				{
					model.FAppVersionNo=row["FAppVersionNo"].ToString();
				}
			}
			return model;
		}

		/// <summary>
		/// Records a login: it stores the client IP address and app version, adds one to FLoginCnt,
		/// and sets FLastLoginTime from the database server's clock through getdate() rather than
		/// the application's. The result of ExecuteSql is ignored, so an unknown login ID goes
		/// unnoticed.
		/// </summary>
		public void UpdateLoginInfo(string logID, string version, string ipaddr)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("UPDATE t_PrvUser SET ");
			strSql.Append("FLastLoginIPAddr=@FLastLoginIPAddr,");
			strSql.Append("FAppVersionNo=@FAppVersionNo,");
			strSql.Append("FLoginCnt = FLoginCnt + 1,");
			strSql.Append("FLastLoginTime = getdate()");
			strSql.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30),
					new SqlParameter("@FLastLoginIPAddr", SqlDbType.NVarChar,15),
					new SqlParameter("@FAppVersionNo", SqlDbType.VarChar,30)
};
			parameters[0].Value = logID;
			// ipaddr goes into a parameter declared 15 characters long, which is the length of the
			// longest dotted IPv4 text, 255.255.255.255.
			parameters[1].Value = ipaddr;
			parameters[2].Value = version;

			DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
		}

		/// <summary>
		/// 获取姓名
		/// </summary>
		/// <param name="logID"></param>
		/// <returns></returns>
		public string GetUserFullname(string logID)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("SELECT FUserName FROM t_PrvUser");
			strSql.Append(" where FLogID=@FLogID ");
			SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)};
			parameters[0].Value = logID;

			// Returns FUserName for the login ID, or an empty string when GetSingle yields null.
			Object fullname = DbHelperSQL.GetSingle(strSql.ToString(), parameters);
			if (fullname != null)
			{
				return fullname.ToString();
			}
			else
			{
				return "";
			}
		}

        /// <summary>
        /// Builds a per-user report from ten grouped counts. These are t_TaxPayer and t_Project
        /// rows by input user and by update user, t_TaxPreForm rows by input user, t_TaxForm rows
        /// by invalid user and by red user, and t_InvoiceForm rows by input, invalid and red user.
        /// The subqueries are chained with FULL JOIN, so a user who appears in any one of them gets
        /// a row.
        /// </summary>
        public DataSet GetKPIReport(string beginDate, string endDate)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@BeginDate", SqlDbType.NVarChar,50),
					new SqlParameter("@EndDate", SqlDbType.NVarChar,50)};
			// Null dates become empty strings, so the checks below treat them as "no bound" and
			// the parameters still carry a value. Both parameters are always passed, even when the
			// finished SQL does not use them.
			beginDate = beginDate ?? "";
			endDate = endDate ?? "";
			parameters[0].Value = beginDate;
			parameters[1].Value = endDate;

			StringBuilder strSql=new StringBuilder();
			// FName takes the first non-null name among the subqueries in join order, because a
			// joined row carries a name only in the subqueries where that user had activity. The
			// two update columns subtract the input count. For example, a user named in 5
			// t_TaxPayer rows by FUpdUserName and 2 by FInputUserName in range shows 3. If either
			// side is NULL for that user, the SQL result is NULL.
			strSql.Append("SELECT  ( CASE WHEN payerAdd.FInputUserName IS NOT NULL\r\n               THEN payerAdd.FInputUserName\r\n               WHEN payerEdit.FUpdUserName IS NOT NULL\r\n               THEN payerEdit.FUpdUserName\r\n               WHEN projectAdd.FInputUserName IS NOT NULL\r\n               THEN projectAdd.FInputUserName\r\n               WHEN projectEdit.FUpdUserName IS NOT NULL\r\n               THEN projectEdit.FUpdUserName\r\n               WHEN preFormInput.FInputUserName IS NOT NULL\r\n               THEN preFormInput.FInputUserName\r\n               WHEN preFormInvalid.FInvalidUserName IS NOT NULL\r\n               THEN preFormInvalid.FInvalidUserName\r\n               WHEN preFormRed.FRedUserName IS NOT NULL\r\n               THEN preFormRed.FRedUserName\r\n               WHEN InvoiceInput.FInputUserName IS NOT NULL\r\n               THEN InvoiceInput.FInputUserName\r\n               WHEN InvoiceInvalid.FInvalidUserName IS NOT NULL\r\n               THEN InvoiceInvalid.FInvalidUserName\r\n               WHEN InvoiceRed.FRedUserName IS NOT NULL\r\n               THEN InvoiceRed.FRedUserName\r\n            END ) AS FName ,\r\n            FTaxPayerInputCount ,\r\n            (FTaxPayerUpdateCount-FTaxPayerInputCount) AS FTaxPayerUpdateCount ,\r\n            FProjectInputCount ,\r\n            (FProjectUpdateCount-FProjectInputCount) AS FProjectUpdateCount,\r\n            FTaxPreFormInputCount ,\r\n            FTaxPreFormInvalidCount ,\r\n            FTaxPreFormRedCount ,\r\n            FInvoiceFormInputCount ,\r\n            FInvoiceFormInvalidCount ,\r\n            FInvoiceFormRedCount\r\n            FROM    (\r\n    --纳税人新增\r\n            ( SELECT  count(*) AS FTaxPayerInputCount ,\r\n            FInputUserName\r\n            FROM    dbo.t_TaxPayer WHERE 1=1 ");
            if (beginDate != "")
            {
                // DATEDIFF(DAY, ...) compares calendar days only, so a row at any time on the
                // begin day is counted, and the end filter likewise includes the whole end day.
                // The parameters are strings that SQL Server converts, so they must be in a date
                // format it accepts.
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FInputDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FInputDate) <= 0 ");
            }
            // Each subquery repeats the same optional filters on its own date column, so all ten
            // counts cover the same day range.
            strSql.Append(" GROUP BY FInputUserName\r\n            ) payerAdd\r\n          FULL JOIN \r\n    --纳税人修改\r\n          ( SELECT  count(*) AS FTaxPayerUpdateCount ,\r\n                    FUpdUserName\r\n            FROM    dbo.t_TaxPayer\r\n            WHERE 1=1");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FUpdDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FUpdDate) <= 0 ");
            }
            strSql.Append(" GROUP BY FUpdUserName\r\n          ) payerEdit ON payerAdd.FInputUserName = payerEdit.FUpdUserName\r\n          FULL JOIN \r\n    --项目新增\r\n          ( SELECT  count(*) AS FProjectInputCount ,\r\n                    FInputUserName\r\n            FROM    dbo.t_Project WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FInputDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FInputDate) <= 0 ");
            }
            // After a FULL JOIN, a user may be absent from some earlier subqueries, so each ON
            // clause ORs against every earlier alias. Matching whichever one holds the name keeps
            // that user on a single row.
            strSql.Append(" GROUP BY FInputUserName\r\n          ) projectAdd ON payerAdd.FInputUserName = projectAdd.FInputUserName\r\n                          OR payerEdit.FUpdUserName = projectAdd.FInputUserName\r\n          FULL JOIN \r\n    --项目修改\r\n          ( SELECT  count(*) AS FProjectUpdateCount ,\r\n                    FUpdUserName\r\n            FROM    dbo.t_Project WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FUpdDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FUpdDate) <= 0 ");
            }
            strSql.Append(" GROUP BY FUpdUserName\r\n          ) projectEdit ON payerAdd.FInputUserName = projectEdit.FUpdUserName\r\n                           OR payerEdit.FUpdUserName = projectEdit.FUpdUserName\r\n                           OR projectAdd.FInputUserName = projectEdit.FUpdUserName\r\n          FULL JOIN \r\n    --纳税申报正常\r\n          ( SELECT  count(*) AS FTaxPreFormInputCount ,\r\n                    FInputUserName\r\n            FROM    dbo.t_TaxPreForm WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FInputDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FInputDate) <= 0 ");
            }
            // The normal-form count reads t_TaxPreForm, while the invalid and red counts that
            // follow read t_TaxForm.
            strSql.Append(" GROUP BY FInputUserName\r\n          ) preFormInput ON payerAdd.FInputUserName = preFormInput.FInputUserName\r\n                            OR payerEdit.FUpdUserName = preFormInput.FInputUserName\r\n                            OR projectAdd.FInputUserName = preFormInput.FInputUserName\r\n                            OR projectEdit.FUpdUserName = preFormInput.FInputUserName\r\n          FULL JOIN \r\n    --纳税申报作废\r\n          ( SELECT  count(*) AS FTaxPreFormInvalidCount ,\r\n                    FInvalidUserName\r\n            FROM    dbo.t_TaxForm WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FInvalidDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FInvalidDate) <= 0 ");
            }
            strSql.Append(" GROUP BY FInvalidUserName\r\n          ) preFormInvalid ON payerAdd.FInputUserName = preFormInvalid.FInvalidUserName\r\n                              OR payerEdit.FUpdUserName = preFormInvalid.FInvalidUserName\r\n                              OR projectAdd.FInputUserName = preFormInvalid.FInvalidUserName\r\n                              OR projectEdit.FUpdUserName = preFormInvalid.FInvalidUserName\r\n                              OR preFormInput.FInputUserName = preFormInvalid.FInvalidUserName\r\n          FULL JOIN \r\n    --纳税申报冲红\r\n          ( SELECT  count(*) AS FTaxPreFormRedCount ,\r\n                    FRedUserName\r\n            FROM    dbo.t_TaxForm WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FRedDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FRedDate) <= 0 ");
            }
            strSql.Append(" GROUP BY FRedUserName\r\n          ) preFormRed ON payerAdd.FInputUserName = preFormRed.FRedUserName\r\n                          OR payerEdit.FUpdUserName = preFormRed.FRedUserName\r\n                          OR projectAdd.FInputUserName = preFormRed.FRedUserName\r\n                          OR projectEdit.FUpdUserName = preFormRed.FRedUserName\r\n                          OR preFormInput.FInputUserName = preFormRed.FRedUserName\r\n                          OR preFormInvalid.FInvalidUserName = preFormRed.FRedUserName\r\n          FULL JOIN \r\n    --发票正常\r\n          ( SELECT  count(*) AS FInvoiceFormInputCount ,\r\n                    FInputUserName\r\n            FROM    dbo.t_InvoiceForm WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FInputDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FInputDate) <= 0 ");
            }
            strSql.Append(" GROUP BY FInputUserName\r\n          ) InvoiceInput ON payerAdd.FInputUserName = InvoiceInput.FInputUserName\r\n                            OR payerEdit.FUpdUserName = InvoiceInput.FInputUserName\r\n                            OR projectAdd.FInputUserName = InvoiceInput.FInputUserName\r\n                            OR projectEdit.FUpdUserName = InvoiceInput.FInputUserName\r\n                            OR preFormInput.FInputUserName = InvoiceInput.FInputUserName\r\n                            OR preFormInvalid.FInvalidUserName = InvoiceInput.FInputUserName\r\n                            OR preFormRed.FRedUserName = InvoiceInput.FInputUserName\r\n          FULL JOIN \r\n    --发票作废\r\n          ( SELECT  count(*) AS FInvoiceFormInvalidCount ,\r\n                    FInvalidUserName\r\n            FROM    dbo.t_InvoiceForm WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FInvalidDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FInvalidDate) <= 0 ");
            }
            strSql.Append(" GROUP BY FInvalidUserName\r\n          ) InvoiceInvalid ON payerAdd.FInputUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR payerEdit.FUpdUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR projectAdd.FInputUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR projectEdit.FUpdUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR preFormInput.FInputUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR preFormInvalid.FInvalidUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR preFormRed.FRedUserName = InvoiceInvalid.FInvalidUserName\r\n                              OR InvoiceInput.FInputUserName = InvoiceInvalid.FInvalidUserName\r\n          FULL JOIN \r\n    --发票冲红\r\n          ( SELECT  count(*) AS FInvoiceFormRedCount ,\r\n                    FRedUserName\r\n            FROM    dbo.t_InvoiceForm WHERE 1=1 ");
            if (beginDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @BeginDate, FRedDate) >= 0 ");
            }
            if (endDate != "")
            {
                strSql.Append(" AND DATEDIFF(DAY, @EndDate, FRedDate) <= 0 ");
            }
            // The final parenthesis closes the derived table opened after FROM. There is no outer
            // WHERE or ORDER BY, so rows come back in whatever order SQL Server returns them.
            strSql.Append(" GROUP BY FRedUserName\r\n          ) InvoiceRed ON payerAdd.FInputUserName = InvoiceRed.FRedUserName\r\n                          OR payerEdit.FUpdUserName = InvoiceRed.FRedUserName\r\n                          OR projectAdd.FInputUserName = InvoiceRed.FRedUserName\r\n                          OR projectEdit.FUpdUserName = InvoiceRed.FRedUserName\r\n                          OR preFormInput.FInputUserName = InvoiceRed.FRedUserName\r\n                          OR preFormInvalid.FInvalidUserName = InvoiceRed.FRedUserName\r\n                          OR preFormRed.FRedUserName = InvoiceRed.FRedUserName\r\n                          OR InvoiceInput.FInputUserName = InvoiceRed.FRedUserName\r\n                          OR InvoiceInvalid.FInvalidUserName = InvoiceRed.FRedUserName\r\n        )");
            return DbHelperSQL.Query(strSql.ToString(), parameters);
		}

		#endregion  ExtensionMethod
	}
}
