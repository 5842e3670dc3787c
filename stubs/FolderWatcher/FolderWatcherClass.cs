// Stand-in for the folder watcher COM server (CoClass FolderWatcher of LandaDor), which can't be
// had on this machine. It has only the members that both VZFWIF classes call.
// Registrations are kept in the text file named by the environment setting FOLDERWATCHER_FILE,
// one line each: folder, application, behavior and whether the folder has been refreshed since it
// was registered, separated by tabs; each application has registrations of its own.
// FOLDERWATCHER_CAPACITY is the number of slots (10 if unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace LandaDor
{
    /// <summary>
    /// Stand-in for the folder watcher COM server.
    /// </summary>
    public class FolderWatcherClass
    {
        // RegisterFolder's codes: registered, registered already, no free slot, no folder named.
        private const int S_OK = 0;
        private const int S_FALSE = 1;
        private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        private readonly string m_File;
        private readonly int m_Capacity = 10;

        /// <summary>
        /// Connects to the watcher; fails, as CoCreateInstance would, when the registration file
        /// is not set or can't be opened.
        /// </summary>
        public FolderWatcherClass()
        {
            m_File = Environment.GetEnvironmentVariable("FOLDERWATCHER_FILE");
            if (string.IsNullOrEmpty(m_File))
            {
                throw new COMException("The folder watcher is not installed.", unchecked((int)0x80040154));
            }
            string capacity = Environment.GetEnvironmentVariable("FOLDERWATCHER_CAPACITY");
            if (!string.IsNullOrEmpty(capacity))
            {
                m_Capacity = int.Parse(capacity);
            }
            using (new FileStream(m_File, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
            }
        }

        public void GetStatusCount(out int count)
        {
            count = Load().Count;
        }

        public void GetStatus(int index, out string folder, out string app, out int behavior, out int refreshed)
        {
            string[] entry = Load()[index];
            folder = entry[0];
            app = entry[1];
            behavior = int.Parse(entry[2]);
            refreshed = int.Parse(entry[3]);
        }

        /// <summary>
        /// The number of free slots.
        /// </summary>
        public void GetEmptyCount(out int count)
        {
            count = Math.Max(0, m_Capacity - Load().Count);
        }

        public int RegisterFolder(string app, string folder, int behavior)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return E_INVALIDARG;
            }
            List<string[]> entries = Load();
            if (IndexOf(entries, app, folder) >= 0)
            {
                return S_FALSE;
            }
            if (entries.Count >= m_Capacity)
            {
                return E_OUTOFMEMORY;
            }
            entries.Add(new string[] { folder, app ?? string.Empty, behavior.ToString(), "0" });
            Save(entries);
            return S_OK;
        }

        /// <summary>
        /// Has the watcher take the registered folder's state; a folder that is not registered
        /// is left alone.
        /// </summary>
        public void RefreshFolder(string app, string folder, int behavior)
        {
            SetRefreshed(app, folder, "1");
        }

        public void RefreshFolderAbort(string app, string folder)
        {
            SetRefreshed(app, folder, "0");
        }

        /// <summary>
        /// Removes a registration. A folder whose refresh has not been aborted is in use and
        /// can't be removed.
        /// </summary>
        public void UnregisterFolder(string app, string folder)
        {
            List<string[]> entries = Load();
            int index = IndexOf(entries, app, folder);
            if (index < 0)
            {
                return;
            }
            if (entries[index][3] == "1")
            {
                throw new COMException("The folder is being refreshed: " + folder, unchecked((int)0x800700AA));
            }
            entries.RemoveAt(index);
            Save(entries);
        }

        private void SetRefreshed(string app, string folder, string state)
        {
            List<string[]> entries = Load();
            int index = IndexOf(entries, app, folder);
            if (index >= 0)
            {
                entries[index][3] = state;
                Save(entries);
            }
        }

        private static int IndexOf(List<string[]> entries, string app, string folder)
        {
            return entries.FindIndex(e => string.Equals(e[0], folder, StringComparison.OrdinalIgnoreCase)
                && e[1] == (app ?? string.Empty));
        }

        private List<string[]> Load()
        {
            List<string[]> entries = new List<string[]>();
            foreach (string line in File.ReadAllLines(m_File))
            {
                if (line.Length != 0)
                {
                    entries.Add(line.Split('\t'));
                }
            }
            return entries;
        }

        private void Save(List<string[]> entries)
        {
            File.WriteAllLines(m_File, entries.ConvertAll(e => string.Join("\t", e)));
        }
    }
}
