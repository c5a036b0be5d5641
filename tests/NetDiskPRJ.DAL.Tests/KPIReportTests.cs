/*
 * Checks PrvUser.GetKPIReport, which counts, per user name, actions recorded in several tables
 * within a date range. The test inserts rows dated just inside and just outside March 2026. It
 * then compares each user's counts for a closed range, a range with an open end, and no range at
 * all. It also checks that null dates give the same result as empty ones. The constructor clears
 * the five tables that the report reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class KPIReportTests
    {
        private readonly StandInFixture db;

        public KPIReportTests(StandInFixture db)
        {
            this.db = db;
            db.Clear("t_TaxPayer", "t_Project", "t_TaxPreForm", "t_TaxForm", "t_InvoiceForm");
        }

        private static DateTime March(int day, int hour = 9)
        {
            // Days count on from 1 March, so March(-18) is 10 February, March(32, 0) is midnight
            // on 1 April, and March(33) is 2 April.
            return new DateTime(2026, 3, 1, hour, 0, 0).AddDays(day - 1);
        }

        // each user's counts, in the report's column order after FName
        private static Dictionary<string, string> Report(string beginDate, string endDate)
        {
            // Skip(1) drops FName, and a null cell joins as an empty string, so the value ",,1"
            // means two empty columns followed by a count of 1.
            return new PrvUser().GetKPIReport(beginDate, endDate).Tables[0].Rows.Cast<DataRow>()
                .ToDictionary(r => r["FName"].ToString(), r => string.Join(",", r.ItemArray.Skip(1)));
        }

        [Fact]
        public void GetKPIReport_CountsPerUserWithinTheDates()
        {
            db.Insert("t_TaxPayer", new { FTaxUnitCd = "T1", FInputUserName = "张三", FInputDate = March(5), FUpdUserName = "张三", FUpdDate = March(5) });
            db.Insert("t_TaxPayer", new { FTaxUnitCd = "T2", FInputUserName = "张三", FInputDate = March(10), FUpdUserName = "李四", FUpdDate = March(20) });
            // T3 is entered on 10 February and updated on 2 April, both outside March.
            db.Insert("t_TaxPayer", new { FTaxUnitCd = "T3", FInputUserName = "张三", FInputDate = March(-18), FUpdUserName = "张三", FUpdDate = March(33) });
            db.Insert("t_Project", new { FProjectID = "P1", FInputUserName = "李四", FInputDate = March(15), FUpdUserName = "李四", FUpdDate = March(16) });
            db.Insert("t_TaxPreForm", new { FBillNo = "S1", FInputUserName = "王五", FInputDate = March(31, 23) });
            // S2 is dated midnight on 1 April, just past the end date, while S1 at 23:00 on 31
            // March still counts.
            db.Insert("t_TaxPreForm", new { FBillNo = "S2", FInputUserName = "王五", FInputDate = March(32, 0) });
            db.Insert("t_TaxForm", new { FBillNo = "F1", FInvalidUserName = "张三", FInvalidDate = March(2), FRedUserName = "张三", FRedDate = March(3) });
            db.Insert("t_InvoiceForm", new { FBillNo = "I1", FInputUserName = "李四", FInputDate = March(-45), FInvalidUserName = "李四", FInvalidDate = March(1, 0), FRedUserName = "张三", FRedDate = March(1) });

            Dictionary<string, string> march = Report("2026-03-01", "2026-03-31");
            Assert.Equal(3, march.Count);
            Assert.Equal("2,-1,,,,1,1,,,1", march["张三"]);
            Assert.Equal(",,1,0,,,,,1,", march["李四"]);
            Assert.Equal(",,,,1,,,,,", march["王五"]);

            // An empty end date leaves the range open, so S2 now counts for 王五, giving 2.
            Dictionary<string, string> fromMarch = Report("2026-03-01", "");
            Assert.Equal("2,0,,,,1,1,,,1", fromMarch["张三"]);
            Assert.Equal(",,,,2,,,,,", fromMarch["王五"]);

            // With both dates empty, T3 from February also counts, so 张三's first column rises from
            // 2 to 3.
            Dictionary<string, string> all = Report("", "");
            Assert.Equal("3,-1,,,,1,1,,,1", all["张三"]);
            Assert.Equal(",,1,0,,,,1,1,", all["李四"]);

            // Null dates are expected to behave exactly as empty ones.
            Assert.Equal(fromMarch, Report("2026-03-01", null));
            Assert.Equal(all, Report(null, null));
        }
    }
}
