/*
 * Checks that four event providers pass a component's callbacks on to delegate handlers and detach
 * them correctly. Each test builds a ComponentStandIn for one source interface and gets the
 * matching `_Event` provider from its ComObject. It adds one handler per event, then calls Raise,
 * which runs an action that fires every callback in a fixed order; each handler appends a string
 * to a list, so the list's order matches the raise order. The same test then removes every handler
 * and expects nothing advised, re-adds one handler to show only it fires, and disposes the
 * provider with that handler still attached. The last test covers a failed construction, a refused
 * add, a handler added twice and the removal of handlers never added.
 */
namespace BelriVik.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using BelriVik.Stubs;
    using Xunit;

    /// <summary>
    /// Each test creates its own component, provider and list, so the tests share no state and can
    /// run in any order.
    /// </summary>
    public class EventSourceTests
    {
        [Fact]
        public void WebSocketEventsReachTheirHandlersUntilRemoved()
        {
            var component = new ComponentStandIn(typeof(_IWebSocketEvents));
            // All add and remove calls below go through this provider, which is built on the
            // component's ComObject rather than on the component itself.
            var events = ComponentStandIn.Events<_IWebSocketEvents_Event>(component.ComObject);
            var got = new List<string>();
            _IWebSocketEvents_onopenEventHandler onopen = () => got.Add("open");
            _IWebSocketEvents_oncloseEventHandler onclose = (code, reason, wasClean) => got.Add($"close {code} {reason} {wasClean}");
            _IWebSocketEvents_onmessageEventHandler onmessage = data => got.Add($"message {data}");
            _IWebSocketEvents_onerrorEventHandler onerror = data => got.Add($"error {data}");
            // The four callbacks fire in this order on every raise, so the expected arrays list
            // them in the same order. For example, onclose(1000, "bye", true) becomes "close 1000
            // bye True", because interpolation prints a bool as True.
            Action<_IWebSocketEvents> raise = s => { s.onopen(); s.onclose(1000, "bye", true); s.onmessage("hi"); s.onerror("lost"); };

            events.add_onopen(onopen);
            events.add_onclose(onclose);
            events.add_onmessage(onmessage);
            events.add_onerror(onerror);
            component.Raise(raise);
            Assert.Equal(new[] { "open", "close 1000 bye True", "message hi", "error lost" }, got);

            events.remove_onopen(onopen);
            events.remove_onclose(onclose);
            events.remove_onmessage(onmessage);
            events.remove_onerror(onerror);
            // Once the last handler is removed, the component reports zero advised connections for
            // this interface.
            Assert.Equal(0, component.Advised<_IWebSocketEvents>());

            got.Clear();
            events.add_onmessage(onmessage);
            component.Raise(raise);
            // Handlers can be added again after a full removal. Raise still fires all four
            // callbacks, but only onmessage has a handler, so the list holds a single entry.
            Assert.Equal(new[] { "message hi" }, got);

            ((IDisposable)events).Dispose();
            // Disposing while onmessage is still attached also brings the advised count to zero.
            Assert.Equal(0, component.Advised<_IWebSocketEvents>());
            got.Clear();
            component.Raise(raise);
            // The list is cleared before this raise, so Empty proves that no handler was reached
            // after Dispose.
            Assert.Empty(got);
        }

        [Fact]
        public void SocketServerEventsReachTheirHandlersUntilRemoved()
        {
            var component = new ComponentStandIn(typeof(_ISocketServerEvents));
            var connection = new ComponentStandIn(typeof(_IWebSocketConnectEvents));
            var events = ComponentStandIn.Events<_ISocketServerEvents_Event>(component.ComObject);
            var got = new List<string>();
            WebSocketConnect handedOn = null;
            _ISocketServerEvents_NewConnEventEventHandler newConn = connect => handedOn = connect;
            _ISocketServerEvents_RecMsgEventEventHandler recMsg = (handle, opCode, fullMsg, ps) => got.Add($"msg {handle} {opCode} {fullMsg} {ps}");
            _ISocketServerEvents_RecTextEventEventHandler recText = (handle, txtMsg) => got.Add($"text {handle} {txtMsg}");
            // byteArray arrives as object and is cast back to byte[]. Index 1 of {7, 8} is 8,
            // which gives "bytes 4 8 2".
            _ISocketServerEvents_RecByteEventEventHandler recByte = (handle, byteArray, dataLen) => got.Add($"bytes {handle} {((byte[])byteArray)[1]} {dataLen}");
            _ISocketServerEvents_HttpReqEventEventHandler httpReq = (handle, getPath, ps) => got.Add($"http {handle} {getPath} {ps}");
            _ISocketServerEvents_RecErrEventEventHandler recErr = (handle, errCode, text) => got.Add($"err {handle} {errCode} {text}");
            _ISocketServerEvents_CloseEventEventHandler close = (handle, ip) => got.Add($"close {handle} {ip}");
            Action<_ISocketServerEvents> raise = s =>
            {
                s.NewConnEvent(connection);
                s.RecMsgEvent(1, 2, "full", "p");
                s.RecTextEvent(3, "hello");
                s.RecByteEvent(4, new byte[] { 7, 8 }, 2);
                s.HttpReqEvent(5, "/index", "q");
                s.RecErrEvent(6, 10054, "reset");
                s.CloseEvent(7, "127.0.0.1");
            };

            events.add_NewConnEvent(newConn);
            events.add_RecMsgEvent(recMsg);
            events.add_RecTextEvent(recText);
            events.add_RecByteEvent(recByte);
            events.add_HttpReqEvent(httpReq);
            events.add_RecErrEvent(recErr);
            events.add_CloseEvent(close);
            component.Raise(raise);
            // Same checks reference identity, so the handler must receive the very object passed
            // to NewConnEvent, not a copy or wrapper.
            Assert.Same(connection, handedOn);
            Assert.Equal(new[] { "msg 1 2 full p", "text 3 hello", "bytes 4 8 2", "http 5 /index q", "err 6 10054 reset", "close 7 127.0.0.1" }, got);

            events.remove_NewConnEvent(newConn);
            events.remove_RecMsgEvent(recMsg);
            events.remove_RecTextEvent(recText);
            events.remove_RecByteEvent(recByte);
            events.remove_HttpReqEvent(httpReq);
            events.remove_RecErrEvent(recErr);
            events.remove_CloseEvent(close);
            Assert.Equal(0, component.Advised<_ISocketServerEvents>());

            got.Clear();
            events.add_RecTextEvent(recText);
            component.Raise(raise);
            // Only RecTextEvent was added again, so of the seven raised events only "text 3 hello"
            // is recorded.
            Assert.Equal(new[] { "text 3 hello" }, got);

            ((IDisposable)events).Dispose();
            Assert.Equal(0, component.Advised<_ISocketServerEvents>());
            got.Clear();
            component.Raise(raise);
            Assert.Empty(got);
        }

        [Fact]
        public void SocketFunctionEventsReachTheirHandlersUntilRemoved()
        {
            var component = new ComponentStandIn(typeof(_ISocketFunctionEvents));
            var events = ComponentStandIn.Events<_ISocketFunctionEvents_Event>(component.ComObject);
            var got = new List<string>();
            _ISocketFunctionEvents_ConnEventEventHandler conn = state => got.Add($"conn {state}");
            _ISocketFunctionEvents_RecErrEventEventHandler recErr = (errCode, err) => got.Add($"err {errCode} {err}");
            _ISocketFunctionEvents_RecSuccessEventEventHandler recSuccess = (handle, port, ip, param) => got.Add($"success {handle} {port} {ip} {param}");
            // Index 0 of the one-byte array {9} is 9, and dataLen is 1, which gives "bytes 4 9 1".
            _ISocketFunctionEvents_RecByteEventEventHandler recByte = (handle, recData, dataLen) => got.Add($"bytes {handle} {((byte[])recData)[0]} {dataLen}");
            _ISocketFunctionEvents_PushEventEventHandler push = (recStr, handle, ip, param) => got.Add($"push {recStr} {handle} {ip} {param}");
            _ISocketFunctionEvents_CloseEventEventHandler close = () => got.Add("close");
            Action<_ISocketFunctionEvents> raise = s =>
            {
                s.ConnEvent(true);
                s.RecErrEvent(2, "refused");
                s.RecSuccessEvent(3, 8080, "127.0.0.1", "p");
                s.RecByteEvent(4, new byte[] { 9 }, 1);
                // The last argument is the number 6 and prints as "6" in the push entry.
                s.PushEvent("news", 5, "127.0.0.1", 6);
                s.CloseEvent();
            };

            events.add_ConnEvent(conn);
            events.add_RecErrEvent(recErr);
            events.add_RecSuccessEvent(recSuccess);
            events.add_RecByteEvent(recByte);
            events.add_PushEvent(push);
            events.add_CloseEvent(close);
            component.Raise(raise);
            Assert.Equal(new[] { "conn True", "err 2 refused", "success 3 8080 127.0.0.1 p", "bytes 4 9 1", "push news 5 127.0.0.1 6", "close" }, got);

            events.remove_ConnEvent(conn);
            events.remove_RecErrEvent(recErr);
            events.remove_RecSuccessEvent(recSuccess);
            events.remove_RecByteEvent(recByte);
            events.remove_PushEvent(push);
            events.remove_CloseEvent(close);
            Assert.Equal(0, component.Advised<_ISocketFunctionEvents>());

            got.Clear();
            events.add_PushEvent(push);
            component.Raise(raise);
            Assert.Equal(new[] { "push news 5 127.0.0.1 6" }, got);

            ((IDisposable)events).Dispose();
            Assert.Equal(0, component.Advised<_ISocketFunctionEvents>());
            got.Clear();
            component.Raise(raise);
            Assert.Empty(got);
        }

        [Fact]
        public void WebSocketClientEventsReachTheirHandlersUntilRemoved()
        {
            var component = new ComponentStandIn(typeof(_IWebSocketClientEvents));
            var events = ComponentStandIn.Events<_IWebSocketClientEvents_Event>(component.ComObject);
            var got = new List<string>();
            _IWebSocketClientEvents_ConnEventEventHandler conn = success => got.Add($"conn {success}");
            _IWebSocketClientEvents_RecMsgEventEventHandler recMsg = (dataType, msg) => got.Add($"msg {dataType} {msg}");
            _IWebSocketClientEvents_PushMsgEventEventHandler pushMsg = (to, dataType, msg) => got.Add($"push {to} {dataType} {msg}");
            // Index 2 of {1, 2, 3} is 3, and dataLen is also 3, which gives "bytes 3 3".
            _IWebSocketClientEvents_RecByteEventEventHandler recByte = (bytes, dataLen) => got.Add($"bytes {((byte[])bytes)[2]} {dataLen}");
            _IWebSocketClientEvents_ErrEventEventHandler err = (detailErr, fatal, title) => got.Add($"err {detailErr} {fatal} {title}");
            _IWebSocketClientEvents_CloseEventEventHandler close = () => got.Add("close");
            Action<_IWebSocketClientEvents> raise = s =>
            {
                s.ConnEvent(true);
                s.RecMsgEvent(1, "hi");
                s.PushMsgEvent("all", 2, "news");
                s.RecByteEvent(new byte[] { 1, 2, 3 }, 3);
                // fatal is false and prints as "False" in the expected string "err 4 False
                // timeout".
                s.ErrEvent(4, false, "timeout");
                s.CloseEvent();
            };

            events.add_ConnEvent(conn);
            events.add_RecMsgEvent(recMsg);
            events.add_PushMsgEvent(pushMsg);
            events.add_RecByteEvent(recByte);
            events.add_ErrEvent(err);
            events.add_CloseEvent(close);
            component.Raise(raise);
            Assert.Equal(new[] { "conn True", "msg 1 hi", "push all 2 news", "bytes 3 3", "err 4 False timeout", "close" }, got);

            events.remove_ConnEvent(conn);
            events.remove_RecMsgEvent(recMsg);
            events.remove_PushMsgEvent(pushMsg);
            events.remove_RecByteEvent(recByte);
            events.remove_ErrEvent(err);
            events.remove_CloseEvent(close);
            Assert.Equal(0, component.Advised<_IWebSocketClientEvents>());

            got.Clear();
            events.add_ErrEvent(err);
            component.Raise(raise);
            Assert.Equal(new[] { "err 4 False timeout" }, got);

            ((IDisposable)events).Dispose();
            Assert.Equal(0, component.Advised<_IWebSocketClientEvents>());
            got.Clear();
            component.Raise(raise);
            Assert.Empty(got);
        }

        [Fact]
        public void ProvidersKeepTheirRulesOnErrorsAndRepeatedHandlers()
        {
            // An object that is no connection point container fails when the provider is made.
            var made = Assert.Throws<TargetInvocationException>(() => ComponentStandIn.Events<_ISocketFunctionEvents_Event>(new object()));
            // The provider is created through reflection, so the InvalidCastException from
            // treating a plain object as a connection point container arrives as the
            // InnerException of a TargetInvocationException.
            Assert.IsType<InvalidCastException>(made.InnerException);

            // A component that does not source the interface refuses the add, and nothing stays advised.
            var webSocket = new ComponentStandIn(typeof(_IWebSocketEvents));
            // Building a server-events provider on a component that sources only web socket events
            // succeeds. The failure comes at the first add.
            var server = ComponentStandIn.Events<_ISocketServerEvents_Event>(webSocket.ComObject);
            _ISocketServerEvents_RecTextEventEventHandler recText = (handle, txtMsg) => { };
            var refused = Assert.Throws<COMException>(() => server.add_RecTextEvent(recText));
            // The unchecked cast is needed because this HRESULT literal is above int.MaxValue as
            // an unsigned value. The test pins this exact error code.
            Assert.Equal(unchecked((int)0x80040200), refused.ErrorCode);
            server.remove_RecTextEvent(recText);
            Assert.Equal(0, webSocket.Advised<_IWebSocketEvents>());

            // A handler added twice needs two removes.
            var function = new ComponentStandIn(typeof(_ISocketFunctionEvents));
            var functionEvents = ComponentStandIn.Events<_ISocketFunctionEvents_Event>(function.ComObject);
            int closes = 0;
            _ISocketFunctionEvents_CloseEventEventHandler close = () => closes++;
            functionEvents.add_CloseEvent(close);
            functionEvents.add_CloseEvent(close);
            // The two adds count separately, so one remove leaves one registration, and the raise
            // below runs close exactly once.
            functionEvents.remove_CloseEvent(close);
            function.Raise<_ISocketFunctionEvents>(s => s.CloseEvent());
            Assert.Equal(1, closes);
            functionEvents.remove_CloseEvent(close);
            // The second remove takes the last registration, and the sink is no longer advised.
            Assert.Equal(0, function.Advised<_ISocketFunctionEvents>());

            // Removing a handler never added does nothing, before any add and beside another handler.
            var webSocketEvents = ComponentStandIn.Events<_IWebSocketEvents_Event>(webSocket.ComObject);
            _IWebSocketEvents_onerrorEventHandler onerror = data => { };
            // Removing a handler before any add must be a silent no-op.
            webSocketEvents.remove_onerror(onerror);
            webSocketEvents.add_onerror(onerror);
            // A new lambda is a different delegate from onerror and matches no registration.
            // onerror stays attached, so the count remains 1.
            webSocketEvents.remove_onerror(data => { });
            Assert.Equal(1, webSocket.Advised<_IWebSocketEvents>());

            // Under Mono a provider that still holds handlers when the process ends aborts it, so none is left.
            webSocketEvents.remove_onerror(onerror);
        }
    }
}
