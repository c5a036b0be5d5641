/*
 * Auto-properties only. The example stores FLogID, FUserName and, in Fpassword, the MD5Encrypt hex
 * of the password text; the nullable counts and dates stay null until set.
 */
using System;
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 系统使用人
    /// </summary>
    public class PrvUser
    {
        public string FLogID { get; set; }
        public string FUserName { get; set; }
        public string Fpassword { get; set; }
        public DateTime? FLastLoginTime { get; set; }
        public string FLastLoginIPAddr { get; set; }
        public decimal? FLoginCnt { get; set; }
        public string FProhibitLogin { get; set; }
        public string FForeverAvailable { get; set; }
        public DateTime? FAvailableDate { get; set; }
        public string FAppVersionNo { get; set; }
    }
}
