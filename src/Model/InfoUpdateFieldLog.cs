/*
 * Auto-properties only; FUpdateID is decimal? and FUpdateDate is DateTime?, and these, like the
 * seven text properties, start null until set.
 */
using System;
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 字段修改记录
    /// </summary>
    public class InfoUpdateFieldLog
    {
        public decimal? FUpdateID { get; set; }
        public string FFieldName { get; set; }
        public DateTime? FUpdateDate { get; set; }
        public string FOldContent { get; set; }
        public string FNewContent { get; set; }
        public string FInfoSourceID { get; set; }
        public string FUpdLogID { get; set; }
        public string FUpdUserName { get; set; }
        public string FTableName { get; set; }
    }
}
