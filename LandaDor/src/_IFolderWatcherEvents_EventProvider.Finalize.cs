#pragma warning disable 1591

namespace LandaDor
{
    /// <summary>
    /// The rest of the provider: the events of _IFolderWatcherEvents_Event, routed to the add and
    /// remove methods, and the cleanup that Dispose runs.
    /// </summary>
    internal sealed partial class _IFolderWatcherEvents_EventProvider
    {
        event _IFolderWatcherEvents_OnRefreshFolderEventHandler _IFolderWatcherEvents_Event.OnRefreshFolder
        {
            add { add_OnRefreshFolder(value); }
            remove { remove_OnRefreshFolder(value); }
        }

        event _IFolderWatcherEvents_OnStatusChangeEventHandler _IFolderWatcherEvents_Event.OnStatusChange
        {
            add { add_OnStatusChange(value); }
            remove { remove_OnStatusChange(value); }
        }

        event _IFolderWatcherEvents_OnLoadingCompleteEventHandler _IFolderWatcherEvents_Event.OnLoadingComplete
        {
            add { add_OnLoadingComplete(value); }
            remove { remove_OnLoadingComplete(value); }
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                try
                {
                    if (m_ConnectionPoint != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IFolderWatcherEvents_SinkHelper eventSinkHelper = (_IFolderWatcherEvents_SinkHelper)m_aEventSinkHelpers[i];
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
