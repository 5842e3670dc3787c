/*
 * Watch status of a folder, with values running from 0 to 5 in declaration order.
 */
namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 记录文件夹类型
    /// </summary>
    public enum FolderType
    {
        CanWatchButNotWatched = 0,
        CanWatchAndParentOfWatched = 1,
        IsWatchedFolder = 2,
        IsDisableWatch = 3,
        DisableWatchWithoutChildren = 4,
        OtherType = 5
    }
}
