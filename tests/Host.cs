using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The stand-in Windows that stubs/windows/run laid out, and what the tests add to it.
    /// </summary>
    public sealed class Host : IDisposable
    {
        public static readonly string User = Environment.UserName;
        public static readonly string Profile = @"C:\Users\" + User;
        private readonly List<string> m_Created = new List<string>();

        /// <summary>
        /// Gives the test a watcher of its own, with the given capacity and VCFS's registrations.
        /// </summary>
        public Host(int capacity = 10, params string[] watched)
        {
            WatcherFile = Path.Combine(Path.GetTempPath(), "watcher-" + Guid.NewGuid() + ".txt");
            File.WriteAllLines(WatcherFile, Array.ConvertAll(watched, f => f + "\t" + App + "\t1\t1"));
            Environment.SetEnvironmentVariable("FOLDERWATCHER_FILE", WatcherFile);
            Environment.SetEnvironmentVariable("FOLDERWATCHER_CAPACITY", capacity.ToString());
        }

        public const string App = "PELVOVAN Content Folder Setting";

        public string WatcherFile { get; private set; }

        /// <summary>
        /// The folders the watcher holds for VCFS, as a new connection lists them.
        /// </summary>
        public List<string> Watched()
        {
            Sony.PELVOVAN.Utility.VCFS.VZFWIF watcher = new Sony.PELVOVAN.Utility.VCFS.VZFWIF();
            watcher.SetAppName(App);
            return watcher.GetFWLists();
        }

        /// <summary>
        /// The Unix path of a Windows path of the stand-in drives.
        /// </summary>
        public static string UnixPath(string windowsPath)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("WINDOWS_DRIVES"),
                windowsPath.Substring(0, 1) + windowsPath.Substring(2).Replace('\\', '/'));
        }

        /// <summary>
        /// Creates a folder of the stand-in drives for this test.
        /// </summary>
        public void Folder(string windowsPath, string file = null)
        {
            string path = UnixPath(windowsPath);
            if (!Directory.Exists(path))
            {
                m_Created.Add(path);
                Directory.CreateDirectory(path);
            }
            if (file != null)
            {
                File.WriteAllText(Path.Combine(path, file), "");
            }
        }

        public void Dispose()
        {
            m_Created.Reverse();
            m_Created.ForEach(p => Directory.Delete(p, true));
            File.Delete(WatcherFile);
        }

        /// <summary>
        /// Runs a test's steps on a thread of their own, as the program's UI thread.
        /// </summary>
        public static void OnUiThread(Action steps)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try { steps(); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new Exception(failure.Message, failure);
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }
    }

    /// <summary>
    /// Answers the message boxes the program shows on this thread, and records their texts.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
        public readonly List<string> Shown = new List<string>();

        public MessageBoxes(DialogResult answer)
        {
            m_Timer.Interval = 50;
            m_Timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        Shown.Add(Host.Get<string>(form, "msgbox_text"));
                        form.DialogResult = answer;
                        break;
                    }
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
