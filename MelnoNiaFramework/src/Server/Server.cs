/*
 * Abstract server base that keeps a list of connections and exposes two events. ClientRequest
 * carries a connection with its raw text, and WorkRequested carries a Request. Derived servers
 * raise them through the protected triggers, which skip null connections, empty text and null
 * requests.
 */
using System;
using System.Collections.Generic;
using MelnoNia.Framework.Messaging;

namespace MelnoNia.Framework.Server
{
    public abstract class Server : Servicer
    {
        //Connection related
        protected List<Connection> Connections { get; set; } = new List<Connection>();

        // Managed triggers
        public event EventHandler<KeyValuePair<Connection, string>> ClientRequest;
        protected void TriggerClientRequest(Connection connection, string requestData)
        {
            if(connection != null && !string.IsNullOrEmpty(requestData))
            {
                ClientRequest?.Invoke(this, new KeyValuePair<Connection, string>(connection, requestData));
            }
        }
        public event EventHandler<Request> WorkRequested;
        protected void TriggerWorkRequest(Request request)
        {
            if (request != null)
            {
                WorkRequested?.Invoke(this, request);
            }
        }
    }
}
