#pragma warning disable 1591

namespace LandaDor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The source interface of the CoClass FolderWatcher: the watcher calls these methods on
    /// every sink advised at its connection point.
    /// </summary>
    [ComImport]
    [Guid("ACD1A463-37F6-460C-9A73-0876C9D048A2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IFolderWatcherEvents
    {
        /// <summary>
        /// A folder of an application has been refreshed.
        /// </summary>
        [DispId(1)]
        void OnRefreshFolder([MarshalAs(UnmanagedType.BStr)] string app, [MarshalAs(UnmanagedType.BStr)] string folder, int status);

        /// <summary>
        /// The state of a watched folder has changed.
        /// </summary>
        [DispId(2)]
        void OnStatusChange([MarshalAs(UnmanagedType.BStr)] string app, [MarshalAs(UnmanagedType.BStr)] string folder, int status);

        /// <summary>
        /// The watcher has finished loading its registrations.
        /// </summary>
        [DispId(3)]
        void OnLoadingComplete();
    }

    public delegate void _IFolderWatcherEvents_OnRefreshFolderEventHandler(string app, string folder, int status);

    public delegate void _IFolderWatcherEvents_OnStatusChangeEventHandler(string app, string folder, int status);

    public delegate void _IFolderWatcherEvents_OnLoadingCompleteEventHandler();

    /// <summary>
    /// The typed events of the CoClass FolderWatcher. The runtime joins them to the source
    /// interface through _IFolderWatcherEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_IFolderWatcherEvents), typeof(_IFolderWatcherEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IFolderWatcherEvents_Event
    {
        event _IFolderWatcherEvents_OnRefreshFolderEventHandler OnRefreshFolder;

        event _IFolderWatcherEvents_OnStatusChangeEventHandler OnStatusChange;

        event _IFolderWatcherEvents_OnLoadingCompleteEventHandler OnLoadingComplete;
    }
}
