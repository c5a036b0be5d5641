/*
 * Reads, checks, inserts, updates and deletes rows of t_PrvGroup, each identified by its FGroupNo.
 * GetList returns a DataSet whose rows DataRowToModel can map one by one into models. The other
 * methods each send a single parameterized statement through DbHelperSQL. The write methods report
 * success as whether at least one row was affected.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using NetDiskPRJ.Model;
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 数据访问类:t_PrvGroup
	/// </summary>
	public class PrvGroup
	{
		public PrvGroup()
		{}

		//获得数据列表
        public DataSet GetList(string strWhere)
        {
            // strWhere is appended after WHERE exactly as given, so it must be a complete SQL
            // condition. A blank or whitespace-only string returns every group, and a null one
            // throws at Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FGroupNo,FGroupName,FNote ");
            strSql.Append(" FROM t_PrvGroup ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.PrvGroup DataRowToModel(DataRow row)
        {
            NetDiskPRJ.Model.PrvGroup model = new NetDiskPRJ.Model.PrvGroup();
            if (row != null)
            {
                // NULL values come through as DBNull, whose ToString is empty, so each field ends
                // up as an empty string rather than null.
                if (row["FGroupNo"] != null)
                {
                    model.FGroupNo = row["FGroupNo"].ToString();
                }
                if (row["FGroupName"] != null)
                {
                    model.FGroupName = row["FGroupName"].ToString();
                }
                if (row["FNote"] != null)
                {
                    model.FNote = row["FNote"].ToString();
                }
            }
            return model;
        }

		#region  ExtensionMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool ExistsGrp(string groupNo)
        {
            // count(1) gives the number of rows carrying this FGroupNo, and that count is passed
            // to DbHelperSQL.Exists to produce the boolean.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from t_PrvGroup");
            strSql.Append(" where FGroupNo=@FGroupNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)			};
            parameters[0].Value = groupNo;

            return DbHelperSQL.Exists(strSql.ToString(), parameters);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(NetDiskPRJ.Model.PrvGroup model)
        {
            // All three columns are written. Add does not call ExistsGrp itself, so checking for
            // an existing number first is left to the caller.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into t_PrvGroup(");
            strSql.Append("FGroupNo,FGroupName,FNote)");
            strSql.Append(" values (");
            strSql.Append("@FGroupNo,@FGroupName,@FNote)");
            SqlParameter[] parameters = {
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10),
					new SqlParameter("@FGroupName", SqlDbType.NVarChar,50),
					new SqlParameter("@FNote", SqlDbType.NVarChar,255)};
            parameters[0].Value = model.FGroupNo;
            parameters[1].Value = model.FGroupName;
            parameters[2].Value = model.FNote;

            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
            // True means at least one row was inserted, and false means none was.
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
        public bool Update(NetDiskPRJ.Model.PrvGroup model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update t_PrvGroup set ");
            strSql.Append("FGroupName=@FGroupName,");
            strSql.Append("FNote=@FNote");
            // FGroupNo is only the match key and is never changed here. A model whose FGroupNo
            // matches no row makes the method return false.
            strSql.Append(" where FGroupNo=@FGroupNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FGroupName", SqlDbType.NVarChar,50),
					new SqlParameter("@FNote", SqlDbType.NVarChar,255),
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)};
            parameters[0].Value = model.FGroupName;
            parameters[1].Value = model.FNote;
            parameters[2].Value = model.FGroupNo;

            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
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
        public bool Delete(string groupNo)
        {
            // Only the group row itself is removed. Membership rows in t_PrvUserGroup are removed
            // separately by PrvUserGroup.DeleteGrpById, and deleting a number that does not exist
            // returns false.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from t_PrvGroup ");
            strSql.Append(" where FGroupNo=@FGroupNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)			};
            parameters[0].Value = groupNo;

            int rows = DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
		#endregion  ExtensionMethod
	}
}
