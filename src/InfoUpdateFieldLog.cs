/*
 * Stores and reads field-level change records in t_InfoUpdateFieldLog, each naming a table, a
 * source record, a field, the old and new content, the date and the user. Add turns every model in
 * a list into its own parameterised insert command and hands the whole list to DbHelperSQL in one
 * call, sending nothing when the list is empty. GetModelList and GetModelListByProject run a
 * select, the first with caller-supplied filter text and the second bound to one source ID within
 * t_Project, and both map each row through DataRowToModel.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.Model;
using NetDiskPRJ.DBUtility;//Please add references
using System.Collections.Generic;
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 数据访问类:InfoUpdateFieldLog
	/// </summary>
	public class InfoUpdateFieldLog
	{
		public InfoUpdateFieldLog()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public void Add(List<NetDiskPRJ.Model.InfoUpdateFieldLog> modelList)
		{			
			StringBuilder strSql=new StringBuilder();
			CommandInfo cmdInfo = new CommandInfo();
			List<CommandInfo> cmdInfoList = new List<CommandInfo>();
			foreach (var model in modelList)
			{
				// A fresh builder and CommandInfo are made for each model so every list entry
				// keeps its own text and parameters; reusing one object would leave all entries
				// pointing at the last model's values.
				strSql = new StringBuilder();
				cmdInfo = new CommandInfo();
				strSql.Append("insert into t_InfoUpdateFieldLog(");
				strSql.Append("FFieldName,FUpdateDate,FOldContent,FNewContent,FInfoSourceID,FUpdLogID,FUpdUserName,FTableName)");
				strSql.Append(" values (");
				strSql.Append("@FFieldName,@FUpdateDate,@FOldContent,@FNewContent,@FInfoSourceID,@FUpdLogID,@FUpdUserName,@FTableName)");
				// Each insert is followed by select @@IDENTITY, so the command also returns the
				// identity value generated for its row.
				strSql.Append(";select @@IDENTITY");
				// A new parameter array is built per model because each CommandInfo holds on to
				// its own array.
				SqlParameter[] parameters = {
					new SqlParameter("@FFieldName", SqlDbType.VarChar,60),
					new SqlParameter("@FUpdateDate", SqlDbType.DateTime),
					new SqlParameter("@FOldContent", SqlDbType.NVarChar,255),
					new SqlParameter("@FNewContent", SqlDbType.NVarChar,255),
					new SqlParameter("@FInfoSourceID", SqlDbType.NVarChar,50),
					new SqlParameter("@FUpdLogID", SqlDbType.NVarChar,30),
					new SqlParameter("@FUpdUserName", SqlDbType.NVarChar,30),
					new SqlParameter("@FTableName", SqlDbType.VarChar,255)};
				// Values are set by position and must follow the declaration order above.
				parameters[0].Value = model.FFieldName;
				parameters[1].Value = model.FUpdateDate;
				parameters[2].Value = model.FOldContent;
				parameters[3].Value = model.FNewContent;
				parameters[4].Value = model.FInfoSourceID;
				parameters[5].Value = model.FUpdLogID;
				parameters[6].Value = model.FUpdUserName;
				parameters[7].Value = model.FTableName;
				cmdInfo.CommandText = strSql.ToString();
				cmdInfo.Parameters = parameters;
				cmdInfoList.Add(cmdInfo);

			}
			// An empty input list results in no database call at all.
			if (cmdInfoList.Count > 0)
			{
				// All commands go through ExecuteSqlTranWithIndentity in a single call; whatever
				// that call returns is discarded.
				DbHelperSQL.ExecuteSqlTranWithIndentity(cmdInfoList);

			}
			
		}

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<NetDiskPRJ.Model.InfoUpdateFieldLog> GetModelList(string strWhere)
        {
            List<NetDiskPRJ.Model.InfoUpdateFieldLog> modelList = new List<Model.InfoUpdateFieldLog>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * FROM t_InfoUpdateFieldLog ");
            // An empty strWhere reads the whole table; any other text is placed after WHERE as
            // written.
            if (strWhere != "")
            {
                strSql.Append(" WHERE " + strWhere);
            }
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            // With no rows the method returns an empty list rather than null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    NetDiskPRJ.Model.InfoUpdateFieldLog model = DataRowToModel(row);
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得项目修改记录列表
        /// </summary>
        public List<NetDiskPRJ.Model.InfoUpdateFieldLog> GetModelListByProject(string projectID)
        {
            List<NetDiskPRJ.Model.InfoUpdateFieldLog> modelList = new List<Model.InfoUpdateFieldLog>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT FUpdateID,FFieldName,FUpdateDate,FOldContent,FNewContent,FInfoSourceID,FUpdLogID,FUpdUserName,FTableName FROM t_InfoUpdateFieldLog ");
            // The table name is fixed in the statement, so only changes logged against t_Project
            // for the given ID are returned.
            strSql.Append(" WHERE FInfoSourceID=@FInfoSourceID AND FTableName='t_Project'");
            // projectID is bound as an NVarChar(50) parameter rather than written into the
            // statement text.
            SqlParameter[] parameters = {
					new SqlParameter("@FInfoSourceID", SqlDbType.NVarChar,50)};
            parameters[0].Value = projectID;

            DataSet ds = DbHelperSQL.Query(strSql.ToString(),parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    NetDiskPRJ.Model.InfoUpdateFieldLog model = DataRowToModel(row);
                    modelList.Add(model);
                }
            }
            return modelList;
        }


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public NetDiskPRJ.Model.InfoUpdateFieldLog DataRowToModel(DataRow row)
		{
			NetDiskPRJ.Model.InfoUpdateFieldLog model=new NetDiskPRJ.Model.InfoUpdateFieldLog();
			// A null row yields a model with every property at its default instead of an
			// exception.
			if (row != null)
			{
				// FUpdateID and FUpdateDate are parsed only when their text is non-empty, since a
				// DBNull value becomes an empty string that decimal.Parse and DateTime.Parse would
				// reject.
				if(row["FUpdateID"]!=null && row["FUpdateID"].ToString()!="")
				{
					model.FUpdateID=decimal.Parse(row["FUpdateID"].ToString());
				}
				// String columns are copied without an emptiness check, so a DBNull value becomes
				// an empty string on the model rather than staying at its default.
				if(row["FFieldName"]!=null)
				{
					model.FFieldName=row["FFieldName"].ToString();
				}
				if(row["FUpdateDate"]!=null && row["FUpdateDate"].ToString()!="")
				{
					model.FUpdateDate=DateTime.Parse(row["FUpdateDate"].ToString());
				}
				if(row["FOldContent"]!=null)
				{
					model.FOldContent=row["FOldContent"].ToString();
				}
				if(row["FNewContent"]!=null)
				{
					model.FNewContent=row["FNewContent"].ToString();
				}
				if(row["FInfoSourceID"]!=null)
				{
					model.FInfoSourceID=row["FInfoSourceID"].ToString();
				}
				if(row["FUpdLogID"]!=null)
				{
					model.FUpdLogID=row["FUpdLogID"].ToString();
				}
				if(row["FUpdUserName"]!=null)
				{
					model.FUpdUserName=row["FUpdUserName"].ToString();
				}
				if(row["FTableName"]!=null)
				{
					model.FTableName=row["FTableName"].ToString();
				}
			}
			return model;
		}


		#endregion  BasicMethod
	}
}
