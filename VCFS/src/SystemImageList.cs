using System;
using System.Runtime.InteropServices;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// The shell's system image list, whose indexes ShellItem.IconIndex gives.
    /// </summary>
    public static class SystemImageList
    {
        /// <summary>
        /// Hands the small system image list to a tree view.
        /// </summary>
        /// <param name="treeViewHandle">the tree view's window</param>
        public static void SetTVImageList(IntPtr treeViewHandle)
        {
            IntPtr pidl = IntPtr.Zero;
            if (ShellAPI.S_OK == ShellAPI.SHGetSpecialFolderLocation(IntPtr.Zero, ShellAPI.CSIDL.CSIDL_DESKTOP, ref pidl))
            {
                ShellAPI.SHFILEINFO fileInfo = new ShellAPI.SHFILEINFO();
                IntPtr imageList = ShellAPI.SHGetFileInfo(pidl, 0, out fileInfo, (uint)Marshal.SizeOf(fileInfo),
                    ShellAPI.SHGFI.SHGFI_PIDL | ShellAPI.SHGFI.SHGFI_SYSICONINDEX | ShellAPI.SHGFI.SHGFI_SMALLICON);
                Marshal.FreeCoTaskMem(pidl);
                ShellAPI.SendMessage(treeViewHandle, ShellAPI.TVM_SETIMAGELIST, (IntPtr)ShellAPI.TVSIL_NORMAL, imageList);
            }
        }
    }
}
