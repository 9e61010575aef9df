namespace BelriVik
{
    /// <summary>
    /// Sink helper is a sealed class which implements the event interface, exposed by
    /// source object for receiving events.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IWebSocketEvents_SinkHelper : BelriVik._IWebSocketEvents
    {
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketEvents_onopenEventHandler m_onopenDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketEvents_oncloseEventHandler m_oncloseDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketEvents_onmessageEventHandler m_onmessageDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketEvents_onerrorEventHandler m_onerrorDelegate;
        
        /// <summary>
        /// Represents the cookie for this sink helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// onopen native event
        /// </summary>
        public void onopen()
        {
            // Native code may fire onopen on a helper advised for another event; a null delegate
            // makes the call a no-op.
            if ((m_onopenDelegate != null))
            {
                this.m_onopenDelegate();
            }
        }
        
        /// <summary>
        /// onclose native event
        /// </summary>
        public void onclose(uint code, string reason, bool wasClean)
        {
            // The arguments are passed through unchanged. Only the helper advised for onclose has
            // this delegate set.
            if ((m_oncloseDelegate != null))
            {
                this.m_oncloseDelegate(code, reason, wasClean);
            }
        }
        
        /// <summary>
        /// onmessage native event
        /// </summary>
        public void onmessage(object data)
        {
            // The data object is handed on as received; no conversion happens here.
            if ((m_onmessageDelegate != null))
            {
                this.m_onmessageDelegate(data);
            }
        }
        
        /// <summary>
        /// onerror native event
        /// </summary>
        public void onerror(string data)
        {
            // A null delegate means this helper was advised for a different event, and the call is
            // ignored.
            if ((m_onerrorDelegate != null))
            {
                this.m_onerrorDelegate(data);
            }
        }
        
        /// <summary>
        /// Represents the constructor for _IWebSocketEvents_SinkHelper.
        /// </summary>
        internal _IWebSocketEvents_SinkHelper()
        {
            // The cookie stays 0 until the provider stores the value returned by Advise. Every
            // delegate starts null, so unassigned events are ignored.
            this.m_dwCookie = 0;
            this.m_onopenDelegate = null;
            this.m_oncloseDelegate = null;
            this.m_onmessageDelegate = null;
            this.m_onerrorDelegate = null;
        }
    }
}
