using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Threading;

namespace Sony.PELVOVAN.Utility.VCFSPatch
{
    /// <summary>
    /// Registers music content folders with the folder watcher through VZFWIF and reports the
    /// outcome as 1 for success or 2 for failure. The path fields are filled as side effects of the
    /// Is* checks, so RegeditSonicFolder must call those checks in the order it does.
    /// </summary>
    class RegeditFolder
    {
        private VZFWIF m_VzFwIF = new VZFWIF();
        private List<String> m_lRegeditedFolders = new List<string>();

        /// <summary>
        /// Holds -1 until GetVEPSetMaxCount runs. Any value of zero or less makes
        /// RegeditFolderToVEP fail without registering anything.
        /// </summary>
        private int WATCHE_FOLDER_MAX_COUNT = -1;
        private string sSystemDrive = String.Empty;

        private string sSonicStageFolder1 = string.Empty;
        private string sSonicStageFolder2 = string.Empty;
        private string sSonicStageRegeditFolderPath1 = string.Empty;
        private string sSonicStageRegeditFolderPath2 = string.Empty;
        private string sPublicFolder = string.Empty;
        private string sPublicMusicFolder = string.Empty;
        private string sPublicMusicSonicStageFolder = string.Empty;


        public RegeditFolder()
        {
            string syspath = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Keeps the first three characters of the system folder path, such as "C:\" from
            // "C:\Windows\system32". Every path below is built by appending to this root, so it
            // must keep its trailing backslash.
            sSystemDrive = syspath.Substring(0, 3);
        }

        /// <summary>
        ///   This function gets the path list in OpenMG VEP
        /// </summary>
        /// <param name="none">
        ///   none
        /// </param>
        /// <returns>
        ///   the path list in OpenMG VEP
        /// </returns>
        private List<string> GetFWRegeditLists()
        {
            return m_VzFwIF.GetFWLists();
        }
       
        /// <summary>
        ///   This function gets openMG VEP Status
        /// </summary>
        /// <param name="">
        ///   none
        /// </param>
        /// <returns>
        ///   Return openMG VEP Status
        /// </returns>
        private bool GetVEPStatus()
        {
            return m_VzFwIF.GetVEPStatus();
        }

        /// <summary>
        ///   This function gets the max count of openMG VEP Status
        /// </summary>
        /// <param name="">
        ///   none
        /// </param>
        /// <returns>
        ///   none
        /// </returns>
        private void GetVEPSetMaxCount()
        {
            WATCHE_FOLDER_MAX_COUNT = m_VzFwIF.GetMAXCount();
        }

        /// <summary>
        ///   This function regedits several folders
        /// </summary>
        /// <param name="lRegeditFolder">
        ///   lRegeditFolder:list of folder path
        /// </param>
        /// <returns>
        ///   true:regedit success,false:regedit failed
        /// </returns>
        private bool RegeditFolders(List<string> lRegeditFolder)
        {
            return m_VzFwIF.RegeditFolder(lRegeditFolder);
        }

        /// <summary>
        ///   This function unregedits several folders
        /// </summary>
        /// <param name="lUnRegeditFolder">
        ///   lUnRegeditFolder:list of folder path
        /// </param>
        /// <returns>
        ///   none
        /// </returns>
        private void UnRegeditFolder(List<string> lUnRegeditFolder)
        {
            m_VzFwIF.UNRegeditFolder(lUnRegeditFolder);
        }

        /// <summary>
        ///   This function Monitor Some Folder via VEP
        /// </summary>
        /// <param name="lRegeditFolder">
        ///   list of folder path
        /// </param>
        /// <returns>
        ///   Some Folder regeditd statu.
        /// </returns>
        private bool RegeditFolderToVEP(List<string> lRegeditFolder)
        {
            // Returns false without any attempt when the watcher COM object could not be created.
            // It also fails when the list holds more folders than the free count reported by
            // GetMAXCount.
            bool bresult = GetVEPStatus();

            if (bresult)
            {
                GetVEPSetMaxCount();
                if (WATCHE_FOLDER_MAX_COUNT > 0)
                {
                    int icounts = lRegeditFolder.Count;

                    if (icounts > WATCHE_FOLDER_MAX_COUNT)
                    {
                        bresult = false;
                    }
                    else
                    {
                        // Runs the whole registration pass three times, waiting one second before
                        // each pass. The result is true only when every folder of the last pass
                        // registered: the first folder of a pass sets it, a later failure clears
                        // it. An empty list skips the loop and keeps the true value from
                        // GetVEPStatus.
                        for (int i = 1; i <= 3; i++)
                        {
                            Thread.Sleep(1000);
                            for (int count = 0; count < icounts; count++)
                            {
                                // Registers each folder in its own call, so one bad path does not
                                // change the return code for the others in the same call.
                                List<string> lRegeditTempFolder = new List<string>();
                                lRegeditTempFolder.Add(lRegeditFolder[count]);

                                bool bRegeditFolderSuccRet = RegeditFolders(lRegeditTempFolder);
                                if (bRegeditFolderSuccRet == false)
                                {
                                    bresult = false;
                                }
                                else if (count == 0)
                                {
                                    bresult = true;
                                }
                            }

                        }
                    }
                }
                else
                {
                    bresult = false;
                }
            }
            return bresult;
        }

