/*
 * Exercises the three permission-group DAL classes on the shared database. PrvGroup adds, updates,
 * reads and deletes groups, PrvGrpMenu links menu item names to group numbers, and PrvUserGroup
 * links log ids to group numbers. Every test clears the three tables first, and each Delete is
 * expected to return true only when a row was removed.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class PrvGroupTests
    {
        public PrvGroupTests(StandInFixture db)
        {
            db.Clear("t_PrvGroup", "t_PrvGrpMenu", "t_PrvUserGroup");
        }

        [Fact]
        public void Groups_AddUpdateListDelete()
        {
            PrvGroup group = new PrvGroup();
            Assert.False(group.ExistsGrp("G1"));

            Assert.True(group.Add(new Model.PrvGroup { FGroupNo = "G1", FGroupName = "录入组", FNote = "" }));
            Assert.True(group.ExistsGrp("G1"));
            // Adding g1 after G1 throws, so group numbers clash regardless of case.
            Assert.Throws<SqlException>(() => group.Add(new Model.PrvGroup { FGroupNo = "g1", FGroupName = "重复", FNote = "" }));
            Assert.True(group.Update(new Model.PrvGroup { FGroupNo = "G1", FGroupName = "审核组", FNote = "备注" }));

            // GetList takes a where clause, and DataRowToModel maps its first row back to a model.
            Model.PrvGroup model = group.DataRowToModel(group.GetList("FGroupNo='G1'").Tables[0].Rows[0]);
            Assert.Equal("审核组", model.FGroupName);
            Assert.Equal("备注", model.FNote);
            Assert.True(group.Delete("G1"));
            Assert.False(group.Delete("G1"));
            Assert.False(group.ExistsGrp("G1"));
        }

        [Fact]
        public void GroupMenus_AddListDelete()
        {
            PrvGrpMenu menu = new PrvGrpMenu();
            Assert.True(menu.Add(new Model.PrvGrpMenu { FMenuItemName = "菜单_纳税人", FGroupNo = "G1" }));
            Assert.True(menu.Add(new Model.PrvGrpMenu { FMenuItemName = "菜单_发票", FGroupNo = "G1" }));
            // The same menu name is accepted for a second group.
            Assert.True(menu.Add(new Model.PrvGrpMenu { FMenuItemName = "菜单_发票", FGroupNo = "G2" }));

            DataTable g1 = menu.GetMenuListByGrpid("G1").Tables[0];
            // The names are sorted so the check does not depend on row order.
            Assert.Equal(new[] { "菜单_发票", "菜单_纳税人" }, g1.Rows.Cast<DataRow>().Select(r => menu.DataRowToModel(r).FMenuItemName).OrderBy(n => n));
            Assert.Equal(3, menu.GetList("").Tables[0].Rows.Count);

            Assert.True(menu.Delete("菜单_发票", "G1"));
            Assert.False(menu.Delete("菜单_发票", "G1"));
            Assert.Single(menu.GetMenuListByGrpid("G1").Tables[0].Rows);
            // Deleting the G1 link leaves G2's row with the same menu name untouched.
            Assert.Single(menu.GetList("FGroupNo='G2'").Tables[0].Rows);
        }

        [Fact]
        public void Membership_AddListDelete()
        {
            PrvUserGroup member = new PrvUserGroup();
            Assert.True(member.Add(new Model.PrvUserGroup { FLogID = "u1", FGroupNo = "G1" }));
            Assert.True(member.Add(new Model.PrvUserGroup { FLogID = "u1", FGroupNo = "G2" }));
            Assert.True(member.Add(new Model.PrvUserGroup { FLogID = "u2", FGroupNo = "G1" }));

            // u1 belongs to both G1 and G2.
            Assert.Equal(2, member.GetGrpListByLogid("u1").Tables[0].Rows.Count);
            Model.PrvUserGroup model = member.DataRowToModel(member.GetList("FLogID='u2'").Tables[0].Rows[0]);
            Assert.Equal("G1", model.FGroupNo);

            Assert.True(member.Delete("u1", "G2"));
            Assert.False(member.Delete("u1", "G2"));
            // DeleteGrpById removes every membership of G1, here both u1's and u2's; since u1's G2
            // link is already gone, the table ends up empty.
            Assert.True(member.DeleteGrpById("G1"));
            Assert.Empty(member.GetList("").Tables[0].Rows);
        }
    }
}
