/*
 * Reads every row of the apscattbl table, taking only the aps_tnam and aps_cmnt columns, and turns
 * them into a list of Model.Apscattbl objects. GetList runs the query through DbHelperSQL and
 * passes the first table of the result to DataTableToList, which copies the rows one by one.
 */
using System.Data;
using System.Text;
using NetDiskPRJ.DBUtility;//Please add references
using System.Data.SqlClient;
using System.Collections.Generic;
namespace NetDiskPRJ.DAL
{
	/// <summary>
	/// 数据字典
	/// </summary>
	public class Apscattbl
	{
		public Apscattbl()
		{}

        #region  ExtensionMethod
        public List<Model.Apscattbl> DataTableToList(System.Data.DataTable dt)
        {
            List<Model.Apscattbl> modelList = new List<Model.Apscattbl>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Model.Apscattbl model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new NetDiskPRJ.Model.Apscattbl();
                    // A DBNull cell becomes an empty string under ToString, so null and empty
                    // cells are both skipped and the property keeps its default. An empty table
                    // yields an empty list, never null.
                    if (dt.Rows[n]["aps_tnam"] != null && dt.Rows[n]["aps_tnam"].ToString() != "")
                    {
                        model.aps_tnam = dt.Rows[n]["aps_tnam"].ToString();
                    }
                    if (dt.Rows[n]["aps_cmnt"] != null && dt.Rows[n]["aps_cmnt"].ToString() != "")
                    {
                        model.aps_cmnt = dt.Rows[n]["aps_cmnt"].ToString();
                    }
                    modelList.Add(model);
                }
            }
            return modelList;
        }
        #endregion  ExtensionMethod

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model.Apscattbl> GetList()
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select aps_tnam,aps_cmnt ");
            strSql.Append(" FROM apscattbl ");
            return DataTableToList(DbHelperSQL.Query(strSql.ToString()).Tables[0]);
        }
	}
}
