using System;
using System.Collections.Generic;

namespace Sony.PELVOVAN.Utility.VCFSPatch
{
	public class VZFWIF
	{
        #region Type definitions
        /// <summary>
        /// 
        /// </summary>
        /// <remarks>Type for FolderWatcher befavior.
        /// </remarks>
        enum _vzfw_behavior
        {
            vzfwBehaviorIgnore = 0,
            vzfwBehaviorMonitor = 1,
            vzfwBehaviorMonitorOnce = 2
        }

        /// <summary>
        /// 
        /// </summary>
        /// <remarks>Type for FolderWatcher priority.
        /// </remarks>
        enum _vzfw_priority
        {
            vzfwPriorityLowest = 0,
            vzfwPriorityLow = 1,
            vzfwPriorityNormal = 2,
            vzfwPriorityHigh = 3,
            vzfwPriorityHighest = 4
        }
        #endregion
        private bool _bVEPEnable = false;

        public VZFWIF()
        {
            try
            {
                // Creation failure leaves _ComPtrFW null and _bVEPEnable false. Callers must check
                // GetVEPStatus, otherwise every later call throws inside its own catch and gets a
                // default result.
                _ComPtrFW = new LandaDor.FolderWatcherClass();
                _bVEPEnable = true;
            }
            catch ////VEP異常制御
            {
                ;
            }
        }

        /// <summary>
        /// The field is static, so every instance shares the most recently created COM object.
        /// </summary>
        static LandaDor.FolderWatcherClass _ComPtrFW;             ////FolrderWatcherクラスポインタ

        /// <summary>
        ///   This function gets openMG VEP Status
        /// </summary>
        /// <param name="">
        ///   none
        /// </param>
        /// <returns>
        ///   Return openMG VEP Status
        /// </returns>
        public bool GetVEPStatus()
        {
            return _bVEPEnable;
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
        public List<string> GetFWLists()
        {
            int num = 0;            ////登録されてるフォルダ数
            int iattribute = 0;     ////属性
            int ilevel = 0;         ////優先度
            string path = string.Empty;         ////フォルダパス
            string sid = string.Empty;          ////ID
            List<string> pIDLists = new List<string>();     ////フォルダパスリストポインタ
            try
            {
                // Any COM error returns the paths collected so far, or an empty list, instead of
                // throwing.
                _ComPtrFW.GetStatusCount(out num);
                for (int count = 0; count < num; count++)
                {
                    _ComPtrFW.GetStatus(count, out path, out sid, out iattribute, out ilevel);
                    // Only the folders registered under this program's application name count.
                    if (sid == "PELVOVAN Content Folder Setting")
                    {
                        pIDLists.Add(path);
                    }
                }
            }
            catch
            {
                ;
            }

            return pIDLists;
        }

        /// <summary>
        ///   This function gets the max count of openMG VEP Status
        /// </summary>
        /// <param name="">
        ///   none
        /// </param>
        /// <returns>
        ///   the max count of openMG VEP Status
        /// </returns>
        public int GetMAXCount()
        {
            int num = -1;            ////登録できるフォルダ数

            try
            {
                // "Empty count" is the number of free slots. -1 on error signals that nothing can
                // be registered.
                _ComPtrFW.GetEmptyCount(out num);
            }
            catch (Exception ex)
            {
                num = -1;
                Console.WriteLine("VzFWIF GetMAXCount:" + ex.Message);
            }
            return num;
        }

        /// <summary>
        ///   This function regedit some folder in openMG VEP
        /// </summary>
        /// <param name="lselectFolder">
        ///   some folder
        /// </param>
        /// <returns>
        ///   the VEP  statu
        /// </returns>
        public bool RegeditFolder(List<string> lselectFolder)
        {
            bool bresult = true;           ////登録エラー
            // An empty list returns true without any COM call.
            if (lselectFolder.Count != 0)
            {
                for (int i = 0; i < lselectFolder.Count; i++)
                {
                    int iresult = -1;
                    ////①西コンテンツルートフォルダのビヘイビア属性を「Monitor」登録する
                    try
                    {
                        iresult = _ComPtrFW.RegisterFolder("PELVOVAN Content Folder Setting", lselectFolder[i], (int)_vzfw_behavior.vzfwBehaviorMonitor);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    // RegisterFolder codes 0 and 1 both count as success. An exception leaves
                    // iresult at -1, which counts as failure.
                    if (iresult != 0 && iresult != 1)
                    {
                        bresult = false;
                    }
                }

                // The refresh runs after all folders are registered, as the watcher requires, and
                // also for folders whose registration failed.
                for (int i = 0; i < lselectFolder.Count; i++)
                {
                    ////RegisterFolder()関数をコール後にはRefreshFolder()関数で EP にフォルダの状態を取得させてください。
                    try
                    {
                        _ComPtrFW.RefreshFolder("PELVOVAN Content Folder Setting", lselectFolder[i], (int)_vzfw_behavior.vzfwBehaviorMonitor);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            return bresult;
        }
        /// <summary>
        ///   This function unregedit some folder in openMG VEP
        /// </summary>
        /// <param name="lselectFolder">
        ///   some folder
        /// </param>
        /// <returns>
        ///   none
        /// </returns>
        public void UNRegeditFolder(List<string> lselectFolder)
        {
        	////ユーザコメンスト  アンインストール先のフォルダが登録されている場合はUnregisterFolder()前にRefreshFolderAbort()関数を呼び出してください。
            for (int i = 0; i < lselectFolder.Count; i++)
            {
                try
                {
                    _ComPtrFW.RefreshFolderAbort("PELVOVAN Content Folder Setting", lselectFolder[i]);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            for (int i = 0; i <lselectFolder.Count; i++)
            {
                try
                {
                    _ComPtrFW.UnregisterFolder("PELVOVAN Content Folder Setting", lselectFolder[i]);
                    _ComPtrFW.RefreshFolder("PELVOVAN Content Folder Setting", lselectFolder[i], (int)_vzfw_behavior.vzfwBehaviorMonitor);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
