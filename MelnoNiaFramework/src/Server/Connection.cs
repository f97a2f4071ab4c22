/*
 * Wraps one Fleck web socket and turns its open, close and message callbacks into .NET events.
 * Initialize stores the socket and points its callbacks at private handlers, which raise
 * ConnectionOpened, ConnectionClosed or ConnectionMessage with this connection as both sender and
 * data. A message that arrives before any open is logged as a warning but still raised. Until
 * Initialize succeeds, the identity properties return empty defaults, and Send and Close do
 * nothing.
 */
using System;
using System.Collections.Generic;
using Fleck;

namespace MelnoNia.Framework.Server
{
    public class Connection
    {
        public event EventHandler<Connection> ConnectionOpened;
        protected void TriggerConnectionOpened(Connection connection)
        { 
            WasConnectionOpenTriggered = true;
            ConnectionOpened?.Invoke(this, connection);
        }

        public event EventHandler<Connection> ConnectionClosed;
        protected void TriggerConnectionClosed(Connection connection)
        {
            ConnectionClosed?.Invoke(this, connection);
        }

        public event EventHandler<KeyValuePair<Connection,string>> ConnectionMessage;
        protected void TriggerConnectionMessage(string message)
        {
            if (!WasConnectionOpenTriggered)
            {
                // This only logs; the message is still passed on below.
                Console.WriteLine($"\n\n********** WARNING! TriggerConnectionMessage fired before TriggerConnectionOpened, time: {DateTime.Now} **********\n\n");
            }
            ConnectionMessage?.Invoke(this, new KeyValuePair<Connection, string>(this, message));
        }

        public bool Initialize(IWebSocketConnection webSocketConnection)
        {
            bool result = false;

            // A null socket returns false and leaves any earlier socket and its wiring in place.
            if(webSocketConnection != null)
            {
                WebSocketConnection = webSocketConnection;
                
                // Assigning replaces any handler already set on that socket, so the socket reports
                // only to this wrapper.
                WebSocketConnection.OnOpen = OnConnectionOpened;
                WebSocketConnection.OnClose = OnConnectionClosed;
                WebSocketConnection.OnMessage = OnConnectionMessage;

                result = true;
            }

            return result;
        }
        /// <summary>
        /// Before a socket is set, these read as Guid.Empty, an empty string and port 0.
        /// </summary>
        public Guid Id => WebSocketConnection?.ConnectionInfo?.Id ?? Guid.Empty;
        public string ClientIpAddress => WebSocketConnection?.ConnectionInfo?.ClientIpAddress ?? string.Empty;
        public int ClientPort => WebSocketConnection?.ConnectionInfo?.ClientPort ?? 0;
        private IWebSocketConnection WebSocketConnection { get; set; }
        /// <summary>
        /// Set on the first open and never cleared, so messages after a close raise no warning.
        /// </summary>
        private bool WasConnectionOpenTriggered { get; set; } = false;

        public void Close()
        {
            WebSocketConnection?.Close();
        }
        private void OnConnectionOpened()
        {
            TriggerConnectionOpened(this);
        }

        private void OnConnectionClosed()
        {
            TriggerConnectionClosed(this);
        }

        private void OnConnectionMessage(string message)
        {
            TriggerConnectionMessage(message);
        }

        public void Send(string responseData)
        {
            WebSocketConnection?.Send(responseData);
        }
    }
}
