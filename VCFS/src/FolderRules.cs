/*
 * Builds the path lists that decide which folders may be offered for selection. The constructor
 * asks a native helper once for each drive letter A: to Z: and sorts it as removable, fixed or
 * other. The path lists come from shell special folders, fixed HKEY_LOCAL_MACHINE registry keys,
 * other accounts' profile folders and removable drive roots. Profile folders are found by matching
 * WMI Win32_UserAccount names to their SID and reading ProfileImagePath under the ProfileList key.
 * A logon name set through SetLogOnUserName changes which profiles count as inaccessible and where
 * per-user paths point, so it should be set before the lists are requested. NetHoodDirectory is
 * filled only as a side effect of building the forbidden list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Management;
using Microsoft.Win32;
using System.Collections;
using System.Web.UI;
namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 特殊的文件夹规则类
    /// </summary>
    class FolderRules
    {
        /// <summary>
        /// Native lookup that is given one of the CSIDL values below and a caller-supplied
        /// 260-character buffer. Callers use only the returned string and treat null or empty as no
        /// folder for that value.
        /// </summary>
        [DllImport("FolderDLL.dll", EntryPoint = "GetBlackListPath", CharSet = CharSet.Unicode)]
        private static extern string GetBlackListPath(int i, char[] path);

        /// <summary>
        /// Native drive classifier, called with a bare drive such as "C:". GetDeviceType uses its
        /// integer result to pick which of the three device lists gets the root.
        /// </summary>
        [DllImport("FolderDLL.dll", EntryPoint = "IsDriveRemoveable", CharSet = CharSet.Unicode)]
        private static extern int IsDriveRemoveable(string pFolder);

        /// <summary>
        /// Native check behind IsTheFolderSelectable. Its integer result is the only input to that
        /// decision.
        /// </summary>
        [DllImport("FolderDLL.dll", EntryPoint = "IsFolderSelectable", CharSet = CharSet.Unicode)]
        private static extern int IsFolderSelectable(string pFolder);

        /// <summary>
        /// CSIDL_PROGRAM_FILES
        /// </summary>
        private const int CSIDL_PROGRAM_FILES = 0x0026;
        /// <summary>
        /// CSIDL_WINDOWS
        /// </summary>
        private const int CSIDL_WINDOWS = 0x0024;
        /// <summary>
        /// CSIDL_BITBUCKET
        /// </summary>
        private const int CSIDL_BITBUCKET = 0x000a;
        /// <summary>
        /// CSIDL_FONTS
        /// </summary>
        private const int CSIDL_FONTS = 0x0014;
        /// <summary>
        /// CSIDL_SYSTEM
        /// </summary>
        private const int CSIDL_SYSTEM = 0x0025;
        /// <summary>
        /// CSIDL_SYSTEMX86
        /// </summary>
        private const int CSIDL_SYSTEMX86 = 0x0029;
        /// <summary>
        /// CSIDL_RESOURCES
        /// </summary>
        private const int CSIDL_RESOURCES = 0x0038;
        /// <summary>
        /// CSIDL_RESOURCES_LOCALIZED
        /// </summary>
        private const int CSIDL_RESOURCES_LOCALIZED = 0x0039;
        /// <summary>
        /// CSIDL_PROGRAM_FILESX86
        /// </summary>
        private const int CSIDL_PROGRAM_FILESX86 = 0x002a;
        /// <summary>
        /// CSIDL_PROGRAM_FILES_COMMON
        /// </summary>
        private const int CSIDL_PROGRAM_FILES_COMMON = 0x002b;
        /// <summary>
        /// CSIDL_PROGRAM_FILES_COMMONX86
        /// </summary>
        private const int CSIDL_PROGRAM_FILES_COMMONX86 = 0x002c;
        /// <summary>
        /// CSIDL_FAVORITES
        /// </summary>
        private const int CSIDL_FAVORITES = 0x0006;
        /// <summary>
        /// CSIDL_COMMON_FAVORITES
        /// </summary>
        private const int CSIDL_COMMON_FAVORITES = 0x001f;
        /// <summary>
        /// CSIDL_STARTMENU
        /// </summary>
        private const int CSIDL_STARTMENU = 0x000b;
        /// <summary>
        /// CSIDL_PROGRAMS
        /// </summary>
        private const int CSIDL_PROGRAMS = 0x0002;
        /// <summary>
        /// CSIDL_STARTUP
        /// </summary>
        private const int CSIDL_STARTUP = 0x0007;
        /// <summary>
        /// CSIDL_ALTSTARTUP
        /// </summary>
        private const int CSIDL_ALTSTARTUP = 0x001d;
        /// <summary>
        /// CSIDL_ADMINTOOLS
        /// </summary>
        private const int CSIDL_ADMINTOOLS = 0x0030;
        /// <summary>
        /// CSIDL_COMMON_STARTMENU
        /// </summary>
        private const int CSIDL_COMMON_STARTMENU = 0x0016;
        /// <summary>
        /// CSIDL_COMMON_PROGRAMS
        /// </summary>
        private const int CSIDL_COMMON_PROGRAMS = 0x0017;
        /// <summary>
        /// CSIDL_COMMON_STARTUP
        /// </summary>
        private const int CSIDL_COMMON_STARTUP = 0x0018;
        /// <summary>
        /// CSIDL_COMMON_ALTSTARTUP
        /// </summary>
        private const int CSIDL_COMMON_ALTSTARTUP = 0x001e;
        /// <summary>
        /// CSIDL_COMMON_ADMINTOOLS
        /// </summary>
        private const int CSIDL_COMMON_ADMINTOOLS = 0x002f;
        /// <summary>
        /// CSIDL_COMMON_OEM_LINKS
        /// </summary>
        private const int CSIDL_COMMON_OEM_LINKS = 0x003a;
        /// <summary>
        /// CSIDL_APPDATA
        /// </summary>
        private const int CSIDL_APPDATA = 0x001a;
        /// <summary>
        /// CSIDL_RECENT
        /// </summary>
        private const int CSIDL_RECENT = 0x0008;
        /// <summary>
        /// CSIDL_SENDTO
        /// </summary>
        private const int CSIDL_SENDTO = 0x0009;
        /// <summary>
        /// CSIDL_NETHOOD
        /// </summary>
        private const int CSIDL_NETHOOD = 0x0013;
        /// <summary>
        /// CSIDL_TEMPLATES
        /// </summary>
        private const int CSIDL_TEMPLATES = 0x0015;
        /// <summary>
        /// CSIDL_PRINTHOOD
        /// </summary>
        private const int CSIDL_PRINTHOOD = 0x001b;
        /// <summary>
        /// CSIDL_COOKIES
        /// </summary>
        private const int CSIDL_COOKIES = 0x0021;
        /// <summary>
        /// CSIDL_LOCAL_APPDATA
        /// </summary>
        private const int CSIDL_LOCAL_APPDATA = 0x001c;
        /// <summary>
        /// CSIDL_HISTORY
        /// </summary>
        private const int CSIDL_HISTORY = 0x0022;
        /// <summary>
        /// CSIDL_INTERNET_CACHE
        /// </summary>
        private const int CSIDL_INTERNET_CACHE = 0x0020;
        /// <summary>
        /// CSIDL_CDBURN_AREA
        /// </summary>
        private const int CSIDL_CDBURN_AREA = 0x003b;
        /// <summary>
        /// CSIDL_COMMON_APPDATA
        /// </summary>
        private const int CSIDL_COMMON_APPDATA = 0x0023;
        /// <summary>
        /// CSIDL_COMMON_TEMPLATES
        /// </summary>
        private const int CSIDL_COMMON_TEMPLATES = 0x002d;
        /// <summary>
        /// CSIDL_PROFILE
        /// </summary>
        private const int CSIDL_PROFILE = 0x0028;
        /// <summary>
        /// CSIDL_COMMON_DOCUMENTS
        /// </summary>
        private const int CSIDL_COMMON_DOCUMENTS = 0x002e;
        /// <summary>
        /// CSIDL_MYVIDEO
        /// </summary>
        private const int CSIDL_MYVIDEO = 0x000e;
        /// <summary>
        /// CSIDL_COMMON_MUSIC
        /// </summary>
        private const int CSIDL_COMMON_MUSIC = 0x0035;
        /// <summary>
        /// CSIDL_COMMON_PICTURES
        /// </summary>
        private const int CSIDL_COMMON_PICTURES = 0x0036;
        /// <summary>
        /// CSIDL_COMMON_VIDEO
        /// </summary>
        private const int CSIDL_COMMON_VIDEO = 0x0037;

        /// <summary>
        /// Comparer used for every name and path comparison here. A zero from CompareStringToString
        /// is treated as a match. The IsListContainsString checks guard most additions so that the
        /// lists built below avoid repeats.
        /// </summary>
        private Compare _CompareClass = new Compare();

        /// <summary>
        /// 可移动设备的根目录列表
        /// </summary>
        private List<string> m_lRemoveableDeviceList = new List<string>();

        /// <summary>
        /// 固定设备的根目录列表
        /// </summary>
        private List<string> m_lFixedDeviceList = new List<string>();

        /// <summary>
        /// 空设备的根目录列表
        /// </summary>
        private List<string> m_lNullDeviceList = new List<string>();

        /// <summary>
        /// 登录用户的名字
        /// </summary>
        private string m_LogOnUserName = string.Empty;

        /// <summary>
        /// 是否是guest登陆的
        /// </summary>
        private bool m_bGuestUser = false;

        /// <summary>
        /// HKEY_LOCAL_MACHINE key whose subkeys are named by account SID. GetUserDirectory and
        /// GetUsersDocumentDirectory append a SID to reach one account's entry.
        /// </summary>
        private static string REGISTRY_PATH = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\ProfileList";

        /// <summary>
        /// Value name read from a SID subkey to obtain that account's profile folder.
        /// </summary>
        private static string PROFILE_PATH = "ProfileImagePath";

        /// <summary>
        /// Overwritten by GetCSIDLPath on each run with whatever the native lookup returned, null
        /// or empty included. It stays empty until the forbidden list has been built at least once.
        /// </summary>
        private string m_sNetHoodDirectory = string.Empty;

        /// <summary>
        /// Drive classification happens only here. Nothing in this class refills the three device
        /// lists, so drives attached later are not seen by this instance.
        /// </summary>
        public FolderRules()
        {
            GetRemoveableDeviceList();
        }

        public List<string> GetRootPath()
        {
            // Returns the field itself, not a copy. A caller that changes it also changes the
            // roots that GetVEFolderPath combines with. Each entry ends in a backslash, such as
            // "C:\".
            return m_lFixedDeviceList;
        }

        public List<string> GetRemoveAbleRootPath()
        {
            // Same list instance that GetForbidFolderPath copies into the forbidden list. Each
            // entry is a root such as "E:\".
            return m_lRemoveableDeviceList;
        }

        public List<string> GetNullDeviceRootPath()
        {
            // Letters whose native result was neither 0 nor 1, each still stored with its trailing
            // backslash.
            return m_lNullDeviceList;
        }

        /// <summary>
        /// Merges every restriction source into one list, starting from a fresh GetCSIDLPath
        /// result, so the NetHoodDirectory cache is refreshed on each call. The upload root,
        /// application folders, hidden and inhibited registry paths and other accounts' profiles
        /// are each added only when not already present. Removable roots are appended without that
        /// check. Each getter runs again after its count test, so the registry and WMI are read
        /// twice per source.
        /// </summary>
        public List<string> GetForbidFolderPath()
        {
            List<string> lCSIDLList = new System.Collections.Generic.List<string>();
            List<string> lForbidList = this.GetCSIDLPath();
            // The upload root is skipped when empty, which covers an absent key, an absent value
            // and a failed read alike.
            if (!((string.IsNullOrEmpty(this.GetUploadRootPath())) || _CompareClass.IsListContainsString(lForbidList, this.GetUploadRootPath())))
            {
                lForbidList.Add(this.GetUploadRootPath());
            }
            if (0 != this.GetVEFolderPath().Count)
            {
                lCSIDLList = this.GetVEFolderPath();
                for (int iIndex = 0; iIndex < lCSIDLList.Count; iIndex++)
                {
                    if (!_CompareClass.IsListContainsString(lForbidList, lCSIDLList[iIndex]))
                    {
                        lForbidList.Add(lCSIDLList[iIndex]);
                    }
                }
            }
            if (0 != this.GetHiddenPath().Count)
            {
                lCSIDLList = this.GetHiddenPath();
                for (int iIndex = 0; iIndex < lCSIDLList.Count; iIndex++)
                {
                    if (!_CompareClass.IsListContainsString(lForbidList, lCSIDLList[iIndex]))
                    {
                        lForbidList.Add(lCSIDLList[iIndex]);
                    }
                }
            }

            if (0 != this.GetInhibitedPath().Count)
            {
                lCSIDLList = this.GetInhibitedPath();
                for (int iIndex = 0; iIndex < lCSIDLList.Count; iIndex++)
                {
                    if (!_CompareClass.IsListContainsString(lForbidList, lCSIDLList[iIndex]))
                    {
                        lForbidList.Add(lCSIDLList[iIndex]);
                    }
                }
            }


            // Removable roots bypass the duplicate check, so a root that another source already
            // supplied can appear twice.
            if (0 != this.m_lRemoveableDeviceList.Count)
            {
                for (int iIndex = 0; iIndex < this.m_lRemoveableDeviceList.Count; iIndex++)
                {
                    lForbidList.Add(this.m_lRemoveableDeviceList[iIndex]);
                }
            }

            // Which folders land here depends on the guest flag. For a guest it is the parent of
            // USERPROFILE. Otherwise it is the profile folder of every account except the logon
            // user.
            if (0 != this.GetNotAccessDocumentDirectory().Count)
            {
                lCSIDLList = this.GetNotAccessDocumentDirectory();
                for (int iIndex = 0; iIndex < lCSIDLList.Count; iIndex++)
                {
                    if (!_CompareClass.IsListContainsString(lForbidList, lCSIDLList[iIndex]))
                    {
                        lForbidList.Add(lCSIDLList[iIndex]);
                    }
                }
            }
            return lForbidList;
        }

        /// <summary>
        /// 本地化的特殊文件夹名
        /// </summary>
        public List<string> GetLocalLizeFoders()
        {
            // Collects the process account's shell folders. When profiles are known, it copies
            // those lying under that account's profile onto every profile. Shared Public folders
            // and the parent of USERPROFILE are added after the copy, so they appear once rather
            // than once per account. Environment.GetFolderPath yields an empty string for a folder
            // that does not exist, and Personal is added twice.
            List<string> lFolderList = new List<string>();
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Cookies));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.History));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Programs));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Templates));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Startup));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.SendTo));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Recent));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Favorites) + "\\Links");
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
            lFolderList.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));

            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            int iTag = documentsPath.LastIndexOf("\\");
            documentsPath = documentsPath.Substring(0, iTag);
            if (!string.IsNullOrEmpty(documentsPath))
            {
                // These per-user folders are formed by name from the profile folder rather than
                // through Environment.SpecialFolder.
                lFolderList.Add(documentsPath + "\\Searches");
                lFolderList.Add(documentsPath + "\\Contacts");
                lFolderList.Add(documentsPath + "\\Links");
                lFolderList.Add(documentsPath + "\\Downloads");
                lFolderList.Add(documentsPath + "\\Saved Games");
            }

            // One buffer serves every native lookup in this method; only the returned strings are
            // kept.
            char[] path = new char[260];
            // The video folder is added before the per-account copy, so it is copied onto each
            // profile like the Environment folders.
            string tempstr = GetBlackListPath(CSIDL_MYVIDEO, path);
            if (!string.IsNullOrEmpty(tempstr))
            {
                lFolderList.Add(tempstr);
            }


            List<string> lUserSpecialFolerList = new System.Collections.Generic.List<string>();
            // True lists every account, the logon user included, so each folder is produced once
            // per profile found in the registry.
            List<string> lCurrentDocumentlist = GetUsersDocumentDirectory(true);
            if (0 == lCurrentDocumentlist.Count)
            {
                // With no profiles found, the process account's folders are used as they are, and
                // the shared folders below are appended to that same list.
                lUserSpecialFolerList = lFolderList;
            }
            else
            {
                if (!string.IsNullOrEmpty(documentsPath))
                {
                    string sTargetStr = documentsPath + "\\";
                    foreach (string str in lCurrentDocumentlist)
                    {
                        string sSource = str + "\\";
                        foreach (string item in lFolderList)
                        {
                            if (_CompareClass.IsString1ContainsString2(item, sTargetStr))
                            {
                                lUserSpecialFolerList.Add(sSource + item.Substring(sTargetStr.Length, item.Length - sTargetStr.Length));
                            }
                        }
                    }
                }
            }

            // From here on, shared folders are added once, outside the per-account copy, and only
            // when the native lookup returns text.
            tempstr = GetBlackListPath(CSIDL_COMMON_FAVORITES, path);
            if (!string.IsNullOrEmpty(tempstr))
            {
                lUserSpecialFolerList.Add(tempstr);
            }

            string Commondoucments = GetBlackListPath(CSIDL_COMMON_DOCUMENTS, path);
            if (!string.IsNullOrEmpty(Commondoucments))
            {
                lUserSpecialFolerList.Add(Commondoucments);
            }

            // Each common media folder also brings its Sample subfolder, formed by name whether or
            // not it exists.
            tempstr = GetBlackListPath(CSIDL_COMMON_MUSIC, path);
            if (!string.IsNullOrEmpty(tempstr))
            {
                lUserSpecialFolerList.Add(tempstr);
                lUserSpecialFolerList.Add(tempstr + "\\Sample Music");
            }

            tempstr = GetBlackListPath(CSIDL_COMMON_PICTURES, path);
            if (!string.IsNullOrEmpty(tempstr))
            {
                lUserSpecialFolerList.Add(tempstr);
                lUserSpecialFolerList.Add(tempstr + "\\Sample Pictures");
            }

            tempstr = GetBlackListPath(CSIDL_COMMON_VIDEO, path);
            if (!string.IsNullOrEmpty(tempstr))
            {
                lUserSpecialFolerList.Add(tempstr);
                lUserSpecialFolerList.Add(tempstr + "\\Sample Videos");
            }

            if (!string.IsNullOrEmpty(Commondoucments))
            {
                // The Public folder is the parent of common documents. For
                // "C:\Users\Public\Documents" that gives "C:\Users\Public" and
                // "C:\Users\Public\Downloads". The -1 check keeps Substring from receiving a
                // negative length.
                int iTagfolder = Commondoucments.LastIndexOf("\\");
                if (-1 != iTagfolder)
                {
                    try
                    {
                        // 1, Public 目录
                        string sPublic = Commondoucments.Substring(0, iTagfolder);
                        lUserSpecialFolerList.Add(sPublic);

                        // 2, Public 目录下的 Downloads 目录（VE要求给出）
                        string sPublicDownloads = Commondoucments.Substring(0, iTagfolder) + "\\Downloads";
                        lUserSpecialFolerList.Add(sPublicDownloads);
                    }
                    catch
                    {
                    }
                }
            }

            lUserSpecialFolerList.Add(this.GetCurrentDocumentDirectory());

            return lUserSpecialFolerList;

        }

        /// <summary>
        /// 是否允许选择
        /// </summary>
        public bool IsTheFolderSelectable(string selectedFolder)
        {
            // Any native result other than exactly 1, including an error code, reads as not
            // selectable.
            if (IsFolderSelectable(selectedFolder) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 设置用户名。
        /// </summary>
        public void SetLogOnUserName(string userName)
        {
            // Null or empty names are ignored, leaving the previous name and guest flag in place.
            // The flag is never cleared here, so a later non-guest name does not undo an earlier
            // "Guest".
            if (!string.IsNullOrEmpty(userName))
            {
                m_LogOnUserName = userName;
                if (0 == _CompareClass.CompareStringToString(userName, "Guest"))
                {
                    m_bGuestUser = true;
                }
            }
        }

        /// <summary>
        /// Finds the account by name among WMI Win32_UserAccount instances, takes its SID and reads
        /// ProfileImagePath under that SID's ProfileList entry. Returns empty when no account
        /// matches, the entry is absent or any WMI or registry call fails. RegistryKey.GetValue
        /// expands environment strings by default, so an expandable stored value comes back as a
        /// full path.
        /// </summary>
        public string GetUserDirectory(string userName)
        {
            string sUserProfile = string.Empty;
            ManagementClass mcUser = new ManagementClass("Win32_UserAccount");
            try
            {
                foreach (ManagementObject mo in mcUser.GetInstances())
                {
                    if (0 == _CompareClass.CompareStringToString(userName, mo["Name"].ToString()))
                    {
                        string sSid = mo["Sid"].ToString();
                        RegistryKey hklm = null;
                        try
                        {
                            hklm = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH + @"\" + sSid, false);
                            if (null != hklm)
                            {
                                // GetValue gives null for an absent value, and ToString on it
                                // throws inside the try. The catch closes the key and the result
                                // stays empty.
                                sUserProfile = hklm.GetValue(PROFILE_PATH).ToString();
                                hklm.Close();
                            }
                        }
                        catch
                        {
                            if (null != hklm)
                            {
                                hklm.Close();
                            }
                        }
                        // The search stops at the first matching account even when no profile was
                        // read for it.
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return sUserProfile;
        }

        /// <summary>
        /// guest登陆
        /// </summary>
        public bool IsGuestUser
        {
            get
            {
                return m_bGuestUser;
            }
        }

        /// <summary>
        /// NethoodPath
        /// </summary>
        public string NetHoodDirectory
        {
            get
            {
                return m_sNetHoodDirectory;
            }
        }


        /// <summary>
        /// Resolves the recycle bin, control panel and network shell folders into pairs of
        /// file-system path and display name. A folder whose location call fails is left out, so
        /// the list can hold fewer than three pairs.
        /// </summary>
        public List<Pair> GetHidenFolerPath()
        {
            List<Pair> _lReturnList = new List<Pair>();

            // 得到文件夹的PIDL
            IntPtr _pidl = IntPtr.Zero;
            // Buffer shared by all three lookups; its text is read into the pair after each one.
            StringBuilder _strPath = new StringBuilder(256);

            int iResult;

            List<ShellAPI.CSIDL> csList = new System.Collections.Generic.List<ShellAPI.CSIDL>();
            csList.Add(ShellAPI.CSIDL.CSIDL_BITBUCKET);
            csList.Add(ShellAPI.CSIDL.CSIDL_CONTROLS);
            csList.Add(ShellAPI.CSIDL.CSIDL_NETWORK);

            foreach (ShellAPI.CSIDL item in csList)
            {
                // A zero HRESULT means a PIDL was returned, which this loop then owns and must
                // free.
                iResult = ShellAPI.SHGetSpecialFolderLocation(IntPtr.Zero, item, ref _pidl);
                if (0 == iResult)
                {
                    ShellAPI.SHGetPathFromIDList(_pidl, _strPath);

                    ShellAPI.SHFILEINFO _FileInfo = new ShellAPI.SHFILEINFO();
                    // SHGFI_PIDL tells the call that the first argument is a PIDL rather than a
                    // path string. Only szDisplayName is read from the result.
                    ShellAPI.SHGetFileInfo(_pidl, 0,
                        out _FileInfo,
                        (uint)(Marshal.SizeOf(_FileInfo)),
                        ShellAPI.SHGFI.SHGFI_DISPLAYNAME |
                        ShellAPI.SHGFI.SHGFI_SYSICONINDEX |
                        ShellAPI.SHGFI.SHGFI_SMALLICON |
                        ShellAPI.SHGFI.SHGFI_PIDL);

                    _lReturnList.Add(new Pair(_strPath.ToString(), _FileInfo.szDisplayName));
                    // The PIDL is released with the COM task allocator and reset to zero before
                    // the next folder reuses the variable.
                    Marshal.FreeCoTaskMem(_pidl);
                    _pidl = IntPtr.Zero;


                }
            }

            return _lReturnList;
        }


        /// <summary>
        /// Lists every account name WMI returns. A WMI failure sets the guest flag and returns the
        /// names gathered so far. Calling this can therefore switch GetNotAccessDocumentDirectory
        /// to its guest branch.
        /// </summary>
        public List<string> GetAllUserName()
        {
            List<string> lList = new List<string>();
            ManagementClass userAccount = new ManagementClass("Win32_UserAccount");
            try
            {
                foreach (ManagementObject mo in userAccount.GetInstances())
                {
                    lList.Add(mo["Name"].ToString());
                }
            }
            catch (Exception)
            {
                m_bGuestUser = true;
            }
            return lList;
        }

        /// <summary>
        /// Falls back to the process account name when no logon name has been set through
        /// SetLogOnUserName.
        /// </summary>
        private string GetLogOnUserName()
        {
            string sName = string.Empty;
            if (!string.IsNullOrEmpty(m_LogOnUserName))
            {
                sName = m_LogOnUserName;
            }
            else
            {
                sName = Environment.UserName;
            }
            return sName;
        }

        /// <summary>
        /// Every account except the logon user. If that name matches no account, all accounts are
        /// returned.
        /// </summary>
        private List<string> GetNotAccessUsers()
        {
            List<string> lUsers = GetAllUserName();
            string sLogOnUserName = GetLogOnUserName();
            // Removes the logon name, ignoring case as account names do.
            lUsers.RemoveAll(sUser => 0 == _CompareClass.CompareStringToString(sUser, sLogOnUserName));
            return lUsers;
        }

        public string GetCurrentDocumentDirectory()
        {
            string strDocumentsPath = string.Empty;
            IDictionary vars = Environment.GetEnvironmentVariables();
            IDictionaryEnumerator env = vars.GetEnumerator();
            while (env.MoveNext())
            {
                if ("USERPROFILE".Equals(env.Key.ToString()))
                {
                    strDocumentsPath = env.Value.ToString();
                }
            }

            int iTag = strDocumentsPath.LastIndexOf('\\');
            strDocumentsPath = strDocumentsPath.Substring(0, iTag);

            return strDocumentsPath;
        }

        /// <summary>
        /// True selects every account and false every account except the logon user. Accounts are
        /// matched against a second WMI enumeration, and each profile comes from the ProfileList
        /// entry of its SID. Accounts without an entry or value contribute nothing, and a WMI
        /// failure ends the scan with what was collected.
        /// </summary>
        private List<string> GetUsersDocumentDirectory(bool bNeedLogOnUser)
        {
            List<string> Userlist;
            List<string> lDocumentlist = new System.Collections.Generic.List<string>();
            if (bNeedLogOnUser)
            {
                Userlist = GetAllUserName();
            }
            else
            {
                Userlist = GetNotAccessUsers();
            }

            string sTargetStr = string.Empty;
            if (0 != Userlist.Count)
            {
                ManagementClass mcUser = new ManagementClass("Win32_UserAccount");
                try
                {
                    foreach (ManagementObject mo in mcUser.GetInstances())
                    {
                        string sName = mo["Name"].ToString();
                        if (!_CompareClass.IsListContainsString(Userlist, sName))
                        {
                            continue;
                        }
                        string sSid = mo["Sid"].ToString();
                        RegistryKey hklm = null;
                        try
                        {
                            hklm = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH + @"\" + sSid, false);
                            if (null != hklm)
                            {
                                sTargetStr = hklm.GetValue(PROFILE_PATH).ToString();
                                hklm.Close();
                            }

                            if (!string.IsNullOrEmpty(sTargetStr))
                            {
                                lDocumentlist.Add(sTargetStr);
                                // Resetting after each add stops a later account whose key is
                                // missing from reusing this account's path.
                                sTargetStr = string.Empty;
                            }
                        }
                        catch
                        {
                            if (null != hklm)
                            {
                                hklm.Close();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            return lDocumentlist;
        }

        /// <summary>
        /// For a guest, the parent of USERPROFILE is forbidden as a whole; otherwise each other
        /// account's profile folder is.
        /// </summary>
        private List<string> GetNotAccessDocumentDirectory()
        {
            List<string> lNotAccessFolderlist = new System.Collections.Generic.List<string>();
            if (m_bGuestUser)
            {
                lNotAccessFolderlist.Add(this.GetCurrentDocumentDirectory());
            }
            else
            {
                lNotAccessFolderlist = this.GetUsersDocumentDirectory(false);
            }

            return lNotAccessFolderlist;
        }
        #region Get methods

        /// <summary>
        /// 获取CSIDL的路径
        /// </summary>
        /// <returns>路径List</returns>
        private List<string> GetCSIDLPath()
        {
            // Builds the system and per-user shell folders to forbid, each added once and only
            // when the native lookup returns text. Per-user paths are formed for the process
            // account first. They are then moved onto the logon account's profile when a different
            // logon name is set.
            List<string> lPath = new List<string>();
            string path = string.Empty;
            string sFirstPath = string.Empty;

            char[] folder = new char[260];
            // The process account's profile is both the base for the named subfolders and the
            // prefix replaced at the end.
            sFirstPath = this.GetUserDirectory(System.Environment.UserName);
            path = sFirstPath;
            if (!string.IsNullOrEmpty(path))
            {
                lPath.Add(path + "\\Searches");
                lPath.Add(path + "\\Contacts");
                lPath.Add(path + "\\Downloads");
                lPath.Add(path + "\\Links");
                lPath.Add(path + "\\Saved Games");
            }

            path = GetBlackListPath(CSIDL_COMMON_DOCUMENTS, folder);
            // The common Downloads folder is taken as a sibling of common documents:
            // "C:\Users\Public\Documents" becomes "C:\Users\Public\Downloads".
            int iTag = path.LastIndexOf('\\');
            path = path.Substring(0, iTag);

            path += "\\Downloads";
            //Common Download folder
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_PROGRAM_FILES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }
            path = GetBlackListPath(CSIDL_WINDOWS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_BITBUCKET, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_FONTS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_SYSTEM, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_SYSTEMX86, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_RESOURCES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_RESOURCES_LOCALIZED, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_PROGRAM_FILESX86, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_PROGRAM_FILES_COMMON, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_PROGRAM_FILES_COMMONX86, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_FAVORITES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_FAVORITES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_STARTMENU, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_PROGRAMS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_STARTUP, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_ALTSTARTUP, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_ADMINTOOLS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_STARTMENU, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_PROGRAMS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_STARTUP, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_ALTSTARTUP, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_ADMINTOOLS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_OEM_LINKS, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_APPDATA, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_RECENT, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_SENDTO, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_NETHOOD, folder);
            // Stored before the empty and duplicate checks, so the cache holds the native result
            // even when it is not added.
            m_sNetHoodDirectory = path;
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_TEMPLATES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_PRINTHOOD, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COOKIES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_LOCAL_APPDATA, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_HISTORY, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_INTERNET_CACHE, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_CDBURN_AREA, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_APPDATA, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }

            path = GetBlackListPath(CSIDL_COMMON_TEMPLATES, folder);
            if (!((string.IsNullOrEmpty(path)) || _CompareClass.IsListContainsString(lPath, path)))
            {
                lPath.Add(path);
            }
            // When no logon name has been set it is empty, so this branch runs and
            // GetUserDirectory is looked up with an empty name, which finds no profile.
            if (!(0 == _CompareClass.CompareStringToString(m_LogOnUserName, System.Environment.UserName)))
            {

                string sDocumentPath = string.Empty;
                sFirstPath = sFirstPath + "\\";
                sDocumentPath = this.GetUserDirectory(m_LogOnUserName) + "\\";

                for (int i = 0; i < lPath.Count; i++)
                {
                    // The prefix test needs the trailing separator added above, so "C:\Users\ab"
                    // is not taken as a prefix of "C:\Users\abc\Links". A profile that was not
                    // found leaves a bare "\", so nothing is rewritten then.
                    if ("\\" != sFirstPath && "\\" != sDocumentPath
                        && _CompareClass.IsString1ContainsString2(lPath[i], sFirstPath))
                    {
                        lPath[i] = sDocumentPath + lPath[i].Substring(sFirstPath.Length, lPath[i].Length - sFirstPath.Length);
                    }
                }
            }

            return lPath;
        }


        /// <summary>
        /// 获取文件上传的根路径
        /// </summary>
        private string GetUploadRootPath()
        {
            // Reads the upload root from a fixed HKEY_LOCAL_MACHINE key and drops its last
            // character, so "D:\Upload\" becomes "D:\Upload". An absent key, absent value or
            // failed read gives an empty string.
            string sUploadPath = string.Empty;
            RegistryKey hklm = null;
            try
            {
                hklm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Sony Corporation\PELVOVAN Media Integrated Server");
                if (null != hklm)
                {

                    // GetValue gives null for an absent value, so ToString throws inside the try
                    // and the result stays empty.
                    sUploadPath = hklm.GetValue("UploadRoot").ToString();
                    if (!string.IsNullOrEmpty(sUploadPath))
                    {
                        sUploadPath = sUploadPath.Remove(sUploadPath.Length - 1, 1);
                    }
                }
            }
            catch { }
            // Closing after the try releases the key on both the normal and the failing path.
            if (null != hklm)
            {
                hklm.Close();
            }
            return sUploadPath;
        }


        /// <summary>
        /// 获取VE的各个folder
        /// </summary>
        private List<string> GetVERegeditFolderPath()
        {
            // Reads up to three folder values from a fixed HKEY_LOCAL_MACHINE key. The result
            // holds only those present and non-empty, in the order recording, temporary,
            // thumbnail.
            List<string> list = new List<string>();
            string sPath = string.Empty;
            RegistryKey hklm = null;
            try
            {
                hklm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Sony Corporation\PELVOVAN Entertainment\1.0\System");
                if (null != hklm)
                {
                    // A missing value reads as empty and is skipped; the others are still read.
                    sPath = Convert.ToString(hklm.GetValue("RecordingFolder"));
                    if (sPath != string.Empty)
                    {
                        list.Add(sPath);
                    }
                    sPath = Convert.ToString(hklm.GetValue("TemporaryFolder"));
                    if (sPath != string.Empty)
                    {
                        list.Add(sPath);
                    }
                    sPath = Convert.ToString(hklm.GetValue("ThumbnailFolder"));
                    if (sPath != string.Empty)
                    {
                        list.Add(sPath);
                    }
                }
            }
            catch { }
            if (null != hklm)
            {
                hklm.Close();
            }

            return list;
        }

        private List<string> GetVEFolderPath()
        {
            // Reduces each registry folder to its top-level directory name, then looks for a
            // directory of that name at the root of every fixed drive. For "D:\Rec\Sub" the name
            // is "Rec", giving "C:\Rec" and "D:\Rec" when they exist. Values of three characters
            // or fewer, such as "D:\", are skipped.
            List<string> lpathList = new List<string>();
            List<string> lCompoundList = new List<string>();
            string tempstr = string.Empty;
            List<string> lRegeditList = GetVERegeditFolderPath();
            string strFrontword = string.Empty;
            for (int i = 0; i < lRegeditList.Count; i++)
            {
                tempstr = lRegeditList[i];
                if (tempstr.Length > 3)
                {
                    int iTag = tempstr.IndexOf('\\');
                    // Takes everything after the first backslash, trimmed. With no backslash,
                    // IndexOf gives -1 and the whole value is kept.
                    string strFolder = tempstr.Substring(iTag + 1).Trim();
                    if (!string.IsNullOrEmpty(strFolder))
                    {
                        iTag = strFolder.IndexOf('\\');
                        if (-1 != iTag)
                        {
                            strFolder = strFolder.Substring(0, iTag);
                        }
                        // Compares only with the previous name, so a repeat is dropped only when
                        // the two values are adjacent.
                        if (strFrontword != strFolder)
                        {
                            lpathList.Add(strFolder);
                            strFrontword = strFolder;
                        }
                    }
                }
            }
            for (int i = 0; i < lpathList.Count; i++)
            {
                for (int j = 0; j < m_lFixedDeviceList.Count; j++)
                {
                    // Fixed-device entries already end in "\\" (GetDeviceType appends it), so this
                    // yields "C:\name"; only folders for which Directory.Exists returns true on
                    // that built path are kept.
                    string sTemp = m_lFixedDeviceList[j] + lpathList[i];
                    if (Directory.Exists(sTemp))
                    {
                        lCompoundList.Add(sTemp);
                    }
                }
            }
            return lCompoundList;
        }

        /// <summary>
        /// 获取隐藏的folder
        /// </summary>
        private List<string> GetHiddenPath()
        {
            // Returns every non-empty string value under a fixed Hidden key, whatever the value
            // names, without checking that the folders exist.
            RegistryKey hklm = null;
            List<string> lHiddenPathList = new List<string>();
            try
            {
                hklm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Sony Corporation\PELVOVAN Entertainment Platform\1.0\VzFw\Excluded\Hidden");
                // With the key absent, hklm is null and this call throws, so the catch returns an
                // empty list.
                string[] valueName = hklm.GetValueNames();
                foreach (string name in valueName)
                {
                    // A value that is not a string makes the cast throw and ends the loop, keeping
                    // the entries read so far.
                    string sValue = (string)hklm.GetValue(name);
                    if (!string.IsNullOrEmpty(sValue))
                    {
                        lHiddenPathList.Add(sValue);
                    }
                }
            }
            catch { }
            if (null != hklm)
            {
                hklm.Close();
            }
            return lHiddenPathList;
        }
        /// <summary>
        /// 获取不显示的DIS菜单
        /// </summary>
        public List<string> GetCouldNotDisplayList()
        {
            // Upload root followed by the hidden registry paths, with no duplicate removal and no
            // existence check.
            List<string> lCouleNotDisplayList = new List<string>();
            string sFolderPath = this.GetUploadRootPath();
            if (sFolderPath != string.Empty)
            {
                lCouleNotDisplayList.Add(sFolderPath);
            }

            List<string> lFolderList = this.GetHiddenPath();

            if (lFolderList.Count != 0)
            {
                for (int i = 0; i < lFolderList.Count; i++)
                {
                    lCouleNotDisplayList.Add(lFolderList[i]);
                }
            }

            return lCouleNotDisplayList;
        }

        /// <summary>
        /// 获取禁止INHIBIT的folder
        /// </summary>
        private List<string> GetInhibitedPath()
        {
            // Works like GetHiddenPath but under the Inhibited key. It keeps only values naming an
            // existing directory, and Directory.Exists returns false for null or empty.
            RegistryKey hklm = null;
            List<string> lExlcudePathList = new List<string>();
            try
            {
                hklm = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Sony Corporation\PELVOVAN Entertainment Platform\1.0\VzFw\Excluded\Inhibited");
                string[] valueName = hklm.GetValueNames();

                foreach (string name in valueName)
                {
                    string sValue = (string)hklm.GetValue(name);
                    if (Directory.Exists(sValue))
                    {
                        lExlcudePathList.Add(sValue);
                    }
                }
            }
            catch { }
            if (null != hklm)
            {
                hklm.Close();
            }
            return lExlcudePathList;
        }

        /// <summary>
        /// 得到device类型的函数
        /// </summary>
        /// <param name="sDevice"></param>
        private void GetDeviceType(string sDevice)
        {
            //0, fixed; 1, removeable; others, null
            // The native result is 1 for removable and 0 for fixed; any other value, such as an
            // unused letter, goes to the null list.
            int iDeviceType = IsDriveRemoveable(sDevice);
            //可移动设备
            if (1 == iDeviceType)
            {
                // Stored with a trailing backslash, such as "E:\", so callers can append a folder
                // name directly as GetVEFolderPath does.
                m_lRemoveableDeviceList.Add(sDevice + "\\");
            }
            //固定设备
            else if (0 == iDeviceType)
            {
                m_lFixedDeviceList.Add(sDevice + "\\");
            }
            //其它
            else
            {
                m_lNullDeviceList.Add(sDevice + "\\");
            }
        }


        /// <summary>
        /// 获取那些设备是可移动设备
        /// </summary>
        private void GetRemoveableDeviceList()
        {
            // Probes all 26 letters in order. Each list is ordered by drive letter, and every
            // letter lands in exactly one of the three lists.
            GetDeviceType("A:");
            GetDeviceType("B:");
            GetDeviceType("C:");
            GetDeviceType("D:");
            GetDeviceType("E:");
            GetDeviceType("F:");
            GetDeviceType("G:");
            GetDeviceType("H:");
            GetDeviceType("I:");
            GetDeviceType("J:");
            GetDeviceType("K:");
            GetDeviceType("L:");
            GetDeviceType("M:");
            GetDeviceType("N:");
            GetDeviceType("O:");
            GetDeviceType("P:");
            GetDeviceType("Q:");
            GetDeviceType("R:");
            GetDeviceType("S:");
            GetDeviceType("T:");
            GetDeviceType("U:");
            GetDeviceType("V:");
            GetDeviceType("W:");
            GetDeviceType("X:");
            GetDeviceType("Y:");
            GetDeviceType("Z:");
        }
        #endregion
    }
}
