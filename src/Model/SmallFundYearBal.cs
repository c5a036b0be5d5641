/*
 * Two decimal? properties, FYear and FBalAmount; both start null.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 年终结转小金库余额
    /// </summary>
    public class SmallFundYearBal
    {
        public decimal? FYear { get; set; }
        public decimal? FBalAmount { get; set; }
    }
}
