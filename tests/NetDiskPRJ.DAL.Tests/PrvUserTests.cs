/*
 * Tests PrvUser on the shared database, mostly through SavePrvUser, which takes lists of users to
 * add and to update plus the full group and allowed-data lists. The tests expect a save to replace
 * all existing rows of t_PrvUserGroup and t_PrvAllowData with the given lists. They also expect a
 * failing save to keep nothing of its batch, and Delete to remove a user's rows in both tables.
 * Counts in those tables are read directly through DbHelperSQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using NetDiskPRJ.DBUtility;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class PrvUserTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this DAL object is not shared between
        /// tests.
        /// </summary>
        private readonly PrvUser user = new PrvUser();

        public PrvUserTests(StandInFixture db)
        {
            db.Clear("t_PrvUser", "t_PrvUserGroup", "t_PrvAllowData");
        }

        private static Model.PrvUser NewUser(string logId, string name)
        {
            return new Model.PrvUser { FLogID = logId, FUserName = name, FProhibitLogin = "N", FForeverAvailable = "Y", FAvailableDate = new DateTime(2027, 12, 31) };
        }

        /// <summary>
        /// groups and allowData are flat pairs: the even index holds the log id and the odd index
        /// the group number or tax unit code. For example, { "a", "G1", "b", "G2" } gives two rows,
        /// and an odd length runs past the end of the array.
        /// </summary>
        private void Save(List<Model.PrvUser> add, List<Model.PrvUser> update, string[] groups, string[] allowData)
        {
            List<Model.PrvUserGroup> userGroups = new List<Model.PrvUserGroup>();
            for (int i = 0; i < groups.Length; i += 2)
            {
                userGroups.Add(new Model.PrvUserGroup { FLogID = groups[i], FGroupNo = groups[i + 1] });
            }
            List<Model.PrvAllowData> allowed = new List<Model.PrvAllowData>();
            for (int i = 0; i < allowData.Length; i += 2)
            {
                allowed.Add(new Model.PrvAllowData { FLogID = allowData[i], FTaxUnitCd = allowData[i + 1] });
            }
            user.SavePrvUser(add, update, userGroups, allowed);
        }

        private static int Count(string table, string logId)
        {
            // The table name is joined into the SQL while the log id goes in as a parameter;
            // count(*) comes back as an object and is parsed to int.
            return int.Parse(DbHelperSQL.GetSingle("select count(*) from " + table + " where FLogID=@id", new SqlParameter("@id", logId)).ToString());
        }

        [Fact]
        public void SavePrvUser_AddsUpdatesAndReplacesGroupsAndAllowedData()
        {
            Save(new List<Model.PrvUser> { NewUser("Alice", "爱丽丝"), NewUser("bob", "鲍勃") }, new List<Model.PrvUser>(),
                new[] { "Alice", "G1", "bob", "G1" }, new[] { "Alice", "T1" });
            // Alice was added in mixed case, yet the expected password is the MD5 of "alice", and
            // the lookup by "alice" finds her.
            Assert.Equal(NetDiskPRJ.Common.MD5.MD5Encrypt("alice"), user.GetUserPassword("alice"));

            Model.PrvUser bob = NewUser("bob", "鲍勃二");
            bob.FProhibitLogin = "Y";
            // bob now has only G2, and no user has allowed data.
            Save(new List<Model.PrvUser>(), new List<Model.PrvUser> { bob }, new[] { "bob", "G2" }, new string[0]);

            Assert.True(user.Exists("ALICE"));
            Assert.Equal("鲍勃二", user.GetUserFullname("bob"));
            Assert.Equal("", user.GetUserFullname("nobody"));
            // Only bob's G2 row is left: Alice's G1 row is gone too, even though she was not in
            // the update list.
            DataTable groups = new PrvUserGroup().GetList("").Tables[0];
            Assert.Single(groups.Rows);
            Assert.Equal("G2", groups.Rows[0]["FGroupNo"]);
            Assert.Equal(0, Count("t_PrvAllowData", "Alice"));
            Model.PrvUser model = user.DataRowToModel(user.GetList("FLogID='bob'").Tables[0].Rows[0]);
            Assert.Equal("Y", model.FProhibitLogin);
            Assert.Equal(new DateTime(2027, 12, 31), model.FAvailableDate);
            // FLoginCnt starts at 0, and the password set at add time survives the update, whose
            // model carried none.
            Assert.Equal(0m, model.FLoginCnt);
            Assert.Equal(NetDiskPRJ.Common.MD5.MD5Encrypt("bob"), model.Fpassword);
        }

        [Fact]
        public void SavePrvUser_ThatFails_KeepsNothingOfTheBatch()
        {
            Save(new List<Model.PrvUser> { NewUser("carol", "c") }, new List<Model.PrvUser>(), new[] { "carol", "G1" }, new[] { "carol", "T1" });

            // The repeated eve/G1 pair makes the save throw. Afterwards eve is absent, and carol's
            // group and allowed-data rows, which the save would have replaced, are still there.
            Assert.Throws<SqlException>(() => Save(new List<Model.PrvUser> { NewUser("eve", "e") }, new List<Model.PrvUser>(),
                new[] { "eve", "G1", "eve", "G1" }, new string[0]));

            Assert.False(user.Exists("eve"));
            Assert.Equal(1, Count("t_PrvUserGroup", "carol"));
            Assert.Equal(1, Count("t_PrvAllowData", "carol"));
        }

        [Fact]
        public void UpdatePassword_ThenGetUserPassword()
        {
            Save(new List<Model.PrvUser> { NewUser("dave", "d") }, new List<Model.PrvUser>(), new string[0], new string[0]);

            // UpdatePassword returns false for an unknown log id and stores the text as given, so
            // it is read back unhashed.
            Assert.True(user.UpdatePassword("dave", "新密码"));
            Assert.False(user.UpdatePassword("nobody", "x"));

            Assert.Equal("新密码", user.GetUserPassword("dave"));
            Assert.Equal("", user.GetUserPassword("nobody"));
        }

        [Fact]
        public void Delete_RemovesUserWithItsGroupsAndAllowedData()
        {
            Save(new List<Model.PrvUser> { NewUser("frank", "f"), NewUser("grace", "g") }, new List<Model.PrvUser>(),
                new[] { "frank", "G1", "grace", "G1" }, new[] { "frank", "T1", "grace", "T1" });

            user.Delete("frank");

            Assert.False(user.Exists("frank"));
            Assert.Equal(0, Count("t_PrvUserGroup", "frank"));
            Assert.Equal(0, Count("t_PrvAllowData", "frank"));
            Assert.True(user.Exists("grace"));
            Assert.Equal(1, Count("t_PrvUserGroup", "grace"));
        }

        [Fact]
        public void UpdateLoginInfo_CountsLoginsAndKeepsTheLast()
        {
            Save(new List<Model.PrvUser> { NewUser("heidi", "h") }, new List<Model.PrvUser>(), new string[0], new string[0]);

            // The arguments are log id, app version and IP; two calls leave a count of 2 and the
            // values of the second call.
            user.UpdateLoginInfo("heidi", "1.0", "10.0.0.1");
            user.UpdateLoginInfo("heidi", "1.1", "10.0.0.2");

            Model.PrvUser model = user.DataRowToModel(user.GetList("FLogID='heidi'").Tables[0].Rows[0]);
            Assert.Equal(2m, model.FLoginCnt);
            Assert.Equal("10.0.0.2", model.FLastLoginIPAddr);
            Assert.Equal("1.1", model.FAppVersionNo);
            Assert.InRange(model.FLastLoginTime.Value, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
        }
    }
}
