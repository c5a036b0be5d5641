/*
 * Auto-properties only; seq_id is decimal? and start_time and over_time are DateTime?, so each can
 * stay null until set, like the text properties.
 */
using System;
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 登录日志
    /// </summary>
    public class Apslogrec
    {
        public decimal? seq_id { get; set; }
        public DateTime? start_time { get; set; }
        public DateTime? over_time { get; set; }
        public string logname { get; set; }
        public string Operator { get; set; }
        public string ip_addr { get; set; }
        public string computername { get; set; }
        public string FEntityNo { get; set; }
    }
}
