/*
 * Tests SysSetting's connection and session helpers, and Common.getListBySql, on the shared
 * database. Connect rewrites the DAL's connection string with an application name and a
 * workstation id. The online-user test uses this to open sessions under different program and host
 * names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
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
            // With no tables given, Clear only points the DAL at the database.
            db.Clear();
        }

        [Fact]
        public void Connection_TestTimeCloseAndReconnect()
        {
            Assert.Equal(1, setting.DBConnectTest());
            DateTime now = setting.GetServerDatetime();
            Assert.InRange(now, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
            // After CloseSqlConnection, the next call still connects.
            setting.CloseSqlConnection();
            Assert.Equal(1, setting.DBConnectTest());
        }
    
        [Fact]
        public void GetGridRowNewData_ReturnsNamedColumnsOfMatchingRows()
        {
            db.Clear("t_PrvGroup");
            new PrvGroup().Add(new Model.PrvGroup { FGroupNo = "G1", FGroupName = "财务", FNote = "n1" });
            new PrvGroup().Add(new Model.PrvGroup { FGroupNo = "G2", FGroupName = "审计", FNote = "n2" });

            // The where value 'g2' matches G2, and only the two named columns come back.
            DataTable dt = setting.GetGridRowNewData(new List<string> { "FGroupNo", "FGroupName" }, "t_PrvGroup", "FGroupNo='g2'");

            Assert.Equal(new[] { "FGroupNo", "FGroupName" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName });
            Assert.Equal(2, dt.Columns.Count);
            Assert.Single(dt.Rows);
            Assert.Equal("审计", dt.Rows[0]["FGroupName"]);
            // A where clause on an unknown column gives null instead of throwing.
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
    
        [Fact]
        public void OnlineUsers_AreTheOpenSessionsOfTheProgram()
        {
            db.Clear("t_PrvUser");
            db.Insert("t_PrvUser", new { FLogID = "on1", FUserName = "一号", FLastLoginIPAddr = "10.0.0.1", FAppVersionNo = "1.0" });
            db.Insert("t_PrvUser", new { FLogID = "on2", FUserName = "二号", FLastLoginIPAddr = "10.0.0.2", FAppVersionNo = "1.0" });
            // Each Connect changes the connection string. The session opened as on1 is expected to
            // stay open while the later calls run as on2, which gives two sessions of program X.
            db.Connect("X", "on1");
            setting.DBConnectTest();
            db.Connect("X", "on2");

            Assert.Equal(2, setting.GetOnlineCount("X"));
            Assert.Equal(0, setting.GetOnlineCount("Y"));
            DataTable list = setting.GetOnlineList("X", "netdisk").Tables[0];
            // Each session's host name is joined to the user with that log id, so on1 shows 一号.
            Assert.Equal(new[] { "on1 一号 X", "on2 二号 X" }, list.Rows.Cast<DataRow>().Select(r => r["hostname"] + " " + r["FUserName"] + " " + r["program_name"]).OrderBy(s => s));
            // Only the login netdisk, the one in the connection string, has sessions, so another
            // login name yields no rows.
            Assert.Empty(setting.GetOnlineList("X", "someone").Tables[0].Rows);

            setting.CloseSqlConnection();
            db.Connect("Y", "observer");
            // The loop makes up to 50 polls 100 ms apart, about five seconds, for the X sessions
            // to end after CloseSqlConnection, counting them from a new connection as program Y.
            for (int i = 0; i < 50 && setting.GetOnlineCount("X") > 0; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(0, setting.GetOnlineCount("X"));
        }
    }
}
