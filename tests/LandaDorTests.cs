/*
 * Checks that the typed event provider for the folder watcher's source interface asks its
 * container for that interface's connection point, advises one sink per subscribed event, passes
 * calls on those sinks to the subscribed delegates, and unadvises sinks on removal and on Dispose.
 * The nested fake container returns itself as the connection point and keeps the advised sinks in
 * a dictionary keyed by cookie, which the test reads directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using LandaDor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mono has no COM event runtime: the provider is driven through a fake connection point.
    /// </summary>
    public class LandaDorTests
    {
        /// <summary>
        /// Only FindConnectionPoint, Advise and Unadvise record anything; the enumeration and
        /// lookup members throw if reached.
        /// </summary>
        private sealed class ConnectionPoint : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Last interface id requested, so the test can check which source interface the
            /// provider looked up.
            /// </summary>
            public Guid Asked;
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            /// <summary>
            /// Cookies start at 1 and grow by one per Advise, so the three subscriptions below get
            /// cookies 1, 2 and 3 in subscription order.
            /// </summary>
            private int m_NextCookie = 1;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                Asked = riid;
                ppCP = this;
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = m_NextCookie++;
                // Add would throw on a repeated key, which cannot happen while the cookie only
                // grows.
                Sinks.Add(pdwCookie, pUnkSink);
            }

            public void Unadvise(int dwCookie)
            {
                // Removing an unknown cookie does nothing, so a repeated Unadvise goes unnoticed.
                Sinks.Remove(dwCookie);
            }

            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        [Fact]
        public void TheTypedEvents_AdviseASinkEachOnTheSourceInterfaceAndDisposeUnadvisesTheRest()
        {
            ConnectionPoint watcher = new ConnectionPoint();
            _IFolderWatcherEvents_EventProvider provider = new _IFolderWatcherEvents_EventProvider(watcher);
            _IFolderWatcherEvents_Event events = provider;
            List<string> heard = new List<string>();
            _IFolderWatcherEvents_OnRefreshFolderEventHandler refreshed = (app, folder, status) => heard.Add("refresh " + folder + " " + status);
            events.OnRefreshFolder += refreshed;
            events.OnStatusChange += (app, folder, status) => heard.Add("status " + app);
            events.OnLoadingComplete += () => heard.Add("loaded");

            Assert.Equal(typeof(_IFolderWatcherEvents).GUID, watcher.Asked);
            // A count of three means one sink per event rather than one shared sink.
            Assert.Equal(3, watcher.Sinks.Count);
            // Every sink receives all three calls, yet heard must end with one entry per event, so
            // each sink may forward only the event it was advised for.
            foreach (_IFolderWatcherEvents sink in watcher.Sinks.Values)
            {
                sink.OnRefreshFolder("App", @"C:\A", 1);
                sink.OnStatusChange("App", @"C:\A", 2);
                sink.OnLoadingComplete();
            }
            Assert.Equal(new[] { @"refresh C:\A 1", "status App", "loaded" }, heard);

            events.OnRefreshFolder -= refreshed;
            // Removing the only refresh handler must unadvise cookie 1, leaving the status and
            // loading sinks at 2 and 3.
            Assert.Equal(new[] { 2, 3 }, watcher.Sinks.Keys);
            provider.Dispose();
            Assert.Empty(watcher.Sinks);
        }
    }
}
