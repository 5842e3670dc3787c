// Stand-in for WMI (System.Management), which throws NotImplementedException under Mono.
// Only the class Win32_UserAccount is served: one object per account of the stand-in Windows,
// read from the registry's ProfileList, with the properties Name (the profile folder's name) and
// Sid (the key's name).
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string m_Path;

        public ManagementClass(string path)
        {
            m_Path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (m_Path != "Win32_UserAccount")
            {
                // An unknown class throws NotSupportedException in this stub, unlike
                // System.Management, which throws ManagementException.
                throw new NotSupportedException("Invalid class " + m_Path);
            }
            List<ManagementObject> accounts = new List<ManagementObject>();
            using (RegistryKey profiles = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList"))
            {
                foreach (string sid in profiles == null ? new string[0] : profiles.GetSubKeyNames())
                {
                    using (RegistryKey profile = profiles.OpenSubKey(sid))
                    {
                        string path = profile.GetValue("ProfileImagePath") as string;
                        if (!string.IsNullOrEmpty(path))
                        {
                            ManagementObject account = new ManagementObject();
                            account["Name"] = path.Substring(path.LastIndexOf('\\') + 1);
                            account["Sid"] = sid;
                            accounts.Add(account);
                        }
                    }
                }
            }
            return new ManagementObjectCollection(accounts);
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            // A property the object lacks throws KeyNotFoundException here, unlike
            // System.Management, which throws ManagementException.
            get { return m_Properties[propertyName]; }
            set { m_Properties[propertyName] = value; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_Objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_Objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Objects.GetEnumerator();
        }
    }
}
