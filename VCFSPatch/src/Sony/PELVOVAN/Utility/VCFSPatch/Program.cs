/*
 * Runs one folder registration pass through RegeditFolder and saves its result code, 1 on success
 * or 2 on failure, under the program's HKLM settings key.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Sony.PELVOVAN.Utility.VCFSPatch
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            int iRegeditResult = 2;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RegeditFolder rRegeditFolder = new RegeditFolder();
            iRegeditResult = rRegeditFolder.RegeditSonicFolder();
            try
            {
                // Any failure to write is swallowed, leaving no stored result.
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Sony Corporation\\PELVOVAN Content Folder Setting", "RegeditReturnValue", iRegeditResult);
            }
            catch
            {
                ;
            }
        }
    }
}
