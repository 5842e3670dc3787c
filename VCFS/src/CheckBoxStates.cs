/*
 * Node check states, with explicit values that are not in declaration order, so compare by member
 * rather than by numeric order.
 */
namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 节点的选中状态
    /// </summary>
    public enum CheckBoxStates
    {
        OtherType = 0,
        HalfChecked = 8,
        Checked = 5,
        UNChecked = 1,
        DisableCheck = 12
    }
}
