/*
 * Outcome codes where Failure is the only negative value and Success is zero.
 */
namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 返回处理结果枚举类型
    /// </summary>
    public enum ReturnValue
    {
        Failure = -1,
        Success = 0,
        Cancel = 1,
        StartTwice = 2
    }
}
