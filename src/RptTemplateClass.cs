/*
 * Reads t_RptTemplateClass, the report template classes with a parent class number, name and flag.
 * GetList selects four columns with an optional caller filter. DataRowToModel turns one of those
 * rows into a model. GetFStdTemplateFileName looks up one file name by class number with a bound
 * parameter.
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
	/// 数据访问类:RptTemplateClass
	/// </summary>
	public class RptTemplateClass
	{
		#region  BasicMethod



		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public NetDiskPRJ.Model.RptTemplateClass DataRowToModel(DataRow row)
		{
			NetDiskPRJ.Model.RptTemplateClass model=new NetDiskPRJ.Model.RptTemplateClass();
			// A null row gives an empty model, and a database NULL becomes "" because DBNull is
			// not null.
			if (row != null)
			{
				if(row["FRptTemplateClassNo"]!=null)
				{
					model.FRptTemplateClassNo=row["FRptTemplateClassNo"].ToString();
				}
				if(row["FParentRptTemplateClassNo"]!=null)
				{
					model.FParentRptTemplateClassNo=row["FParentRptTemplateClassNo"].ToString();
				}
				if(row["FRptTemplateName"]!=null)
				{
					model.FRptTemplateName=row["FRptTemplateName"].ToString();
				}
				if(row["FFlag"]!=null)
				{
					model.FFlag=row["FFlag"].ToString();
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
			strSql.Append("select FRptTemplateClassNo,FParentRptTemplateClassNo,FRptTemplateName,FFlag ");
			strSql.Append(" FROM t_RptTemplateClass ");
			// Blank filter text returns every row; other text is appended verbatim after "where".
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return DbHelperSQL.Query(strSql.ToString());
		}


        /// <summary>
        /// 根据FRptTemplateClassNo查询文件名称
        /// </summary>
        public string GetFStdTemplateFileName(string FRptTemplateClassNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FStdTemplateFileName ");
            strSql.Append(" FROM t_RptTemplateClass ");
            strSql.Append(" where FRptTemplateClassNo=@FRptTemplateClassNo ");
			SqlParameter[] parameters = {
					new SqlParameter("@FRptTemplateClassNo", SqlDbType.NVarChar,20)			};
			parameters[0].Value = FRptTemplateClassNo;
            object obj = DbHelperSQL.GetSingle(strSql.ToString(),parameters);
            // When GetSingle returns null the method gives "", so a missing row and an empty
            // stored name look the same to the caller.
            if (obj != null)
            {
                return obj.ToString();
            } 
            return "";
		}
		#endregion  BasicMethod
	}
}
