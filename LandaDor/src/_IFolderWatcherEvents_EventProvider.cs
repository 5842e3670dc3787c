/*
 * Lets managed code subscribe to and unsubscribe from three COM events by attaching one sink
 * object per handler to a COM object's connection point. The constructor only stores the
 * connection point container. The first add call runs Init, which looks up the connection point
 * and creates the sink list. Each add advises a new sink that holds the delegate and its cookie.
 * Each remove unadvises the first sink whose delegate for that event equals the given one, and
 * releases the connection point when that sink was the last one, so a later add starts over. Every
 * add and remove locks on the instance.
 */
#pragma warning disable 1591

namespace LandaDor
{
    using System.Collections;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Helper class that provides properly typed events 
    /// for the CoClass FolderWatcher.
    /// The source interface is _IFolderWatcherEvents.
    /// </summary>
    internal sealed partial class _IFolderWatcherEvents_EventProvider : _IFolderWatcherEvents_Event, System.IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Set by the constructor and read only by Init, so it must stay valid until the first
        /// subscription.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per subscribed delegate; it is null before the first add and again
        /// after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value means "not connected": the add methods test it to decide whether to call
        /// Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        #endregion // Private Fields

        #region Private Methods

        private void Init()
        {

            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Identifies the source interface whose connection point is requested from the
            // container.
            System.Guid g = new System.Guid(new byte[] { 0x63, 0xa4, 0xd1, 0xac, 0xf6, 0x37, 0x0c, 0x46,
            0x9a, 0x73, 0x08, 0x76, 0xc9, 0xd0, 0x48, 0xa2 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);

            m_ConnectionPoint = pCP;
            // A new empty list is made on every Init, so reconnecting after a full teardown never
            // sees old sinks.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        #endregion // Private Methods
        #region Interface _IFolderWatcherEvents_Event Implementation

        #region OnRefreshFolder Members

        /// <summary>
        /// OnRefreshFolder Event add method 
        /// </summary>
        public void add_OnRefreshFolder(_IFolderWatcherEvents_OnRefreshFolderEventHandler newDelegate)
        {
            // Serializes with the remove methods and other adds, so Init runs once and the list
            // and connection point change together.
            lock (this)
            {
                // True both on first use and after the last handler was removed, so subscribing
                // again reconnects.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                // One sink per delegate gives each handler its own cookie, so it can be unadvised
                // alone; adding the same delegate twice creates two sinks, and it is then called
                // twice per event.
                _IFolderWatcherEvents_SinkHelper eventSinkHelper = new _IFolderWatcherEvents_SinkHelper();
                int cookie = 0;
                // The cookie returned here is the only handle Unadvise accepts later, so it is
                // kept on the sink.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnRefreshFolderDelegate = newDelegate;

                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        /// <summary>
        /// OnRefreshFolder Event remove method.
        /// </summary>
        public void remove_OnRefreshFolder(_IFolderWatcherEvents_OnRefreshFolderEventHandler oldDelegate)
        {
            lock (this)
            {
                // When nothing is subscribed the list is null and removing does nothing.
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    // The count is read before any removal; the loop ends with break right after
                    // RemoveAt, so it never indexes past the shortened list.
                    for (int i = 0; i < count; i++)
                    {
                        _IFolderWatcherEvents_SinkHelper eventSinkHelper = (_IFolderWatcherEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Only this event's delegate field is compared; sinks created for other
                        // events have it null and are skipped, and only the first equal match is
                        // removed.
                        if ((eventSinkHelper.m_OnRefreshFolderDelegate != null)
                            && eventSinkHelper.m_OnRefreshFolderDelegate.Equals(oldDelegate))
                        {

                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                            // The count is the size before removal: with three sinks, removing one
                            // leaves two and keeps the connection; with count 1 the list is now
                            // empty, so the connection point is released and both fields are reset
                            // for a later Init.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }

        }

        #endregion
        #region OnStatusChange Members

        /// <summary>
        /// OnStatusChange Event add method 
        /// </summary>
        public void add_OnStatusChange(_IFolderWatcherEvents_OnStatusChangeEventHandler newDelegate)
        {
            // Follows the same connect-on-first-add pattern as add_OnRefreshFolder, storing the
            // delegate in the OnStatusChange slot.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IFolderWatcherEvents_SinkHelper eventSinkHelper = new _IFolderWatcherEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnStatusChangeDelegate = newDelegate;

                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        /// <summary>
        /// OnStatusChange Event remove method.
        /// </summary>
        public void remove_OnStatusChange(_IFolderWatcherEvents_OnStatusChangeEventHandler oldDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _IFolderWatcherEvents_SinkHelper eventSinkHelper = (_IFolderWatcherEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // The match is made against the OnStatusChange field only, so a sink for
                        // another event with an equal delegate is left in place.
                        if ((eventSinkHelper.m_OnStatusChangeDelegate != null)
                            && eventSinkHelper.m_OnStatusChangeDelegate.Equals(oldDelegate))
                        {

                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                            // The teardown counts sinks of all events, so the connection stays
                            // open while any handler of any event remains.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }

        }

        #endregion
        #region OnLoadingComplete Members

        /// <summary>
        /// OnLoadingComplete Event add method 
        /// </summary>
        public void add_OnLoadingComplete(_IFolderWatcherEvents_OnLoadingCompleteEventHandler newDelegate)
        {
            // Same locking and lazy Init as the other add methods; the sink fires only the
            // OnLoadingComplete delegate.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IFolderWatcherEvents_SinkHelper eventSinkHelper = new _IFolderWatcherEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_OnLoadingCompleteDelegate = newDelegate;

                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        /// <summary>
        /// OnLoadingComplete Event remove method.
        /// </summary>
        public void remove_OnLoadingComplete(_IFolderWatcherEvents_OnLoadingCompleteEventHandler oldDelegate)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _IFolderWatcherEvents_SinkHelper eventSinkHelper = (_IFolderWatcherEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if ((eventSinkHelper.m_OnLoadingCompleteDelegate != null)
                            && eventSinkHelper.m_OnLoadingCompleteDelegate.Equals(oldDelegate))
                        {

                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);

                            // As in the other remove methods, removing the last sink of any event
                            // releases the shared connection point.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }

        }

        #endregion

        #endregion // Interface _IFolderWatcherEvents_Event Implementation

        #region Constructor

        /// <summary>
        /// Constructor - Caller must pass through instance
        /// that implements the IConnectionPointContainer
        /// interface.
        /// </summary>
        /// <param name="connectionPointContainer">Instance that implements the IConnectionPointContainer interface</param>
        public _IFolderWatcherEvents_EventProvider(object connectionPointContainer)
        {
            // The cast throws InvalidCastException if the argument does not implement
            // IConnectionPointContainer; no connection is made until the first add.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
        }
        #endregion // Constructor

        #region IDisposable Members

        /// <summary>
        /// Runs the cleanup and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            // Runs the finalizer's cleanup directly, then SuppressFinalize keeps the garbage
            // collector from running it a second time.
            Finalize();
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
