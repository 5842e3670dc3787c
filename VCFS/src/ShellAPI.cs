/*
 * Declares the shell32 and user32 calls, COM interfaces, flags and structure that ShellItem and
 * SystemImageList use. A caller gets the Desktop's IShellFolder, binds a child through
 * BindToObject, lists children with EnumObjects and IEnumIDList.Next, and reads names, icons and
 * paths from id lists; the image list handle from SHGetFileInfo goes to a tree view through
 * SendMessage.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// The shell32 and user32 declarations that the folder tree uses.
    /// </summary>
    public static class ShellAPI
    {
        /// <summary>
        /// Callers compare HRESULTs to this value alone, so S_FALSE (1), which IEnumIDList.Next
        /// gives at the end of a list, ends a loop just as a failure does.
        /// </summary>
        public const int S_OK = 0;
        /// <summary>
        /// TV_FIRST (0x1100) plus 9; with TVSIL_NORMAL as wParam it sets the tree view's normal
        /// image list.
        /// </summary>
        public const uint TVM_SETIMAGELIST = 0x1109;
        public const int TVSIL_NORMAL = 0;

        /// <summary>
        /// The special folders, as the shell numbers them.
        /// </summary>
        public enum CSIDL
        {
            CSIDL_DESKTOP = 0x0000,
            CSIDL_CONTROLS = 0x0003,
            CSIDL_BITBUCKET = 0x000a,
            CSIDL_NETWORK = 0x0012
        }

        /// <summary>
        /// What SHGetFileInfo is to fill in.
        /// </summary>
        [Flags]
        public enum SHGFI : uint
        {
            /// <summary>
            /// With SHGFI_PIDL the first argument is read as an id list, not a path; with
            /// SHGFI_SYSICONINDEX the call returns the system image list's handle, which
            /// SystemImageList sends on.
            /// </summary>
            SHGFI_DISPLAYNAME = 0x000000200,
            SHGFI_SYSICONINDEX = 0x000004000,
            SHGFI_SMALLICON = 0x000000001,
            SHGFI_PIDL = 0x000000008
        }

        /// <summary>
        /// What IShellFolder.EnumObjects is to list.
        /// </summary>
        [Flags]
        public enum SHCONTF : uint
        {
            SHCONTF_FOLDERS = 0x0020
        }

        /// <summary>
        /// The sizes 260 and 80 match the native Unicode structure, so Marshal.SizeOf gives the
        /// cbFileInfo that the W entry point expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// A folder of the shell's namespace; only the methods up to BindToObject are used.
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("000214E6-0000-0000-C000-000000000046")]
        public interface IShellFolder
        {
            /// <summary>
            /// Methods are called by vtable slot, so they must keep the native order; using a later
            /// method needs every method before it declared too.
            /// </summary>
            [PreserveSig]
            int ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName,
                ref uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);

            [PreserveSig]
            int EnumObjects(IntPtr hwnd, SHCONTF grfFlags, out IEnumIDList ppenumIDList);

            [PreserveSig]
            int BindToObject(IntPtr pidl, IntPtr pbc, ref Guid riid, out IShellFolder ppv);
        }

        /// <summary>
        /// The item ids of a folder's children.
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("000214F2-0000-0000-C000-000000000046")]
        public interface IEnumIDList
        {
            /// <summary>
            /// Each id list Next hands back belongs to the caller, who frees it with CoTaskMemFree.
            /// </summary>
            [PreserveSig]
            int Next(uint celt, out IntPtr rgelt, out uint pceltFetched);
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHGetDesktopFolder(out IShellFolder ppshf);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, CSIDL nFolder, ref IntPtr ppidl);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetPathFromIDListW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetFileInfoW")]
        public static extern IntPtr SHGetFileInfo(IntPtr pidl, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

        /// <summary>
        /// Returns a new id list; both inputs stay owned by the caller.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr ILCombine(IntPtr pidl1, IntPtr pidl2);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
    }
}
