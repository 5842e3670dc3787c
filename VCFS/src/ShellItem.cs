using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// One folder of the shell's namespace, known by its id list from the Desktop.
    /// </summary>
    public class ShellItem
    {
        /// <summary>
        /// The Desktop, the root of the namespace, through which every folder is bound.
        /// </summary>
        private static ShellAPI.IShellFolder m_DesktopFolder = null;

        /// <summary>
        /// The id list from the Desktop; empty for the Desktop itself.
        /// </summary>
        private IntPtr m_Pidl = IntPtr.Zero;

        private string m_DisplayName = string.Empty;
        private int m_IconIndex = 0;
        private string m_Path = string.Empty;

        /// <summary>
        /// The Desktop.
        /// </summary>
        public ShellItem()
        {
            if (null == m_DesktopFolder)
            {
                ShellAPI.SHGetDesktopFolder(out m_DesktopFolder);
            }
            ShellAPI.SHGetSpecialFolderLocation(IntPtr.Zero, ShellAPI.CSIDL.CSIDL_DESKTOP, ref m_Pidl);
            LoadInfo();
        }

        private ShellItem(IntPtr pidl)
        {
            m_Pidl = pidl;
            LoadInfo();
        }

        /// <summary>
        /// The name the shell shows for the folder.
        /// </summary>
        public string DisplayName
        {
            get { return m_DisplayName; }
        }

        /// <summary>
        /// The folder's icon in the system image list.
        /// </summary>
        public int IconIndex
        {
            get { return m_IconIndex; }
        }

        /// <summary>
        /// The folder's file system path; empty for a virtual folder such as Computer.
        /// </summary>
        public string Path
        {
            get { return m_Path; }
        }

        /// <summary>
        /// The folders directly under this one.
        /// </summary>
        public List<ShellItem> GetSubFolders()
        {
            List<ShellItem> subFolders = new List<ShellItem>();
            ShellAPI.IShellFolder folder = m_DesktopFolder;
            Guid iid = typeof(ShellAPI.IShellFolder).GUID;
            // The Desktop's id list is empty: any other folder is bound from the Desktop.
            if (0 != Marshal.ReadInt16(m_Pidl)
                && ShellAPI.S_OK != m_DesktopFolder.BindToObject(m_Pidl, IntPtr.Zero, ref iid, out folder))
            {
                return subFolders;
            }

            ShellAPI.IEnumIDList enumIDList;
            if (ShellAPI.S_OK == folder.EnumObjects(IntPtr.Zero, ShellAPI.SHCONTF.SHCONTF_FOLDERS, out enumIDList)
                && null != enumIDList)
            {
                IntPtr child;
                uint fetched;
                while (ShellAPI.S_OK == enumIDList.Next(1, out child, out fetched) && 1 == fetched)
                {
                    subFolders.Add(new ShellItem(ShellAPI.ILCombine(m_Pidl, child)));
                    Marshal.FreeCoTaskMem(child);
                }
            }
            return subFolders;
        }

        private void LoadInfo()
        {
            ShellAPI.SHFILEINFO fileInfo = new ShellAPI.SHFILEINFO();
            ShellAPI.SHGetFileInfo(m_Pidl, 0, out fileInfo, (uint)Marshal.SizeOf(fileInfo),
                ShellAPI.SHGFI.SHGFI_PIDL | ShellAPI.SHGFI.SHGFI_DISPLAYNAME | ShellAPI.SHGFI.SHGFI_SYSICONINDEX | ShellAPI.SHGFI.SHGFI_SMALLICON);
            m_DisplayName = fileInfo.szDisplayName;
            m_IconIndex = fileInfo.iIcon;

            StringBuilder path = new StringBuilder(260);
            if (ShellAPI.SHGetPathFromIDList(m_Pidl, path))
            {
                m_Path = path.ToString();
            }
        }
    }
}