        /// <summary>
        ///   This function get path from registration
        /// </summary>
        /// <param name="sKey">
        ///   sKey :regedit Root key
        ///   sKeyValue:"":Default,"xxx":Value name
        /// </param>
        /// <returns>
        ///   Success return path,fail return ""
        /// </returns>
        private string GetFilePath(string sKey, string sKeyValue)
        {
            string sRegeditPath = String.Empty;
            RegistryKey regedithklm = null;

            // Goes ahead if either argument is non-empty. An empty sKeyValue reads the key's
            // default value.
            if (!string.IsNullOrEmpty(sKey) || !string.IsNullOrEmpty(sKeyValue))
            {
                try
                {
                    regedithklm =Registry.LocalMachine.OpenSubKey(sKey);
                    if (regedithklm != null)
                    {
                        // A missing value makes GetValue return null, and ToString then throws.
                        // The catch turns this into an empty result, so an absent value reads the
                        // same as an absent key.
                        sRegeditPath = regedithklm.GetValue(sKeyValue).ToString();
                        // Keeps only the first entry of a list separated by ';'. A ';' at index 0
                        // is left in place, because only cuts at index 1 or later are made.
                        int iChart = sRegeditPath.IndexOf(";");
                        if (iChart >= 1)
                        {
                            sRegeditPath = sRegeditPath.Substring(0, iChart);
                        }
                    }
                }
                catch
                {
                }

                if (regedithklm != null)
                {
                    regedithklm.Close();
                }
            }

            return sRegeditPath;
        }

        /// <summary>
        ///   This function check if sonic stage modules are registrated .
        /// </summary>
        /// <param name="none">
        /// 
        /// </param>
        /// <returns>
        ///   true:sonic stage modules are registered,false:sonic stage modules aren't registered
        /// </returns>
        private bool IsSonicStageStartuped()
        {
            sSonicStageFolder1 = sSystemDrive + "Users\\Public\\Music\\SonicStage\\Contents\\";
            sSonicStageFolder2 = sSystemDrive + "Users\\Public\\Music\\SonicStage\\Packages\\";
            sSonicStageRegeditFolderPath1 = GetFilePath("SOFTWARE\\Sony Corporation\\OpenMG", "ContentRootDir");
            sSonicStageRegeditFolderPath2 = GetFilePath("SOFTWARE\\Sony Corporation\\OpenMG Jukebox\\Database", "PackageRootDir");

            // The defaults must end in '\' so they match registry values written in that form.
            // Later code removes the last segment after the final backslash.
            int itmp1 = string.Compare(sSonicStageFolder1, sSonicStageRegeditFolderPath1);
            int itmp2 = string.Compare(sSonicStageFolder2, sSonicStageRegeditFolderPath2);
            if ((itmp1 == 0) && (itmp2 == 0))
            {
                return false;
            }

            return true;

        }
        
