/*
 * Checks the folder rules and the watch manager against the host's drives, registry and watcher.
 * Tests that touch folders or the watcher open a Host, which writes a watcher file for that test
 * and deletes it, with the folders it made, on Dispose; the registry test removes its keys in a
 * finally block. Rules and Manager build a fresh object for each call, so each reads the host
 * anew.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.UI;
using Microsoft.Win32;
using Sony.PELVOVAN.Utility.VCFS;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules that rest on the host: drives, special folders, accounts and the registry.
    /// </summary>
    public class FolderRulesTests
    {
        /// <summary>
        /// Both keys lie under one parent key that the forbidden-folder test deletes whole, so
        /// their values last only for that test.
        /// </summary>
        private const string Platform = @"SOFTWARE\Sony Corporation\PELVOVAN Entertainment Platform";
        private const string Entertainment = @"SOFTWARE\Sony Corporation\PELVOVAN Entertainment";

        [DllImport("FolderDLL.dll", CharSet = CharSet.Unicode)]
        private static extern bool DoTwice(string formName);

        /// <summary>
        /// rmdir removes only an empty directory and returns -1 otherwise; the test ignores the
        /// result.
        /// </summary>
        [DllImport("libc", EntryPoint = "rmdir")]
        private static extern int RemoveDirectory(string path);

        /// <summary>
        /// The logon name is set before any query, since the tests get different forbidden folders
        /// and guest flags for different names.
        /// </summary>
        private static FolderRules Rules(string user)
        {
            FolderRules rules = new FolderRules();
            rules.SetLogOnUserName(user);
            return rules;
        }

        /// <summary>
        /// The manager as the dialog sets it up.
        /// </summary>
        private static FolderWatchManager Manager()
        {
            FolderWatchManager manager = new FolderWatchManager(Host.User);
            manager.SetAppName(Host.App);
            return manager;
        }

        [Fact]
        public void Drives_AreFixedRemovableOrWithoutRootAndOnlyFixedRootsCanHoldWatchedFolders()
        {
            using (Host host = new Host())
            {
                host.Folder(@"D:\", ".removable");
                FolderRules rules = Rules(Host.User);
                Assert.Equal(new[] { @"C:\" }, rules.GetRootPath());
                Assert.Equal(new[] { @"D:\" }, rules.GetRemoveAbleRootPath());
                // 24 is the letters A to Z less C and D, the two drives that have a root.
                Assert.Equal(24, rules.GetNullDeviceRootPath().Count);
                // Only fixed roots may hold watched folders, so the removable D:\ is forbidden.
                Assert.Contains(@"D:\", rules.GetForbidFolderPath());
            }
        }

        [Fact]
        public void ForbiddenFolders_AreTheSystemsOtherAccountsAndTheRegistrysExclusions()
        {
            using (RegistryKey hidden = Registry.LocalMachine.CreateSubKey(Platform + @"\1.0\VzFw\Excluded\Hidden"))
            using (RegistryKey system = Registry.LocalMachine.CreateSubKey(Entertainment + @"\1.0\System"))
            {
                hidden.SetValue("1", @"C:\Hidden");
                system.SetValue("RecordingFolder", @"D:\Recorded\TV");
                system.SetValue("TemporaryFolder", "");
                system.SetValue("ThumbnailFolder", "");
                // Under Mono a drive path is a relative name: the rule looks it up as it is.
                Directory.CreateDirectory(@"C:\Recorded");
                // The finally block removes this directory and the whole parent key, so a failed
                // assertion leaves neither behind.
                try
                {
                    var forbidden = Rules(Host.User).GetForbidFolderPath();
                    foreach (string folder in new[] { @"C:\Windows", @"C:\Windows\System32", @"C:\Program Files",
                        Host.Profile + @"\AppData\Roaming", @"C:\Users\Guest", @"C:\Hidden", @"C:\Recorded" })
                    {
                        Assert.Contains(folder, forbidden);
                    }
                    // The profile itself stays allowed while its Roaming folder is forbidden.
                    Assert.DoesNotContain(Host.Profile, forbidden);
                    // A logon name without a profile leaves the folders of the process user's.
                    Assert.Contains(Host.Profile + @"\Searches", Rules("Nobody").GetForbidFolderPath());
                    // Only the registry's Hidden exclusion comes back here, not the system or
                    // profile folders that are also forbidden.
                    Assert.Equal(new[] { @"C:\Hidden" }, Rules(Host.User).GetCouldNotDisplayList());

                    // A guest is kept out of every profile.
                    var guest = Rules("Guest");
                    Assert.True(guest.IsGuestUser);
                    // For a guest the whole C:\Users is forbidden, not one profile at a time.
                    Assert.Contains(@"C:\Users", guest.GetForbidFolderPath());
                }
                finally
                {
                    RemoveDirectory(@"C:\Recorded");
                    Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Sony Corporation");
                }
            }
        }

        [Fact]
        public void Selectable_AreShownFoldersThatExist()
        {
            using (Host host = new Host())
            {
                host.Folder(@"C:\Shown");
                // This folder exists but its leading dot marks it hidden on the Unix drives;
                // C:\Missing is never created.
                host.Folder(@"C:\.hidden");
                FolderRules rules = Rules(Host.User);
                Assert.True(rules.IsTheFolderSelectable(@"C:\Shown"));
                Assert.False(rules.IsTheFolderSelectable(@"C:\.hidden"));
                Assert.False(rules.IsTheFolderSelectable(@"C:\Missing"));
            }
        }

        [Fact]
        public void TheShellsVirtualFolders_AreTheOnesTheTreeLeavesOut()
        {
            // Assert.Equal compares in order, so these three names must come back in this order,
            // each with an empty first member.
            var hidden = Rules(Host.User).GetHidenFolerPath();
            Assert.Equal(new[] { "Recycle Bin", "Control Panel", "Network" }, hidden.Select(p => p.Second));
            Assert.All(hidden, p => Assert.Equal("", p.First));
        }

        [Fact]
        public void DoTwice_IsFalseWhenNoWindowHasTheTitle()
        {
            // A new Guid makes a title that no window can have.
            Assert.False(DoTwice("No such window " + Guid.NewGuid()));
        }

        [Fact]
        public void AList_OutSizesTheWatcherOnlyPastTheSlotsThatItsRemovalsFree()
        {
            // A capacity of 10 with two folders registered leaves eight free slots.
            using (Host host = new Host(10, @"C:\Users\Public\Music", @"C:\Users\Public\Videos"))
            {
                FolderWatchManager manager = Manager();
                Assert.Equal(2, manager.WatchFolderList.Count);
                Assert.True(manager.DeleteFolderFromWatcherList(@"C:\Users\Public\Music"));
                Assert.True(manager.AddFolderToWatcherWitchCheck(@"C:\Users\Public\Pictures"));
                Assert.True(manager.AddFolderToWatcherWitchCheck(@"C:\Users\Public\Downloads"));
                // The list lost one folder and gained two, one more than it started with: with 1
                // it fits, with 0 it outsizes the watcher.
                Assert.False(manager.IsWatchFolderListOutSize(1));
                Assert.True(manager.IsWatchFolderListOutSize(0));

                // Edits made before the list was read start from the watcher's list.
                Assert.True(Manager().DeleteFolderFromWatcherList(@"C:\Users\Public\Music"));
                FolderWatchManager adding = Manager();
                Assert.True(adding.AddFolderToWatcherWitchoutCheck(@"C:\Users\Public\Pictures"));
                // 3 is the watcher's Music and Videos plus Pictures: the deletion by the manager
                // above changed only that manager's own list.
                Assert.Equal(3, adding.WatchFolderList.Count);
            }
        }
    }
}
