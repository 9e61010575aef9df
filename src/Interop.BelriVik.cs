/*
 * Bridges COM connection-point events to .NET delegates. The dispatch interfaces define the
 * callbacks a COM source fires. Each `_Event` interface is tied by attribute to a provider class.
 * The delegate types match the callback signatures. When a handler is added, a provider finds its
 * connection point on first use, creates a sink helper holding that one delegate, and registers
 * the sink with `Advise`, keeping the returned cookie. COM then calls the sink through
 * `IDispatch`, and the sink forwards to the delegate. A provider's connection point and sink list
 * are its only shared state and are touched only under `lock(this)`.
 */
namespace BelriVik
{
    using System.Runtime.InteropServices;
    using System;
    
    /// <summary>
    /// Sink for an event interface that declares no callbacks, so the only state it carries is its
    /// registration cookie. `ClassInterfaceType.None` means COM sees only the implemented interface
    /// and no generated class interface. `FHidden` keeps the type out of type-library browsers.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IWebSocketConnectEvents_SinkHelper : _IWebSocketConnectEvents
    {
        
        /// <summary>
        /// Cookie returned by `IConnectionPoint.Advise` for this sink; `Unadvise` needs exactly
        /// this value to remove the registration. Zero means not yet registered.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal constructor, so only code in this assembly creates sinks.
        /// </summary>
        internal _IWebSocketConnectEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }
    
    internal sealed partial class _IWebSocketConnectEvents_EventProvider : _IWebSocketConnectEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// The COM object passed to the constructor, seen as a connection-point container. It is
        /// the only place `Init` can look up the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sink helpers created for this provider. It stays null until `Init` runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point found by `Init`. While it is null, no lookup has been done for this
        /// provider.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for a fixed interface ID and starts an empty sink list.
        /// The two fields are set together, so the code can test either one to learn whether setup
        /// has happened.
        /// </summary>
        private void Init()
        {
            // The 16 bytes form the interface ID handed to `FindConnectionPoint`. They must not be
            // altered or reordered, or the lookup targets a different interface.
            System.Guid tmpGuid = new System.Guid(new byte[] {
                        42,
                        79,
                        211,
                        114,
                        229,
                        190,
                        223,
                        68,
                        143,
                        96,
                        226,
                        32,
                        144,
                        71,
                        242,
                        252});
            // If the container does not expose this interface, the COM call fails and raises an
            // exception. In that case the sink list below is never created.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Only casts the container; no COM lookup happens until `Init`. A container that does not
        /// implement `IConnectionPointContainer` fails right here with an invalid cast.
        /// </summary>
        public _IWebSocketConnectEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Follows the same reflection pattern as the socket-function provider's `Dispose` below:
        /// invoke `Finalize` on this instance, then tell the runtime not to finalize it again.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Sink registered with the socket-function connection point. Each instance gets exactly one
    /// non-null delegate, set by the `add_` accessor that created it. Callbacks for the other five
    /// events reach the instance but do nothing there.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ISocketFunctionEvents_SinkHelper : _ISocketFunctionEvents
    {
        
        /// <summary>
        /// Delegate fields are public so the provider can assign them after `Advise`, and can
        /// compare them in `remove_` to find which sink to drop.
        /// </summary>
        public _ISocketFunctionEvents_ConnEventEventHandler m_ConnEventDelegate;
        
        public _ISocketFunctionEvents_RecErrEventEventHandler m_RecErrEventDelegate;
        
        public _ISocketFunctionEvents_RecSuccessEventEventHandler m_RecSuccessEventDelegate;
        
        public _ISocketFunctionEvents_RecByteEventEventHandler m_RecByteEventDelegate;
        
        public _ISocketFunctionEvents_PushEventEventHandler m_PushEventDelegate;
        
        public _ISocketFunctionEvents_CloseEventEventHandler m_CloseEventDelegate;
        
        /// <summary>
        /// Cookie from `Advise`, copied in by the provider right after registration and passed back
        /// to `Unadvise` on removal or finalization.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by COM through `IDispatch` for DispId 1 of `_ISocketFunctionEvents`. The null
        /// check makes the call a no-op on sinks created for a different event.
        /// </summary>
        public void ConnEvent(bool State)
        {
            // A null delegate is the normal case for five of the six methods on any given sink,
            // not an error.
            if ((this.m_ConnEventDelegate != null))
            {
                this.m_ConnEventDelegate(State);
            }
        }
        
        public void RecErrEvent(uint ErrCode, string Err)
        {
            if ((this.m_RecErrEventDelegate != null))
            {
                this.m_RecErrEventDelegate(ErrCode, Err);
            }
        }
        
        public void RecSuccessEvent(uint Handle, ushort Port, string ip, object param)
        {
            if ((this.m_RecSuccessEventDelegate != null))
            {
                this.m_RecSuccessEventDelegate(Handle, Port, ip, param);
            }
        }
        
        public void RecByteEvent(uint Handle, object RecData, uint DataLen)
        {
            if ((this.m_RecByteEventDelegate != null))
            {
                this.m_RecByteEventDelegate(Handle, RecData, DataLen);
            }
        }
        
        public void PushEvent(string RecStr, uint Handle, string ip, object param)
        {
            if ((this.m_PushEventDelegate != null))
            {
                this.m_PushEventDelegate(RecStr, Handle, ip, param);
            }
        }
        
        public void CloseEvent()
        {
            if ((this.m_CloseEventDelegate != null))
            {
                this.m_CloseEventDelegate();
            }
        }
        
        /// <summary>
        /// All delegates start null and the cookie starts at zero. Only the accessor's later
        /// assignments decide which event this sink forwards.
        /// </summary>
        internal _ISocketFunctionEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ConnEventDelegate = null;
            this.m_RecErrEventDelegate = null;
            this.m_RecSuccessEventDelegate = null;
            this.m_RecByteEventDelegate = null;
            this.m_PushEventDelegate = null;
            this.m_CloseEventDelegate = null;
        }
    }
    
