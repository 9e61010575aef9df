namespace BelriVik
{
    /// <summary>
    /// Sink helper is a sealed class which implements the event interface, exposed by
    /// source object for receiving events.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IWebSocketClientEvents_SinkHelper : BelriVik._IWebSocketClientEvents
    {
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketClientEvents_ConnEventEventHandler m_ConnEventDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketClientEvents_RecMsgEventEventHandler m_RecMsgEventDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketClientEvents_PushMsgEventEventHandler m_PushMsgEventDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketClientEvents_RecByteEventEventHandler m_RecByteEventDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketClientEvents_ErrEventEventHandler m_ErrEventDelegate;
        
        /// <summary>
        /// Represents the delegate to the user code.
        /// </summary>
        public BelriVik._IWebSocketClientEvents_CloseEventEventHandler m_CloseEventDelegate;
        
        /// <summary>
        /// Represents the cookie for this sink helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// ConnEvent native event
        /// </summary>
        public void ConnEvent(bool bSuccess)
        {
            // A helper has at most the one delegate its provider assigned, so calls for other
            // events fall through as no-ops.
            if ((m_ConnEventDelegate != null))
            {
                this.m_ConnEventDelegate(bSuccess);
            }
        }
        
        /// <summary>
        /// RecMsgEvent native event
        /// </summary>
        public void RecMsgEvent(uint lDataType, object pvMsg)
        {
            if ((m_RecMsgEventDelegate != null))
            {
                // The data type code and the message object are forwarded untouched; interpreting
                // them is left to the handler.
                this.m_RecMsgEventDelegate(lDataType, pvMsg);
            }
        }
        
        /// <summary>
        /// PushMsgEvent native event
        /// </summary>
        public void PushMsgEvent(string strTo, uint lDataType, object pvMsg)
        {
            if ((m_PushMsgEventDelegate != null))
            {
                // The target string, the type code and the message are passed through in the
                // native order.
                this.m_PushMsgEventDelegate(strTo, lDataType, pvMsg);
            }
        }
        
        /// <summary>
        /// RecByteEvent native event
        /// </summary>
        public void RecByteEvent(object pvByte, uint lDataLen)
        {
            if ((m_RecByteEventDelegate != null))
            {
                // The byte object and its stated length are forwarded as a pair. Nothing here
                // checks that they agree.
                this.m_RecByteEventDelegate(pvByte, lDataLen);
            }
        }
        
        /// <summary>
        /// ErrEvent native event
        /// </summary>
        public void ErrEvent(uint detailErr, bool bFatal, string errTitle)
        {
            if ((m_ErrEventDelegate != null))
            {
                // The fatal flag is forwarded as is; whether to stop after an error is up to the
                // handler.
                this.m_ErrEventDelegate(detailErr, bFatal, errTitle);
            }
        }
        
        /// <summary>
        /// CloseEvent native event
        /// </summary>
        public void CloseEvent()
        {
            if ((m_CloseEventDelegate != null))
            {
                this.m_CloseEventDelegate();
            }
        }
        
        /// <summary>
        /// Represents the constructor for _IWebSocketClientEvents_SinkHelper.
        /// </summary>
        internal _IWebSocketClientEvents_SinkHelper()
        {
            // The cookie stays 0 until Advise returns one. All delegates start null, so events
            // without a handler are ignored.
            this.m_dwCookie = 0;
            this.m_ConnEventDelegate = null;
            this.m_RecMsgEventDelegate = null;
            this.m_PushMsgEventDelegate = null;
            this.m_RecByteEventDelegate = null;
            this.m_ErrEventDelegate = null;
            this.m_CloseEventDelegate = null;
        }
    }
}
