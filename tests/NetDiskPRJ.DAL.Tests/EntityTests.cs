/*
 * Tests Entity together with the first user that Entity.Add writes along with it. One test adds a
 * record and reads it back by key, by filter and as the default model, then updates it. Another
 * checks that the version stays null until UpdateFAppVer sets it. The third checks that a failing
 * Add leaves neither the entity nor its user behind. The constructor clears t_Entity and
 * t_PrvUser, so the tests do not see each other's rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class EntityTests
    {
        private readonly StandInFixture db;
        private readonly Entity entity = new Entity();

        public EntityTests(StandInFixture db)
        {
            this.db = db;
            db.Clear("t_Entity", "t_PrvUser");
        }

        private static Model.Entity NewUnit(string no)
        {
            return new Model.Entity
            {
                FEntityNo = no, FEntityName = "某某税务所", FStartDate = new DateTime(2026, 1, 2, 3, 4, 5), FUnitLeader = "张三", FUnitTel = "010-1",
                FLinker = "李四", FLinkerMobile = "139", FLinkerTel = "010-2", FShortName = "税所", FBankOpenName = "户名", FBankName = "银行",
                FBankNo = "6222", FAddress = "北京"
            };
        }

        [Fact]
        public void Add_WritesUnitAndFirstUser_ThenReadAndUpdate()
        {
            // A single Add writes both the t_Entity row and the user, which GetUserFullname then
            // finds by login.
            entity.Add(NewUnit("E001"), new Model.PrvUser { FLogID = "admin", FUserName = "管理员", Fpassword = "pw" });

            Assert.True(entity.Exists("E001"));
            Assert.False(entity.Exists("E002"));
            Assert.Equal("管理员", new PrvUser().GetUserFullname("admin"));
            Model.Entity model = entity.GetModel("E001");
            Assert.Equal("某某税务所", model.FEntityName);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), model.FStartDate);
            Assert.Equal("6222", model.FBankNo);
            // The parameterless GetModel is expected to return the only stored entity, E001.
            Assert.Equal("E001", entity.GetModel().FEntityNo);
            Assert.Equal("某某税务所", entity.GetFEntityName("E001"));
            Assert.Null(entity.GetModel("E002"));
            // GetList takes a raw SQL filter, and an empty filter returns every row.
            Assert.Single(entity.GetList("FEntityName like '%税务%'").Tables[0].Rows);

            model.FEntityName = "新名称";
            model.FAddress = "上海";
            Assert.True(entity.Update(model));
            Assert.Equal("上海", entity.GetModel("E001").FAddress);
            Assert.Equal("新名称", entity.GetList("").Tables[0].Rows[0]["FEntityName"]);
        }

        [Fact]
        public void VersionAndRegistration()
        {
            entity.Add(NewUnit("E010"), new Model.PrvUser { FLogID = "u10", FUserName = "u", Fpassword = "p" });
            // A newly added entity has no application version yet.
            Assert.Null(entity.GetVersion());

            entity.UpdateFAppVer("2.1.0", "E010");

            Assert.Equal("2.1.0", entity.GetVersion());
            Model.Entity reg = entity.GetRegModel();
            Assert.Equal("E010", reg.FEntityNo);
            Assert.Equal("2.1.0", reg.FAppVer);
        }

        [Fact]
        public void Add_ThatFails_LeavesNothingBehind()
        {
            entity.Add(NewUnit("E020"), new Model.PrvUser { FLogID = "dup", FUserName = "u", Fpassword = "p" });

            // The login DUP differs from dup only in letter case, yet the Add is expected to fail,
            // so logins are compared without regard to case.
            Assert.Throws<SqlException>(() => entity.Add(NewUnit("E021"), new Model.PrvUser { FLogID = "DUP", FUserName = "u", Fpassword = "p" }));

            // The entity row of the failed Add is absent too, so the entity and its user are
            // expected to be written together or not at all.
            Assert.False(entity.Exists("E021"));
            Model.Entity noDate = NewUnit("E022");
            noDate.FStartDate = null;
            // A null FStartDate is expected to fail with the missing-parameter message for
            // @FStartDate.
            Assert.Contains("expects the parameter '@FStartDate'", Assert.Throws<SqlException>(() => entity.Add(noDate, new Model.PrvUser { FLogID = "u22", FUserName = "u", Fpassword = "p" })).Message);
            // The user of that failed call is not written either.
            Assert.False(new PrvUser().Exists("u22"));
        }
    }
}
