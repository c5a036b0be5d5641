/*
 * Tests the report template DAL: RptTemplate adds, reads, updates and deletes templates by numeric
 * id, and RptTemplateClass reads template classes. Before every test the constructor clears both
 * tables and inserts class C1 with a standard file name.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace NetDiskPRJ.DAL.Tests
{
    [Collection("stand-in")]
    public class RptTemplateTests
    {
        private readonly StandInFixture db;

        public RptTemplateTests(StandInFixture db)
        {
            this.db = db;
            db.Clear("t_RptTemplate", "t_RptTemplateClass");
            db.Insert("t_RptTemplateClass", new { FRptTemplateClassNo = "C1", FParentRptTemplateClassNo = "", FRptTemplateName = "申报表", FFlag = "1", FStdTemplateFileName = "std_sb.frx" });
        }

        [Fact]
        public void Templates_AddReadUpdateDelete()
        {
            RptTemplate template = new RptTemplate();
            decimal id = template.Add(new Model.RptTemplate { FTitle = "申报表", FFilename = "sb.frx", FContent = "<r/>", FRptTemplateClassNo = "C1", FVersion = "1", FIsForceUpdate = "0" });
            // Class C9 has no row, which the null check below relies on.
            decimal other = template.Add(new Model.RptTemplate { FTitle = "发票", FFilename = "fp.frx", FContent = "<f/>", FRptTemplateClassNo = "C9", FVersion = "1", FIsForceUpdate = "0" });

            // Add returns the new id, and the second id is larger than the first.
            Assert.True(other > id && id > 0);
            // The stored name is sb.frx, so the file name check ignores case.
            Assert.True(template.ExistsFFilename("SB.frx"));
            Assert.False(template.ExistsFFilename("none.frx"));
            Assert.Equal(("申报表", "<r/>"), (template.GetModel(id).FTitle, template.GetModel(id).FContent));
            Assert.Equal("std_sb.frx", template.GetModelAddFStdTemplateFileName(id).FStdTemplateFileName);
            // With no class row for C9, the variant that adds the class's standard file name
            // returns null.
            Assert.Null(template.GetModelAddFStdTemplateFileName(other));

            // Eleven characters repeated 600 times make 6600 in all; UpdateFContent writes them
            // and they are expected back whole.
            string content = string.Concat(Enumerable.Repeat("报表内容<cell/>", 600));
            Assert.True(template.UpdateFContent(new Model.RptTemplate { FRptTemplateID = id, FContent = content }));
            Assert.Equal(content, template.GetModel(id).FContent);
            // FRptTemplateClassNo is left unset here, while the title, file name, content, version
            // and force flag get new values.
            Assert.True(template.Update(new Model.RptTemplate { FRptTemplateID = id, FTitle = "新标题", FFilename = "sb2.frx", FContent = "<n/>", FVersion = "2", FIsForceUpdate = "1" }));

            Model.RptTemplate model = template.DataRowToModel(template.GetList("FFilename='sb2.frx'").Tables[0].Rows[0]);
            Assert.Equal(("新标题", "2", "1"), (model.FTitle, model.FVersion, model.FIsForceUpdate));
            Assert.Equal("<n/>", template.GetListByFContent("FRptTemplateID=" + id).Tables[0].Rows[0]["FContent"]);
            Assert.True(template.Delete(id));
            Assert.False(template.Delete(id));
            Assert.Null(template.GetModel(id));
        }

        [Fact]
        public void TemplateClasses_GetListAndStdFileName()
        {
            RptTemplateClass templateClass = new RptTemplateClass();

            Model.RptTemplateClass model = templateClass.DataRowToModel(templateClass.GetList("FFlag='1'").Tables[0].Rows.Cast<DataRow>().Single());

            Assert.Equal(("C1", "申报表"), (model.FRptTemplateClassNo, model.FRptTemplateName));
            Assert.Equal("std_sb.frx", templateClass.GetFStdTemplateFileName("C1"));
            // An unknown class number gives an empty string, not null.
            Assert.Equal("", templateClass.GetFStdTemplateFileName("C9"));
        }
    }
}
