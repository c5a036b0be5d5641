/*
 * Checks the read-mostly reference DAL classes: the table and column data dictionary, bill
 * numbering, system parameters and year-end balances. Reference rows go in through the fixture's
 * Insert and are read back through each class's GetList variant and DataRowToModel. The update
 * tests read back what UpdateByModelList wrote. Each test starts with the five tables empty.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class ReferenceDataTests
    {
        /// <summary>
        /// Kept so that tests can insert reference rows after the constructor has run.
        /// </summary>
        private readonly StandInFixture db;

        public ReferenceDataTests(StandInFixture db)
        {
            this.db = db;
            db.Clear("apscattbl", "apscatcol", "t_SysBillList", "t_SysParam", "t_SmallFundYearBal");
        }

        [Fact]
        public void DataDictionary_GetList()
        {
            db.Insert("apscattbl", new { aps_tnam = "t_TaxPayer", aps_cmnt = "纳税人" });

            List<Model.Apscattbl> list = new Apscattbl().GetList();

            Assert.Equal("纳税人", list.Single().aps_cmnt);
        }

        [Fact]
        public void ColumnSettings_TrackColumnsAndUpdateInOneTransaction()
        {
            // These are three columns over two tables. Only the two FName columns are tracked, so
            // GetTrackColumn("t_Project") yields just FName.
            db.Insert("apscatcol", new { aps_tnam = "t_Project", aps_cnam = "FName", aps_order = 1, aps_require = 1, FIsChangeTrack = "Y" });
            db.Insert("apscatcol", new { aps_tnam = "t_Project", aps_cnam = "FNote", aps_order = 2, aps_require = 0, FIsChangeTrack = "N" });
            db.Insert("apscatcol", new { aps_tnam = "t_TaxPayer", aps_cnam = "FName", aps_order = 1, aps_require = 0, FIsChangeTrack = "Y" });
            Apscatcol col = new Apscatcol();
            Assert.Equal("FName", col.GetTrackColumn("t_Project").Rows.Cast<DataRow>().Single()["aps_cnam"]);

            col.UpdateByModelList(new List<Model.Apscatcol>
            {
                new Model.Apscatcol { aps_tnam = "t_Project", aps_cnam = "FName", aps_usrname = "名称", aps_usrhdr = "项目名称", FIsChangeTrack = "Y", aps_require = 0, aps_default = "" },
                new Model.Apscatcol { aps_tnam = "t_Project", aps_cnam = "FNote", aps_usrname = "备注", aps_usrhdr = "说明", FIsChangeTrack = "Y", aps_require = 1, aps_default = "无" }
            });

            // Marking FNote as tracked raises t_Project to two tracked columns.
            Assert.Equal(2, col.GetTrackColumn("t_Project").Rows.Count);
            Model.Apscatcol note = col.GetListds().Tables[0].Rows.Cast<DataRow>().Select(col.DataRowToModel).Single(m => m.aps_cnam == "FNote" && m.aps_tnam == "t_Project");
            // aps_order was not set on the models, yet FNote keeps its order of 2, so the update
            // leaves that column alone; the header, required flag and default take the new values.
            Assert.Equal(("说明", 1m, "无", 2), (note.aps_usrhdr, note.aps_require.Value, note.aps_default, note.aps_order.Value));
        }

        [Fact]
        public void BillNumbering_GetListAndUpdateSeveral()
        {
            db.Insert("t_SysBillList", new { FBillID = 1, FBillName = "纳税申报", FPrefix = "SB", FStartID = 1m, FBillLen = 8 });
            db.Insert("t_SysBillList", new { FBillID = 2, FBillName = "发票", FPrefix = "FP", FStartID = 1m, FBillLen = 8 });
            SysBillList bills = new SysBillList();
            // The rows are ordered by FBillID so that list[1] is bill 2.
            List<Model.SysBillList> list = bills.GetList("").Tables[0].Rows.Cast<DataRow>().Select(bills.DataRowToModel).OrderBy(b => b.FBillID).ToList();
            Assert.Equal("发票", list[1].FBillName);

            // For bill 2 this gives prefix FPX, start 200 and length 10; bill 1 gets SBX and start
            // 100.
            list.ForEach(b => { b.FPrefix += "X"; b.FPostfix = ""; b.FStartID = 100 * b.FBillID; b.FBillLen = 10; });
            bills.UpdateByModelList(list);

            Model.SysBillList second = bills.DataRowToModel(bills.GetList("FBillID=2").Tables[0].Rows[0]);
            Assert.Equal(("FPX", 200m, 10), (second.FPrefix, second.FStartID.Value, second.FBillLen.Value));
            Assert.Equal("SBX", bills.DataRowToModel(bills.GetList("FBillID=1").Tables[0].Rows[0]).FPrefix);
        }

        [Fact]
        public void SystemParameters_GetListAndStampTax()
        {
            db.Insert("t_SysParam", new { FParamNo = "StampTaxCD", FParamName = "印花税代码", FValue = "10111" });
            db.Insert("t_SysParam", new { FParamNo = "StampTaxRate", FParamName = "印花税税率", FValue = "0.0003" });
            db.Insert("t_SysParam", new { FParamNo = "Other", FParamName = "其他", FValue = "1" });
            SysParam param = new SysParam();

            Assert.Equal(3, param.GetList("").Tables[0].Rows.Count);
            // GetStampTaxList is expected to return only the StampTaxCD and StampTaxRate rows, not
            // Other.
            List<Model.SysParam> stamp = param.GetStampTaxList().Tables[0].Rows.Cast<DataRow>().Select(param.DataRowToModel).OrderBy(p => p.FParamNo).ToList();
            Assert.Equal(new[] { "StampTaxCD", "StampTaxRate" }, stamp.Select(p => p.FParamNo));
            Assert.Equal("0.0003", stamp[1].FValue);
        }

        [Fact]
        public void YearEndBalances_AddAndListNewestFirst()
        {
            SmallFundYearBal balance = new SmallFundYearBal();
            // The two years are written through AddYearAmount rather than the fixture's Insert.
            balance.AddYearAmount(2024, 1234.5m);
            balance.AddYearAmount(2025, 20.25m);

            List<Model.SmallFundYearBal> list = balance.GetListAll().Tables[0].Rows.Cast<DataRow>().Select(balance.DataRowToModel).ToList();

            // GetListAll returns the later year first, each with its own balance.
            Assert.Equal(new[] { 2025m, 2024m }, list.Select(b => b.FYear.Value));
            Assert.Equal(new[] { 20.25m, 1234.5m }, list.Select(b => b.FBalAmount.Value));
        }
    }
}
