/*
 * Pairs FMenuItemName with FGroupNo; two text properties, no logic.
 */
namespace NetDiskPRJ.Model
{
    /// <summary>
    /// 群组菜单
    /// </summary>
    public class PrvGrpMenu
    {
        public string FMenuItemName { get; set; }
        public string FGroupNo { get; set; }
    }
}
