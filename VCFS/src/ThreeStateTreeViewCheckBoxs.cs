/*
 * Chooses whether tree-view checkboxes are shown or hidden and whether three-state is used.
 */
namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// CheckBox三种状态枚举
    /// </summary>
    public enum ThreeStateTreeViewCheckBoxs
    {
        DisplayCheckBoxsWithoutThreeState = 0,
        HideCheckBoxsWithoutThreeState = 1,
        DisplayCheckBoxsWithThreeState = 2
    }
}
