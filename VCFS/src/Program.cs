/*
 * Shows one settings dialog per machine, using a named global mutex, and turns the outcome into
 * the process exit code. The first instance takes the mutex, runs SettingDisplay, and returns
 * Success or Cancel. A later instance builds the same form only to read its window class name. It
 * uses that name with the title string to find the running window and bring it forward, then
 * returns StartTwice. Any exception prints its message and leaves the exit code at Failure (-1).
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace Sony.PELVOVAN.Utility.VCFS
{
    static class Program
    {
#region === P/INVOKE ===

        /// <summary>
        /// A later instance calls this with the dialog title unless SetForegroundWindow returned
        /// zero; a false result shows the TWICE_SETUP message.
        /// </summary>
        [DllImport("FolderDLL.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool DoTwice(string formName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int SetForegroundWindow(IntPtr hWnd);

#endregion

        /// <param name="args">
        ///     command-line args.
        /// </param>
        /// <returns>
        /// return value to the application.
        /// result of dialog show      : Success(0) or Failure(-1) .
        /// this applcation will run   : StartTwice(2).
        /// user canceled              : Cancel(1).
        /// </returns>
        [STAThread]
        static int Main(string[] args)
        {
            //Success(0) or Failure(-1)
            ReturnValue ret = ReturnValue.Failure;
            Mutex mutex = null;
            // The Mutex constructor overwrites this; false means this process did not get initial
            // ownership.
            bool ownershipTaken = true;

            try
            {
                // This must run first, because TIP_TITLE and TWICE_SETUP are read later on both
                // paths.
                StringTable.LoadStringResource();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                string argsString = "";

                // set command line
                if (args.Length > 0) 
                {
                    // Only the first argument is passed on; the rest are ignored.
                    argsString = args[0];
                }

                // The form is built before the mutex check so a later instance can read its window
                // class from dp.Handle.
                SettingDisplay dp = new SettingDisplay(argsString);
                try
                {
                    // The "Global\" prefix makes the name shared across sessions, and
                    // initiallyOwned true makes the creator the owner.
                    mutex = new Mutex(true,
                        "Global\\{EBF62409-47F7-4bb1-B4B2-33FC267F8EBF}",
                        out ownershipTaken);
                }
                catch
                {
                    // If the mutex cannot be created or opened, this is treated like another
                    // instance already running.
                    ownershipTaken = false;
                }

                if (ownershipTaken)
                {
                    Application.Run(dp);
                    if (!dp.IsCanceled())
                    {
                        ret = ReturnValue.Success;
                    }
                    else
                    {
                        ret = ReturnValue.Cancel;
                    }

                    if (null != mutex)
                    {
                        // The mutex is released only on the path where this process owns it.
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    bool isHandled = true;
                    try
                    {
                        //CZ:10068925 do doTwiceProcess
                        int charLength = 260;// MaxLen(260)
                        StringBuilder sbClsName = new StringBuilder(charLength);
                        // Reading Handle creates the window, so the class name matches the running
                        // instance's form; a zero result skips FindWindow.
                        int ret1 = GetClassName(dp.Handle, sbClsName, charLength);
                        // The form is disposed right after its class name is read, so this
                        // instance never shows it.
                        dp.Dispose();

                        if (ret1 > 0)
                        {   // OK
                            IntPtr pWnd2 = FindWindow(sbClsName.ToString(), StringTable.TIP_TITLE);
                            if (pWnd2 != IntPtr.Zero)
                            {
                                if (0 == SetForegroundWindow(pWnd2))
                                {
                                    isHandled = false;
                                } //END:SetForegroundWindow
                            } //END:FindWindow
                        }   //if OK
                    }
                    finally
                    {
                        // This runs even if the lookup throws; the exception then reaches the
                        // outer catch.
                        if (isHandled)
                        {
                            if (false ==
                                    DoTwice(StringTable.TIP_TITLE))
                            {
                                MessageBox.Show(StringTable.TWICE_SETUP,
                                    StringTable.TIP_TITLE, MessageBoxButtons.OK);
                            }
                        }
                    } //END:try-finally
                    // StartTwice is returned whether or not the window was activated.
                    ret = ReturnValue.StartTwice;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                //Failure(-1)
            }
            return (int)ret;
        }

    }
}
