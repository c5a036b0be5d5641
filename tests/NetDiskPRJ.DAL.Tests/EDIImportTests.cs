/*
 * Runs Common.UpdateByEDI against the shared database fixture. The test seeds three tables, writes
 * one XML file per table, imports them with a table list, and then reads the tables back through
 * the DAL classes. WriteFile and Tables build the two inputs. Params flattens t_SysParam into one
 * sorted string so that a before and an after state can be compared in a single assertion. The
 * constructor empties the three tables, so each run starts from the same rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NetDiskPRJ.Common;
using NetDiskPRJ.DBUtility;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class EDIImportTests
    {
        private readonly StandInFixture db;

        public EDIImportTests(StandInFixture db)
        {
            this.db = db;
            db.Clear("t_SysParam", "t_SmallFundYearBal", "t_RptTemplate");
        }

        // writes <table>.xml into folder as the EDI export does: a DataSet with its schema
        private static void WriteFile(string folder, string table, params object[][] rows)
        {
            // The filter 1=0 returns no rows but keeps the live column set, so the written schema
            // matches the table and each row passed in must list its values in column order.
            DataSet ds = DbHelperSQL.Query("select * from " + table + " where 1=0");
            ds.Tables[0].TableName = table;
            foreach (object[] row in rows)
            {
                ds.Tables[0].Rows.Add(row);
            }
            ds.WriteXml(Path.Combine(folder, table + ".xml"), XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Each group of four strings becomes one row: table name, key field, identity flag and
        /// trigger flag; for example, twelve strings give three rows.
        /// </summary>
        private static DataRow[] Tables(params string[] tableKeyIdentityTrigger)
        {
            DataTable rows = new DataTable();
            foreach (string column in new[] { "tableName", "KEYField", "identity", "trigger" })
            {
                rows.Columns.Add(column);
            }
            for (int i = 0; i < tableKeyIdentityTrigger.Length; i += 4)
            {
                rows.Rows.Add(tableKeyIdentityTrigger.Skip(i).Take(4).ToArray());
            }
            return rows.Select();
        }

        private static string Params()
        {
            SysParam param = new SysParam();
            // Rows are ordered by FParamNo and joined as no=value pairs with semicolons, so two
            // rows give a result such as P1=a;P2=b.
            return string.Join(";", param.GetList("").Tables[0].Rows.Cast<DataRow>().Select(param.DataRowToModel).OrderBy(p => p.FParamNo).Select(p => p.FParamNo + "=" + p.FValue));
        }

        [Fact]
        public void UpdateByEDI_ReplacesKeyedRowsReloadsUnkeyedTablesAndKeepsIds()
        {
            db.Insert("t_SysParam", new { FParamNo = "P1", FParamName = "一", FValue = "old" });
            db.Insert("t_SysParam", new { FParamNo = "P2", FParamName = "二", FValue = "kept" });
            new SmallFundYearBal().AddYearAmount(2020, 1m);
            decimal existing = new RptTemplate().Add(new Model.RptTemplate { FTitle = "原有", FFilename = "a.frx", FContent = "", FRptTemplateClassNo = "C1", FVersion = "1", FIsForceUpdate = "0" });
            string folder = Directory.CreateTempSubdirectory().FullName;
            WriteFile(folder, "t_SysParam", new object[] { "P1", "一", "新值", null }, new object[] { "P3", "三", "added", "备注" });
            WriteFile(folder, "t_SmallFundYearBal", new object[] { 2024m, 10.5m }, new object[] { 2025m, 20m });
            WriteFile(folder, "t_RptTemplate", new object[] { 100, "导入", "b.frx", new string('x', 5000), "C1", new DateTime(2026, 5, 1), "2", "1" });

            // t_SysParam is keyed on FParamNo, t_SmallFundYearBal has no key, and t_RptTemplate is
            // keyed on FRptTemplateID with its identity and trigger options set to on.
            new Common().UpdateByEDI(Tables("t_SysParam", "FParamNo", "", "", "t_SmallFundYearBal", "", "", "", "t_RptTemplate", "FRptTemplateID", "on", "on"), folder);

            // The test expects one progress step for each listed table, which makes three here.
            Assert.Equal(3, GlobalUtil.ProgressStepCount);
            // P1 is replaced, P3 is added, and P2, which is absent from the file, stays as it was:
            // keyed rows are merged, not reloaded.
            Assert.Equal("P1=新值;P2=kept;P3=added", Params());
            // The 2020 row is gone, so the unkeyed table is expected to be emptied and reloaded
            // from the file.
            Assert.Equal(new[] { 2025m, 2024m }, new SmallFundYearBal().GetListAll().Tables[0].Rows.Cast<DataRow>().Select(r => (decimal)r["FYear"]));
            Model.RptTemplate imported = new RptTemplate().GetModel(100);
            // The explicit id 100 survives the import, and the 5000-character content arrives
            // whole.
            Assert.Equal(("导入", 5000, new DateTime(2026, 5, 1)), (imported.FTitle, imported.FContent.Length, imported.FLastUpdDate.Value));
            // The row added before the import keeps its own id and title.
            Assert.Equal("原有", new RptTemplate().GetModel(existing).FTitle);

            string second = Directory.CreateTempSubdirectory().FullName;
            WriteFile(second, "t_SysParam", new object[] { "P2", "二", "changed", null });
            // The second table in this list has no file, so the import is expected to throw
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new Common().UpdateByEDI(Tables("t_SysParam", "FParamNo", "", "", "t_NoFile", "", "", ""), second));

            // P2 is still kept, so the change to the failed import's first table must not be
            // applied: the import is expected to succeed or fail as a whole.
            Assert.Equal("P1=新值;P2=kept;P3=added", Params());
        }
    }
}
