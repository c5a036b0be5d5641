/*
 * Checks the two log DAL classes against the shared database. Apslogrec writes login records and
 * reads them back with a top count, a filter and an order clause. InfoUpdateFieldLog saves a batch
 * of field-change records and lists them by filter or by project. Each test starts with both log
 * tables empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    /// <summary>
    /// Tests in this xUnit collection share one StandInFixture and run one at a time, so the tables
    /// emptied in the constructor hold only the rows the current test writes.
    /// </summary>
    [Collection("stand-in")]
    public class LogTests
    {
        public LogTests(StandInFixture db)
        {
            db.Clear("t_apslogrec", "t_InfoUpdateFieldLog");
        }

        [Fact]
        public void LoginLog_AddThenTopWhereAndSort()
        {
            Apslogrec log = new Apslogrec();
            foreach (string name in new[] { "张三", "李四", "王五" })
            {
                Assert.True(log.Add(new Model.Apslogrec
                {
                    start_time = new DateTime(2026, 3, 1, 8, 0, 0), over_time = new DateTime(2000, 1, 1), logname = "login", Operator = name,
                    ip_addr = "10.0.0.1", computername = "PC-" + name, FEntityNo = "E001"
                }));
            }

            // The first argument is a top count: of the three rows, the two with the highest
            // seq_id are the last two added, 王五 then 李四.
            List<Model.Apslogrec> latest = log.GetList("2", "logname='login'", " order by seq_id desc");

            Assert.Equal(new[] { "王五", "李四" }, latest.Select(l => l.Operator));
            // The test expects logname to come back padded with spaces to eight characters, even
            // though the where clause matched the unpadded 'login'.
            Assert.Equal("login   ", latest[0].logname);
            // over_time was given as 2000-01-01, yet the test expects the current time, so Add
            // sets that value itself.
            Assert.InRange(latest[0].over_time.Value, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
            Assert.Equal(new DateTime(2026, 3, 1, 8, 0, 0), latest[0].start_time);
            // An empty top count, filter and order return all three rows.
            Assert.Equal(3, log.GetList("", "", "").Count);
        }

        [Fact]
        public void FieldChangeLog_AddSeveralAndListByProject()
        {
            InfoUpdateFieldLog log = new InfoUpdateFieldLog();
            Func<string, string, string, Model.InfoUpdateFieldLog> entry = (table, source, field) => new Model.InfoUpdateFieldLog
            {
                FFieldName = field, FUpdateDate = new DateTime(2026, 4, 1), FOldContent = "旧", FNewContent = "新", FInfoSourceID = source,
                FUpdLogID = "admin", FUpdUserName = "管理员", FTableName = table
            };

            log.Add(new List<Model.InfoUpdateFieldLog> { entry("t_Project", "P1", "FName"), entry("t_Project", "P1", "FNote"), entry("t_TaxPayer", "P1", "FName"), entry("t_Project", "P2", "FName") });

            Assert.Equal(4, log.GetModelList("").Count);
            Assert.Single(log.GetModelList("FInfoSourceID='P2'"));
            // Of the three P1 entries only the two for t_Project are expected; the t_TaxPayer one
            // is left out.
            List<Model.InfoUpdateFieldLog> project = log.GetModelListByProject("P1");
            Assert.Equal(new[] { "FName", "FNote" }, project.Select(l => l.FFieldName).OrderBy(f => f));
            Assert.All(project, l => Assert.Equal(("t_Project", "新", new DateTime(2026, 4, 1)), (l.FTableName, l.FNewContent, l.FUpdateDate.Value)));
            // Each saved row gets its own FUpdateID.
            Assert.Equal(2, project.Select(l => l.FUpdateID).Distinct().Count());
        }
    }
}