        /// <summary>
        ///   This function check if public folder is regeditd.
        /// </summary>
        /// <param name="none">
        /// 
        /// </param>
        /// <returns>
        ///   true:public folder regeditd,false:public folder not regeditd
        /// </returns>
        private bool IsPublicFolderRegedited()
        {
            // Fills m_lRegeditedFolders, which the next two checks read. This method must
            // therefore run before IsPublicMusicFolderRegedited and
            // IsPublicMusicSonicStageFolderRegedited.
            m_lRegeditedFolders = GetFWRegeditLists();
            sPublicFolder = sSystemDrive + "Users\\Public";
            // Matches only the exact string, with no trailing backslash and with case-sensitive
            // comparison.
            if (m_lRegeditedFolders.Contains(sPublicFolder))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        ///   This function check if public music folder is regeditd.
        /// </summary>
        /// <param name="none">
        /// 
        /// </param>
        /// <returns>
        ///   true:public music folder regeditd,false:public music folder not regeditd
        /// </returns>
        private bool IsPublicMusicFolderRegedited()
        {
            // Also sets sPublicMusicFolder, which RegeditSonicFolder later adds to the list.
            // Skipping this check would leave that path empty.
            sPublicMusicFolder = sSystemDrive + "Users\\Public\\Music";
            if (m_lRegeditedFolders.Contains(sPublicMusicFolder))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        ///   This function check if public music sonic stage folder is regeditd.
        /// </summary>
        /// <param name="none">
        /// 
        /// </param>
        /// <returns>
        ///   true:public music sonic stage folder regeditd,false:public music sonic stage folder not regeditd
        /// </returns>
        private bool IsPublicMusicSonicStageFolderRegedited()
        {
            sPublicMusicSonicStageFolder = sSystemDrive + "Users\\Public\\Music\\SonicStage";
            if (m_lRegeditedFolders.Contains(sPublicMusicSonicStageFolder))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        ///   This function check if sonic stage modules folder is exist.
        /// </summary>
        /// <param name="">
        /// 
        /// </param>
        /// <returns>
        ///   true:sonic stage folders exist,false:sonic stage folders don't exist
        /// </returns>
        private bool IsSonicFolderExist()
        {
            // Removes the trailing backslash, so "C:\Users\Public\Music\SonicStage\Contents\"
            // becomes "...\Contents". This changes the fields in place, and calling the method
            // twice would remove the "Contents" segment as well.
            int itmp = sSonicStageFolder1.LastIndexOf("\\");
            sSonicStageFolder1 = sSonicStageFolder1.Substring(0, itmp);

            int itmpForpackages = sSonicStageFolder2.LastIndexOf("\\");
            sSonicStageFolder2 = sSonicStageFolder2.Substring(0, itmpForpackages);

            if ((Directory.Exists(sSonicStageFolder1)) && (Directory.Exists(sSonicStageFolder2)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///   This function regedits one folder
        /// </summary>
        /// <param name="none">
        ///   none
        /// </param>
        /// <returns>
        ///   1 success
        ///   2 failure
        /// </returns>
        public int RegeditSonicFolder()
        {
            List<string> lRegeditFolders = new List<string>();
            if (IsSonicStageStartuped())
            {
                // Removes the text after the last '\'. For a value ending in '\', only that
                // backslash goes. For a value with no trailing backslash, the last folder name
                // goes instead. An empty value (missing key) has no '\' and stays empty, so its
                // registration fails and 2 is returned.
                int index = sSonicStageRegeditFolderPath1.LastIndexOf("\\");
                if (index >= 0)
                {
                    sSonicStageRegeditFolderPath1 = sSonicStageRegeditFolderPath1.Substring(0, index);
                }

                int indexforstr2 = sSonicStageRegeditFolderPath2.LastIndexOf("\\");
                if (indexforstr2 >= 0)
                {
                    sSonicStageRegeditFolderPath2 = sSonicStageRegeditFolderPath2.Substring(0, indexforstr2);
                }

                lRegeditFolders.Add(sSonicStageRegeditFolderPath1);
                lRegeditFolders.Add(sSonicStageRegeditFolderPath2);
            }
            else
            {
                // When Public or its Music subfolder is already watched, the list stays empty. The
                // call below then returns true if the watcher is available with free capacity.
                if (!IsPublicFolderRegedited())
                {
                    if (!IsPublicMusicFolderRegedited())
                    {
                        if (!IsPublicMusicSonicStageFolderRegedited())
                        {
                            if (IsSonicFolderExist())
                            {
                                lRegeditFolders.Add(sSonicStageFolder1);
                                lRegeditFolders.Add(sSonicStageFolder2);
                            }
                            else
                            {
                                // Falls back to Public\Music when the two SonicStage folders are
                                // not both present.
                                lRegeditFolders.Add(sPublicMusicFolder);
                            }
                        }
                        else
                        {
                            lRegeditFolders.Add(sPublicMusicFolder);
                        }
                    }
                    else
                    {
                        lRegeditFolders.Add(sPublicMusicFolder);
                    }
                }
            }

            // Returns 1 for success and 2 for failure, which Program writes to the registry.
            if (RegeditFolderToVEP(lRegeditFolders))
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }        
    }
}
