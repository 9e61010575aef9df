namespace BelriVik.Example
{
    using System;
    using BelriVik.Stubs;

    public static class Program
    {
        public static void Main()
        {
            // The host's part: the component's COM object, and its events as the runtime hands them out.
            var server = new ComponentStandIn(typeof(_ISocketServerEvents));
            var connection = new ComponentStandIn(typeof(_IWebSocketConnectEvents));
            // Events builds the provider named by the _Event interface's attribute, as the runtime
            // does on a cast, so the handlers below are advised on the server object.
            var events = ComponentStandIn.Events<_ISocketServerEvents_Event>(server.ComObject);

            _ISocketServerEvents_NewConnEventEventHandler onNewConn = connect => Console.WriteLine("new connection: " + (connect == connection ? "the connection object" : "another object"));
            _ISocketServerEvents_RecTextEventEventHandler onRecText = (handle, txtMsg) => Console.WriteLine("text from " + handle + ": " + txtMsg);
            _ISocketServerEvents_CloseEventEventHandler onClose = (handle, ip) => Console.WriteLine("closed " + handle + " from " + ip);
            events.add_NewConnEvent(onNewConn);
            events.add_RecTextEvent(onRecText);
            events.add_CloseEvent(onClose);

            server.Raise<_ISocketServerEvents>(s => s.NewConnEvent(connection));
            server.Raise<_ISocketServerEvents>(s => s.RecTextEvent(1, "hello"));
            server.Raise<_ISocketServerEvents>(s => s.RecTextEvent(1, "goodbye"));
            server.Raise<_ISocketServerEvents>(s => s.CloseEvent(1, "127.0.0.1"));

            // Remove matches by delegate equality, so the same delegate instances that were added
            // are passed back.
            events.remove_NewConnEvent(onNewConn);
            events.remove_RecTextEvent(onRecText);
            events.remove_CloseEvent(onClose);
        }
    }
}
