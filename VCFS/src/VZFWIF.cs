/*
 * Implements the FolderOperation calls on top of the FolderWatcherClass object from LandaDor. The
 * constructor creates that object, and the service counts as usable only if creation does not
 * throw. Registration, refresh and unregister calls pass m_AppName, and listing keeps only entries
 * whose application equals it, so SetAppName must come first. Errors from the watcher object are
 * caught and written to the console instead of being thrown.
 */
using System.Collections.Generic;
using LandaDor;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 操作对象扩展LandaDor函数接口
    /// </summary>
    public class VZFWIF : FolderOperation
    {
        #region 构造、字段、属性

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public VZFWIF()
        {
            try
            {
                // Creating the watcher object is the availability test. The field is static and
                // shared by all instances, and each successful constructor replaces it. If
                // creation throws, _bVEPEnable stays false and the field keeps its previous value,
                // which is null on first use, so later calls end in their catch blocks.
                _ComPtrFW = new FolderWatcherClass();
                this._bVEPEnable = true;
            }
            catch
            {
                /* 例外処理 */
            }
        }
        #endregion

        #region enum

        /// <summary>
        /// VZIF定义的enum用来重新设置监控时的参数
        /// </summary>
        private enum _vzfw_behavior : int
        {
            vzfwBehaviorIgnore   = 0,           // 監視指定フォルダの既存状態を無視し、監視を行いません。
            vzfwBehaviorMonitor  = 1,           // 監視指定フォルダがネット上に共有されているかを確認し、未共有の場合は共有に追加する。
            vzfwBehaviorMonitorOnce = 2,        // ネット上の共有状態を確認する。
        }

        /// <summary>
        /// VZIF定义的enum用来重新设置监控时的参数
        /// </summary>
        private enum _vzfw_priority : int
        {
            vzfwPriorityLowest   = 0,
            vzfwPriorityLow      = 1,
            vzfwPriorityNormal   = 2,
            vzfwPriorityHigh     = 3,
            vzfwPriorityHighest  = 4,
        }
        #endregion

        #region 字段

        /// <summary>
        /// VZIF设置对象
        /// </summary>
        private static FolderWatcherClass _ComPtrFW = null;
        
        /// <summary>
        /// 判断VZIF的服务是否能使用
        /// </summary>
        private bool _bVEPEnable = false;

        /// <summary>
        /// 应用的名称
        /// </summary>
        private string m_AppName = string.Empty;
        #endregion

        #endregion

        
        
        /// <summary>
        /// VZIF的服务是否能使用
        /// </summary>
        /// <returns>true--服务能使用，false--服务不能使用</returns>
        public override bool GetVEPStatus()
        {
            return this._bVEPEnable;
        }

        #region 接口函数

        /// <summary>
        /// 当前状態取得
        /// </summary>
        /// <returns></returns>
        public override List<string> GetFWLists()
        {
            int        iCount = 0;
            int        permit = 0;
            int        event_mask = 0;
            string    folder = string.Empty;
            string    app = string.Empty;
            List<string> strTempList = new List<string>();
            try
            {
                // If the count cannot be read, the outer catch returns the list gathered so far,
                // which is empty at this point.
                _ComPtrFW.GetStatusCount(out iCount);
            
                for (int i = 0; i < iCount; i++)
                {   
                    // Only the entries of the application set by SetAppName are returned.
                    _ComPtrFW.GetStatus(i, out folder, out app, out permit, out event_mask);
                    if (app != m_AppName) continue;

                    /* ドライブ名を大文字にする。 */
                    try
                    {
                        // Text before the first colon is upper-cased, so "d:\\Photos" becomes
                        // "D:\\Photos". Paths without a colon are kept as they are, and a null
                        // folder throws here and is skipped by the inner catch.
                        int admidx = folder.IndexOf(':');
                        if (admidx >= 0)
                        {
                            folder = folder.Substring(0, admidx).ToUpper() + folder.Substring(admidx);
                        }
                        strTempList.Add(folder);
                    }
                    catch
                    {
                        /* 例外処理 */
                    }
                }
            }
            catch
            {
                /* 例外処理 */
            }
            return strTempList;
        }

        /// <summary>
        /// VZIF设置的文件夹总数
        /// </summary>
        /// <returns>VZIF设置的文件夹总数</returns>
        public override int GetMAXCount()
        {
            int iRet = -1;
            try
            {
                // The value returned is what GetEmptyCount reports, and any exception gives -1.
                _ComPtrFW.GetEmptyCount(out iRet);
            }
            catch( System.Exception e )
            {
                iRet = -1;
                System.Console.WriteLine(     "VzFWIF GetMAXCount:" + e.Message) ;
            }
            return iRet;
        }

        /// <summary>
        /// 向系统注册要管理的文件夹
        /// </summary>
        /// <param name="lselectFolder">要注册的文件夹列表</param>
        public override bool RegeditFolder(List<string> lselectFolder)
        {
            // An empty list succeeds without calling the watcher. Every folder is tried even after
            // a failure. A nonzero return, or an exception that leaves iret at -1, makes the whole
            // call return false.
            bool result = true;
            if (0 != lselectFolder.Count)
            {
                for (int i = 0; i < lselectFolder.Count;++i )
                {
                    int iret = -1;
                    try
                    {
                        iret = _ComPtrFW.RegisterFolder(m_AppName, lselectFolder[i],
                            (int)_vzfw_behavior.vzfwBehaviorMonitor);
                    }
                    catch (System.Exception e)
                    {
                        System.Console.WriteLine(e.Message) ;
                    }

                    if (0 != iret)
                    {
                        result = false;
                    }
                   
                }
                // Refresh runs for every folder in the list, including those whose registration
                // failed, and its errors do not change the result.
                for (int i = 0; i < lselectFolder.Count; ++i)
                {
                    try
                    {
                        _ComPtrFW.RefreshFolder(m_AppName, lselectFolder[i],
                            (int)_vzfw_behavior.vzfwBehaviorMonitor);
                    }
                    catch(System.Exception e)
                    {
                        System.Console.WriteLine(e.Message) ;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// 从系统反注册文件夹
        /// </summary>
        /// <param name="lselectFolder">要取消的文件夹列表</param>
        public override void UNRegeditFolder(List<string> lselectFolder)
        {
            // All refresh aborts run before any folder is unregistered. In the second loop, if
            // UnregisterFolder throws, the refresh for that folder is skipped.
            for (int i = 0; i < lselectFolder.Count; ++i)
            {
                try
                {
                    _ComPtrFW.RefreshFolderAbort(m_AppName, lselectFolder[i]);
                }
                catch( System.Exception e )
                {
                    System.Console.WriteLine(e.Message) ;
                }
            }

            for (int i = 0; i < lselectFolder.Count; ++i)
            {
                try
                {
                    _ComPtrFW.UnregisterFolder(m_AppName, lselectFolder[i]);
                    _ComPtrFW.RefreshFolder(m_AppName, lselectFolder[i], (int)_vzfw_behavior.vzfwBehaviorMonitor);
                }
                catch(System.Exception e)
                {
                    System.Console.WriteLine(e.Message) ;
                }
            }
        }

        /// <summary>
        /// 向系统注册，设置应用的名称，这个程序的名称
        /// </summary>
        /// <param name="appName">应用的名称</param>
        public override void SetAppName(string appName)
        {
            // Must be set before listing or registering, because GetFWLists filters by this name
            // and every register, unregister and refresh call passes it.
            m_AppName = appName;
        }
        
#endregion
    }
}
