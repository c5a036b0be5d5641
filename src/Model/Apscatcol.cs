/*
 * Auto-properties with no logic or checks. Every property starts null: aps_order is int?, and
 * aps_require, aps_def_require, aps_display and aps_sys_default are decimal?, so an unset number
 * stays apart from zero.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 列设置
    /// </summary>
    public class Apscatcol
    {
        public string aps_tnam { get; set; }
        public string aps_cnam { get; set; }
        public int? aps_order { get; set; }
        public string aps_defname { get; set; }
        public string aps_usrname { get; set; }
        public decimal? aps_require { get; set; }
        public decimal? aps_def_require { get; set; }
        public decimal? aps_display { get; set; }
        public string aps_default { get; set; }
        public decimal? aps_sys_default { get; set; }
        public string FIsChangeTrack { get; set; }
        public string aps_defhdr { get; set; }
        public string aps_usrhdr { get; set; }
    }
}
