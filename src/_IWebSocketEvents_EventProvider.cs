/*
 * Connects .NET handlers for the four web-socket events to a COM connection point on the container
 * given to the constructor. Every add creates an _IWebSocketEvents_SinkHelper, advises it, and
 * stores the cookie and a single delegate on it. The sink helper's methods forward the component's
 * calls to that delegate when it is set. One list holds all helpers, and it is created and
 * released together with the connection point: on the first add, and when the only remaining
 * helper is removed. Every add, remove and the finalizer hold a Monitor lock on the instance, and
 * Dispose runs the finalizer's cleanup right away.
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
    internal sealed class _IWebSocketEvents_EventProvider : BelriVik._IWebSocketEvents_Event, System.IDisposable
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
            // Runs lazily on the first add, and again after the last remove has released the
            // connection point.
            // The bytes are the interface ID of the native web-socket source interface, passed as
            // is to FindConnectionPoint.
            System.Guid tmpGuid = new System.Guid(new byte[] {
                        38,
                        68,
                        11,
                        192,
                        155,
                        227,
                        64,
                        78,
                        154,
                        240,
                        45,
                        177,
                        164,
                        156,
                        73,
                        171});
            // The found connection point is shared by onopen, onclose, onmessage and onerror
            // subscriptions alike.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
            // The list is created only together with the connection point, which lets the
            // finalizer read its Count whenever the connection point is non-null.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_onopen(BelriVik._IWebSocketEvents_onopenEventHandler handler)
        {
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                // mustUnlock is set only once the lock on this instance is held, so the finally
                // block never exits a lock it does not own.
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // Null means no subscription exists yet or the last one was removed, and Init sets
                // up both fields again.
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // One helper per subscription: adding the same handler twice creates two helpers,
                // both advised and both listed.
                _IWebSocketEvents_SinkHelper = new BelriVik._IWebSocketEvents_SinkHelper();
                cookie = 0;
                // Advise comes before m_onopenDelegate is assigned. An onopen the component fires
                // in between reaches _IWebSocketEvents_SinkHelper.onopen, which finds a null
                // delegate and does nothing.
                m_ConnectionPoint.Advise(_IWebSocketEvents_SinkHelper, out cookie);
                // Unadvise needs this cookie later, so it is kept on the helper it belongs to.
                _IWebSocketEvents_SinkHelper.m_dwCookie = cookie;
                // The other three delegate fields stay null, because the helper's constructor
                // clears them; the remove methods rely on this to tell event kinds apart.
                _IWebSocketEvents_SinkHelper.m_onopenDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketEvents_SinkHelper);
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
        public void remove_onopen(BelriVik._IWebSocketEvents_onopenEventHandler handler)
        {
            int count;
            int i;
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // A null list means nothing is subscribed, so the call is a no-op.
                if ((m_aEventSinkHelpers != null))
                {
                    // The count is read once, before the loop. This works because the loop ends
                    // right after its one RemoveAt.
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketEvents_SinkHelper = ((BelriVik._IWebSocketEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Helpers for onclose, onmessage or onerror have a null onopen field and
                        // are skipped. Delegate equality compares target and method. Only the
                        // first match is removed.
                        if (((_IWebSocketEvents_SinkHelper.m_onopenDelegate != null) 
                                    && _IWebSocketEvents_SinkHelper.m_onopenDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie saved by add_onopen detaches exactly this helper from the
                            // connection point.
                            m_ConnectionPoint.Unadvise(_IWebSocketEvents_SinkHelper.m_dwCookie);
                            // count is the size before removal: 2 or more means other helpers of
                            // some event still need the connection point, so only this one is
                            // removed.
                            if ((count > 1))
                            {
                                break;
                            }
                            // With the list now empty, the wrapper for the connection point is
                            // released at once rather than at garbage collection.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // Both fields are cleared together, so the next add of any event runs
                            // Init again.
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
        public void add_onclose(BelriVik._IWebSocketEvents_oncloseEventHandler handler)
        {
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketEvents_SinkHelper = new BelriVik._IWebSocketEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketEvents_SinkHelper, out cookie);
                _IWebSocketEvents_SinkHelper.m_dwCookie = cookie;
                // Only m_oncloseDelegate is set, so _IWebSocketEvents_SinkHelper.onclose forwards
                // code, reason and wasClean to this handler alone.
                _IWebSocketEvents_SinkHelper.m_oncloseDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketEvents_SinkHelper);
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
        public void remove_onclose(BelriVik._IWebSocketEvents_oncloseEventHandler handler)
        {
            int count;
            int i;
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketEvents_SinkHelper = ((BelriVik._IWebSocketEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Only helpers created by add_onclose can match, since only they have this
                        // field set.
                        if (((_IWebSocketEvents_SinkHelper.m_oncloseDelegate != null) 
                                    && _IWebSocketEvents_SinkHelper.m_oncloseDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketEvents_SinkHelper.m_dwCookie);
                            // While helpers of any event remain in the shared list, the connection
                            // point is kept.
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
        public void add_onmessage(BelriVik._IWebSocketEvents_onmessageEventHandler handler)
        {
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketEvents_SinkHelper = new BelriVik._IWebSocketEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketEvents_SinkHelper, out cookie);
                _IWebSocketEvents_SinkHelper.m_dwCookie = cookie;
                // Only m_onmessageDelegate is set; the helper's onmessage passes the data object
                // through unchanged.
                _IWebSocketEvents_SinkHelper.m_onmessageDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketEvents_SinkHelper);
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
        public void remove_onmessage(BelriVik._IWebSocketEvents_onmessageEventHandler handler)
        {
            int count;
            int i;
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketEvents_SinkHelper = ((BelriVik._IWebSocketEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // The first helper whose onmessage field equals handler is removed; a
                        // second copy of the same handler stays subscribed.
                        if (((_IWebSocketEvents_SinkHelper.m_onmessageDelegate != null) 
                                    && _IWebSocketEvents_SinkHelper.m_onmessageDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketEvents_SinkHelper.m_dwCookie);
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
        public void add_onerror(BelriVik._IWebSocketEvents_onerrorEventHandler handler)
        {
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IWebSocketEvents_SinkHelper = new BelriVik._IWebSocketEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_IWebSocketEvents_SinkHelper, out cookie);
                _IWebSocketEvents_SinkHelper.m_dwCookie = cookie;
                // Only m_onerrorDelegate is set; the helper's onerror passes the string on to this
                // handler.
                _IWebSocketEvents_SinkHelper.m_onerrorDelegate = handler;
                m_aEventSinkHelpers.Add(_IWebSocketEvents_SinkHelper);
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
        public void remove_onerror(BelriVik._IWebSocketEvents_onerrorEventHandler handler)
        {
            int count;
            int i;
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketEvents_SinkHelper = ((BelriVik._IWebSocketEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // A handler never added through add_onerror matches nothing, and the list
                        // is left as it was.
                        if (((_IWebSocketEvents_SinkHelper.m_onerrorDelegate != null) 
                                    && _IWebSocketEvents_SinkHelper.m_onerrorDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_IWebSocketEvents_SinkHelper.m_dwCookie);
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
        public _IWebSocketEvents_EventProvider(object container)
        {
            // The cast throws InvalidCastException when container lacks IConnectionPointContainer.
            // No connection point is looked up until the first add.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Unadvises every sink helper and releases the connection point.
        /// </summary>
        ~_IWebSocketEvents_EventProvider()
        {
            int count;
            int i;
            BelriVik._IWebSocketEvents_SinkHelper _IWebSocketEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                // The same lock as add and remove, so cleanup through Dispose cannot overlap a
                // subscription change.
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // A null connection point means Init never ran or everything was already released,
                // so there is nothing to detach.
                if ((m_ConnectionPoint != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _IWebSocketEvents_SinkHelper = ((BelriVik._IWebSocketEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Each listed helper, of any event, is detached by its own cookie.
                        m_ConnectionPoint.Unadvise(_IWebSocketEvents_SinkHelper.m_dwCookie);
                    }
                    // The connection point is released only after all its helpers are unadvised.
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
            // Invoke on object.Finalize dispatches virtually to the finalizer body above, so the
            // cleanup runs now under the lock.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // The cleanup has already run, so the garbage collector skips the finalizer for this
            // instance.
            System.GC.SuppressFinalize(this);
        }
    }
}
