/*
 * Three text properties without logic or checks; each starts null.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 群组
    /// </summary>
    public class PrvGroup
    {
        public string FGroupNo { get; set; }
        public string FGroupName { get; set; }
        public string FNote { get; set; }
    }
}