    internal sealed partial class _ISocketFunctionEvents_EventProvider : _ISocketFunctionEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Container cast from the constructor argument. `Init` queries it every time the
        /// connection point has to be found again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One list holds sinks for all six events. `count` in the `remove_` methods is therefore
        /// the total across every event kind, not the count for one event.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point shared by all six events. It is released and set to null when the last
        /// sink of any kind is removed, and `Init` runs again on the next `add_`.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Lazily binds to the source and resets the sink list. It is only called from `add_`
        /// accessors under the lock, when `m_ConnectionPoint` is null.
        /// </summary>
        private void Init()
        {
            // Fixed 16-byte interface ID for the connection-point lookup. It must be kept byte for
            // byte.
            System.Guid tmpGuid = new System.Guid(new byte[] {
                        195,
                        70,
                        79,
                        255,
                        206,
                        102,
                        121,
                        79,
                        175,
                        28,
                        230,
                        5,
                        253,
                        195,
                        26,
                        223});
            // A failed lookup throws before the list is created. The `add_` call then fails,
            // leaving both fields null.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out m_ConnectionPoint);
            // Replaces any earlier list. This is only reached after a full release, so no live
            // sinks are lost.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes a `ConnEvent` handler by giving it its own sink and COM registration. Adding
        /// the same handler twice makes two sinks, so the handler runs twice per event until it has
        /// been removed twice.
        /// </summary>
        public void add_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler)
        {
            // Locks the provider itself so adds, removes and the finalizer never see a half-built
            // connection point or sink list.
            lock(this)
            {
                // The first subscription, or the first after everything was removed, triggers the
                // lookup. Later adds reuse the same connection point.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketFunctionEvents_SinkHelper eventSinkHelper = new _ISocketFunctionEvents_SinkHelper();
                int cookie = 0;
                // If `Advise` throws, the sink is never added to the list and no delegate is set,
                // so the provider's state is unchanged.
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                // The cookie must be kept on the sink, because removal finds the sink by delegate
                // and then needs this cookie for `Unadvise`.
                eventSinkHelper.m_dwCookie = cookie;
                // The delegate is set after `Advise`, so a callback arriving in between reaches a
                // sink with no delegate and is ignored.
                eventSinkHelper.m_ConnEventDelegate = handler;
                // Adding to the list is what makes the sink findable by `remove_ConnEvent` and the
                // finalizer.
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes the first sink whose `ConnEvent` delegate equals `handler`. Delegate
        /// equality compares target and method, so a newly built delegate for the same method and
        /// instance still matches. If nothing matches, nothing changes.
        /// </summary>
        public void remove_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler)
        {
            lock(this)
            {
                // A null list means there are no subscriptions, either because nothing was ever
                // added or because the last one was removed. Removal is then a no-op.
                if ((m_aEventSinkHelpers == null))
                {
                    return;
                }
                // Total number of sinks before removal, used both to bound the loop and to detect
                // that the list is about to become empty.
                int count = this.m_aEventSinkHelpers.Count;
                // Stops at the first match, so only one registration of a handler that was added
                // several times is dropped per call.
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                    // Sinks for other events have a null `m_ConnEventDelegate` and are skipped. A
                    // `CloseEvent` sink can therefore never be removed by a `ConnEvent` handler.
                    if (((eventSinkHelper.m_ConnEventDelegate != null) 
                                && eventSinkHelper.m_ConnEventDelegate.Equals(handler)))
                    {
                        // Removes the entry before `Unadvise`. The loop breaks right after, so the
                        // shifted indices are never read.
                        m_aEventSinkHelpers.RemoveAt(index);
                        // Ends COM callbacks for this sink only; other sinks stay registered on
                        // the same connection point.
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        // `count` is the size before removal. For example, with sinks A and B,
                        // removing B sees a count of 2 and keeps the connection point. Removing A
                        // later sees a count of 1, takes this branch, and the next `add_` runs
                        // `Init` again.
                        if ((count <= 1))
                        {
                            // Releases the runtime-callable wrapper for the connection point once
                            // no sinks remain.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // Clearing the list as well makes later `remove_` calls return early,
                            // and gives the finalizer a null connection point to test.
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same add pattern as `add_ConnEvent`, with the new sink carrying only an error-event
        /// delegate.
        /// </summary>
        public void add_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler)
        {
            lock(this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketFunctionEvents_SinkHelper eventSinkHelper = new _ISocketFunctionEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_RecErrEventDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }
        
        /// <summary>
        /// Finds and removes the first sink holding an equal `RecErrEvent` delegate, sharing the
        /// release rule of the other `remove_` methods.
        /// </summary>
        public void remove_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler)
        {
            lock(this)
            {
                if ((m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                    // The match is on `m_RecErrEventDelegate` only; sinks created for other events
                    // are passed over.
                    if (((eventSinkHelper.m_RecErrEventDelegate != null) 
                                && eventSinkHelper.m_RecErrEventDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        // Since the list is shared, a count of 1 here may mean the sink found is
                        // the last of any kind, not just the last error sink.
                        if ((count <= 1))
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
        
        /// <summary>
        /// Subscribes a success-event handler through a fresh sink. Its `Advise` cookie is stored
        /// for the later `Unadvise`.
        /// </summary>
        public void add_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler)
        {
            lock(this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketFunctionEvents_SinkHelper eventSinkHelper = new _ISocketFunctionEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_RecSuccessEventDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes one `RecSuccessEvent` registration. With no match, or with no list at all,
        /// the call has no effect.
        /// </summary>
        public void remove_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler)
        {
            lock(this)
            {
                if ((m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                    if (((eventSinkHelper.m_RecSuccessEventDelegate != null) 
                                && eventSinkHelper.m_RecSuccessEventDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        if ((count <= 1))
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
        
        /// <summary>
        /// Adds a byte-event handler. The sink's `RecByteEvent` receives the data as a plain
        /// `object` together with a separate length, and hands both on unchanged.
        /// </summary>
        public void add_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler)
        {
            lock(this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketFunctionEvents_SinkHelper eventSinkHelper = new _ISocketFunctionEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_RecByteEventDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }
        
        /// <summary>
        /// Removes the first sink whose byte-event delegate equals `handler`, and releases the
        /// connection point if that sink was the only one left.
        /// </summary>
        public void remove_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler)
        {
            lock(this)
            {
                if ((m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                    if (((eventSinkHelper.m_RecByteEventDelegate != null) 
                                && eventSinkHelper.m_RecByteEventDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        if ((count <= 1))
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
        
        /// <summary>
        /// Adds a push-event handler. Its sink forwards the string, handle, address and parameter
        /// exactly as COM passes them.
        /// </summary>
        public void add_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler)
        {
            lock(this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketFunctionEvents_SinkHelper eventSinkHelper = new _ISocketFunctionEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_PushEventDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }
        
        /// <summary>
        /// Removes one matching push-event registration. Other events' sinks on the same connection
        /// point keep receiving callbacks.
        /// </summary>
        public void remove_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler)
        {
            lock(this)
            {
                if ((m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                    if (((eventSinkHelper.m_PushEventDelegate != null) 
                                && eventSinkHelper.m_PushEventDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        if ((count <= 1))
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
        
        /// <summary>
        /// Adds a close-event handler. The callback carries no arguments, so the sink's
        /// `CloseEvent` just invokes the delegate.
        /// </summary>
        public void add_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler)
        {
            lock(this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ISocketFunctionEvents_SinkHelper eventSinkHelper = new _ISocketFunctionEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_CloseEventDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }
        
        /// <summary>
        /// Removes one matching close-event registration under the same rules as the other
        /// `remove_` accessors.
        /// </summary>
        public void remove_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler)
        {
            lock(this)
            {
                if ((m_aEventSinkHelpers == null))
                {
                    return;
                }
                int count = this.m_aEventSinkHelpers.Count;
                for (int index = 0; (index < count); index = (index + 1))
                {
                    _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                    if (((eventSinkHelper.m_CloseEventDelegate != null) 
                                && eventSinkHelper.m_CloseEventDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        if ((count <= 1))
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
        
        /// <summary>
        /// Binding to COM is deferred: nothing is queried until the first `add_` accessor calls
        /// `Init`.
        /// </summary>
        public _ISocketFunctionEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Cleans up every remaining registration when the provider is finalized, or when `Dispose`
        /// calls this through reflection.
        /// </summary>
        ~_ISocketFunctionEvents_EventProvider()
        {
            lock(this)
            {
                // An exception that leaves a finalizer ends the process, so one from the component is
                // dropped.
                try
                {
                    // A null connection point means there was never a subscription or that all
                    // were already removed. In that case the list is null too, and nothing is
                    // done.
                    if ((this.m_ConnectionPoint != null))
                    {
                        // Loops over all sinks whatever event each one carries, since every one
                        // holds its own `Advise` cookie on this one connection point.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < count); index = (index + 1))
                        {
                            _ISocketFunctionEvents_SinkHelper eventSinkHelper = ((_ISocketFunctionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // If an `Unadvise` throws, the loop stops and the later steps are
                            // skipped; the catch below swallows the exception.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                        }
                        // After all cookies are unadvised, the connection point itself is released
                        // and both fields cleared. A second run of this body then finds null and
                        // does nothing.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }
        
        public void Dispose()
        {
            // Dispose runs this provider's finalizer through reflection (the Finalize found on
            // System.Object dispatches to it), then suppresses finalization so the runtime does not
            // run it a second time.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Sink for the server event interface, built like the socket-function sink: one delegate field
    /// per callback, all starting null. Each method forwards only when its own field is set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISocketServerEvents_SinkHelper : _ISocketServerEvents
    {
        
        /// <summary>
        /// Receives a `WebSocketConnect` object from COM for each new connection and passes it
        /// straight to the delegate.
        /// </summary>
        public _ISocketServerEvents_NewConnEventEventHandler m_NewConnEventDelegate;
        
        public _ISocketServerEvents_RecMsgEventEventHandler m_RecMsgEventDelegate;
        
        public _ISocketServerEvents_RecTextEventEventHandler m_RecTextEventDelegate;
        
        public _ISocketServerEvents_RecByteEventEventHandler m_RecByteEventDelegate;
        
        public _ISocketServerEvents_HttpReqEventEventHandler m_HttpReqEventDelegate;
        
        public _ISocketServerEvents_RecErrEventEventHandler m_RecErrEventDelegate;
        
        public _ISocketServerEvents_CloseEventEventHandler m_CloseEventDelegate;
        
        /// <summary>
        /// Registration cookie, zero until the owning provider stores the value returned by
        /// `Advise`.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Dispatched by COM for DispId 1 of `_ISocketServerEvents`. The delegate receives the same
        /// interface reference it was passed.
        /// </summary>
        public void NewConnEvent(WebSocketConnect connect)
        {
            if ((this.m_NewConnEventDelegate != null))
            {
                this.m_NewConnEventDelegate(connect);
            }
        }
        
        public void RecMsgEvent(uint Handle, uint opCode, string FullMsg, string ps)
        {
            if ((this.m_RecMsgEventDelegate != null))
            {
                this.m_RecMsgEventDelegate(Handle, opCode, FullMsg, ps);
            }
        }
        
        public void RecTextEvent(uint Handle, string txtMsg)
        {
            if ((this.m_RecTextEventDelegate != null))
            {
                this.m_RecTextEventDelegate(Handle, txtMsg);
            }
        }
        
        public void RecByteEvent(uint Handle, object ByteArray, uint DataLen)
        {
            if ((this.m_RecByteEventDelegate != null))
            {
                this.m_RecByteEventDelegate(Handle, ByteArray, DataLen);
            }
        }
        
        public void HttpReqEvent(uint Handle, string GetPath, string ps)
        {
            if ((this.m_HttpReqEventDelegate != null))
            {
                this.m_HttpReqEventDelegate(Handle, GetPath, ps);
            }
        }
        
        public void RecErrEvent(uint Handle, uint ErrCode, string RecErr)
        {
            if ((this.m_RecErrEventDelegate != null))
            {
                this.m_RecErrEventDelegate(Handle, ErrCode, RecErr);
            }
        }
        
        public void CloseEvent(uint Handle, string ip)
        {
            if ((this.m_CloseEventDelegate != null))
            {
                this.m_CloseEventDelegate(Handle, ip);
            }
        }
        
        /// <summary>
        /// Begins with no delegate and a zero cookie. Whoever creates the sink must set both for it
        /// to be useful.
        /// </summary>
        internal _ISocketServerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_NewConnEventDelegate = null;
            this.m_RecMsgEventDelegate = null;
            this.m_RecTextEventDelegate = null;
            this.m_RecByteEventDelegate = null;
            this.m_HttpReqEventDelegate = null;
            this.m_RecErrEventDelegate = null;
            this.m_CloseEventDelegate = null;
        }
    }
    
    /// <summary>
    /// Dispatch-only source interface. COM calls arrive through `IDispatch::Invoke` and are matched
    /// by DispId, so the DispId values, not the method order, must stay in step with the component.
    /// </summary>
    [ComImport]
    [Guid("C00B4426-E39B-4E40-9AF0-2DB1A49C49AB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWebSocketEvents
    {
        /// <summary>
        /// A DispId that does not match the one the source fires means the callback never reaches
        /// this method.
        /// </summary>
        [DispId(1)]
        void onopen();
        
        [DispId(2)]
        void onclose(uint code, string reason, bool wasClean);
        
        [DispId(3)]
        void onmessage(object data);
        
        [DispId(4)]
        void onerror(string data);
    }
    
    /// <summary>
    /// Server-side source interface whose methods the server sink implements. The GUID must equal
    /// the source's interface ID for the connection point to accept a sink.
    /// </summary>
    [ComImport]
    [Guid("67F6316E-EFC5-42E4-AA2A-7F79856B5560")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISocketServerEvents
    {
        [DispId(1)]
        void NewConnEvent(WebSocketConnect connect);
        
        [DispId(2)]
        void RecMsgEvent(uint Handle, uint opCode, string FullMsg, string ps);
        
        [DispId(3)]
        void RecTextEvent(uint Handle, string txtMsg);
        
        [DispId(4)]
        void RecByteEvent(uint Handle, object ByteArray, uint DataLen);
        
        [DispId(5)]
        void HttpReqEvent(uint Handle, string GetPath, string ps);
        
        [DispId(6)]
        void RecErrEvent(uint Handle, uint ErrCode, string RecErr);
        
        [DispId(7)]
        void CloseEvent(uint Handle, string ip);
    }
    
    /// <summary>
    /// Source interface implemented by `_ISocketFunctionEvents_SinkHelper`. Calls are routed by the
    /// DispIds 1 to 6 below.
    /// </summary>
    [ComImport]
    [Guid("FF4F46C3-66CE-4F79-AF1C-E605FDC31ADF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISocketFunctionEvents
    {
        [DispId(1)]
        void ConnEvent(bool State);
        
        [DispId(2)]
        void RecErrEvent(uint ErrCode, string Err);
        
        [DispId(3)]
        void RecSuccessEvent(uint Handle, ushort Port, string ip, object param);
        
        [DispId(4)]
        void RecByteEvent(uint Handle, object RecData, uint DataLen);
        
        [DispId(5)]
        void PushEvent(string RecStr, uint Handle, string ip, object param);
        
        [DispId(6)]
        void CloseEvent();
    }
    
    // The sources do not give this interface's IID; this one is assigned here.
    [ComImport]
    [Guid("949854CE-A6AB-4C41-964C-90C8FC29A96B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWebSocketClientEvents
    {
        [DispId(1)]
        void ConnEvent(bool bSuccess);
        
        [DispId(2)]
        void RecMsgEvent(uint lDataType, object pvMsg);
        
        [DispId(3)]
        void PushMsgEvent(string strTo, uint lDataType, object pvMsg);
        
        [DispId(4)]
        void RecByteEvent(object pvByte, uint lDataLen);
        
        [DispId(5)]
        void ErrEvent(uint detailErr, bool bFatal, string errTitle);
        
        [DispId(6)]
        void CloseEvent();
    }
    
    /// <summary>
    /// Source interface with no callbacks. Its sink helper implements it only so it can be
    /// registered and hold a cookie.
    /// </summary>
    [ComImport]
    [Guid("72D34F2A-BEE5-44DF-8F60-E2209047F2FC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWebSocketConnectEvents
    {
    }
    
    /// <summary>
    /// Delegate signatures mirror the matching source-interface methods parameter for parameter, so
    /// a sink can forward the arguments unchanged.
    /// </summary>
    public delegate void _IWebSocketEvents_onopenEventHandler();
    
    public delegate void _IWebSocketEvents_oncloseEventHandler(uint code, string reason, bool wasClean);
    
    public delegate void _IWebSocketEvents_onmessageEventHandler(object data);
    
    public delegate void _IWebSocketEvents_onerrorEventHandler(string data);
    
    /// <summary>
    /// Handler for new server connections; receives the connection object that COM passed to the
    /// sink.
    /// </summary>
    public delegate void _ISocketServerEvents_NewConnEventEventHandler(WebSocketConnect connect);
    
    public delegate void _ISocketServerEvents_RecMsgEventEventHandler(uint Handle, uint opCode, string FullMsg, string ps);
    
    public delegate void _ISocketServerEvents_RecTextEventEventHandler(uint Handle, string txtMsg);
    
    public delegate void _ISocketServerEvents_RecByteEventEventHandler(uint Handle, object ByteArray, uint DataLen);
    
    public delegate void _ISocketServerEvents_HttpReqEventEventHandler(uint Handle, string GetPath, string ps);
    
    public delegate void _ISocketServerEvents_RecErrEventEventHandler(uint Handle, uint ErrCode, string RecErr);
    
    public delegate void _ISocketServerEvents_CloseEventEventHandler(uint Handle, string ip);
    
    /// <summary>
    /// Handler types for `_ISocketFunctionEvents`, one per callback, each stored in the matching
    /// field of that interface's sink helper.
    /// </summary>
    public delegate void _ISocketFunctionEvents_ConnEventEventHandler(bool State);
    
    public delegate void _ISocketFunctionEvents_RecErrEventEventHandler(uint ErrCode, string Err);
    
    public delegate void _ISocketFunctionEvents_RecSuccessEventEventHandler(uint Handle, ushort Port, string ip, object param);
    
    public delegate void _ISocketFunctionEvents_RecByteEventEventHandler(uint Handle, object RecData, uint DataLen);
    
    public delegate void _ISocketFunctionEvents_PushEventEventHandler(string RecStr, uint Handle, string ip, object param);
    
    public delegate void _ISocketFunctionEvents_CloseEventEventHandler();
    
    /// <summary>
    /// Handler types for the client source interface, again mirroring its six methods.
    /// </summary>
    public delegate void _IWebSocketClientEvents_ConnEventEventHandler(bool bSuccess);
    
    public delegate void _IWebSocketClientEvents_RecMsgEventEventHandler(uint lDataType, object pvMsg);
    
    public delegate void _IWebSocketClientEvents_PushMsgEventEventHandler(string strTo, uint lDataType, object pvMsg);
    
    public delegate void _IWebSocketClientEvents_RecByteEventEventHandler(object pvByte, uint lDataLen);
    
    public delegate void _IWebSocketClientEvents_ErrEventEventHandler(uint detailErr, bool bFatal, string errTitle);
    
    public delegate void _IWebSocketClientEvents_CloseEventEventHandler();
    
    /// <summary>
    /// `ComEventInterface` links this event interface to its source interface and to the provider
    /// type that implements its `add_` and `remove_` methods.
    /// </summary>
    [ComEventInterface(typeof(_IWebSocketEvents), typeof(_IWebSocketEvents_EventProvider))]
    public interface _IWebSocketEvents_Event
    {
        void add_onopen(_IWebSocketEvents_onopenEventHandler handler);
        
        void remove_onopen(_IWebSocketEvents_onopenEventHandler handler);
        
        void add_onclose(_IWebSocketEvents_oncloseEventHandler handler);
        
        void remove_onclose(_IWebSocketEvents_oncloseEventHandler handler);
        
        void add_onmessage(_IWebSocketEvents_onmessageEventHandler handler);
        
        void remove_onmessage(_IWebSocketEvents_onmessageEventHandler handler);
        
        void add_onerror(_IWebSocketEvents_onerrorEventHandler handler);
        
        void remove_onerror(_IWebSocketEvents_onerrorEventHandler handler);
    }
    
    /// <summary>
    /// Server event interface. Its `add_` and `remove_` accessors are carried out by the provider
    /// named in the attribute.
    /// </summary>
    [ComEventInterface(typeof(_ISocketServerEvents), typeof(_ISocketServerEvents_EventProvider))]
    public interface _ISocketServerEvents_Event
    {
        void add_NewConnEvent(_ISocketServerEvents_NewConnEventEventHandler handler);
        
        void remove_NewConnEvent(_ISocketServerEvents_NewConnEventEventHandler handler);
        
        void add_RecMsgEvent(_ISocketServerEvents_RecMsgEventEventHandler handler);
        
        void remove_RecMsgEvent(_ISocketServerEvents_RecMsgEventEventHandler handler);
        
        void add_RecTextEvent(_ISocketServerEvents_RecTextEventEventHandler handler);
        
        void remove_RecTextEvent(_ISocketServerEvents_RecTextEventEventHandler handler);
        
        void add_RecByteEvent(_ISocketServerEvents_RecByteEventEventHandler handler);
        
        void remove_RecByteEvent(_ISocketServerEvents_RecByteEventEventHandler handler);
        
        void add_HttpReqEvent(_ISocketServerEvents_HttpReqEventEventHandler handler);
        
        void remove_HttpReqEvent(_ISocketServerEvents_HttpReqEventEventHandler handler);
        
        void add_RecErrEvent(_ISocketServerEvents_RecErrEventEventHandler handler);
        
        void remove_RecErrEvent(_ISocketServerEvents_RecErrEventEventHandler handler);
        
        void add_CloseEvent(_ISocketServerEvents_CloseEventEventHandler handler);
        
        void remove_CloseEvent(_ISocketServerEvents_CloseEventEventHandler handler);
    }
    
    /// <summary>
    /// Event interface whose accessors are implemented above by
    /// `_ISocketFunctionEvents_EventProvider`, which ties each handler to its own connection-point
    /// sink.
    /// </summary>
    [ComEventInterface(typeof(_ISocketFunctionEvents), typeof(_ISocketFunctionEvents_EventProvider))]
    public interface _ISocketFunctionEvents_Event
    {
        void add_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler);
        
        void remove_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler);
        
        void add_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler);
        
        void remove_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler);
        
        void add_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler);
        
        void remove_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler);
        
        void add_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler);
        
        void remove_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler);
        
        void add_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler);
        
        void remove_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler);
        
        void add_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler);
        
        void remove_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler);
    }
    
    /// <summary>
    /// Client event interface, linked by the attribute to its source interface and its provider
    /// type.
    /// </summary>
    [ComEventInterface(typeof(_IWebSocketClientEvents), typeof(_IWebSocketClientEvents_EventProvider))]
    public interface _IWebSocketClientEvents_Event
    {
        void add_ConnEvent(_IWebSocketClientEvents_ConnEventEventHandler handler);
        
        void remove_ConnEvent(_IWebSocketClientEvents_ConnEventEventHandler handler);
        
        void add_RecMsgEvent(_IWebSocketClientEvents_RecMsgEventEventHandler handler);
        
        void remove_RecMsgEvent(_IWebSocketClientEvents_RecMsgEventEventHandler handler);
        
        void add_PushMsgEvent(_IWebSocketClientEvents_PushMsgEventEventHandler handler);
        
        void remove_PushMsgEvent(_IWebSocketClientEvents_PushMsgEventEventHandler handler);
        
        void add_RecByteEvent(_IWebSocketClientEvents_RecByteEventEventHandler handler);
        
        void remove_RecByteEvent(_IWebSocketClientEvents_RecByteEventEventHandler handler);
        
        void add_ErrEvent(_IWebSocketClientEvents_ErrEventEventHandler handler);
        
        void remove_ErrEvent(_IWebSocketClientEvents_ErrEventEventHandler handler);
        
        void add_CloseEvent(_IWebSocketClientEvents_CloseEventEventHandler handler);
        
        void remove_CloseEvent(_IWebSocketClientEvents_CloseEventEventHandler handler);
    }
    
    /// <summary>
    /// Event interface with no events, paired with the empty connect source interface and its
    /// provider.
    /// </summary>
    [ComEventInterface(typeof(_IWebSocketConnectEvents), typeof(_IWebSocketConnectEvents_EventProvider))]
    public interface _IWebSocketConnectEvents_Event
    {
    }
    
    // The connection object's coclass interface, which NewConnEvent hands on.
    public interface WebSocketConnect : _IWebSocketConnectEvents_Event
    {
    }
}
