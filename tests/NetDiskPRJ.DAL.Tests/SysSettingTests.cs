using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class SysSettingTests
    {
        private readonly StandInFixture db;
        private readonly SysSetting setting = new SysSetting();

        public SysSettingTests(StandInFixture db)
        {
            this.db = db;
            db.Connect("NetDiskPRJ.Tests", "tests");
        }

        [Fact]
        public void Connection_TestTimeCloseAndReconnect()
        {
            Assert.Equal(1, setting.DBConnectTest());
            DateTime now = setting.GetServerDatetime();
            Assert.InRange(now, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
            setting.CloseSqlConnection();
            Assert.Equal(1, setting.DBConnectTest());
        }
    
        [Fact]
        public void GetGridRowNewData_ReturnsNamedColumnsOfMatchingRows()
        {
            db.Clear("t_PrvGroup");
            new PrvGroup().Add(new Model.PrvGroup { FGroupNo = "G1", FGroupName = "财务", FNote = "n1" });
            new PrvGroup().Add(new Model.PrvGroup { FGroupNo = "G2", FGroupName = "审计", FNote = "n2" });

            DataTable dt = setting.GetGridRowNewData(new List<string> { "FGroupNo", "FGroupName" }, "t_PrvGroup", "FGroupNo='g2'");

            Assert.Equal(new[] { "FGroupNo", "FGroupName" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName });
            Assert.Equal(2, dt.Columns.Count);
            Assert.Single(dt.Rows);
            Assert.Equal("审计", dt.Rows[0]["FGroupName"]);
            Assert.Null(setting.GetGridRowNewData(new List<string> { "FGroupNo" }, "t_PrvGroup", "NoSuchColumn=1"));
        }

        [Fact]
        public void GetListBySql_ReturnsTheRowsOfTheQuery()
        {
            db.Clear("t_SysParam");
            db.Insert("t_SysParam", new { FParamNo = "P1", FParamName = "名称", FValue = "v" });

            DataSet ds = new Common().getListBySql("select FParamNo, FParamName from t_SysParam where FValue = 'v'");

            Assert.Single(ds.Tables[0].Rows);
            Assert.Equal("名称", ds.Tables[0].Rows[0]["FParamName"]);
        }
    }
}
