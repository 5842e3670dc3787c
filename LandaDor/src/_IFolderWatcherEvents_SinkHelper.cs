/*
 * Forwards the watcher's event calls for one handler to the delegate stored for that event. Each
 * provider add method creates one sink, stores its Advise cookie, and fills one delegate slot, so
 * calls for the other two events find null and do nothing.
 */
#pragma warning disable 1591

namespace LandaDor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The sink advised at the connection point for one handler: each event method calls the
    /// delegate stored for it, and the others stay null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IFolderWatcherEvents_SinkHelper : _IFolderWatcherEvents
    {
        /// <summary>
        /// Filled from Advise by the provider and passed to Unadvise when this handler is removed
        /// or the provider is disposed.
        /// </summary>
        public int m_dwCookie;
        public _IFolderWatcherEvents_OnRefreshFolderEventHandler m_OnRefreshFolderDelegate;
        public _IFolderWatcherEvents_OnStatusChangeEventHandler m_OnStatusChangeDelegate;
        public _IFolderWatcherEvents_OnLoadingCompleteEventHandler m_OnLoadingCompleteDelegate;

        internal _IFolderWatcherEvents_SinkHelper()
        {
        }

        public void OnRefreshFolder(string app, string folder, int status)
        {
            // Null when this sink serves another event, so the call is ignored.
            if (m_OnRefreshFolderDelegate != null)
            {
                m_OnRefreshFolderDelegate(app, folder, status);
            }
        }

        public void OnStatusChange(string app, string folder, int status)
        {
            if (m_OnStatusChangeDelegate != null)
            {
                m_OnStatusChangeDelegate(app, folder, status);
            }
        }

        public void OnLoadingComplete()
        {
            if (m_OnLoadingCompleteDelegate != null)
            {
                m_OnLoadingCompleteDelegate();
            }
        }
    }
}
