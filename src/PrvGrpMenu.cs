/*
 * Reads and writes t_PrvGrpMenu, whose rows pair a menu item name with a group number. Each method
 * builds one statement and runs it through DbHelperSQL, and there is no shared state. The menu
 * lookup, Add and Delete bind parameters, while GetList appends the caller's filter text.
 * DataRowToModel copies the two columns of a returned row into a model.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using NetDiskPRJ.Model;//写好的模型类在这里进行引用
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 数据访问类:PrvGrpMenu
	/// </summary>
	public class PrvGrpMenu
	{
		public PrvGrpMenu()
		{}
		#region  BasicMethod



		/// <summary>
		/// 根据组名获取菜单
		/// </summary>
		public DataSet GetMenuListByGrpid(string groupNo)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select FMenuItemName,FGroupNo ");
			strSql.Append(" FROM t_PrvGrpMenu ");
			strSql.Append(" WHERE FGroupNo=@FGroupNo ");

			SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)};
			parameters[0].Value =groupNo;

			return DbHelperSQL.Query(strSql.ToString(),parameters);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public NetDiskPRJ.Model.PrvGrpMenu DataRowToModel(DataRow row)
		{
			NetDiskPRJ.Model.PrvGrpMenu model=new NetDiskPRJ.Model.PrvGrpMenu();
			// A null row gives an empty model. A database NULL is DBNull, not null, so it passes
			// the check and becomes "" through ToString.
			if (row != null)
			{
				if(row["FMenuItemName"]!=null)
				{
					model.FMenuItemName=row["FMenuItemName"].ToString();
				}
				if(row["FGroupNo"]!=null)
				{
					model.FGroupNo=row["FGroupNo"].ToString();
				}
			}
			return model;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select FMenuItemName,FGroupNo ");
			strSql.Append(" FROM t_PrvGrpMenu ");
			// A filter that is empty or only whitespace returns the whole table; otherwise the
			// text is appended verbatim after "where". A null filter throws on Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(NetDiskPRJ.Model.PrvGrpMenu model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into t_PrvGrpMenu(");
			strSql.Append("FMenuItemName,FGroupNo)");
			strSql.Append(" values (");
			strSql.Append("@FMenuItemName,@FGroupNo)");
			SqlParameter[] parameters = {
					new SqlParameter("@FMenuItemName", SqlDbType.VarChar,255),
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)};
			parameters[0].Value = model.FMenuItemName;
			parameters[1].Value = model.FGroupNo;

			// Returns true when at least one row is reported inserted, otherwise false.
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
		public bool Delete(string FMenuItemName,string FGroupNo)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from t_PrvGrpMenu ");
			strSql.Append(" where FMenuItemName=@FMenuItemName and FGroupNo=@FGroupNo ");
			SqlParameter[] parameters = {
					new SqlParameter("@FMenuItemName", SqlDbType.VarChar,255),
					new SqlParameter("@FGroupNo", SqlDbType.NVarChar,10)			};
			parameters[0].Value = FMenuItemName;
			parameters[1].Value = FGroupNo;

			// Both columns must match. Duplicate pairs are all removed and still give true, and no
			// match gives false.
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
		#endregion  BasicMethod
	}
}
