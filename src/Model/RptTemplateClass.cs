/*
 * Four text properties with no logic or checks; each starts null until set.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 报表模板分类
    /// </summary>
    public class RptTemplateClass
    {
        public string FRptTemplateClassNo { get; set; }
        public string FParentRptTemplateClassNo { get; set; }
        public string FRptTemplateName { get; set; }
        public string FFlag { get; set; }
    }
}
