/*
 * Reads rows of t_SysParam, each holding a parameter number, name, value and note. GetList and
 * GetStampTaxList return DataSets, and DataRowToModel maps one row into a model with every field
 * kept as text.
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
	/// 数据访问类:t_SysParam
	/// </summary>
	public class SysParam
	{
		public SysParam()
		{}

		//获得数据列表
        public DataSet GetList(string strWhere)
        {
            // strWhere is appended after WHERE exactly as given, so it must be a complete
            // condition. A whitespace-only string returns every parameter, and a null one throws
            // at Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FParamNo,FParamName,FValue,FNote ");
            strSql.Append(" FROM t_SysParam ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        ///  查询单据印花税相关信息
        /// </summary>
        public DataSet GetStampTaxList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT FParamNo,FParamName,FValue,FNote ");
            strSql.Append(" FROM t_SysParam ");
            // Only rows whose FParamNo is one of the two fixed keys StampTaxCD or StampTaxRate are
            // selected, and FValue stays a string here.
            strSql.Append(" WHERE  FParamNo='StampTaxCD' OR FParamNo='StampTaxRate'");
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.SysParam DataRowToModel(DataRow row)
        {
            NetDiskPRJ.Model.SysParam model = new NetDiskPRJ.Model.SysParam();
            if (row != null)
            {
                // NULL values arrive as DBNull, whose ToString is empty, so each field becomes an
                // empty string rather than null.
                if (row["FParamNo"] != null)
                {
                    model.FParamNo = row["FParamNo"].ToString();
                }
                if (row["FParamName"] != null)
                {
                    model.FParamName = row["FParamName"].ToString();
                }
                if (row["FValue"] != null)
                {
                    model.FValue = row["FValue"].ToString();
                }
                if (row["FNote"] != null)
                {
                    model.FNote = row["FNote"].ToString();
                }
            }
            return model;
        }
	}
}
