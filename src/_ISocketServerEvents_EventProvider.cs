/*
 * Bridges .NET event subscriptions for the seven socket server events to one COM connection point
 * on the container passed to the constructor. Every add creates a separate sink helper, advises it
 * on that connection point, and stores the returned cookie and one delegate on it. The helper then
 * goes into a single list shared by all events. The connection point and the list are created
 * lazily on the first add, and both are released when a remove takes out the only remaining
 * helper. Every add, remove and the finalizer hold a Monitor lock on the instance. Dispose runs
 * the finalizer's cleanup at once and then suppresses later finalization.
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
    internal sealed class _ISocketServerEvents_EventProvider : BelriVik._ISocketServerEvents_Event, System.IDisposable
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
            // connection point. The connection point and the sink list are always created together
            // and cleared together.
            // The bytes are the interface ID of the native source interface. The container must
            // expose a connection point for exactly this ID.
            System.Guid tmpGuid = new System.Guid(new byte[] {
                        110,
                        49,
                        246,
                        103,
                        197,
                        239,
                        228,
                        66,
                        170,
                        42,
                        127,
                        121,
                        133,
                        107,
                        85,
                        96});
            // FindConnectionPoint fills m_ConnectionPoint through the out parameter; every later
            // Advise and Unadvise, for all seven events, goes through this one object.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
            // One list holds the sink helpers of every event kind, and its size is what the remove
            // methods use to decide when the connection point can be released.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Adds a delegate/event handler to the invocation list
        /// </summary>
        public void add_NewConnEvent(BelriVik._ISocketServerEvents_NewConnEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                // The lock is on this instance and is shared by every add, remove and the
                // finalizer, so the lazy Init, the Advise and the list update happen as one step.
                // mustUnlock becomes true only once the lock is actually held, and the finally
                // block checks it before calling Exit.
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // A null connection point means either that nothing has been subscribed yet or
                // that the last subscription was removed; in both cases Init looks the connection
                // point up again and starts an empty list.
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Each subscription gets its own helper and its own Advise, so two handlers on
                // this event, or the same handler added twice, give two helpers with two cookies.
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                // Advise runs before the delegate is stored on the helper. If Advise throws, the
                // helper is never added to the list, and the finally block still releases the
                // lock.
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                // The cookie is kept on the helper because Unadvise needs exactly this value to
                // detach it later.
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // Only the NewConnEvent field is set and the other delegate fields are left
                // untouched; remove_NewConnEvent uses this field to tell the helper apart from
                // helpers of other events in the shared list.
                _ISocketServerEvents_SinkHelper.m_NewConnEventDelegate = handler;
                // The helper is listed only after Advise has returned, so every listed helper
                // carries a cookie from the connection point.
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_NewConnEvent(BelriVik._ISocketServerEvents_NewConnEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                // This is the same lock the add methods take, so a removal cannot interleave with
                // an add that is setting up or extending the list.
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // A null list means nothing is subscribed, so removing a handler that was never
                // added, or removing after the last one is gone, does nothing.
                if ((m_aEventSinkHelpers != null))
                {
                    // The count is read once, before the loop. This works because the loop stops
                    // right after its single RemoveAt, so it never visits an index that has
                    // shifted.
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Helpers of other events have a null NewConnEvent field and are skipped.
                        // Equals on a delegate compares target and method, so a handler created
                        // again from the same method on the same object still matches. Only the
                        // first match is removed: if the same handler was added twice, one
                        // subscription remains.
                        if (((_ISocketServerEvents_SinkHelper.m_NewConnEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_NewConnEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie saved by add_NewConnEvent identifies exactly the
                            // connection made for this helper.
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                            // count is the size of the list before removal. Example: with three
                            // helpers listed, removing one leaves two and the connection point is
                            // kept; with one helper listed, this was the last subscription of any
                            // event, and the lines below release everything.
                            if ((count > 1))
                            {
                                break;
                            }
                            // Releasing the runtime callable wrapper drops the hold on the
                            // component's connection point without waiting for garbage collection.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // Both fields become null together. This keeps the rule that a
                            // non-null connection point always comes with a list, and it makes the
                            // next add run Init again.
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
        public void add_RecMsgEvent(BelriVik._ISocketServerEvents_RecMsgEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // The helper carries only the RecMsgEvent delegate, and remove_RecMsgEvent finds
                // it by this field.
                _ISocketServerEvents_SinkHelper.m_RecMsgEventDelegate = handler;
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_RecMsgEvent(BelriVik._ISocketServerEvents_RecMsgEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Only helpers whose RecMsgEvent field equals handler match; the first
                        // match is removed, as in remove_NewConnEvent.
                        if (((_ISocketServerEvents_SinkHelper.m_RecMsgEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_RecMsgEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                            // Release depends on the size of the shared list, not on RecMsgEvent
                            // subscriptions alone: while helpers of any event remain, the
                            // connection point is kept.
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
        public void add_RecTextEvent(BelriVik._ISocketServerEvents_RecTextEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // Only the RecTextEvent field is set, so this helper is invisible to the remove
                // methods of the other events.
                _ISocketServerEvents_SinkHelper.m_RecTextEventDelegate = handler;
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_RecTextEvent(BelriVik._ISocketServerEvents_RecTextEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // A handler that was never added through add_RecTextEvent matches nothing,
                        // and the call does nothing.
                        if (((_ISocketServerEvents_SinkHelper.m_RecTextEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_RecTextEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                            // Example: one RecTextEvent helper and one CloseEvent helper give
                            // count 2, so removing the text handler keeps the connection point for
                            // the close handler.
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
        public void add_RecByteEvent(BelriVik._ISocketServerEvents_RecByteEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // The helper carries only the RecByteEvent delegate and its own cookie.
                _ISocketServerEvents_SinkHelper.m_RecByteEventDelegate = handler;
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_RecByteEvent(BelriVik._ISocketServerEvents_RecByteEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Only the first helper whose RecByteEvent field equals handler is
                        // detached.
                        if (((_ISocketServerEvents_SinkHelper.m_RecByteEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_RecByteEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            // This point is reached only when the list held exactly this one
                            // helper.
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
        public void add_HttpReqEvent(BelriVik._ISocketServerEvents_HttpReqEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // The helper carries only the HttpReqEvent delegate, and remove_HttpReqEvent
                // matches on this field.
                _ISocketServerEvents_SinkHelper.m_HttpReqEventDelegate = handler;
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_HttpReqEvent(BelriVik._ISocketServerEvents_HttpReqEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Helpers of other events have a null HttpReqEvent field and fail the
                        // first test.
                        if (((_ISocketServerEvents_SinkHelper.m_HttpReqEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_HttpReqEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                            // The connection point stays while any helper of any event remains in
                            // the list.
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
        public void add_RecErrEvent(BelriVik._ISocketServerEvents_RecErrEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // The helper carries only the RecErrEvent delegate and its own cookie.
                _ISocketServerEvents_SinkHelper.m_RecErrEventDelegate = handler;
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_RecErrEvent(BelriVik._ISocketServerEvents_RecErrEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Only the first helper whose RecErrEvent field equals handler matches.
                        if (((_ISocketServerEvents_SinkHelper.m_RecErrEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_RecErrEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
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
        public void add_CloseEvent(BelriVik._ISocketServerEvents_CloseEventEventHandler handler)
        {
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            int cookie;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketServerEvents_SinkHelper = new BelriVik._ISocketServerEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(_ISocketServerEvents_SinkHelper, out cookie);
                _ISocketServerEvents_SinkHelper.m_dwCookie = cookie;
                // The helper carries only the CloseEvent delegate, and remove_CloseEvent matches
                // on this field.
                _ISocketServerEvents_SinkHelper.m_CloseEventDelegate = handler;
                m_aEventSinkHelpers.Add(_ISocketServerEvents_SinkHelper);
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
        public void remove_CloseEvent(BelriVik._ISocketServerEvents_CloseEventEventHandler handler)
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Only the first helper whose CloseEvent field equals handler is removed.
                        if (((_ISocketServerEvents_SinkHelper.m_CloseEventDelegate != null) 
                                    && _ISocketServerEvents_SinkHelper.m_CloseEventDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            // Reached when this helper was the only entry in the list, so no event
                            // has a subscriber left.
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
        public _ISocketServerEvents_EventProvider(object container)
        {
            // The cast throws InvalidCastException if container does not implement
            // IConnectionPointContainer. Nothing is advised here; the connection point is looked
            // up only on the first add.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Unadvises every sink helper and releases the connection point.
        /// </summary>
        ~_ISocketServerEvents_EventProvider()
        {
            int count;
            int i;
            BelriVik._ISocketServerEvents_SinkHelper _ISocketServerEvents_SinkHelper;
            bool mustUnlock = false;
            try
            {
                // This body runs either from the garbage collector or through Dispose. The lock
                // keeps a Dispose call from running at the same time as an add or remove.
                System.Threading.Monitor.Enter(this, ref mustUnlock);
                // The connection point and the list are set and cleared together, so a non-null
                // connection point means the list exists and can be walked.
                if ((m_ConnectionPoint != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (i = 0; i < count; i = (i + 1))
                    {
                        _ISocketServerEvents_SinkHelper = ((BelriVik._ISocketServerEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Every helper still listed is detached by its own cookie before the
                        // connection point itself is released, whatever its event.
                        m_ConnectionPoint.Unadvise(_ISocketServerEvents_SinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    // With both fields cleared, a second run of this body, such as the finalizer
                    // after Dispose, skips the block.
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
            // GetMethod returns object.Finalize, and Invoke dispatches virtually. It therefore
            // runs this class's finalizer body at once, under the same lock and the same catch.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // The cleanup has already run, so the garbage collector is told not to call the
            // finalizer again.
            System.GC.SuppressFinalize(this);
        }
    }
}
