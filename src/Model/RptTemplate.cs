/*
 * Auto-properties only; FRptTemplateID is decimal? and FLastUpdDate is DateTime?, and all nine
 * properties, FContent included, start null until set.
 */
using System;
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 报表模板
    /// </summary>
    public class RptTemplate
    {
        public decimal? FRptTemplateID { get; set; }
        public string FTitle { get; set; }
        public string FFilename { get; set; }
        public string FContent { get; set; }
        public string FRptTemplateClassNo { get; set; }
        public DateTime? FLastUpdDate { get; set; }
        public string FVersion { get; set; }
        public string FIsForceUpdate { get; set; }
        public string FStdTemplateFileName { get; set; }
    }
}
