/*
 * Bridges .NET event subscription to the COM connection-point protocol for the client's source
 * interface. The first add_ call looks up one connection point on the wrapped container and
 * creates the sink-helper list. Every add_ then advises a fresh sink helper that holds one
 * delegate and its cookie. Every remove_ finds the first helper whose delegate for that event
 * equals the handler, unadvises it, and releases the connection point if the list held only that
 * helper. All six events share that one connection point and list, every method holds the
 * provider's own monitor, and the finalizer, also run by Dispose, unadvises whatever remains.
 */
namespace BelriVik
{
    using System;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Collections;
    
    /// <summary>
    ///An event provider that implements ConnectionPointContainer
    ///CoClass for hooking, unhooking and firing events.
    ///</summary>
    internal sealed class _IWebSocketClientEvents_EventProvider : BelriVik._IWebSocketClientEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// An IConnectionPointContainer object to manage
        /// connection points for this connectable object.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// An ArrayList to store sink helpers
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// An object representing the connection point for a connectable
        /// object, which in this case is the CoClass of the source interface.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Initializes Events
        /// </summary>
        private void Init()
        {
            // Init runs only while m_ConnectionPoint is null: on the first add_ call, and again on
            // the first add_ after the last handler was removed or the finalizer ran. These
            // sixteen bytes are the interface ID of the source interface whose connection point is
            // requested.
            System.Guid tmpGuid = new System.Guid(new byte[] {
                        206,
                        84,
                        152,
                        148,
                        171,
                        166,
                        65,
                        76,
                        150,
                        76,
                        144,
                        200,
                        252,
                        41,
                        169,
                        107});
            // The ComTypes signature does not preserve HRESULTs, so a container that has no such
            // connection point makes this call throw a COMException, and the calling add_ fails
            // before any sink is advised.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
            // A fresh list each time; the list and the connection point are set here and cleared
            // together in remove_ and the finalizer.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_ConnEvent(BelriVik._IWebSocketClientEvents_ConnEventEventHandler handler)
        {
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            int cookie;
            // Monitor.Enter with a ref flag sets mustUnlock only once the lock is really taken, so
            // the finally block exits the monitor only when this call owns it. The lock object is
            // the provider itself, shared by every add_, remove_ and the finalizer.
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // Lazy setup: no connection point is looked up until a handler is first added.
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Each handler gets its own sink helper and its own advise connection, so adding
                // the same delegate twice advises two sinks and needs two removes.
                _IWebSocketClientEvents_SinkHelper = new BelriVik._IWebSocketClientEvents_SinkHelper();
                cookie = 0;
                // If Advise throws, the helper never reaches the list, so remove_ has nothing
                // stale to find.
                m_ConnectionPoint.Advise(_IWebSocketClientEvents_SinkHelper, out cookie);
                // The cookie is the only key Unadvise accepts, so remove_ and the finalizer read
                // it back from the helper.
                _IWebSocketClientEvents_SinkHelper.m_dwCookie = cookie;
                // Only the ConnEvent slot is set here, and remove_ConnEvent matches helpers by
                // this slot alone.
                _IWebSocketClientEvents_SinkHelper.m_ConnEventDelegate = handler;
                // The helper is stored only after a successful Advise, which keeps the list in
                // step with the live connections.
                m_aEventSinkHelpers.Add(_IWebSocketClientEvents_SinkHelper);
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// EventProvider hook
        /// </summary>
        public void remove_ConnEvent(BelriVik._IWebSocketClientEvents_ConnEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // A null list means no handler has been added since construction or since the
                // connection point was last released, so there is nothing to unadvise.
                if ((m_aEventSinkHelpers != null))
                {
                    // count is read before any removal; it is both the loop bound and the list
                    // size before this removal.
                    count = m_aEventSinkHelpers.Count;
                    // A handler that was never added, or was already removed, matches nothing, and
                    // the call returns without error.
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Helpers for other events fail this test on their null slot. Delegate
                        // Equals compares target and method, so a separately created but equal
                        // delegate also matches. Only the first match is removed.
                        if (((_IWebSocketClientEvents_SinkHelper.m_ConnEventDelegate != null) 
                                    && _IWebSocketClientEvents_SinkHelper.m_ConnEventDelegate.Equals(handler)))
                        {
                            // Removing while iterating works only because every path after
                            // RemoveAt leaves the loop.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                            // The list is shared by all six events, so this asks whether a helper
                            // of any event remains. Example: with one ConnEvent and one
                            // RecMsgEvent helper, count is 2 and the loop breaks here, keeping the
                            // connection point; with a single helper, count is 1 and the code goes
                            // on to release it.
                            if ((count > 1))
                            {
                                break;
                            }
                            // With no sinks left, the connection point's runtime wrapper is
                            // released and both fields are cleared, so the next add_ starts again
                            // from Init.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_RecMsgEvent(BelriVik._IWebSocketClientEvents_RecMsgEventEventHandler handler)
        {
            // Same steps as add_ConnEvent: lazy Init, one new sink helper advised per handler, its
            // cookie kept, and only the RecMsgEvent slot set.
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketClientEvents_SinkHelper = new BelriVik._IWebSocketClientEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketClientEvents_SinkHelper, out cookie);
                _IWebSocketClientEvents_SinkHelper.m_dwCookie = cookie;
                _IWebSocketClientEvents_SinkHelper.m_RecMsgEventDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketClientEvents_SinkHelper);
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// EventProvider hook
        /// </summary>
        public void remove_RecMsgEvent(BelriVik._IWebSocketClientEvents_RecMsgEventEventHandler handler)
        {
            // Same search as remove_ConnEvent, matching on the RecMsgEvent slot; the check before
            // release still counts helpers of every event.
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((_IWebSocketClientEvents_SinkHelper.m_RecMsgEventDelegate != null) 
                                    && _IWebSocketClientEvents_SinkHelper.m_RecMsgEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_PushMsgEvent(BelriVik._IWebSocketClientEvents_PushMsgEventEventHandler handler)
        {
            // Same steps as add_ConnEvent, with the handler stored in the PushMsgEvent slot.
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketClientEvents_SinkHelper = new BelriVik._IWebSocketClientEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketClientEvents_SinkHelper, out cookie);
                _IWebSocketClientEvents_SinkHelper.m_dwCookie = cookie;
                _IWebSocketClientEvents_SinkHelper.m_PushMsgEventDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketClientEvents_SinkHelper);
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// EventProvider hook
        /// </summary>
        public void remove_PushMsgEvent(BelriVik._IWebSocketClientEvents_PushMsgEventEventHandler handler)
        {
            // Same search as remove_ConnEvent on the PushMsgEvent slot; a PushMsgEvent handler
            // that is still subscribed keeps the shared connection point alive for the other
            // events too.
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((_IWebSocketClientEvents_SinkHelper.m_PushMsgEventDelegate != null) 
                                    && _IWebSocketClientEvents_SinkHelper.m_PushMsgEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_RecByteEvent(BelriVik._IWebSocketClientEvents_RecByteEventEventHandler handler)
        {
            // Same steps as add_ConnEvent, with the handler stored in the RecByteEvent slot.
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketClientEvents_SinkHelper = new BelriVik._IWebSocketClientEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketClientEvents_SinkHelper, out cookie);
                _IWebSocketClientEvents_SinkHelper.m_dwCookie = cookie;
                _IWebSocketClientEvents_SinkHelper.m_RecByteEventDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketClientEvents_SinkHelper);
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// EventProvider hook
        /// </summary>
        public void remove_RecByteEvent(BelriVik._IWebSocketClientEvents_RecByteEventEventHandler handler)
        {
            // Same search as remove_ConnEvent on the RecByteEvent slot.
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((_IWebSocketClientEvents_SinkHelper.m_RecByteEventDelegate != null) 
                                    && _IWebSocketClientEvents_SinkHelper.m_RecByteEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_ErrEvent(BelriVik._IWebSocketClientEvents_ErrEventEventHandler handler)
        {
            // Same steps as add_ConnEvent, with the handler stored in the ErrEvent slot.
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketClientEvents_SinkHelper = new BelriVik._IWebSocketClientEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketClientEvents_SinkHelper, out cookie);
                _IWebSocketClientEvents_SinkHelper.m_dwCookie = cookie;
                _IWebSocketClientEvents_SinkHelper.m_ErrEventDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketClientEvents_SinkHelper);
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// EventProvider hook
        /// </summary>
        public void remove_ErrEvent(BelriVik._IWebSocketClientEvents_ErrEventEventHandler handler)
        {
            // Same search as remove_ConnEvent on the ErrEvent slot.
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((_IWebSocketClientEvents_SinkHelper.m_ErrEventDelegate != null) 
                                    && _IWebSocketClientEvents_SinkHelper.m_ErrEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_CloseEvent(BelriVik._IWebSocketClientEvents_CloseEventEventHandler handler)
        {
            // Same steps as add_ConnEvent, with the handler stored in the CloseEvent slot.
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketClientEvents_SinkHelper = new BelriVik._IWebSocketClientEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketClientEvents_SinkHelper, out cookie);
                _IWebSocketClientEvents_SinkHelper.m_dwCookie = cookie;
                _IWebSocketClientEvents_SinkHelper.m_CloseEventDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketClientEvents_SinkHelper);
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// EventProvider hook
        /// </summary>
        public void remove_CloseEvent(BelriVik._IWebSocketClientEvents_CloseEventEventHandler handler)
        {
            // Same search as remove_ConnEvent on the CloseEvent slot; removing the last handler of
            // all six events releases the connection point.
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((_IWebSocketClientEvents_SinkHelper.m_CloseEventDelegate != null) 
                                    && _IWebSocketClientEvents_SinkHelper.m_CloseEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Represents the constructor for the EventProvider.
        /// </summary>
        public _IWebSocketClientEvents_EventProvider(object container)
        {
            // The cast throws InvalidCastException when the object does not expose
            // IConnectionPointContainer. Nothing else happens here; the connection point is looked
            // up on the first add_.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Unadvises every sink helper and releases the connection point.
        /// </summary>
        ~_IWebSocketClientEvents_EventProvider()
        {
            int count;
            int i;
            BelriVik._IWebSocketClientEvents_SinkHelper _IWebSocketClientEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                // The finalizer takes the same lock, which keeps it from interleaving with an add_
                // or remove_ when Dispose runs it on another thread.
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // A null connection point means there is nothing to undo: no handler was ever
                // added, the last one was removed, or this code already ran once, for instance
                // through Dispose.
                if ((m_ConnectionPoint != null))
                {
                    // Every remaining helper is unadvised, whatever its event, using the cookie
                    // saved when it was added. The list is then dropped rather than emptied.
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketClientEvents_SinkHelper = ((BelriVik._IWebSocketClientEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        m_ConnectionPoint.Unadvise(_IWebSocketClientEvents_SinkHelper.m_dwCookie);
                    }
                    // Releasing the wrapper and clearing both fields makes a second run, as after
                    // Dispose, do nothing.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception)
            {
                // An exception that leaves a finalizer ends the process, so one from the component is
                // dropped.
            }
            finally
            {
                if (mustUnlock)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Represents the Dispose implementation used to dispose of the object.
        /// </summary>
        public void Dispose()
        {
            // Object.Finalize is protected, so it is reached through reflection; the invocation is
            // virtual and runs the finalizer above. Because that finalizer catches every
            // exception, Dispose does not throw when the component fails.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // SuppressFinalize stops the collector from running the finalizer a second time, when
            // it would have nothing left to do.
            System.GC.SuppressFinalize(this);
        }
    }
}
