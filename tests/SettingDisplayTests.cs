/*
 * Drives the folder setting dialog the way a user would and checks what the folder tree, the list
 * of watched folders, the buttons and the message boxes show after each step. Dialog wraps an open
 * SettingDisplay, reaching its controls by field name and its handlers by method name through
 * Host, while X asks the X server which window has the focus. RunMain invokes the program's entry
 * point and uses a timer to hand the shown form to the test's steps. Each test builds a Host over
 * some folders, runs its steps on the UI thread through Host.OnUiThread and reads the saved result
 * back through host.Watched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Sony.PELVOVAN.Utility.VCFS;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The dialog as the user drives it: its handlers run through the program's own events.
    /// </summary>
    public sealed class Dialog : IDisposable
    {
        public readonly SettingDisplay Form;

        public Dialog(SettingDisplay form)
        {
            Form = form;
        }

        /// <summary>
        /// The strings are loaded before the form is built because its texts come from StringTable;
        /// DoEvents runs the messages queued by Show before the test reads the controls. The Guest
        /// test passes a user name here; the others use the empty default.
        /// </summary>
        public static Dialog Open(string user = "")
        {
            StringTable.LoadStringResource();
            Dialog dialog = new Dialog(new SettingDisplay(user));
            dialog.Form.Show();
            Application.DoEvents();
            return dialog;
        }

        /// <summary>
        /// Each property looks its control up again on every access by field name.
        /// </summary>
        public ThreeStateTreeView Tree { get { return Host.Get<ThreeStateTreeView>(Form, "treeView"); } }
        public ListBox List { get { return Host.Get<ListBox>(Form, "listBox"); } }
        public Button OK { get { return Host.Get<Button>(Form, "buttonOK"); } }
        public Button Apply { get { return Host.Get<Button>(Form, "buttonApply"); } }
        /// <summary>
        /// The list items as their ToString texts, in list order, for comparing with folder paths.
        /// </summary>
        public List<string> Listed { get { return List.Items.Cast<object>().Select(i => i.ToString()).ToList(); } }

        public static string PathOf(TreeNode node)
        {
            // Every node's Tag must be a ShellItem; the cast throws otherwise.
            return ((ShellItem)node.Tag).Path;
        }

        /// <summary>
        /// Finds a folder's node, expanding the nodes on its way as the user would.
        /// </summary>
        public TreeNode Node(string path)
        {
            // Starting from the root, each pass expands the current node and descends into the
            // first child whose path is a prefix of the target on a backslash boundary. Appending
            // a backslash to both sides keeps C:\Users\Public from matching C:\Users\PublicX, and
            // lets C:\, trimmed to C:, match as C:\. Children with an empty path are skipped. When
            // no child matches, the walk goes to the child titled Computer; if there is none,
            // First throws. From a root with no matching child, C:\Users\Public\Music is reached
            // through Computer, C:\, C:\Users, C:\Users\Public and Music.
            TreeNode node = Tree.Nodes[0];
            while (!string.Equals(PathOf(node), path, StringComparison.OrdinalIgnoreCase))
            {
                node.Expand();
                TreeNode next = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => PathOf(n).Length != 0
                    && (path + "\\").StartsWith(PathOf(n).TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase));
                node = next ?? node.Nodes.Cast<TreeNode>().First(n => n.Text == "Computer");
            }
            return node;
        }

        /// <summary>
        /// A click on the node's box.
        /// </summary>
        public void ClickBox(TreeNode node)
        {
            // Selecting first makes the node the one that later key presses such as Space act on.
            // The click point is 8 pixels left of the label and halfway down its height.
            Tree.SelectedNode = node;
            // The protected handler is called directly, so the view's own click handling runs
            // without real mouse input.
            Host.Call(Tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1,
                node.Bounds.Left - 8, node.Bounds.Top + node.Bounds.Height / 2));
        }

        public static void Key(Control control, Keys key)
        {
            // No key message passes through the window system; only the control's OnKeyDown
            // handling runs.
            Host.Call(control, "OnKeyDown", new KeyEventArgs(key));
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }

    /// <summary>
    /// The X server's own view of the windows: which one has the focus.
    /// </summary>
    internal static class X
    {
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XGetInputFocus(IntPtr display, out IntPtr window, out int revert);
        [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revert, IntPtr time);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        /// <summary>
        /// One connection to the default display, opened on first use of the class and kept for the
        /// rest of the process; a null name makes Xlib use the DISPLAY environment variable.
        /// </summary>
        private static readonly IntPtr Display = XOpenDisplay(IntPtr.Zero);

        /// <summary>
        /// Climbs through parents until the parent is the root, returning the root's child that
        /// contains the window. The second-start test compares this window with the focused one. A
        /// failing XQueryTree stops the climb at the last window reached.
        /// </summary>
        public static IntPtr TopLevel(IntPtr window)
        {
            IntPtr root, parent, children;
            int count;
            while (0 != XQueryTree(Display, window, out root, out parent, out children, out count) && parent != root)
            {
                window = parent;
            }
            return window;
        }

        public static void Focus(IntPtr window)
        {
            // Revert mode 2 is RevertToParent, and a zero time is CurrentTime; XSync waits for the
            // server to handle the request, so a following Focused sees the change.
            XSetInputFocus(Display, window, 2, IntPtr.Zero);
            XSync(Display, false);
        }

        public static IntPtr Focused()
        {
            IntPtr window;
            int revert;
            // Syncing first makes the server handle requests already sent, such as the program
            // raising its window, before the focus is read.
            XSync(Display, false);
            XGetInputFocus(Display, out window, out revert);
            return window;
        }
    }

    public class SettingDisplayTests
    {
        /// <summary>
        /// Photos lies inside Documents, which the half-checked box and the parent-replaces-child
        /// checks rely on; Music is outside both.
        /// </summary>
        private static readonly string Documents = Host.Profile + @"\Documents";
        private static readonly string Photos = Host.Profile + @"\Documents\Photos";
        private static readonly string Music = Host.Profile + @"\Music";

        /// <summary>
        /// Runs VCFS's Main; steps act on its dialog once it is shown.
        /// </summary>
        private static int RunMain(Action<Dialog> steps, params string[] args)
        {
            // Invoke does not return until Main does, so the steps cannot run after it. Every 100
            // ms this WinForms timer looks for a visible SettingDisplay. Once one exists, the
            // timer stops and the steps run inside the program's own message processing.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                SettingDisplay form = Application.OpenForms.OfType<SettingDisplay>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Stopping before the steps keeps a step that pumps messages from entering
                    // this handler again and running the steps twice.
                    timer.Stop();
                    steps(new Dialog(form));
                }
            };
            timer.Start();
            // Main takes the args array as its single parameter, and its int result comes back
            // boxed.
            int code = (int)typeof(SettingDisplay).Assembly.EntryPoint.Invoke(null, new object[] { args });
            timer.Dispose();
            // Objects left by this run are finalized before the caller continues, for example
            // before the Main test's second RunMain.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return code;
        }

        [Fact]
        public void Main_ShowsTheDialogAndReturnsSuccessAfterASavedChangeElseCancel()
        {
            // Music is passed to the Host and is the only listed entry at start; Photos is added
            // through host.Folder before the run.
            using (Host host = new Host(10, Music))
            {
                host.Folder(Photos);
                Host.OnUiThread(() =>
                {
                    int code = RunMain(dialog =>
                    {
                        Assert.Equal("Content Folder Setting", dialog.Form.Text);
                        Assert.Equal(StringTable.APP_DESCRIPTION2, Host.Get<Label>(dialog.Form, "Description2").Text);
                        Assert.True(dialog.Tree.Nodes[0].IsExpanded);
                        Assert.Equal(@"C:\Users\Public", Dialog.PathOf(dialog.Tree.SelectedNode));
                        Assert.Equal(new[] { Music }, dialog.Listed);
                        dialog.ClickBox(dialog.Node(Photos));
                        dialog.OK.PerformClick();
                    }, Host.User);
                    Assert.Equal((int)ReturnValue.Success, code);
                    // Sorted before comparing, so only which folders were saved is checked, not
                    // their order.
                    Assert.Equal(new[] { Photos, Music }, host.Watched().OrderBy(f => f));

                    Assert.Equal((int)ReturnValue.Cancel, RunMain(dialog => dialog.Form.Close()));
                });
            }
        }

        [Fact]
        public void Browsing_LoadsSubfoldersAndShowsEachFoldersRule()
        {
            using (Host host = new Host(10, Photos))
            {
                host.Folder(Photos);
                // D:\ is set up with a second argument, and its node must show the disabled box
                // like C:\.
                host.Folder(@"D:\", ".removable");
                Host.OnUiThread(() =>
                {
                    using (Dialog dialog = Dialog.Open())
                    {
                        // Only the root's direct children are checked, so the hidden items are
                        // asserted absent at the first level alone.
                        string[] desktop = dialog.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                        Assert.Contains("Computer", desktop);
                        Assert.DoesNotContain("Recycle Bin", desktop);
                        Assert.DoesNotContain("Control Panel", desktop);
                        Assert.DoesNotContain("Network", desktop);

                        // Documents is half checked because Photos, a folder under it, is watched
                        // while Documents is not.
                        Assert.Equal(BoxChecked, dialog.Node(Photos).StateImageIndex);
                        Assert.Equal(BoxHalfChecked, dialog.Node(Documents).StateImageIndex);
                        Assert.Equal(BoxUnchecked, dialog.Node(Music).StateImageIndex);
                        Assert.Equal("Local Disk (C:)", dialog.Node(@"C:\").Text);
                        foreach (string disabled in new[] { @"C:\", @"D:\", @"C:\Windows", @"C:\Program Files", @"C:\Users\Guest" })
                        {
                            Assert.Equal(BoxDisabled, dialog.Node(disabled).StateImageIndex);
                        }

                        // A disabled tree shows the disabled boxes; enabled again, the boxes it had.
                        string[] looks = Looks(dialog.Tree);
                        // Disabling must swap in different state images, and enabling must restore
                        // exactly the earlier pixels.
                        dialog.Tree.Enabled = false;
                        Assert.NotEqual(looks, Looks(dialog.Tree));
                        dialog.Tree.Enabled = true;
                        Assert.Equal(looks, Looks(dialog.Tree));
                        // Reading Handle creates the window while the view is still disabled. Once
                        // enabled, it must show the same images as the dialog's tree.
                        using (ThreeStateTreeView tree = new ThreeStateTreeView { Enabled = false })
                        {
                            Assert.NotEqual(IntPtr.Zero, tree.Handle);
                            tree.Enabled = true;
                            Assert.Equal(looks, Looks(tree));
                        }
                    }
                });
            }
        }

        private const int BoxUnchecked = 1, BoxChecked = 5, BoxHalfChecked = 8, BoxDisabled = 12;

        /// <summary>
        /// The pixels of each box image, in the order of the tree's state image list.
        /// </summary>
        private static string[] Looks(ThreeStateTreeView tree)
        {
            // Each image is read as 16 by 16 pixels. p from 0 to 255 maps to x = p % 16 and y = p
            // / 16, so p = 17 reads pixel (1, 1). The ARGB values joined by commas give one string
            // per image, so two lists compare with plain equality.
            return tree.StateImageList.Images.Cast<System.Drawing.Bitmap>().Select(image => string.Join(",",
                Enumerable.Range(0, 256).Select(p => image.GetPixel(p % 16, p / 16).ToArgb()))).ToArray();
        }

        [Fact]
        public void CheckingAFolder_UpdatesTheListTheTreeAndApply()
        {
            using (Host host = new Host(10, Photos))
            {
                host.Folder(Photos);
                Host.OnUiThread(() =>
                {
                    using (Dialog dialog = Dialog.Open())
                    {
                        // Apply starts disabled with nothing changed and must turn on with the
                        // first change.
                        Assert.False(dialog.Apply.Enabled);
                        TreeNode music = dialog.Node(Music);
                        dialog.ClickBox(music);
                        Assert.Equal(new[] { Photos, Music }, dialog.Listed);
                        Assert.Equal(BoxChecked, music.StateImageIndex);
                        Assert.True(dialog.Apply.Enabled);

                        // Space acts on the selected node, which ClickBox left on Music, so Music
                        // is unchecked again.
                        Dialog.Key(dialog.Tree, Keys.Space);
                        Assert.Equal(new[] { Photos }, dialog.Listed);
                        Assert.Equal(BoxUnchecked, music.StateImageIndex);

                        // Checking a parent of a watched folder replaces the folder by its parent.
                        dialog.ClickBox(dialog.Node(Documents));
                        // Documents replaces Photos in the list, and Photos still shows the
                        // checked box through its parent.
                        Assert.Equal(new[] { Documents }, dialog.Listed);
                        Assert.Equal(BoxChecked, dialog.Node(Photos).StateImageIndex);
                    }
                });
            }
        }

        [Fact]
        public void TheList_DeletesEntriesAndShowsAnEntryInTheTree()
        {
            using (Host host = new Host(10, Photos, Music))
            {
                host.Folder(Photos);
                Host.OnUiThread(() =>
                {
                    using (Dialog dialog = Dialog.Open())
                    {
                        // Clearing first keeps an earlier selection from being deleted along with
                        // Music.
                        dialog.List.SelectedItems.Clear();
                        dialog.List.SelectedItem = Music;
                        Dialog.Key(dialog.List, Keys.Delete);
                        Assert.Equal(new[] { Photos }, dialog.Listed);
                        Assert.Equal(BoxUnchecked, dialog.Node(Music).StateImageIndex);
                        Assert.True(dialog.Apply.Enabled);

                        dialog.List.SelectedItem = Photos;
                        // Return and a double click must each select the chosen entry's folder in
                        // the tree. The tree's selection is reset in between, so the second check
                        // shows the double click did it.
                        Dialog.Key(dialog.List, Keys.Return);
                        Assert.Equal(Photos, Dialog.PathOf(dialog.Tree.SelectedNode));
                        dialog.Tree.SelectedNode = dialog.Tree.Nodes[0];
                        Host.Call(dialog.List, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                        Assert.Equal(Photos, Dialog.PathOf(dialog.Tree.SelectedNode));

                        // Photos is still selected, so the context menu's Delete leaves the list
                        // empty.
                        Host.Get<ToolStripMenuItem>(dialog.Form, "ContextMenuDelete").PerformClick();
                        Assert.Empty(dialog.Listed);
                    }
                });
            }
        }

        [Fact]
        public void ApplyAndOK_SaveThroughTheWatcherOrTellWhyNot()
        {
            // With the Host built on 2, saving two folders succeeds. A third, Videos, must be
            // refused with OVER_RUN_MAX_COUNT and leave the saved two unchanged.
            using (Host host = new Host(2, Photos))
            {
                host.Folder(Photos);
                Host.OnUiThread(() =>
                {
                    using (Dialog dialog = Dialog.Open())
                    using (MessageBoxes boxes = new MessageBoxes(DialogResult.OK))
                    {
                        dialog.ClickBox(dialog.Node(Music));
                        dialog.Apply.PerformClick();
                        Assert.Empty(boxes.Shown);
                        Assert.False(dialog.Apply.Enabled);
                        Assert.Equal(new[] { Photos, Music }, host.Watched());

                        dialog.ClickBox(dialog.Node(Host.Profile + @"\Videos"));
                        dialog.OK.PerformClick();
                        Assert.Equal(new[] { StringTable.OVER_RUN_MAX_COUNT }, boxes.Shown);
                        Assert.Equal(2, host.Watched().Count);

                        // Replacing the watcher file with a directory of the same name makes the
                        // save fail. The dialog must show SAVE_ERROR_HAPPEN and stay open.
                        System.IO.File.Delete(host.WatcherFile);
                        System.IO.Directory.CreateDirectory(host.WatcherFile);
                        dialog.Apply.PerformClick();
                        Assert.Equal(StringTable.SAVE_ERROR_HAPPEN, boxes.Shown.Last());
                        Assert.True(dialog.Form.Visible);
                        System.IO.Directory.Delete(host.WatcherFile);
                    }
                });
            }
        }

        [Fact]
        public void ClosingWithUnsavedChanges_AsksAndNoKeepsTheDialog()
        {
            using (Host host = new Host())
            {
                Host.OnUiThread(() =>
                {
                    using (Dialog dialog = Dialog.Open())
                    {
                        dialog.ClickBox(dialog.Node(Music));
                        // Answering No to IS_EXIT keeps the dialog open. Yes lets the close go
                        // through as a cancel, with nothing saved.
                        using (MessageBoxes boxes = new MessageBoxes(DialogResult.No))
                        {
                            dialog.Form.Close();
                            Assert.Equal(new[] { StringTable.IS_EXIT }, boxes.Shown);
                        }
                        Assert.True(dialog.Form.Visible);
                        using (new MessageBoxes(DialogResult.Yes))
                        {
                            dialog.Form.Close();
                        }
                        Assert.True(dialog.Form.IsCanceled());
                        Assert.Empty(host.Watched());
                    }
                });
            }
        }

        [Fact]
        public void ASecondStart_RaisesTheFirstWindowOrSaysSoAndReturnsStartTwice()
        {
            using (new Host())
            using (new Mutex(true, "Global\\{EBF62409-47F7-4bb1-B4B2-33FC267F8EBF}"))
            {
                Host.OnUiThread(() =>
                {
                    MethodInfo main = typeof(SettingDisplay).Assembly.EntryPoint;
                    using (MessageBoxes boxes = new MessageBoxes(DialogResult.OK))
                    {
                        using (Dialog first = Dialog.Open())
                        using (Form elsewhere = new Form { Text = "Elsewhere" })
                        {
                            elsewhere.Show();
                            Application.DoEvents();
                            IntPtr window = X.TopLevel(first.Form.Handle);
                            // Moving the focus to another top-level window first means the later
                            // equality shows that the second start raised the first dialog.
                            X.Focus(X.TopLevel(elsewhere.Handle));
                            Assert.NotEqual(window, X.Focused());

                            Assert.Equal((int)ReturnValue.StartTwice, main.Invoke(null, new object[] { new string[0] }));
                            Assert.Empty(boxes.Shown);
                            Assert.Equal(window, X.Focused());
                        }
                        // With the first dialog disposed there is no window to raise, so the
                        // second start must show TWICE_SETUP instead.
                        Application.DoEvents();
                        Assert.Equal((int)ReturnValue.StartTwice, main.Invoke(null, new object[] { new string[0] }));
                        Assert.Equal(new[] { StringTable.TWICE_SETUP }, boxes.Shown);
                    }
                });
            }
        }

        [Fact]
        public void AGuestOrNoWatcher_LeavesTheDialogReadOnly()
        {
            using (Host host = new Host(10, Photos))
            {
                host.Folder(Photos);
                Host.OnUiThread(() =>
                {
                    // For Guest, OK is disabled, and neither box clicks nor list deletes change
                    // anything.
                    using (Dialog dialog = Dialog.Open("Guest"))
                    {
                        Assert.False(dialog.OK.Enabled);
                        dialog.ClickBox(dialog.Node(Music));
                        dialog.List.SelectedItem = Photos;
                        Dialog.Key(dialog.List, Keys.Delete);
                        Assert.Equal(new[] { Photos }, dialog.Listed);
                        Assert.False(dialog.Apply.Enabled);
                    }
                    // An empty FOLDERWATCHER_FILE must make the dialog read-only for the default
                    // user too: OK disabled, and a click followed by Space leaves the box
                    // unchecked.
                    Environment.SetEnvironmentVariable("FOLDERWATCHER_FILE", "");
                    using (Dialog dialog = Dialog.Open())
                    {
                        Assert.False(dialog.OK.Enabled);
                        TreeNode music = dialog.Node(Music);
                        dialog.ClickBox(music);
                        Dialog.Key(dialog.Tree, Keys.Space);
                        Assert.Equal(BoxUnchecked, music.StateImageIndex);
                        Assert.False(dialog.Apply.Enabled);
                    }
                });
            }
        }
    }
}
