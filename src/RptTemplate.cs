/*
 * Reads and writes rows of the t_RptTemplate table through the static DbHelperSQL helper, building
 * each statement as text and passing values as typed SqlParameter objects. Add inserts a row and
 * returns the new identity from the same batch, while Update and UpdateFContent rewrite a row
 * found by FRptTemplateID and report whether any row changed. Each single-row getter runs a query
 * and hands its first row to DataRowToModel, which copies columns into a model and skips some
 * columns that a query did not select. The two list methods return raw DataSets, with an optional
 * filter supplied by the caller.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using NetDiskPRJ.Model;
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 数据访问类:RptTemplate
	/// </summary>
	public class RptTemplate
	{
		public RptTemplate()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public decimal Add(NetDiskPRJ.Model.RptTemplate model)
		{
			// The insert and the identity select run as one batch, so the new FRptTemplateID comes
			// back from this single call; FLastUpdDate is set by the server's getdate() and is
			// never taken from the model.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into t_RptTemplate(");
			strSql.Append("FTitle,FFilename,FContent,FRptTemplateClassNo,FLastUpdDate,FVersion,FIsForceUpdate)");
			strSql.Append(" values (");
			strSql.Append("@FTitle,@FFilename,@FContent,@FRptTemplateClassNo,getdate(),@FVersion,@FIsForceUpdate)");
			strSql.Append(";select @@IDENTITY");
			// Parameters are positional, so the parameters[i].Value assignments below must follow
			// this array's order; size -1 for FContent maps to nvarchar(max).
			SqlParameter[] parameters = {
					new SqlParameter("@FTitle", SqlDbType.NVarChar,80),
					new SqlParameter("@FFilename", SqlDbType.NVarChar,255),
					new SqlParameter("@FContent", SqlDbType.NVarChar,-1),
					new SqlParameter("@FRptTemplateClassNo", SqlDbType.NVarChar,20),
					new SqlParameter("@FVersion", SqlDbType.NVarChar,50),
                    new SqlParameter("@FIsForceUpdate", SqlDbType.NVarChar,1)};
			parameters[0].Value = model.FTitle;
			parameters[1].Value = model.FFilename;
			parameters[2].Value = model.FContent;
			parameters[3].Value = model.FRptTemplateClassNo;
			parameters[4].Value = model.FVersion;
			parameters[5].Value = model.FIsForceUpdate;
			// The batch's final select yields the identity as a scalar; a null result becomes 0,
			// and any other value is converted to decimal, so an identity of 17 returns 17m.
			object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
			if (obj == null)
			{
				return 0;
			}
			else
			{
				return Convert.ToDecimal(obj);
			}
		}

        /// <summary>
        /// 判断是否还存在此文件名
        /// </summary>
        public bool ExistsFFilename(string FFilename)
        {
            // Counts the rows that have exactly this file name and returns what DbHelperSQL.Exists
            // makes of that count.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from t_RptTemplate");
            strSql.Append(" where FFilename=@FFilename");
            SqlParameter[] parameters = {
					new SqlParameter("@FFilename", SqlDbType.NVarChar,255)};
            parameters[0].Value = FFilename;
            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }

        public bool UpdateFContent(NetDiskPRJ.Model.RptTemplate model)
        {
            // Rewrites only FContent and the server timestamp, leaving title, file name, version
            // and class untouched; only model.FContent and model.FRptTemplateID are read.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update t_RptTemplate set ");
            strSql.Append("FContent=@FContent,FLastUpdDate=getdate()");
            strSql.Append(" where FRptTemplateID=@FRptTemplateID");
            SqlParameter[] parameters = {
					new SqlParameter("@FContent", SqlDbType.NVarChar,-1),
					new SqlParameter("@FRptTemplateID", SqlDbType.Decimal,9)};
            parameters[0].Value = model.FContent;
            parameters[1].Value = model.FRptTemplateID;
            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
            // Any matched row counts as success, so an ID with no row yields false.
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
		/// 更新一条数据
		/// </summary>
		public bool Update(NetDiskPRJ.Model.RptTemplate model)
		{
			// Overwrites every editable column except FRptTemplateClassNo, which keeps the value
			// it had at insert; FLastUpdDate is refreshed by getdate() again.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update t_RptTemplate set ");
			strSql.Append("FTitle=@FTitle,");
			strSql.Append("FFilename=@FFilename,");
			strSql.Append("FContent=@FContent,");
			strSql.Append("FLastUpdDate=getdate(),");
			strSql.Append("FVersion=@FVersion,");
			strSql.Append("FIsForceUpdate=@FIsForceUpdate");
			strSql.Append(" where FRptTemplateID=@FRptTemplateID");
			// Here the ID parameter sits at index 4 and FIsForceUpdate at index 5, so the value
			// assignments below must stay aligned with this order.
			SqlParameter[] parameters = {
					new SqlParameter("@FTitle", SqlDbType.NVarChar,80),
					new SqlParameter("@FFilename", SqlDbType.NVarChar,255),
					new SqlParameter("@FContent", SqlDbType.NVarChar,-1),
					new SqlParameter("@FVersion", SqlDbType.NVarChar,50),
					new SqlParameter("@FRptTemplateID", SqlDbType.Decimal,9),
                    new SqlParameter("@FIsForceUpdate", SqlDbType.NVarChar,20)};
			parameters[0].Value = model.FTitle;
			parameters[1].Value = model.FFilename;
			parameters[2].Value = model.FContent;
			parameters[3].Value = model.FVersion;
			parameters[4].Value = model.FRptTemplateID;
			parameters[5].Value = model.FIsForceUpdate;
			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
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
		/// 删除一条数据
		/// </summary>
		public bool Delete(decimal FRptTemplateID)
		{
			
			// Deletes by ID and returns false when no row had that ID, for example one that was
			// already deleted.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from t_RptTemplate ");
			strSql.Append(" where FRptTemplateID=@FRptTemplateID");
			SqlParameter[] parameters = {
					new SqlParameter("@FRptTemplateID", SqlDbType.Decimal)			};
			parameters[0].Value = FRptTemplateID;

			int rows=DbHelperSQL.ExecuteSql(strSql.ToString(),parameters);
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
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.RptTemplate GetModelAddFStdTemplateFileName(decimal FRptTemplateID)
        {
            StringBuilder strSql = new StringBuilder();
            // Joins t_RptTemplateClass on FRptTemplateClassNo to bring in FStdTemplateFileName, so
            // a template whose class number has no matching class row yields no row and the method
            // returns null.
            strSql.Append("select  top 1 FRptTemplateID,FTitle,FFilename,FContent,a.FRptTemplateClassNo,FLastUpdDate,FVersion,b.FStdTemplateFileName from t_RptTemplate a,t_RptTemplateClass b ");
            // This select has no FIsForceUpdate column, so DataRowToModel's Columns.Contains check
            // leaves that property of the model unset.
            strSql.Append(" where a.FRptTemplateClassNo=b.FRptTemplateClassNo and FRptTemplateID=@FRptTemplateID");
            SqlParameter[] parameters = {
					new SqlParameter("@FRptTemplateID", SqlDbType.Decimal)			};
            parameters[0].Value = FRptTemplateID;

            DataSet ds = DbHelperSQL.Query(strSql.ToString(), parameters);
            // Only the first row is mapped; with "top 1" there is at most one.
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
		/// 得到一个对象实体
		/// </summary>
		public NetDiskPRJ.Model.RptTemplate GetModel(decimal FRptTemplateID)
		{
			
			StringBuilder strSql=new StringBuilder();
			// Unlike the joined variant, this reads FIsForceUpdate but not FStdTemplateFileName,
			// so the returned model's FStdTemplateFileName stays unset; null comes back when no
			// row has the ID.
			strSql.Append("select  top 1 FRptTemplateID,FTitle,FFilename,FContent,FRptTemplateClassNo,FLastUpdDate,FVersion,FIsForceUpdate from t_RptTemplate ");
			strSql.Append(" where FRptTemplateID=@FRptTemplateID");
			SqlParameter[] parameters = {
					new SqlParameter("@FRptTemplateID", SqlDbType.Decimal)			};
			parameters[0].Value = FRptTemplateID;

			DataSet ds=DbHelperSQL.Query(strSql.ToString(),parameters);
			if(ds.Tables[0].Rows.Count>0)
			{
				return DataRowToModel(ds.Tables[0].Rows[0]);
			}
			else
			{
				return null;
			}
		}


        public NetDiskPRJ.Model.RptTemplate DataRowToModel(DataRow row)
        {
            // A null row still yields an empty model, not null.
            NetDiskPRJ.Model.RptTemplate model = new NetDiskPRJ.Model.RptTemplate();
            if (row != null)
            {
                // The ID and date columns are parsed from their string form and skipped when that
                // text is empty, which is what DBNull converts to; a DBNull FLastUpdDate therefore
                // leaves the model's default date.
                if (row["FRptTemplateID"] != null && row["FRptTemplateID"].ToString() != "")
                {
                    model.FRptTemplateID = decimal.Parse(row["FRptTemplateID"].ToString());
                }
                // A DBNull value is not C# null, so this check passes and a DBNull title becomes
                // "" on the model.
                if (row["FTitle"] != null)
                {
                    model.FTitle = row["FTitle"].ToString();
                }
                if (row["FFilename"] != null)
                {
                    model.FFilename = row["FFilename"].ToString();
                }
                // These columns are guarded by Columns.Contains because some queries omit them:
                // GetList leaves out FContent and GetModel leaves out FStdTemplateFileName.
                // Without the check, the name indexer throws ArgumentException for a missing
                // column.
                if (row.Table.Columns.Contains("FContent"))
                {
                    if (row["FContent"] != null)
                    {
                        model.FContent = row["FContent"].ToString();
                    }
                }
                if (row.Table.Columns.Contains("FStdTemplateFileName"))
                {
                    if (row["FStdTemplateFileName"] != null)
                    {
                        model.FStdTemplateFileName = row["FStdTemplateFileName"].ToString();
                    }
                }
                if (row.Table.Columns.Contains("FIsForceUpdate"))
                {
                    if (row["FIsForceUpdate"] != null)
                    {
                        model.FIsForceUpdate = row["FIsForceUpdate"].ToString();
                    }
                }
                // The class number, title, file name, version, ID and date are read without a
                // column check, so any result passed to this method must select all of them.
                if (row["FRptTemplateClassNo"] != null)
                {
                    model.FRptTemplateClassNo = row["FRptTemplateClassNo"].ToString();
                }
                if (row["FLastUpdDate"] != null && row["FLastUpdDate"].ToString() != "")
                {
                    model.FLastUpdDate = DateTime.Parse(row["FLastUpdDate"].ToString());
                }
                if (row["FVersion"] != null)
                {
                    model.FVersion = row["FVersion"].ToString();
                }
                if (row.Table.Columns.Contains("FIsForceUpdate"))
                {
                    if (row["FIsForceUpdate"] != null)
                    {
                        model.FIsForceUpdate = row["FIsForceUpdate"].ToString();
                    }
                }
            }
            return model;
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
        public DataSet GetListByFContent(string strWhere)
        {
            // Same columns as GetList plus FContent, so the returned rows can be large.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FRptTemplateID,FTitle,FFilename,FContent,FRptTemplateClassNo,FLastUpdDate,FVersion,FIsForceUpdate ");
            strSql.Append(" FROM t_RptTemplate ");
            // Any non-blank strWhere is appended as is after "where"; a blank or whitespace-only
            // string returns every row.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			// Leaves out FContent so that listing stays light; a row from this result can still go
			// through DataRowToModel, which checks for that column.
			strSql.Append("select FRptTemplateID,FTitle,FFilename,FRptTemplateClassNo,FLastUpdDate,FVersion,FIsForceUpdate ");
			strSql.Append(" FROM t_RptTemplate ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}

		#endregion  BasicMethod
   
	}
}
