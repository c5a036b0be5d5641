/*
 * Reads and adds yearly balance rows in t_SmallFundYearBal, each holding a year and an amount.
 * GetListAll returns the raw DataSet, AddYearAmount inserts one pair, and DataRowToModel turns one
 * returned row into a model; none of them keeps state between calls.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.Model;
using NetDiskPRJ.DBUtility;//Please add references
namespace NetDiskPRJ.DAL
{
    /// <summary>
    /// 数据访问类:SmallFundYearBal
    /// </summary>
    public class SmallFundYearBal
    {
        public SmallFundYearBal()
        { }
        #region  BasicMethod


        /// <summary>
        /// 获得年终结转小金库余额数据列表
        /// </summary>
        public DataSet GetListAll()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FYear,FBalAmount ");
            strSql.Append(" FROM t_SmallFundYearBal ");
            // Descending order puts the largest FYear first, so the latest year is row zero of the
            // first table.
            strSql.Append(" ORDER BY FYear DESC");
            return DbHelperSQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 新增加一条数据
        /// </summary>
        public void AddYearAmount(Decimal year,Decimal balAmount)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO t_SmallFundYearBal(");
            strSql.Append("FYear,FBalAmount)");
            strSql.Append(" values (");
            strSql.Append("@FYear,@FBalAmount)");
            // Both values are sent as Decimal parameters, matched to the statement by name.
            SqlParameter[] parameters = {
					new SqlParameter("@FYear", SqlDbType.Decimal,5),
					new SqlParameter("@FBalAmount", SqlDbType.Decimal,9)};
            parameters[0].Value = year;
            parameters[1].Value = balAmount;

            // The row count returned by ExecuteSql is discarded, and the method returns nothing to
            // the caller.
            DbHelperSQL.ExecuteSql(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.SmallFundYearBal DataRowToModel(DataRow row)
        {
            NetDiskPRJ.Model.SmallFundYearBal model = new NetDiskPRJ.Model.SmallFundYearBal();
            if (row != null)
            {
                // Each column is parsed only when its text is non-empty, so a DBNull year or
                // amount leaves the model's default instead of making Decimal.Parse throw.
                if (row["FYear"] != null && row["FYear"].ToString() != "")
                {
                    model.FYear =Decimal.Parse(row["FYear"].ToString());
                }
                if (row["FBalAmount"] != null && row["FBalAmount"].ToString() != "")
                {
                    model.FBalAmount =Decimal.Parse(row["FBalAmount"].ToString());
                }
            }
            return model;
        }

        #endregion  BasicMethod
    }
}
