/*
 * Keeps the set of folders the user wants watched, compares it with the folders the watch service
 * reports for this application, and pushes the differences to the service. The constructor picks
 * the user and loads rule lists from FolderRules, such as roots, forbidden paths and localized
 * folders. It also gets an operation object from FolderOperation.GetInstans. WatchFolderList
 * starts as a copy of the list that UpdateWatchedFolderList builds from the service. The add and
 * delete methods then edit that copy, record dropped paths in _DeleteWatchList and set the changed
 * flag. SetFoldersBeWatched derives unregister and register lists through GetSetLists and applies
 * them with retries. The path helpers classify folders for the interface.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Sony.PELVOVAN.Utility.VCFS
{
     /// <summary>
     /// View Navigator with Sharing (VNwS)に登録するかどうかを管理する。

     /// 文件夹是否参与watch的管理类
     /// </summary>
    public class FolderWatchManager
    {
        #region 构造、字段、属性

        #region 字段

        /// <summary>
        /// 操作类
        /// </summary>
        private FolderOperation _OperationObject;

        /// <summary>
        /// 路径规则类
        /// </summary>
        private FolderRules _FolderRules = new FolderRules();

        /// <summary>
        /// 比较类
        /// </summary>
        private Compare _CompareClass = new Compare();

        /// <summary>
        /// 根目录列表
        /// </summary>
        private List<string> _RootPath;

        /// <summary>
        /// 禁止的文件夹路径
        /// </summary>
        private List<string> _ForbidFolderPath;

        /// <summary>
        /// watchManager中watch的文件列表
        /// </summary>
        private List<string> _WatchFolderList;

        /// <summary>
        /// VZIF中watch的文件列表
        /// </summary>
        private List<string> _WatchedFolderList;

        /// <summary>
        /// 已经删除的watch的文件列表
        /// </summary>
        private List<string> _DeleteWatchList;

        /// <summary>
        /// Folders the rules say must not be displayed; loaded on first use by NotDisplaylist and
        /// read by UpdateWatchedFolderList on every refresh to filter what the service reports.
        /// </summary>
        private List<string> _NotDisplaylist;                       

        /// <summary>
        /// Localized user folders from the rules, loaded once in the constructor;
        /// IsUsersLocalFolder tests exact membership in this list.
        /// </summary>
        private List<string> _UsersLocalFolderList;

        /// <summary>
        /// Shared Documents folder with a trailing backslash appended in the constructor, so the
        /// containment test in IsAllUsersFolderChildren cannot match a sibling whose name only
        /// begins the same way.
        /// </summary>
        private string _AllUserPath = string.Empty;

        /// <summary>
        /// Hidden folder pairs from the rules, loaded on the first read of HideFolderList and then
        /// kept for the life of the manager.
        /// </summary>
        private List<Pair> _HideFolderList;

        /// <summary>
        /// 设定的文件夹的列表是否被改变
        /// </summary>
        private bool m_IsWatchFolderListChanged = false;

        /// <summary>
        /// Copied once from the rules in the constructor; the property below returns this copy.
        /// </summary>
        private bool m_IsGuestUser = false;

        /// <summary>
        /// 是否是Guest用户
        /// </summary>
        /// <value>
        /// 是否是Guest用户
        /// </value>
        public bool IsGuestUser
        {
            get { return this.m_IsGuestUser; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userName">登陆的用户名字</param>
        public FolderWatchManager(string userName)
        {
            //得到所有用户名，设定登陆的用户名

            List<string> lUserNames = this._FolderRules.GetAllUserName();

            // A name not found in the rules' user list is replaced by Environment.UserName, the
            // account running the process.
            if (this._CompareClass.IsListContainsString(lUserNames, userName))
            {
                this._FolderRules.SetLogOnUserName(userName);
            }
            else
            {
                this._FolderRules.SetLogOnUserName(Environment.UserName);
            }

            //得到所有用户公用的Documents文件夹
            this._AllUserPath = this._FolderRules.GetCurrentDocumentDirectory() + "\\";

            this.m_IsGuestUser = this._FolderRules.IsGuestUser;

            // Every service call of this class goes through this object, so a caller can use
            // GetVEPStatus to learn whether the service was reachable when it was created.
            this._OperationObject = FolderOperation.GetInstans();

            //规则中的根目录列表
            this._RootPath = this._FolderRules.GetRootPath();

            //规则中的禁止的文件夹路径
            this._ForbidFolderPath = this._FolderRules.GetForbidFolderPath();

            //规则中本地化文件夹路径
            this._UsersLocalFolderList = this._FolderRules.GetLocalLizeFoders();

            //实际已经共享的文件夹列表
            this._WatchedFolderList = new List<string>();

            //设置disable的文件夹的列表
            this._DeleteWatchList = new List<string>();
        }
        #endregion

        /// <summary>
        /// For VZFWIF the answer is fixed when the object is constructed and is not re-checked
        /// here.
        /// </summary>
        public bool GetVEPStatus()
        {
            return this._OperationObject.GetVEPStatus();
        }

        /// <summary>
        /// watchManager中watch的文件列表
        /// </summary>
        /// <value>
        /// watchManager中watch的文件列表
        /// </value>
        public List<string> WatchFolderList
        {
            get
            {
                // Built only once: on first read the service list is refreshed and copied into a
                // new list, which from then on is the manager's editable working set. Later
                // refreshes of _WatchedFolderList do not change it, and GetSetLists compares the
                // two.
                if (null == this._WatchFolderList)
                {
                    this._WatchFolderList = new List<string>();
                    this.UpdateWatchedFolderList();
                    foreach (string item in this.WatchedFolderList)
                    {
                        this._WatchFolderList.Add(item);
                    }
                }
                return this._WatchFolderList;
            }
        }

        /// <summary>
        /// 隐藏的文件列表
        /// </summary>
        /// <value>隐藏的文件列表</value>
        public List<Pair> HideFolderList
        {
            get
            {
                if (null == this._HideFolderList)
                {
                    this._HideFolderList = this._FolderRules.GetHidenFolerPath();
                }
                return this._HideFolderList;
            }
        }

        /// <summary>
        /// VZIF中watch的文件列表
        /// </summary>
        /// <value>VZIF中watch的文件列表</value>
        public List<string> WatchedFolderList
        {
            get
            {
                // The constructor already assigns an empty list and nothing in this class sets the
                // field back to null, so this branch does not run after construction; the getter
                // returns what the last UpdateWatchedFolderList call built.
                if (null == this._WatchedFolderList)
                {
                    this.UpdateWatchedFolderList();
                }
                return this._WatchedFolderList;
            }
        }

        /// <summary>
        /// 不能显示的文件的列表
        /// </summary>
        /// <value>不能显示的文件的列表</value>
        public List<string> NotDisplaylist
        {
            get
            {
                if (null == this._NotDisplaylist)
                {
                    this._NotDisplaylist = this._FolderRules.GetCouldNotDisplayList();
                }
                return this._NotDisplaylist;
            }
        }

        /// <summary>
        /// 更新VZFW中实际共享的文件夹列表
        /// </summary>
        private void UpdateWatchedFolderList()
        {
            // The list is rebuilt in place when it already exists, so a caller holding the object
            // from WatchedFolderList sees the new contents.
            try
            {
                if (null == this._WatchedFolderList)
                {
                    this._WatchedFolderList = new List<string>();
                }
                this._WatchedFolderList.Clear();

                List<string> FWlist = this._OperationObject.GetFWLists();

                foreach (string item in FWlist)
                {
                    // A reported folder that exactly matches a not-displayable folder is skipped
                    // outright.
                    if (this._CompareClass.IsListContainsString(this.NotDisplaylist, item)) continue;

                    bool isParent = false;
                    int index = -1;

                    // A reported folder that contains a not-displayable one is kept, one that lies
                    // inside such a folder is dropped, and folders related to none are kept.
                    // Example: with "D:\\A\\B" not displayable, "D:\\A" stays and "D:\\A\\B\\C" is
                    // dropped.
                    if (this.IsChildOrParentFolder(item, this.NotDisplaylist, ref isParent, ref index))
                    {
                        if (isParent)
                        {
                            this._WatchedFolderList.Add(item);
                        }
                    }
                    else
                    {
                        this._WatchedFolderList.Add(item);
                    }
                }

                // Bubble sort that compares only the first character of each path, which orders
                // entries by drive letter. Equal characters are never swapped, so entries on the
                // same drive keep their reported order. Example: ["E:\\M", "D:\\P", "E:\\A"]
                // becomes ["D:\\P", "E:\\M", "E:\\A"].
                string temp = string.Empty;
                for (int i = 0; i < this._WatchedFolderList.Count; ++i)
                {
                    for (int j = this._WatchedFolderList.Count - 2; j >= i; --j)
                    {
                        char first = this._WatchedFolderList[j + 1][0];
                        char second = this._WatchedFolderList[j][0];

                        if (first < second)
                        {
                            temp = this._WatchedFolderList[j + 1];
                            this._WatchedFolderList[j + 1] = this._WatchedFolderList[j];
                            this._WatchedFolderList[j] = temp;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the refresh, including an empty path reaching the [0] index.
                // The list keeps what was built so far and only the message is written to the
                // console.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 操作界面对象
        /// </summary>
        /// <value>操作界面对象</value>
        public FolderOperation OperationObject
        {
            get { return this._OperationObject; }
        }

        #endregion

        #region public方法

        /// <summary>
        /// 得到VZIF设置的文件夹总数
        /// </summary>
        /// <returns></returns>
        public int GetSetFolderMax()
        {
            // The base class returns -1, and VZFWIF returns -1 when the service cannot be queried,
            // so callers must be ready for a negative value.
            return this._OperationObject.GetMAXCount();
        }

        /// <summary>
        /// 向系统注册，设置应用的名称，这个程序的名称
        /// </summary>
        /// <param name="appName">应用的名称</param>
        public void SetAppName(string appName)
        {
            this._OperationObject.SetAppName(appName);
        }

        /// <summary>
        /// 向系统注册要管理的文件夹
        /// </summary>
        /// <param name="lselectFolder">要注册的文件夹列表</param>
        public bool RegeditFolder(List<string> lselectFolder)
        {
            // For VZFWIF, true means every folder in the list registered without error.
            return this._OperationObject.RegeditFolder(lselectFolder);
        }
        
        /// <summary>
        /// 从系统反注册文件夹
        /// </summary>
        /// <param name="lselectFolder">要取消的文件夹列表</param>
        public void UNRegeditFolder(List<string> lselectFolder)
        {
            this._OperationObject.UNRegeditFolder(lselectFolder);
        }

        /// <summary>
        /// 检查当前选择的文件夹在系统中的类型，以便得到在界面中是否能被选择
        /// </summary>
        /// <param name="selectFolder">要检查的文件夹的路径</param>
        /// <param name="isRootFolder">是否是根目录</param>
        /// <returns>返回文件夹属于以下集合体的任意一种类型</returns>
        public FolderType CheckSelectFolderType(string selectFolder,ref bool isRootFolder)
        {
            // The tests run in a fixed order and the first that matches decides: roots first, then
            // forbidden folders and anything inside or above them, then rule-selectable folders
            // classified against WatchFolderList. Null, empty or unmatched paths stay OtherType.
            // isRootFolder is only ever set to true here, so the caller must initialise it.
            FolderType folderType = FolderType.OtherType;
            if (!string.IsNullOrEmpty(selectFolder))
            {
                bool isParent = false;
                int index = -1;
                if (this._CompareClass.IsListContainsString(this._RootPath, selectFolder))
                {
                    folderType = FolderType.DisableWatchWithoutChildren;
                    isRootFolder = true;
                }
                else if (this._CompareClass.IsListContainsString(this._ForbidFolderPath, selectFolder))
                {
                    folderType = FolderType.IsDisableWatch;
                }
                else if (this.IsChildOrParentFolder(selectFolder, this._ForbidFolderPath, ref isParent, ref index))
                {
                    folderType = FolderType.IsDisableWatch;
                }
                else if (this._FolderRules.IsTheFolderSelectable(selectFolder))
                {
                    // Reading WatchFolderList here may trigger the one-time copy from the service.
                    if (this._CompareClass.IsListContainsString(this.WatchFolderList, selectFolder))
                    {
                        folderType = FolderType.IsWatchedFolder;
                    }
                    else
                    {
                        bool isParentBeWatched = false;
                        if (this.IsChildOrParentFolder(selectFolder, this.WatchFolderList, ref isParentBeWatched, ref index))
                        {
                            // A folder that contains a watched folder can still be chosen. One
                            // lying inside a watched folder counts as already watched, because its
                            // parent covers it.
                            if (isParentBeWatched)
                            {
                                folderType = FolderType.CanWatchAndParentOfWatched;
                            }
                            else
                            {
                                folderType = FolderType.IsWatchedFolder;
                            }

                        }
                        else
                        {
                            // A folder unrelated to every watched one counts as watchable only
                            // when it lies under one of the rule roots.
                            if (this.IsChildOfRootFolder(selectFolder))
                            {
                                folderType = FolderType.CanWatchButNotWatched;
                            }
                        }
                    }
                }
            }
            return folderType;
        }

        /// <summary>
        /// 检查文件夹是否是列表中某个文件夹的父文件夹或子文件夹
        /// </summary>
        /// <param name="checkFolderPath">要检查的文件夹路径</param>
        /// <param name="lFolderPath">文件夹列表</param>
        /// <param name="isParent">是否是父文件夹（或相同）</param>
        /// <param name="index">列表中对应的文件夹的索引</param>
        /// <returns>true--是父文件夹或子文件夹，false--都不是</returns>
        public bool IsChildOrParentFolder(string checkFolderPath, List<string> lFolderPath, ref bool isParent, ref int index)
        {
            // The outputs are reset first, so on a null list or no match the caller gets false,
            // isParent false and index -1.
            bool result = false;
            isParent = false;
            index = -1;
            if (null != lFolderPath)
            {
                // Both sides get a trailing backslash before comparing, so "D:\\Data" is not taken
                // as related to "D:\\Database", because "D:\\Data\\" is not contained in
                // "D:\\Database\\".
                string checkPath = checkFolderPath + "\\";
                for (int i = 0; i < lFolderPath.Count; ++i)
                {
                    string folderPath = lFolderPath[i];
                    if (string.IsNullOrEmpty(folderPath)) continue;

                    folderPath += "\\";
                    // Equality, and the case where the entry lies inside the checked folder, both
                    // set isParent. The loop stops at the first related entry, so index names only
                    // that one entry.
                    if (0 == this._CompareClass.CompareStringToString(folderPath, checkPath))
                    {
                        isParent = true;
                        index = i;
                        result = true;
                        break;
                    }
                    if (this._CompareClass.IsString1ContainsString2(folderPath, checkPath))
                    {
                        isParent = true;
                        index = i;
                        result = true;
                        break;
                    }
                    // Here the checked folder lies inside the entry, so result and index are set
                    // but isParent stays false; callers read this as already covered by a parent.
                    if (this._CompareClass.IsString1ContainsString2(checkPath, folderPath))
                    {
                        index = i;
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 检查文件夹是否是根目录的子文件夹
        /// </summary>
        /// <param name="checkFolderPath">要检查的文件夹路径</param>
        /// <returns>true--是根目录的子文件夹，false--不是</returns>
        public bool IsChildOfRootFolder(string checkFolderPath)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(checkFolderPath) && null != this._RootPath)
            {
                foreach (string rootPath in this._RootPath)
                {
                    // Unlike IsChildOrParentFolder, no backslash is appended, so the test runs on
                    // the raw path strings.
                    if (this._CompareClass.IsString1ContainsString2(checkFolderPath, rootPath))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 向watch的文件列表中添加文件夹通过检测是否是其他文件夹的子文件夹
        /// </summary>
        /// <param name="selectFolder">选中的文件夹的路径</param>        
        /// <returns>true--添加成功，false--添加失败</returns>
        public bool AddFolderToWatcherWitchCheck(string selectFolder)
        {
            // An exact match counts as success and changes nothing. Otherwise each pass asks
            // IsChildOrParentFolder for the first related entry. If the new folder contains it,
            // that entry is moved to the delete list and removed, and the loop goes on. If the new
            // folder lies inside a watched one, the loop stops and false is returned. Once no
            // entry is related, the folder is added. Example: with ["D:\\Photos\\2020",
            // "D:\\Music"], adding "D:\\Photos" removes the first entry on pass one and appends on
            // pass two.
            bool result = false;
            if (!string.IsNullOrEmpty(selectFolder))
            {
                if (this._CompareClass.IsListContainsString(this.WatchFolderList, selectFolder))
                {
                    result = true;
                }
                else
                {
                    int length = this.WatchFolderList.Count;
                    if (0 != length)
                    {
                        for (int i = 0; i < length; ++i)
                        {
                            bool isParent = false;
                            int index = -1;
                            if (this.IsChildOrParentFolder(selectFolder,
                                this.WatchFolderList, ref isParent, ref index))
                            {
                                if (isParent)
                                {
                                    this.AddFolderToDeleteList(this.WatchFolderList[index]);
                                    this.WatchFolderList.RemoveAt(index);

                                    this.m_IsWatchFolderListChanged = true;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                this.WatchFolderList.Add(selectFolder);

                                this.m_IsWatchFolderListChanged = true;

                                // Re-adding a folder cancels any pending removal of it, so
                                // GetSetLists does not put it in the unregister list.
                                this.DeleteFolderFromDeleteList(selectFolder);
                                result = true;
                                break;
                            }
                        }
                        // When every entry was a child of the new folder, all passes were spent on
                        // removals and none added the folder, so it is added here.
                        if (0 == this.WatchFolderList.Count)
                        {
                            this.WatchFolderList.Add(selectFolder);

                            this.m_IsWatchFolderListChanged = true;

                            this.DeleteFolderFromDeleteList(selectFolder);
                            result = true;
                        }
                    }
                    else
                    {
                        // The field can be used directly because reading WatchFolderList above has
                        // already created it.
                        this._WatchFolderList.Add(selectFolder);

                        this.m_IsWatchFolderListChanged = true;

                        this.DeleteFolderFromDeleteList(selectFolder);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 向watch的文件列表中添加文件夹未检测是否是子文件夹
        /// </summary>
        /// <param name="selectFolder">选中的文件夹的路径</param>        
        /// <returns>true--添加成功，false--添加失败</returns>
        public bool AddFolderToWatcherWitchoutCheck(string selectFolder)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(selectFolder))
            {
                // No parent, child or duplicate test is made, so the same path can be appended
                // twice; the caller must check coverage beforehand.
                this.WatchFolderList.Add(selectFolder);

                this.m_IsWatchFolderListChanged = true;

                this.DeleteFolderFromDeleteList(selectFolder);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 从watch的文件列表中删除文件夹
        /// </summary>
        /// <param name="selectFolder">选中的文件夹的路径</param>        
        /// <returns>true--删除成功，false--删除失败</returns>
        public bool DeleteFolderFromWatcherList(string selectFolder)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(selectFolder))
            {
                // Lower-casing both sides makes the exact-match test case-insensitive, so
                // "d:\\music" removes "D:\\Music".
                string lowerPath = selectFolder.ToLower();
                int length = this.WatchFolderList.Count;
                for (int i = 0; i < length; ++i)
                {
                    if (this._WatchFolderList[i].ToLower().CompareTo(lowerPath) == 0)
                    {
                        this._WatchFolderList.RemoveAt(i);

                        this.m_IsWatchFolderListChanged = true;

                        this.AddFolderToDeleteList(selectFolder);
                        result = true;
                        break;
                    }
                }
                if (!result)
                {
                    // Each pass removes the first watched folder found inside selectFolder. If the
                    // first related entry instead contains selectFolder, true is returned and that
                    // parent entry stays watched.
                    int wathchFolderLength = this.WatchFolderList.Count;
                    for (int i = 0; i < wathchFolderLength; ++i)
                    {
                        bool isParent = false;
                        int index = -1;
                        
                       
                        if (this.IsChildOrParentFolder(selectFolder,
                            this._WatchFolderList, ref isParent, ref index))
                        {
                            if (isParent)
                            {
                                //get the list which had been set to not watched
                                this.AddFolderToDeleteList(this._WatchFolderList[index]);

                                this._WatchFolderList.RemoveAt(index);
                                this.m_IsWatchFolderListChanged = true;
                            }
                            result = true;
                        }
                    }
                } 
            }
            return result;
        }

        /// <summary>
        /// 得到 watch 的文件夹从 vzfw 中，比较得出要删除的文件夹列表
        /// </summary>
        /// <param name="parentpath">选中的文件夹路径</param>
        /// <param name="DeleteList">要删除的文件夹列表</param>
        public void GetDeleteList(string parentpath, ref List<string> DeleteList)
        {
            // The service list is refreshed first. Each reported folder equal to parentpath, or
            // lying under parentpath plus a backslash, is appended to the caller's list, which
            // must not be null and is not cleared. Example: "D:\\A" collects "D:\\A" and
            // "D:\\A\\B" but not "D:\\AB".
            this.UpdateWatchedFolderList();
            if (!string.IsNullOrEmpty(parentpath))
            {
                foreach (string item in this.WatchedFolderList)
                {
                    if (0 == this._CompareClass.CompareStringToString(parentpath, item))
                    {
                        DeleteList.Add(item);
                    }
                    else
                    {
                        string parentPath = parentpath + "\\";
                        if (this._CompareClass.IsString1ContainsString2(item, parentPath))
                        {
                            DeleteList.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 增加文件夹到将要取消watch的列队
        /// </summary>
        /// <param name="selectFolder">选中的文件夹路径</param>
        private void AddFolderToDeleteList(string selectFolder)
        {
            // Duplicates are not queued, so a folder is unregistered at most once per round.
            if (!this._CompareClass.IsListContainsString(this._DeleteWatchList, selectFolder))
            {
                this._DeleteWatchList.Add(selectFolder);
            }
        }

        /// <summary>
        /// 删除文件夹到将要取消watch的列队
        /// </summary>
        /// <param name="selectFolder">选中的文件夹路径</param>
        private void DeleteFolderFromDeleteList(string selectFolder)
        {
            if (this._CompareClass.IsListContainsString(this._DeleteWatchList, selectFolder))
            {
                this._DeleteWatchList.Remove(selectFolder);
            }
        }

        /// <summary>
        /// 列表中是否有改变
        /// </summary>
        /// <returns>true--改变了，false--没改变</returns>
        public bool IsWatchFolderListChanged()
        {
            return this.m_IsWatchFolderListChanged;
        }

        /// <summary>
        /// 从管理类中设定的watch的文件夹向系统中共享设置一轮，保证被watch的文件夹都能被注册
        /// </summary>
        /// <returns>true--设置成功，false--设置失败</returns>
        public bool SetFoldersBeWatched()
        {
            bool result = false;

            List<string> deleteFolderList = new List<string>();
            List<string> restoreFolderList = new List<string>();
            List<string> needWatchList = new List<string>();

            this.GetSetLists(ref deleteFolderList, ref restoreFolderList, ref needWatchList);

            //去除子文件夹，只共享父文件夹
            foreach (string item in needWatchList)
            {
                // Unregister entries that equal or lie inside a folder about to be registered are
                // dropped, so they are not removed from the service. After a removal, i-- repeats
                // the search at the same position.
                for (int i = 0; i < deleteFolderList.Count;++i )
                {
                    bool isParent = false;
                    int index = -1;
                    
                    if (this.IsChildOrParentFolder(item,
                        deleteFolderList, ref isParent, ref index))
                    {
                        if (isParent)
                        {
                            //get the list which had been set to not watched
                            deleteFolderList.RemoveAt(index);
                            i--;
                        }
                    }

                } 
            }

            //取消所有的文件夹的设置
            this.UNRegeditFolder(deleteFolderList);

            // Up to three rounds, each starting with a one-second pause, so a call can block its
            // thread for about three seconds. Folders are registered one per call so that a
            // failure affects only that folder. Successful ones are removed from needWatchList,
            // and the following i-- keeps the index on the next item.
            int times = 1;
            do
            {
                //need to sleep 1000 milsecond 
                System.Threading.Thread.Sleep(1000);

                //重新设置需要设置的文件夹
                for (int i = 0; i < needWatchList.Count;++i )
                {
                    List<string> tempList = new List<string>();
                    tempList.Add(needWatchList[i]);
                    if (this.RegeditFolder(tempList))
                    {
                        needWatchList.RemoveAt(i);
                        i--;
                    }
                }
                // Only after every folder has registered are the changed flag and the pending
                // deletions cleared and the service list re-read. After three failed rounds false
                // is returned and the pending state is kept for a later call.
                if (0 == needWatchList.Count)
                {
                    this.m_IsWatchFolderListChanged = false;
                    this._DeleteWatchList.Clear();

                    this.UpdateWatchedFolderList();

                    result = true;
                    break;
                }
                times++;
            }
            while (times <= 3);
            return result;
        }

        /// <summary>
        /// 得到三种列表
        /// </summary>
        /// <param name="deleteFolderList">要删除的文件夹列表</param>
        /// <param name="restoreFolderList">要恢复的文件夹列表</param>
        /// <param name="needWatchList">要重新设置的文件夹列表</param>
        private void GetSetLists(ref List<string> deleteFolderList, ref List<string> restoreFolderList, ref List<string> needWatchList)
        {
            // All three lists are cleared first, so anything the caller passed in is discarded,
            // and empty paths are skipped. deleteFolderList gets pending removals the service
            // still reports, restoreFolderList gets reported folders not pending removal, and
            // needWatchList gets working-set folders not in restoreFolderList. Example: with the
            // service reporting [A, B], B pending and working set [A, C], the lists are [B], [A]
            // and [C].
            UpdateWatchedFolderList();
            deleteFolderList.Clear();
            foreach (string item in this._DeleteWatchList)
            {
                if (this._CompareClass.IsListContainsString(this._WatchedFolderList, item)
                    && !string.IsNullOrEmpty(item))
                {
                    deleteFolderList.Add(item);
                }
            }
            restoreFolderList.Clear();
            foreach (string item in this._WatchedFolderList)
            {
                if (!this._CompareClass.IsListContainsString(this._DeleteWatchList, item)
                    && !string.IsNullOrEmpty(item))
                {
                    restoreFolderList.Add(item);
                }
            }
           
            needWatchList.Clear();
            foreach (string item in this.WatchFolderList)
            {
                if (!this._CompareClass.IsListContainsString(restoreFolderList, item) 
                    && !string.IsNullOrEmpty(item))
                {
                    needWatchList.Add(item);
                }
            }
        }

        /// <summary>
        /// 这次设置后管理类中设置的文件夹的数量是否大于实际上在VZIF中要设置的文件夹的数量
        /// </summary>
        /// <param name="setFolderMaxNum">实际上在VZIF中要设置的文件夹的数量</param>
        /// <returns>true--设置的文件夹的数量大于要设置的数量，false--设置的文件夹没有大于要设置的数量</returns>
        public bool IsWatchFolderListOutSize(int setFolderMaxNum)
        {
            bool isOutSize = false;
            List<string> deleteFolderList = new List<string>();
            List<string> restoreFolderList = new List<string>();
            List<string> needWatchList = new List<string>();
            GetSetLists(ref deleteFolderList, ref restoreFolderList, ref needWatchList);
            // The folders in deleteFolderList are unregistered before registering, so they are
            // added to the allowed number. Example: 5 needed, 2 to unregister and a limit of 2
            // give 5 > 4, so the result is true.
            if (needWatchList.Count > (deleteFolderList.Count + setFolderMaxNum) )
            {
                isOutSize = true;
            }
            return isOutSize;
        }

        /// <summary>
        /// 是否是属于NetHood目录文件夹
        /// </summary>
        /// <param name="selectFolder">要检测的文件夹路径</param>
        /// <returns>true--是NetHood文件夹子目录，false--不是NetHood文件夹子目录</returns>
        public bool IsNetHoodFolderChildren(string selectFolder)
        {
            bool isNetHoodChildrenFolder = false;
            if (!string.IsNullOrEmpty(selectFolder))
            {
                // A plain containment test against the rules' NetHood directory, with no separator
                // added.
                if (this._CompareClass.IsString1ContainsString2(selectFolder,
                    this._FolderRules.NetHoodDirectory))
                {
                    isNetHoodChildrenFolder = true;
                }
            }
            return isNetHoodChildrenFolder;
        }

        /// <summary>
        /// 是否是属于AllUser的"Documents"目录的子文件夹
        /// </summary>
        /// <param name="selectFolder">要检测的文件夹路径</param>
        /// <returns>true--是"Documents"目录的子文件夹,false--不是"Documents"目录的子文件夹</returns>
        public bool IsAllUsersFolderChildren(string selectFolder)
        {
            bool IsAllUsersFolderChildren = false;
            if (!string.IsNullOrEmpty(selectFolder) && !string.IsNullOrEmpty(this._AllUserPath))
            {
                // The backslash is appended so the Documents folder itself also matches, since
                // _AllUserPath already ends in one; "C:\\Docs" is tested as "C:\\Docs\\".
                string path = selectFolder + "\\";
                if (this._CompareClass.IsString1ContainsString2(path, this._AllUserPath))
                {
                    IsAllUsersFolderChildren = true;
                }
            }
            return IsAllUsersFolderChildren;
        }

        public bool IsUsersLocalFolder(string selectFolder)
        {
            bool isLocalFolder = false;
            if (!string.IsNullOrEmpty(selectFolder) && null != this._UsersLocalFolderList)
            {
                if (this._CompareClass.IsListContainsString(this._UsersLocalFolderList,
                    selectFolder))
                {
                    isLocalFolder = true;
                }
            }
            return isLocalFolder;
        }

        /// <summary>
        /// 得到可以共享目标列表
        /// </summary>
        /// <returns>可以共享目标列表</returns>
        public List<string> GetFixedDevice()
        {
            // Queries the rules again rather than returning the list cached in _RootPath.
            return this._FolderRules.GetRootPath();
        }

        /// <summary>
        /// 得到所有可以排除目标列表
        /// </summary>
        /// <returns>得到所有可以排除目标列表</returns>
        public List<string> GetRemoveAbleDevice()
        {
            return this._FolderRules.GetRemoveAbleRootPath();
        }

        /// <summary>
        /// 得到没有介质的驱动器列表
        /// </summary>
        /// <returns>没有介质的驱动器列表</returns>
        public List<string> GetNullDriverDevice()
        {
            return this._FolderRules.GetNullDeviceRootPath();
        }
        
        #endregion
    }
}
