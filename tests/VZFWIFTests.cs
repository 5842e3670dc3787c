/*
 * Runs the VZFWIF classes of both programs, VCFSPatch and VCFS, against FolderWatcherClass over
 * the watcher file that Host prepares. The tests cover registering, unregistering, listing a
 * program's own folders and the count of registrations left. Status reads one entry back as
 * folder, application name, behavior and refresh value, so a test can check what a registration
 * wrote.
 */
using System.Collections.Generic;
using System.IO;
using LandaDor;
using Xunit;
using Patch = Sony.PELVOVAN.Utility.VCFSPatch;
using Vcfs = Sony.PELVOVAN.Utility.VCFS;

namespace Tests
{
    /// <summary>
    /// Both programs' VZFWIF against the folder watcher's stand-in.
    /// </summary>
    public class VZFWIFTests
    {
        private static List<string> Folders(params string[] folders)
        {
            return new List<string>(folders);
        }

        private static string[] Status(int index)
        {
            string folder, app;
            int behavior, refreshed;
            new FolderWatcherClass().GetStatus(index, out folder, out app, out behavior, out refreshed);
            // The integers become strings so one array compares all four fields.
            return new[] { folder, app, behavior.ToString(), refreshed.ToString() };
        }

        [Fact]
        public void VCFSPatch_RegistersAndRefreshesEachFolderAndCountsAlreadyRegisteredAsSuccess()
        {
            using (Host host = new Host(2))
            {
                Patch.VZFWIF watcher = new Patch.VZFWIF();
                Assert.True(watcher.GetVEPStatus());
                Assert.True(watcher.RegeditFolder(Folders(@"C:\A", @"C:\B")));
                // Registering C:\A again still returns true: an already registered folder counts
                // as success.
                Assert.True(watcher.RegeditFolder(Folders(@"C:\A")));
                Assert.Equal(new[] { @"C:\B", "PELVOVAN Content Folder Setting", "1", "1" }, Status(1));
                // With the Host built on 2 and two folders registered, no registrations remain.
                Assert.Equal(0, watcher.GetMAXCount());
                // A list containing an empty path fails as a whole.
                Assert.False(watcher.RegeditFolder(Folders(@"C:\C", "")));

                // A refreshed folder can't be unregistered: the refresh is aborted first.
                watcher.UNRegeditFolder(Folders(@"C:\A"));
                Assert.Equal(new[] { @"C:\B" }, watcher.GetFWLists());
                Assert.Equal(1, watcher.GetMAXCount());
                // Another application's folders are not this program's.
                File.AppendAllLines(host.WatcherFile, new[] { "C:\\Users\\Public\tOther\t1\t1" });
                Assert.Equal(new[] { @"C:\B" }, watcher.GetFWLists());

                File.Delete(host.WatcherFile);
                Directory.CreateDirectory(host.WatcherFile);
                // An unreadable watcher file makes the count -1.
                Assert.Equal(-1, watcher.GetMAXCount());
                Directory.Delete(host.WatcherFile);

                System.Environment.SetEnvironmentVariable("FOLDERWATCHER_FILE", "");
                // With FOLDERWATCHER_FILE empty, GetVEPStatus must report false.
                Assert.False(new Patch.VZFWIF().GetVEPStatus());
            }
        }

        [Fact]
        public void VCFS_NamesItsAppFailsOnAnyCodeButZeroAndUpperCasesDriveLetters()
        {
            using (Host host = new Host(10))
            {
                File.WriteAllLines(host.WatcherFile, new[] { "C:\\Users\\Public\\Music\tOther\t1\t1" });
                Vcfs.VZFWIF watcher = new Vcfs.VZFWIF();
                watcher.SetAppName("Setting");
                // The lower-case path registers even though another application already has the
                // upper-case form; registering the upper-case form afterwards must fail.
                Assert.True(watcher.RegeditFolder(Folders(@"c:\Users\Public\Music")));
                Assert.False(watcher.RegeditFolder(Folders(@"C:\Users\Public\Music")));
                Assert.Equal(new[] { @"c:\Users\Public\Music", "Setting", "1", "1" }, Status(1));
                // Only this application's entry is listed, with its drive letter upper-cased,
                // while the stored entry keeps the lower case.
                Assert.Equal(new[] { @"C:\Users\Public\Music" }, watcher.GetFWLists());

                // Unregistering by the lower-case path removes the entry, leaving no folder of
                // this application.
                watcher.UNRegeditFolder(Folders(@"c:\Users\Public\Music"));
                Assert.Empty(watcher.GetFWLists());
            }
        }
    }
}
