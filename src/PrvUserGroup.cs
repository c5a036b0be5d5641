/*
 * Manages t_PrvUserGroup, which links a login id FLogID to a group number FGroupNo with one row
 * per pairing. Lookups return DataSets, either for one login id or for a free-form condition, and
 * DataRowToModel maps a single row into a model. Adds and deletes each run one parameterized
 * statement through DbHelperSQL. They return true only when at least one row changed.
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
	/// 数据访问类:t_PrvUserGroup
	/// </summary>
	public class PrvUserGroup
	{
		public PrvUserGroup()
		{}

        //获取职员组
        public DataSet GetGrpListByLogid(string logID)
        {
            // Selects every group pairing for one login id. For a user in no group, the query
            // matches no rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FLogID,FGroupNo from t_PrvUserGroup ");
            strSql.Append(" WHERE FLogID=@FLogID ");
            SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30)			};
            parameters[0].Value = logID; 
            return DbHelperSQL.Query(strSql.ToString(), parameters);
        }


        //获得数据列表
        public DataSet GetList(string strWhere)
        {
            // strWhere is appended after WHERE exactly as given, so it must be a complete SQL
            // condition. A whitespace-only string returns all pairings, and a null one throws at
            // Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FLogID,FGroupNo ");
            strSql.Append(" FROM t_PrvUserGroup ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.PrvUserGroup DataRowToModel(DataRow row)
        {
            NetDiskPRJ.Model.PrvUserGroup model = new NetDiskPRJ.Model.PrvUserGroup();
            if (row != null)
            {
                // NULL values arrive as DBNull, whose ToString is empty, so the fields become
                // empty strings rather than null.
                if (row["FLogID"] != null)
                {
                    model.FLogID = row["FLogID"].ToString();
                }
                if (row["FGroupNo"] != null)
                {
                    model.FGroupNo = row["FGroupNo"].ToString();
                }
            }
            return model;
        }

		#region  ExtensionMethod


            /// <summary>
        /// 删除该组的所有数据
        /// </summary>
        public bool DeleteGrpById(string groupNo)
        {
            // Removes every membership of the group at once, whatever the login id. A group with
            // no members returns false even though the statement ran.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from t_PrvUserGroup ");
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
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(NetDiskPRJ.Model.PrvUserGroup model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into t_PrvUserGroup(");
            strSql.Append("FLogID,FGroupNo)");
            strSql.Append(" values (");
            strSql.Append("@FLogID,@FGroupNo)");
            // The sizes 30 and 10 match those used for these fields by the lookups and deletes
            // here and by PrvGroup.
            SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30),
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)};
            parameters[0].Value = model.FLogID;
            parameters[1].Value = model.FGroupNo;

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
        public bool Delete(string logID,string groupNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from t_PrvUserGroup ");
            // Both keys must match, so only this one pairing is removed and the user's other group
            // memberships stay.
            strSql.Append(" where FLogID=@FLogID and FGroupNo=@FGroupNo ");
            SqlParameter[] parameters = {
					new SqlParameter("@FLogID", SqlDbType.NVarChar,30),
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)};
            parameters[0].Value = logID;
            parameters[1].Value = groupNo;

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
