/*
 * Lets a user choose the folders to watch: a tree of shell folders rooted at the desktop, with
 * three-state check boxes, sits beside a list box that mirrors the FolderWatchManager's watch
 * list, and OK or Apply writes that list back. The constructor creates the manager in Init, and
 * Load builds two levels of the tree through Desktop_load and Directories_load and then fills the
 * list box. A check-box click or Space goes through UpdateTreeViewAndList, which edits the
 * manager's list, recomputes StateImageIndex values down and up the tree, then refreshes the list
 * box and re-derives every loaded node's state from the manager. Deleting list items edits the
 * manager and then refreshes the tree. FormClosing works with m_bIsAlreadyRun and m_IsCanceled to
 * decide whether to prompt and what IsCanceled later reports.
 */
using System;
using System.Web.UI;// Call Pair
using System.Collections.Generic;// Call List.
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace Sony.PELVOVAN.Utility.VCFS
{
    public partial class SettingDisplay : Form
    {
        #region class's field
        /// <summary>
        /// Compared with TreeNode.Level in UpdateParents, where level 0 is the root node that
        /// Desktop_load adds. Below the root, a parent with a disabled direct child is made
        /// disabled; at the root it is made half-checked or unchecked instead.
        /// </summary>
        private const int TREEVIEW_DESKTOP_NODE_LEVEL = 0;// Define the TreeView Node Level.
        /// <summary>
        /// The four BOX_ values are read from and written to TreeNode.StateImageIndex, which holds
        /// each node's check state. A node whose index matches none of them is ignored by
        /// UpdateAllChildren, UpdateParents and UpdateTreeViewAndList.
        /// </summary>
        private const int BOX_UNCHECKED = 1;
        private const int BOX_CHECKED = 5;
        private const int BOX_HALF_CHECKED = 8;
        private const int BOX_DISABLED = 12;
        /// <summary>
        /// All path and name comparisons in this form go through this object, and
        /// CompareStringToString returns 0 on a match.
        /// </summary>
        private Compare _CompareClass = new Compare();
        /// <summary>
        /// Only ever set to true, by a successful OK or by the shutdown path in FormClosing. After
        /// that, every later FormClosing passes without a prompt and leaves m_IsCanceled as it was.
        /// </summary>
        private bool m_bIsAlreadyRun = false;
        private string m_Appname = string.Empty;// Host Application's Name.
        private string m_Username = string.Empty;// User name.
        /// <summary>
        /// Set to true when the form closes without saving: either the user confirms discarding
        /// changes, or nothing changed. Pressing OK with no changes therefore also reports
        /// canceled. A successful save keeps it false.
        /// </summary>
        private bool m_IsCanceled = false;// Judge whether has been canceled

        /// <summary>
        /// Set by Desktop_load and used as the root by UpdateTreeViewNode, IsDisktopHaveCheckedChid
        /// and ExpandListItem, so the tree must be loaded before any of these run.
        /// </summary>
        private TreeNode m_DesktopNode = null;// Desktop Node.
        /// <summary>
        /// Stays null unless Directories_load meets a folder whose path equals m_PublicFolder; Load
        /// selects it first when found.
        /// </summary>
        private TreeNode m_PublicNode = null;// Public User's Content Folder Node.
        /// <summary>
        /// Nodes for which CheckSelectFolderType reported sub-folders, with no two sharing a path.
        /// ExpandListItem uses them as extra starting points when revealing a watched folder.
        /// </summary>
        private List<TreeNode> m_RootFolders = null;// All root folder that in Desktp.
        /// <summary>
        /// Built in Desktop_load from the drive part of the desktop path. For example,
        /// "C:\Users\me\Desktop" gives "C:\Users\Public".
        /// </summary>
        private string m_PublicFolder = string.Empty;// All User's content folder path.

        /// <summary>
        /// Stays -1 until OK or Apply reads the limit from the manager. A negative value after that
        /// read leads to the save-error message instead of a save.
        /// </summary>
        private int WATCHE_FOLDER_MAX_COUNT = -1; // Definition the Folder Max Count.
        private FolderWatchManager _FolderWatchManager = null;

        #region UI string
        /// <summary>
        /// Message and label texts copied from StringTable in Init; the _sDescription strings are
        /// put on the labels in Load.
        /// </summary>
        private string _sAppname = string.Empty;
        private string _sIsExit = string.Empty;
        private string _sSaveError = string.Empty;
        private string _sIsSave = string.Empty;
        private string _sIsOverMaxCount = string.Empty;
        private string _sDescription1 = string.Empty;
        private string _sDescription2 = string.Empty;
        private string _sDescription3 = string.Empty;
        private string _sIsUpdateSettingUI = string.Empty;
        private string _sCheckBox = string.Empty;
        #endregion

        /// <summary>
        /// Filled in Load from GetSonicStageFoler, and cleared there when the directory does not
        /// exist.
        /// </summary>
        private string m_SonicStageFolder = string.Empty;

        /// <summary>
        /// Read from GetVEPStatus in Load. While false, OK is disabled and the tree click, Space
        /// key, Delete key and right-click menu make no edits.
        /// </summary>
        private bool _isVepEnable = false;
        #endregion


        #region Init Method
        /// <summary>
        /// Constractor Method
        /// </summary>
        /// <param name="UserName">User name, For knowing which user using this app.</param>
        public SettingDisplay(string UserName)
        {
            // A null or empty name leaves m_Username as the empty string, which is then passed to
            // FolderWatchManager.
            if (!string.IsNullOrEmpty(UserName)) { this.m_Username = UserName; }
            this.m_Appname = "PELVOVAN Content Folder Setting";
            // Init creates _FolderWatchManager, so it has to run before the IsGuestUser check
            // below.
            Init();
            InitializeComponent();
            // Guest users cannot save with OK, and every editing handler checks IsGuestUser as
            // well.
            if (_FolderWatchManager.IsGuestUser)
            {
                this.buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Init the member variable in class.
        /// </summary>
        private void Init()
        {
            // Every read and write of the watch list in this form goes through this one manager,
            // which is built for the given user.
            this._FolderWatchManager = new FolderWatchManager(this.m_Username);
            this._FolderWatchManager.SetAppName(this.m_Appname);
            // Get string from strings table.
            this._sAppname = StringTable.TIP_TITLE;
            this._sIsExit = StringTable.IS_EXIT;
            this._sSaveError = StringTable.SAVE_ERROR_HAPPEN;
            this._sIsSave = StringTable.SAVE_AFFIRM;
            this._sIsOverMaxCount = StringTable.OVER_RUN_MAX_COUNT;
            this._sDescription1 = StringTable.APP_DESCRIPTION1;
            this._sDescription2 = StringTable.APP_DESCRIPTION2;
            this._sDescription3 = StringTable.APP_DESCRIPTION3;
            this._sIsUpdateSettingUI = StringTable.UPDATE_SETTING;
            this._sCheckBox = StringTable.ADD_SONICSTAGE;

            this.m_RootFolders = new List<TreeNode>();
        }
        #endregion


        #region Operating UI
        private void SettingDisplay_Load(object sender, EventArgs e)
        {
            this.Description1.Text = this._sDescription1;
            this.Description2.Text = this._sDescription2;
            this.Description3.Text = this._sDescription3;

            // Apply starts disabled. An edit in the tree or list box enables it, and a successful
            // Apply disables it again.
            this.buttonApply.Enabled = false;

            // Initialize the node of Dsektop, and into member variable m_DesktopNode.
            Desktop_load();

            // The Public folder is preferred for the first selection, then the desktop. Only nodes
            // from the two levels loaded by Desktop_load can match at this point.
            if (null != m_PublicNode) { treeView.SelectedNode = m_PublicNode; }
            else if (null != m_DesktopNode) { treeView.SelectedNode = m_DesktopNode; }
            treeView.Select();

            // Desktop_load above has already set m_DesktopNode and loaded its children, so
            // expanding it shows them at once.
            this.m_DesktopNode.Expand();

            // The list box is filled directly only here; after that, UpdateListbox keeps it in
            // line with the manager.
            List<string> watchLsit = _FolderWatchManager.WatchFolderList;
            for (int i = 0; i < watchLsit.Count; i++)
            { listBox.Items.Add(watchLsit[i]); }
            
            m_SonicStageFolder = GetSonicStageFoler();

            if (!string.IsNullOrEmpty(m_SonicStageFolder))
            {
                try
                {
                    // DirectoryInfo and Exists decide whether the stored path is kept. A path that
                    // does not exist is cleared to the empty string.
                    DirectoryInfo childFolder = new DirectoryInfo(m_SonicStageFolder);
                    if (childFolder.Exists)
                    {
                        bool isExists = false;
                        int countIndex = -1;
                        _FolderWatchManager.IsChildOrParentFolder(m_SonicStageFolder, watchLsit, ref isExists, ref countIndex);
                    }
                    else
                    {
                        m_SonicStageFolder = string.Empty;
                    }
                }
                catch (Exception exp)
                {
                    // Exceptions from building the DirectoryInfo, such as a malformed path, are
                    // only written to the console, and Load carries on.
                    Console.WriteLine(exp.Message);
                }
            }

            // This runs last in Load, so OK can end up disabled either for a guest user or here.
            _isVepEnable = _FolderWatchManager.GetVEPStatus();
            if (!_isVepEnable)
            {
                buttonOK.Enabled = false;
            }
        }

        private void SettingDisplay_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

       /// <summary>
        /// Close the form. When form is closing, ask user whether he wnat to close the app, and whether save the setting list.
       /// </summary>
        private void SettingDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dr;
            // m_bIsAlreadyRun guards re-entry: the Close call below raises FormClosing again, and
            // this flag makes that second pass skip the prompt.
            // A successful OK sets it too, so the saved close is not counted as a cancel.
            if (!m_bIsAlreadyRun)
            {
                // When the watch list is unchanged, the close goes ahead with no prompt and is
                // recorded as canceled.
                if (_FolderWatchManager.IsWatchFolderListChanged())
                {
                    // Button2 is the default, so pressing Enter answers No and keeps the form open
                    // with m_IsCanceled unchanged.
                    dr = MessageBox.Show(_sIsExit, _sAppname, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (DialogResult.No == dr) { e.Cancel = true; }
                    else
                    {
                        // Answering Yes drops the unsaved edits, since nothing is written to the
                        // manager's storage, and lets the close continue.
                        m_IsCanceled = true;
                        if (e.CloseReason == CloseReason.WindowsShutDown)
                        {
                            m_bIsAlreadyRun = true;
                            this.Close();
                        }
                    }
                }
                else { m_IsCanceled = true; }
            }
        }
        #endregion


        #region Button to Clicked
        /// <summary>
        /// Save the setting status, and close the from when click the OK-Button.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With nothing changed, OK only closes the form, and FormClosing then records the
            // close as canceled.
            if (_FolderWatchManager.IsWatchFolderListChanged())
            {
                // The limit is read twice with a one-second pause in between, and only the second
                // result is kept. A negative result shows the save error and leaves the form open.
                _FolderWatchManager.GetSetFolderMax();
                Thread.Sleep(1000);
                WATCHE_FOLDER_MAX_COUNT = _FolderWatchManager.GetSetFolderMax();

                if (WATCHE_FOLDER_MAX_COUNT >= 0)
                {
                    // The wait cursor is set back to the default below, after either the
                    // over-limit warning or the save attempt.
                    this.Cursor = Cursors.WaitCursor;
                    // The size check comes before SetFoldersBeWatched, so an over-limit list is
                    // not written; the form stays open for the user to trim it.
                    if (_FolderWatchManager.IsWatchFolderListOutSize(WATCHE_FOLDER_MAX_COUNT))
                    { MessageBox.Show(_sIsOverMaxCount, _sAppname, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                    else
                    {
                        // When the save succeeds, m_bIsAlreadyRun is set before Close, so
                        // FormClosing neither prompts nor marks the close as canceled.
                        if (!_FolderWatchManager.SetFoldersBeWatched())
                        { MessageBox.Show(_sSaveError, _sAppname, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                        else
                        { m_bIsAlreadyRun = true; this.Close(); }
                    }
                    this.Cursor = Cursors.Default;
                }
                else { MessageBox.Show(_sSaveError, _sAppname, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
            else { this.Close(); }
        }

        /// <summary>
        /// Close the form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which handles the discard prompt and the cancel flag.
            this.Close();
        }

        /// <summary>
        /// Judge whether the form has been Canceled.
        /// </summary>
        /// <returns>ture has canceled, false not canceled.</returns>
        public bool IsCanceled()
        {
            // False until the form has closed without saving. It stays false after a successful OK
            // with changes.
            return m_IsCanceled;
        }

        /// <summary>
        /// Save the setting status, and disable the apply button.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Works like OK but leaves the form open and does not check IsWatchFolderListChanged
            // first. The first limit read is discarded, and after a one-second pause only the
            // second is used.
            _FolderWatchManager.GetSetFolderMax();
            Thread.Sleep(1000);
            WATCHE_FOLDER_MAX_COUNT = _FolderWatchManager.GetSetFolderMax();

            // Apply is disabled only after a successful save; after a warning or an error it stays
            // enabled so the user can retry.
            if ( WATCHE_FOLDER_MAX_COUNT >= 0 )
            {
                this.Cursor = Cursors.WaitCursor;
                if (_FolderWatchManager.IsWatchFolderListOutSize(WATCHE_FOLDER_MAX_COUNT) )
                { MessageBox.Show(_sIsOverMaxCount, _sAppname, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                else
                {
                    if (!_FolderWatchManager.SetFoldersBeWatched())
                    { MessageBox.Show(_sSaveError, _sAppname, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    else
                    { buttonApply.Enabled = false; }
                }
                this.Cursor = Cursors.Default;
            }
            else { MessageBox.Show(_sSaveError, _sAppname, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
        #endregion


        #region TreeView operations
        /// <summary>
        /// Set the Root Node -- Desktop.
        /// </summary>
        private void Desktop_load()
        {
            ShellItem desktop = new ShellItem();
            TreeNode desktopNode = new TreeNode();

            desktopNode.Text = desktop.DisplayName;
            desktopNode.ImageIndex = desktop.IconIndex;
            desktopNode.SelectedImageIndex = desktop.IconIndex;
            desktopNode.Tag = desktop;

            // Clearing the nodes makes each call rebuild the tree from the desktop node down.
            treeView.Nodes.Clear();
            treeView.Nodes.Add(desktopNode);
            m_DesktopNode = desktopNode;
            FolderType folderType = FolderType.CanWatchButNotWatched;
            bool isContainsSubFolder = false;

            // Only the desktop's check state is taken from the manager here; the
            // isContainsSubFolder output is not used for this node.
            folderType = _FolderWatchManager.CheckSelectFolderType(desktop.Path, ref isContainsSubFolder);

            treeView.SetNodeCheckState(desktopNode, ConvertFolderToState(folderType));
            // The first three characters of the desktop path, such as "C:\", followed by
            // "Users\Public" form the path that Directories_load compares against to find
            // m_PublicNode.
            m_PublicFolder = desktop.Path.Substring(0, 3) + "Users\\Public";
            // Passing true loads the desktop's children and also each child's own children.
            Directories_load(desktopNode, true);
        }


        /// <summary>
        /// For get all content folder that base Desktop and sub-folder, and show it on the TreeView.
        /// </summary>
        /// <param name="ParentNode">Contains the paret node point</param>
        /// <param name="NeedGetChildren">Don't need get layer children for saving time.</param>
        private void Directories_load(TreeNode ParentNode, bool NeedGetChildren)
        {
            // A null ParentNode does nothing. ParentNode.Tag must hold a ShellItem, because the
            // cast below is not checked.
            if (null != ParentNode)
            {
                ShellItem item = (ShellItem)ParentNode.Tag;
                List<ShellItem> shellItems = item.GetSubFolders();

                foreach (var items in shellItems)
                {
                    // Each hide-list entry pairs a path with a display name. A sub-folder is
                    // skipped only when both its path and its display name match the same entry.
                    if (null != _FolderWatchManager.HideFolderList)
                    {
                        bool isFindSystemFolder = false;
                        foreach (Pair var in _FolderWatchManager.HideFolderList)
                        {
                            if (0 == _CompareClass.CompareStringToString(items.Path, var.First.ToString())
                              && 0 == _CompareClass.CompareStringToString(items.DisplayName, var.Second.ToString()))
                            {
                                isFindSystemFolder = true;
                                break;
                            }
                        }
                        if (isFindSystemFolder) { continue; }
                    }

                    TreeNode node = new TreeNode();
                    bool isParentAFixedHardDrive = false;

                    // Picks the node text. An empty path, or a path under the all-users folder
                    // that IsUsersLocalFolder accepts, uses DisplayName. Any other path uses
                    // DisplayName when it appears in a device list, and the last path segment
                    // otherwise.
                    if (!string.IsNullOrEmpty(items.Path))
                    {
                        if (this._FolderWatchManager.IsAllUsersFolderChildren(items.Path))
                        {
                            isParentAFixedHardDrive = this._FolderWatchManager.IsUsersLocalFolder(items.Path);
                        }
                        else
                        {
                            isParentAFixedHardDrive = false;
                        }
                    }
                    else
                    {
                        isParentAFixedHardDrive = true;
                    }


                    if (isParentAFixedHardDrive)
                    {
                        node.Text = items.DisplayName;
                    }
                    else
                    {
                        try
                        {
                            if ( this._CompareClass.IsListContainsString(this._FolderWatchManager.GetFixedDevice(), items.Path)
                              || this._CompareClass.IsListContainsString(this._FolderWatchManager.GetRemoveAbleDevice(), items.Path)
                              || this._CompareClass.IsListContainsString(this._FolderWatchManager.GetNullDriverDevice(), items.Path) )
                            {
                                node.Text = items.DisplayName;
                            }
                            else 
                            {
                                // FileInfo.Name gives the last segment of the path, so
                                // "D:\Data\Music" is shown as "Music". Any exception while
                                // checking falls back to DisplayName.
                                FileInfo nodeInfo = new FileInfo(items.Path);
                                node.Text = nodeInfo.Name;
                            }
                        }
                        catch
                        {
                            node.Text = items.DisplayName;
                        }
                    }

                    node.ImageIndex = items.IconIndex;
                    node.SelectedImageIndex = items.IconIndex;
                    // The node starts with its parent's state index, and then SetNodeCheckState
                    // sets it from the manager's answer for this folder.
                    node.StateImageIndex = ParentNode.StateImageIndex;
                    node.Tag = items;

                    FolderType folderType = FolderType.CanWatchButNotWatched;
                    bool isContainsSubFolder = false;

                    // Each child's state comes from the manager's view of its own path, not from
                    // its parent.
                    folderType = _FolderWatchManager.CheckSelectFolderType(items.Path, ref isContainsSubFolder);
                    treeView.SetNodeCheckState(node, ConvertFolderToState(folderType));

                    // Find the Public folder.
                    if (isContainsSubFolder && !this.m_RootFolders.Exists(
                        root => 0 == this._CompareClass.CompareStringToString(((ShellItem)root.Tag).Path, items.Path)))
                    { this.m_RootFolders.Add(node); }
                    // m_PublicNode is set only on an exact path match with m_PublicFolder, and a
                    // later match replaces an earlier one.
                    if (!string.IsNullOrEmpty(this.m_PublicFolder))
                    {
                        if (0 == this._CompareClass.CompareStringToString(items.Path, this.m_PublicFolder))
                        {
                            this.m_PublicNode = node;
                        }
                    }

                    ParentNode.Nodes.Add(node);
                }

                // With NeedGetChildren, every new child gets its own children loaded one level
                // deep. For each child whose ShellItem has an empty path, every grandchild also
                // gets a "...Temp" placeholder so it shows an expand sign. treeView_BeforeExpand
                // removes that placeholder later.
                if (NeedGetChildren && (ParentNode.Nodes.Count != 0))
                {
                    foreach (TreeNode var in ParentNode.Nodes)
                    {
                        Directories_load(var, false);
                    }

                    for (int i = 0; i < ParentNode.Nodes.Count; i++)
                    {
                        ShellItem tagPath = ParentNode.Nodes[i].Tag as ShellItem;
                        if (string.IsNullOrEmpty(tagPath.Path))
                        {
                            TreeNode childNode = null;
                            foreach (TreeNode var in ParentNode.Nodes[i].Nodes)
                            {
                                childNode = new TreeNode();
                                // Name and Text are both "...Temp" because treeView_BeforeExpand
                                // recognises a placeholder only when both match.
                                childNode.Name = "...Temp";
                                childNode.Text = "...Temp";
                                childNode.Tag = new ShellItem();

                                var.Nodes.Add(childNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the node at the same time with sub-node, which has been doing by user or others.
        /// </summary>
        /// <param name="Node">Current Node</param>
        private void UpdateTreeViewNode(TreeNode Node)
        {
            // Walks every loaded node under Node and resets its state from the manager. This
            // overwrites whatever UpdateAllChildren and UpdateParents computed, so after an edit
            // the manager's list decides what the tree shows. Item must not be null: Node.Tag must
            // be a ShellItem.
            ShellItem item = Node.Tag as ShellItem;
            FolderType folderType = FolderType.CanWatchButNotWatched;
            bool isContainChild = false;

            folderType = _FolderWatchManager.CheckSelectFolderType(item.Path, ref isContainChild);
            treeView.SetNodeCheckState(Node, ConvertFolderToState(folderType));
            foreach (TreeNode var in Node.Nodes)
            { UpdateTreeViewNode(var); }
        }

        /// <summary>
        /// Update all the sub-node, this method is call when user change the node tree.
        /// </summary>
        /// <param name="parent">This parameter contains the current node.</param>
        private void UpdateAllChildren(TreeNode parent)
        {
            if (null != parent)
            {
                // Only a fully checked or unchecked parent pushes its state down; half-checked or
                // disabled parents leave their children alone. A disabled child and its whole
                // subtree are skipped. For example, a checked parent turns an unchecked child
                // checked and then recurses into that child.
                switch (parent.StateImageIndex)
                {
                    case BOX_CHECKED:
                    case BOX_UNCHECKED:
                        {
                            foreach (TreeNode childNode in parent.Nodes)
                            {
                                if (BOX_DISABLED != childNode.StateImageIndex)
                                {
                                    childNode.StateImageIndex = parent.StateImageIndex;
                                    if (childNode.Nodes.Count != 0)
                                    {
                                        UpdateAllChildren(childNode);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Update all the parent-node, this method is call when user change the node tree.
        /// </summary>
        /// <param name="child">The parent node point.</param>
        private void UpdateParents(TreeNode child)
        {
            // Each call sets the state of one parent and then recurses upward. It stops at the
            // root or at the first parent that ends up disabled.
            TreeNode parent = child.Parent;
            if (null != parent)
            {
                switch (child.StateImageIndex)
                {
                    // A disabled child makes its parent disabled at any level, the root included,
                    // and the check at the end then stops the climb.
                    case BOX_DISABLED:
                        parent.StateImageIndex = BOX_DISABLED;
                        break;
                    // A half-checked child makes its parent half-checked. The exception is a
                    // parent below the root with a disabled direct child, which becomes disabled.
                    case BOX_HALF_CHECKED:
                        if (BOX_DISABLED != parent.StateImageIndex)
                        {
                            if (IsChildrenHaveDisableState(parent))
                            {
                                if (TREEVIEW_DESKTOP_NODE_LEVEL == parent.Level)
                                { parent.StateImageIndex = BOX_HALF_CHECKED; }
                                else
                                { parent.StateImageIndex = BOX_DISABLED; }
                            }
                            else
                            {
                                parent.StateImageIndex = BOX_HALF_CHECKED;
                            }
                        }
                        break;
                    // A checked child never makes its parent checked here. The parent becomes
                    // half-checked, or disabled when it is below the root and has a disabled
                    // direct child.
                    case BOX_CHECKED:
                        if (BOX_DISABLED != parent.StateImageIndex)
                        {
                            if (IsAllChildrenChecked(parent))
                            {
                                parent.StateImageIndex = BOX_HALF_CHECKED;
                            }
                            else if (IsChildrenHaveDisableState(parent))
                            {
                                if (TREEVIEW_DESKTOP_NODE_LEVEL == parent.Level) { parent.StateImageIndex = BOX_HALF_CHECKED; }
                                else { parent.StateImageIndex = BOX_DISABLED; }
                            }
                            else 
                            {
                                parent.StateImageIndex = BOX_HALF_CHECKED;
                            }
                            
                        }
                        break;
                    // When every loaded descendant is unchecked, the parent becomes unchecked. If
                    // a direct child is disabled, the root becomes half-checked only when some
                    // direct desktop child is checked, and a deeper parent becomes disabled. In
                    // any other case the parent becomes half-checked.
                    case BOX_UNCHECKED:
                        if (BOX_DISABLED != parent.StateImageIndex)
                        {
                            if (IsAllChildrenUnchecked(parent))
                            {
                                parent.StateImageIndex = BOX_UNCHECKED;
                            }
                            else if (IsChildrenHaveDisableState(parent))
                            {
                                if (TREEVIEW_DESKTOP_NODE_LEVEL == parent.Level)
                                {
                                    if (IsDisktopHaveCheckedChid())
                                    { parent.StateImageIndex = BOX_HALF_CHECKED; }
                                    else
                                    { parent.StateImageIndex = BOX_UNCHECKED; }
                                }
                                else
                                { parent.StateImageIndex = BOX_DISABLED; }
                            }
                            else
                            {
                                parent.StateImageIndex = BOX_HALF_CHECKED;
                            }
                        }
                        break;
                    default:
                        break;
                }
                // A parent already disabled before this call is left as it was, and the walk ends
                // there.
                if (BOX_DISABLED != parent.StateImageIndex)
                { UpdateParents(parent); }
            }
        }

        /// <summary>
        /// Judge whether all children are checked.
        /// </summary>
        /// <param name="parent">parent tree node</param>
        /// <returns>IsAllChecked</returns>
        private bool IsAllChildrenChecked(TreeNode parent)
        {
            return IsAllChildrenSame(parent, BOX_CHECKED);
        }

        /// <summary>
        /// Judge whether all children are un-checked.
        /// </summary>
        /// <param name="parent">The parent node point.</param>
        /// <returns>IsAllUnchecked</returns>
        private bool IsAllChildrenUnchecked(TreeNode parent)
        {
            return IsAllChildrenSame(parent, BOX_UNCHECKED);
        }

        /// <summary>
        /// Checks every loaded descendant, not just the direct children. A parent with no children
        /// returns true, and a null parent returns false. For example, if one grandchild differs
        /// under a child that matches, the result is false.
        /// </summary>
        private bool IsAllChildrenSame(TreeNode parent, int state)
        {
            bool isAll = true;
            if (null != parent)
            {
                foreach (TreeNode childNode in parent.Nodes)
                {
                    if (childNode.StateImageIndex != state)
                    {
                        isAll = false;
                        break;
                    }
                    else if (0 != childNode.Nodes.Count)
                    {
                        if (!IsAllChildrenSame(childNode, state))
                        {
                            isAll = false;
                            break;
                        }
                    }
                }
            }
            else { isAll = false; }

            return isAll;
        }

        /// <summary>
        /// Judge whether any direct child of this node is in the disabled state.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private bool IsChildrenHaveDisableState(TreeNode parent)
        {
            // Unlike IsAllChildrenSame, this looks only at direct children, not deeper
            // descendants.
            bool isChildHave = false;

            foreach (TreeNode childNode in parent.Nodes)
            {
                if ( BOX_DISABLED == childNode.StateImageIndex)
                {
                    isChildHave = true;
                    break;
                }
            }
            return isChildHave;
        }

        /// <summary>
        /// Looks only at direct children of the desktop and counts only BOX_CHECKED; half-checked
        /// children do not count.
        /// </summary>
        private bool IsDisktopHaveCheckedChid()
        {
            bool isCheckedChild = false;

            foreach (TreeNode childNode in m_DesktopNode.Nodes)
            {
                if (BOX_CHECKED == childNode.StateImageIndex)
                {
                    isCheckedChild = true;
                    break;
                }
            }
            return isCheckedChild;
        }

        /// <summary>
        /// Get the node at the top of the checked status of node tree.
        /// </summary>
        /// <param name="node">current node</param>
        /// <returns>The top of the node ,or the current of checked node.</returns>
        private TreeNode GetTopCheckedNode(TreeNode node)
        {
            // Returns null unless node is in BOX_CHECKED state. Otherwise it climbs while the
            // parent is also checked and the node's path contains the parent's path. For example,
            // if "C:\A\B" is checked under a checked "C:\A", the result is the top of the chain
            // that starts at "C:\A".
            TreeNode topNode = null;
            ShellItem currentTag;
            TreeNode parentNode;
            ShellItem parentTag;
            if (node != null && BOX_CHECKED == node.StateImageIndex)
            {
                currentTag = node.Tag as ShellItem;
                parentNode = node.Parent;
                if (null != parentNode)
                {
                    parentTag = parentNode.Tag as ShellItem;
                    if (BOX_CHECKED == parentNode.StateImageIndex
                     && this._CompareClass.IsString1ContainsString2(currentTag.Path, parentTag.Path))
                    {
                        topNode = GetTopCheckedNode(parentNode);
                    }
                    else { topNode = node; }
                }
                else { topNode = node; }
            }
            return topNode;
        }

        /// <summary>
        /// Update all UI things (CheckBox, ListBox, and so on ... ) after TreeView changed.
        /// </summary>
        /// <param name="node">the be changed node, which has been clicked.</param>
        private void UpdateTreeViewAndList(TreeNode node)
        {
            TreeNode topCheckedNode = null;
            ShellItem itemPath = null;
            // The node's StateImageIndex decides the branch. BOX_CHECKED leads to removing folders
            // from the watch list, unchecked or half-checked leads to adding them, and disabled
            // does nothing.
            switch (node.StateImageIndex)
            {
                case BOX_CHECKED:
                    {
                        // Finds the checked folder at the top of this node's chain and removes it
                        // from the list. The states are then recomputed, and
                        // ChangeWatcherListDelete adds back every child still in BOX_CHECKED
                        // state. For example, if "C:\A" is watched, "C:\A" is removed and A's
                        // checked children are added.
                        topCheckedNode = GetTopCheckedNode(node);
                        if (null != topCheckedNode)
                        {
                            itemPath = topCheckedNode.Tag as ShellItem;
                            _FolderWatchManager.DeleteFolderFromWatcherList(itemPath.Path);
                            treeView.UpdateNode(node);
                            UpdateAllChildren(node);
                            UpdateParents(node);

                            // This has to run after UpdateAllChildren and UpdateParents, because
                            // it reads the recomputed child states.
                            ChangeWatcherListDelete(topCheckedNode);

                            buttonApply.Enabled = true;
                        }

                        // The list box and the whole tree are refreshed even when no top checked
                        // node was found.
                        UpdateListbox();
                        UpdateTreeViewNode(m_DesktopNode);
                    }
                    break;
                case BOX_UNCHECKED:
                case BOX_HALF_CHECKED:
                    {
                        // States are recomputed before GetTopCheckedNode runs. It returns null
                        // unless the node is in BOX_CHECKED state at that point, and in that case
                        // nothing is added.
                        treeView.UpdateNode(node);
                        UpdateAllChildren(node);
                        UpdateParents(node);
                        topCheckedNode = GetTopCheckedNode(node);
                        if (null != topCheckedNode)
                        {
                            itemPath = topCheckedNode.Tag as ShellItem;
                            // Unlike the removal path, this adds only the top of the checked chain
                            // and uses the "WitchCheck" variant.
                            _FolderWatchManager.AddFolderToWatcherWitchCheck(itemPath.Path);
                            buttonApply.Enabled = true;
                        }


                        UpdateListbox();
                        UpdateTreeViewNode(m_DesktopNode);
                    }
                    break;
                case BOX_DISABLED:
                default:
                    break;
            }
        }

        /// <summary>
        /// Convert the folder's type to which box state should be set to.
        /// </summary>
        private CheckBoxStates ConvertFolderToState(FolderType folderType)
        {
            // Maps the manager's folder type to a check state, for example IsWatchedFolder to
            // Checked. Any type not listed maps to unchecked.
            CheckBoxStates state = CheckBoxStates.UNChecked;
            switch (folderType)
            {
                case FolderType.CanWatchAndParentOfWatched:
                    state = CheckBoxStates.HalfChecked;
                    break;
                case FolderType.CanWatchButNotWatched:
                    break;
                case FolderType.IsWatchedFolder:
                    state = CheckBoxStates.Checked;
                    break;
                case FolderType.IsDisableWatch:
                case FolderType.DisableWatchWithoutChildren:
                    state = CheckBoxStates.DisableCheck;
                    break;
                case FolderType.OtherType:
                    state = CheckBoxStates.DisableCheck;
                    break;
                default:
                    break;
            }

            return state;
        }

        /// <summary>
        /// Remove the temporary placeholder nodes and load the sub-folders before a node is expanded.
        /// </summary>
        private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode var in e.Node.Nodes)
            {
                // A child is treated as a placeholder only when both Name and Text are "...Temp".
                if (0 == _CompareClass.CompareStringToString(var.Name, "...Temp")
                 && 0 == _CompareClass.CompareStringToString(var.Text, "...Temp"))
                {
                    e.Node.Nodes.Remove(var);
                }
            }

            // When the expanded node already has children and a non-empty path, each child that
            // has none yet is loaded one level deep, so its own expand sign is correct.
            if (0 != e.Node.Nodes.Count)
            {
                foreach (TreeNode var in e.Node.Nodes)
                {
                    ShellItem item = e.Node.Tag as ShellItem;
                    if (!string.IsNullOrEmpty(item.Path))
                    {
                        if (0 == var.Nodes.Count)
                        { Directories_load(var, false); }
                    }
                }
            }
            else
            {
                // A node with no children is loaded on demand. An empty path, which marks a shell
                // folder without a file-system path, gets one level plus a placeholder under each
                // new child. A real path gets two levels.
                ShellItem item = e.Node.Tag as ShellItem;
                if (string.IsNullOrEmpty(item.Path))
                {
                    Directories_load(e.Node, false);

                    TreeNode childNode = null;
                    foreach (TreeNode var in e.Node.Nodes)
                    {
                        childNode = new TreeNode();
                        childNode.Name = "...Temp";
                        childNode.Text = "...Temp";
                        childNode.Tag = new ShellItem();

                        var.Nodes.Add(childNode);
                    }
                }
                else
                {
                    Directories_load(e.Node, true);
                }
            }
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (null != e.Node)
            {
                // Only clicks on the check-box glyph edit the watch list; a click on the text only
                // selects the node. Guest users and a false _isVepEnable block the edit.
                if ( treeView.IsClickOnCheckBox(e.X, e.Y)
                  && !_FolderWatchManager.IsGuestUser
                  && _isVepEnable)
                {
                    UpdateTreeViewAndList(e.Node);
                }
            }
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Space edits the selected node in the same way as a check-box click.
            if ( Keys.Space == e.KeyCode
              && !_FolderWatchManager.IsGuestUser
              && _isVepEnable)
            {
                UpdateTreeViewAndList(treeView.SelectedNode);
            }
        }

        /// <summary>
        /// Add the checked children of the node to the watch list, going down through the half-checked child.
        /// </summary>
        private void ChangeWatcherListDelete(TreeNode parentNode)
        {
            // Adds every direct child in BOX_CHECKED state, then descends into a half-checked
            // child. If several children are half-checked, only the last one in node order is
            // followed.
            TreeNode halfCheckedNode = null;
            ShellItem itemPath;
            foreach (TreeNode var in parentNode.Nodes)
            {
                if (BOX_CHECKED == var.StateImageIndex)
                {
                    itemPath = var.Tag as ShellItem;
                    // Uses the "WitchoutCheck" variant, unlike the single add in
                    // UpdateTreeViewAndList.
                    _FolderWatchManager.AddFolderToWatcherWitchoutCheck(itemPath.Path);
                }
                else if (BOX_HALF_CHECKED == var.StateImageIndex)
                {
                    halfCheckedNode = var;
                }
            }

            if (null != halfCheckedNode)
            {
                ChangeWatcherListDelete(halfCheckedNode);
            }
        }

        /// <summary>
        /// Replace the top checked folder in the watch list by its children, except the current node.
        /// </summary>
        private void ChangeWatcherListAdd(TreeNode topCheckedNode, TreeNode currentNode)
        {
            // For example, if the top node is "C:\A" with children B, C and D and currentNode is
            // C, then "C:\A" is removed and B and D are added.
            ShellItem itemPath = null;
            if (null != topCheckedNode)
            {
                itemPath = topCheckedNode.Tag as ShellItem;
                _FolderWatchManager.DeleteFolderFromWatcherList(itemPath.Path);
                foreach (TreeNode var in topCheckedNode.Nodes)
                {
                    if (!var.Equals(currentNode))
                    {
                        itemPath = var.Tag as ShellItem;
                        _FolderWatchManager.AddFolderToWatcherWitchoutCheck(itemPath.Path);
                    }
                }
            }
        }
        #endregion


        #region ListBox operations
        /// <summary>
        /// Re-get the folder-list from FolderWatchManager, and show into the ListBox.
        /// </summary>
        private void UpdateListbox()
        {
            // Two passes make the list match the manager. The first removes items no longer in the
            // list, stepping i back because Remove shifts later items down. The second adds
            // missing folders and selects them, so only the newly added entries stay highlighted.
            // For example, a list of {X, Y} against a manager list of {Y, Z} becomes {Y, Z} with
            // only Z selected.
            listBox.SelectedItem = null;
            listBox.SelectedItems.Clear();

            for (int i = 0; i < listBox.Items.Count; i++)
            {
                string path = listBox.Items[i].ToString();
                if (!_CompareClass.IsListContainsString(this._FolderWatchManager.WatchFolderList, path))
                {
                    this.listBox.Items.Remove(path);
                    i--;
                }
            }

            foreach (string var in this._FolderWatchManager.WatchFolderList)
            {
                // An empty list box skips the duplicate search and simply adds and selects each
                // folder.
                if (0 != listBox.Items.Count)
                {
                    bool isInListBox = false;
                    for (int i = 0; i < listBox.Items.Count; i++)
                    {
                        int compareResult = _CompareClass.CompareStringToString(var, listBox.Items[i].ToString());
                        if (0 == compareResult)
                        {
                            isInListBox = true;
                            break;
                        }
                    }
                    if (!isInListBox)
                    {
                        listBox.Items.Add(var);
                        listBox.SelectedItems.Add(listBox.Items[listBox.Items.Count - 1]);
                    }
                }
                else { listBox.Items.Add(var); listBox.SelectedItems.Add(listBox.Items[listBox.Items.Count - 1]); }
            }
        }

        /// <summary>
        /// Unregisters the selected folders and what lies below them from the watcher, and takes
        /// them out of the watch list. Nothing calls it.
        /// </summary>
        private void UNregistryFoldersFromListbox()
        {
            foreach (object var in listBox.SelectedItems)
            {
                bool isInList = false;
                int importIndex = -1;
                // Unregistering through UNRegeditFolder happens only when IsChildOrParentFolder
                // reports a relation to WatchedFolderList, which is a different list from
                // WatchFolderList. The folder is removed from the watch list in every case.
                if (_FolderWatchManager.IsChildOrParentFolder(var.ToString(), this._FolderWatchManager.WatchedFolderList,
                                                        ref isInList, ref importIndex))
                {
                    List<string> deleteList = new List<string>();
                    _FolderWatchManager.GetDeleteList(var.ToString(), ref deleteList);

                    _FolderWatchManager.UNRegeditFolder(deleteList);
                }
                _FolderWatchManager.DeleteFolderFromWatcherList(var.ToString());
            }
        }

        /// <summary>
        /// If user press the "Delete" button in the keyboard, system should delete this item in list.
        /// </summary>
        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if ( Keys.Delete == e.KeyCode 
                  && !_FolderWatchManager.IsGuestUser
                  && _isVepEnable)
                {
                    if (0 != listBox.SelectedItems.Count)
                    {
                        // All selected folders are removed from the manager first. The tree is
                        // then reset from the manager before UpdateListbox changes the list box
                        // items.
                        foreach (object var in listBox.SelectedItems)
                        {
                            _FolderWatchManager.DeleteFolderFromWatcherList(var.ToString());
                        }

                        UpdateTreeViewNode(m_DesktopNode);
                        UpdateListbox();

                        buttonApply.Enabled = true;
                    }
                }
                else if (Keys.Return == e.KeyCode && 1 == listBox.SelectedItems.Count)
                {
                    treeView.CollapseAll();

                    foreach (object var in listBox.SelectedItems)
                    {
                        ExpandListItem(listBox.SelectedItem.ToString());
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception during the edit is only written to the console, so the tree and
                // list keep whatever changes were made before it.
                Console.WriteLine(exp.Message);
            }
        }

        private void listBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens at the mouse position within the list box, and only when an item
                // is selected and the user is allowed to edit.
                if (null != listBox.SelectedItem
                 && !_FolderWatchManager.IsGuestUser
                 && _isVepEnable)
                {
                    listboxcontextMenuStrip.Enabled = true;
                    Point p = new Point(e.X, e.Y);
                    this.listboxcontextMenuStrip.Show(this.listBox, p);
                }
            }
        }

        private void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A double-click collapses the tree first, so only the branch leading to the
                // chosen folder is left open.
                if (null != listBox.SelectedItem)
                {
                    treeView.CollapseAll();
                    this.ExpandListItem(listBox.SelectedItem.ToString());
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// Update the TreeView, by the same item with ListBox.
        /// </summary>
        private void ContextMenuExpand_Click(object sender, EventArgs e)
        {
            // Unlike double-click, this does not collapse the tree first, so every selected
            // folder's branch is left open.
            foreach (object var in listBox.SelectedItems)
            {
                this.ExpandListItem(var.ToString());
            }
        }

        private void ContextMenuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Does the same as the Delete key but does not repeat the guest and VEP checks;
                // listBox_MouseDown already required them before showing the menu.
                if (0 != listBox.SelectedItems.Count)
                {
                    foreach (object var in listBox.SelectedItems)
                    {
                        _FolderWatchManager.DeleteFolderFromWatcherList(var.ToString());
                    }

                    UpdateTreeViewNode(m_DesktopNode);
                    UpdateListbox();

                    buttonApply.Enabled = true;
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// Expand the TreeView, and chose by the folder-path you want.
        /// </summary>
        private void ExpandListItem(string folderPath)
        {
            if (!string.IsNullOrEmpty(folderPath))
            {
                // Searches from the desktop first, then from each root folder whose path is a
                // prefix of folderPath, and also expands that root's parent. The last matching
                // node found stays selected.
                m_DesktopNode.Expand();
                AddAndExpandNode(m_DesktopNode, folderPath);

                ShellItem rootTagFolder;
                foreach (TreeNode rootFolder in m_RootFolders)
                {
                    rootTagFolder = rootFolder.Tag as ShellItem;
                    if (this._CompareClass.IsString1ContainsString2(folderPath, rootTagFolder.Path))
                    {
                        rootFolder.Expand();
                        AddAndExpandNode(rootFolder, folderPath);
                        if (null != rootFolder.Parent) { rootFolder.Parent.Expand(); }
                    }
                }
            }
        }

        /// <summary>
        /// Re-expand on node in the TreeView.
        /// </summary>
        private bool AddAndExpandNode(TreeNode parent, string folderPath)
        {
            // Loads two levels when the parent has no children yet. An exact path match selects
            // the node. A match of the path plus a backslash recurses and expands, so "C:\Music"
            // does not match "C:\Music2\x". The return value is always true.
            if (null != parent && !string.IsNullOrEmpty(folderPath))
            {
                ShellItem itemPath = null;
                if (0 == parent.Nodes.Count) { Directories_load(parent, true); }
                foreach (TreeNode var in parent.Nodes)
                {
                    itemPath = var.Tag as ShellItem;
                    if (!string.IsNullOrEmpty(itemPath.Path))
                    {
                        if (0 == this._CompareClass.CompareStringToString(folderPath, itemPath.Path))
                        {
                            treeView.SelectedNode = var;
                        }
                        else if (this._CompareClass.IsString1ContainsString2(folderPath, itemPath.Path + "\\"))
                        {
                            AddAndExpandNode(var, folderPath);
                            if (!var.IsExpanded) { var.Expand(); }
                        }
                    }
                }
            } 
            return true;
        }

        #endregion
        public static string GetSonicStageFoler()
        {
            RegistryKey regKey = null;
            string sonicStageFolder = string.Empty;
            string regBaseQuery = @"SOFTWARE\Sony Corporation\OpenMG Jukebox\Database";
            string sRootDirQuery = "PackageRootDir";

            // The key is opened read-only. A missing key leaves the result as the empty string.
            regKey = Registry.LocalMachine.OpenSubKey(regBaseQuery, false);
            try
            {
                // Any exception while reading PackageRootDir is swallowed, and the empty string is
                // returned.
                if (null != regKey)
                { sonicStageFolder = regKey.GetValue(sRootDirQuery).ToString(); }
            }
            catch
            { }

            // The key is closed whether or not reading the value succeeded.
            if (null != regKey) { regKey.Close(); }

            if ( !string.IsNullOrEmpty(sonicStageFolder) )
            {
                // Removes one trailing backslash, so "D:\Data\" becomes "D:\Data" and matches the
                // form used by the directory checks in Load.
                int subfolderRoot = sonicStageFolder.LastIndexOf("\\");
                if( subfolderRoot == ( sonicStageFolder.Length - 1 ) )
                {
                    sonicStageFolder = sonicStageFolder.Substring(0, subfolderRoot);
                }
            }

            return sonicStageFolder;
        }

    }
}
