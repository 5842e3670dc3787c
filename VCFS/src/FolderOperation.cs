using System.Collections.Generic;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 界面操作对象
    /// </summary>
    public abstract class FolderOperation
    {
        /// <summary>
        /// 创建VZIF操作对象
        /// </summary>
        /// <returns></returns>
        public static FolderOperation GetInstans()
        {
            // Always creates the COM-backed VZFWIF. The base defaults below describe a service
            // that cannot be used: false, an empty list, -1 and failed registration.
            return new VZFWIF();
        }

        /// <summary>
        /// VZIF服务是否工作
        /// </summary>
        /// <returns>true--服务能使用，false--服务不能使用</returns>
        public virtual bool GetVEPStatus()
        {
            return false;
        }

        /// <summary>
        /// VZIF中watch的文件列表
        /// </summary>
        /// <returns>VZIF中watch的文件列表</returns>
        public virtual List<string> GetFWLists()
        {
            return new List<string>();
        }

        /// <summary>
        /// VZIF设置的文件夹总数
        /// </summary>
        /// <returns>VZIF设置的文件夹总数</returns>
        public virtual int GetMAXCount()
        {
            // -1 means the count is unknown.
            return -1;
        }

        /// <summary>
        /// 向系统注册要管理的文件夹
        /// </summary>
        /// <param name="lselectFolder">要注册的文件夹列表</param>
        public virtual bool RegeditFolder(List<string> lselectFolder)
        {
            return false;
        }
        
        /// <summary>
        /// 从系统反注册文件夹
        /// </summary>
        /// <param name="lselectFolder">要取消的文件夹列表</param>
        public virtual void UNRegeditFolder(List<string> lselectFolder)
        {
        }

        /// <summary>
        /// 向系统注册，设置应用的名称，这个程序的名称
        /// </summary>
        /// <param name="appName">应用的名称</param>
        public virtual void SetAppName(string appName)
        {
        }
    }
}
