/*
 * Reads and batch-updates rows of t_SysBillList through DbHelperSQL. GetList returns a DataSet of
 * thirteen columns, exactly the ones DataRowToModel reads into a NetDiskPRJ.Model.SysBillList.
 * UpdateByModelList writes back the prefix, postfix, start value and length of each given model,
 * one update command per model, and hands all of them to DbHelperSQL.ExecuteSqlTran in a single
 * list.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using System.Collections.Generic;
namespace NetDiskPRJ.DAL
{
    /// <summary>
    /// 数据访问类:SysBillList
    /// </summary>
    public class SysBillList
    {
        public SysBillList()
        { }
        
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select FBillID,FBillName,FPrefix,FPostfix,FStartID,Fcont,FBillLen,Ffillwith,FTableName,FField,FhandInput,FModifyOperator,FpreLen ");
            strSql.Append(" FROM t_SysBillList ");
            // strWhere is appended as-is after " where ". A blank string returns every row, and a
            // null one throws NullReferenceException at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public NetDiskPRJ.Model.SysBillList DataRowToModel(DataRow row)
        {
            // A null row yields an unfilled model, not null. Text columns that are NULL arrive as
            // DBNull, whose ToString is "", so they are stored as empty strings.
            NetDiskPRJ.Model.SysBillList model = new NetDiskPRJ.Model.SysBillList();
            if (row != null)
            {
                // The numeric columns need the "" test. Without it, a NULL FBillID, FStartID,
                // FBillLen or FpreLen would reach int.Parse or decimal.Parse as "" and throw
                // FormatException.
                if (row["FBillID"] != null && row["FBillID"].ToString() != "")
                {
                    model.FBillID = int.Parse(row["FBillID"].ToString());
                }
                if (row["FBillName"] != null)
                {
                    model.FBillName = row["FBillName"].ToString();
                }
                if (row["FPrefix"] != null)
                {
                    model.FPrefix = row["FPrefix"].ToString();
                }
                if (row["FPostfix"] != null)
                {
                    model.FPostfix = row["FPostfix"].ToString();
                }
                if (row["FStartID"] != null && row["FStartID"].ToString() != "")
                {
                    model.FStartID = decimal.Parse(row["FStartID"].ToString());
                }
                if (row["Fcont"] != null)
                {
                    model.Fcont = row["Fcont"].ToString();
                }
                if (row["FBillLen"] != null && row["FBillLen"].ToString() != "")
                {
                    model.FBillLen = int.Parse(row["FBillLen"].ToString());
                }
                if (row["Ffillwith"] != null)
                {
                    model.Ffillwith = row["Ffillwith"].ToString();
                }
                if (row["FTableName"] != null)
                {
                    model.FTableName = row["FTableName"].ToString();
                }
                if (row["FField"] != null)
                {
                    model.FField = row["FField"].ToString();
                }
                if (row["FhandInput"] != null)
                {
                    model.FhandInput = row["FhandInput"].ToString();
                }
                if (row["FModifyOperator"] != null)
                {
                    model.FModifyOperator = row["FModifyOperator"].ToString();
                }
                if (row["FpreLen"] != null && row["FpreLen"].ToString() != "")
                {
                    model.FpreLen = int.Parse(row["FpreLen"].ToString());
                }
            }
            return model;
        }

        /// <summary>
        /// 批量更新数据
        /// </summary>
        public void UpdateByModelList(List<NetDiskPRJ.Model.SysBillList> ModelUpdateList)
        {
            // Each model becomes one update keyed by FBillID, touching only FPrefix, FPostfix,
            // FStartID and FBillLen. Three models give three commands in one list.
            List<CommandInfo> cmdList = new List<CommandInfo>();
            CommandInfo c = new CommandInfo();
            StringBuilder strSql = new StringBuilder();
            foreach (NetDiskPRJ.Model.SysBillList m in ModelUpdateList)
            {
                // A new CommandInfo, StringBuilder and parameter array are made on each pass.
                // Every command in cmdList holds its own text and values rather than sharing the
                // last model's.
                c = new CommandInfo();
                strSql = new StringBuilder();
                strSql.Append("update t_SysBillList set ");
                strSql.Append("FPrefix=@FPrefix,");
                strSql.Append("FPostfix=@FPostfix,");
                strSql.Append("FStartID=@FStartID,");
                strSql.Append("FBillLen=@FBillLen");
                strSql.Append(" where FBillID=@FBillID");
                SqlParameter[] parameters = {
					new SqlParameter("@FPrefix", SqlDbType.VarChar,25),
					new SqlParameter("@FPostfix", SqlDbType.VarChar,25),
					new SqlParameter("@FStartID", SqlDbType.Decimal,18),
					new SqlParameter("@FBillLen", SqlDbType.Int,4),
					new SqlParameter("@FBillID", SqlDbType.Int,4)};
                parameters[0].Value = m.FPrefix;
                parameters[1].Value = m.FPostfix;
                parameters[2].Value = m.FStartID;
                parameters[3].Value = m.FBillLen;
                parameters[4].Value = m.FBillID;

                c.CommandText = strSql.ToString();
                c.Parameters = parameters;
                cmdList.Add(c);
            }
            // An empty ModelUpdateList builds no commands, so DbHelperSQL.ExecuteSqlTran is not
            // called at all.
            if (cmdList.Count > 0)
            {
                DbHelperSQL.ExecuteSqlTran(cmdList);
            }
        }
    }
}
