/*
 * Tests the messaging and service types on their own, with small fakes in place of what a running
 * service supplies. Socket records what a connection sends and whether it was closed, TestServer
 * exposes the protected raise methods, and Zone raises change notices. Tests drive these fakes
 * directly, for example by calling the socket callbacks that a successful Connection.Initialize
 * attached, and then check the events and stored values that result.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Fleck;
using MelnoNia.Framework.Manager;
using MelnoNia.Framework.Messaging;
using MelnoNia.Framework.Server;
using MelnoNia.Framework.Utility;
using Microsoft.VisualStudio.TestTools.UnitTesting;

[assembly: Guid("5b0f6d3e-2a61-4c1e-9a57-3f0e8c2d7b41")]

namespace SolsticeTests
{
    /// <summary>
    /// Messaging and the service parts that a manager service builds on, with the socket, server
    /// and notifier handed in as such a service would.
    /// </summary>
    [TestClass]
    public class ServiceTests
    {
        /// <summary>
        /// Fake socket that is also its own connection info, so the Id, address and port come from
        /// one object. It records each sent message and whether Close was called, and does no I/O.
        /// </summary>
        private class Socket : IWebSocketConnection, IWebSocketConnectionInfo
        {
            public Action OnOpen { get; set; }
            public Action OnClose { get; set; }
            public Action<string> OnMessage { get; set; }
            public IWebSocketConnectionInfo ConnectionInfo => this;
            /// <summary>
            /// A fresh Guid for each socket lets the connection test check that the connection
            /// takes its Id from the socket once initialized.
            /// </summary>
            public Guid Id { get; } = Guid.NewGuid();
            public string ClientIpAddress => "127.0.0.1";
            public int ClientPort => 50123;
            public List<string> Sent { get; } = new List<string>();
            public bool Closed { get; private set; }

            /// <summary>
            /// Completes at once, so a caller awaiting a send never waits.
            /// </summary>
            public Task Send(string message)
            {
                Sent.Add(message);
                return Task.CompletedTask;
            }

            public void Close()
            {
                Closed = true;
            }
        }

        /// <summary>
        /// The lifecycle overrides report success and do nothing, which leaves only the event
        /// raising under test. Receive and Work reach the base class's protected trigger methods.
        /// </summary>
        private class TestServer : Server
        {
            public override bool Initialize() => true;
            public override bool Start() => true;
            public override void Stop() { }
            public void Receive(Connection connection, string data) => TriggerClientRequest(connection, data);
            public void Work(Request request) => TriggerWorkRequest(request);
        }

        private class Zone : PropertyChangedNotifier
        {
            private int level;

            /// <summary>
            /// Every set raises a change, even to the same value. The old value is captured before
            /// the field is overwritten.
            /// </summary>
            public int Level
            {
                get => level;
                set
                {
                    var old = level;
                    level = value;
                    FirePropertyChanged(oldValue: old, newValue: value);
                }
            }
        }

        [TestMethod]
        public void Request_KeepsParametersAndRuntimeData()
        {
            var request = new Request();
            // Overwriting an existing key still reports success, and the later value wins.
            Assert.IsTrue(request.SetParameter("Command", "GET /api/About"));
            Assert.IsTrue(request.SetParameter("Command", "GET /api/IsAlive"));
            // An empty value or an empty key is refused and leaves the stored value alone, as the
            // next assert shows.
            Assert.IsFalse(request.SetParameter("Command", ""));
            Assert.IsFalse(request.SetParameter("", "x"));
            Assert.AreEqual("GET /api/IsAlive", request.GetParameter("Command"));
            // A missing key reads as an empty string, not null.
            Assert.AreEqual("", request.GetParameter("Missing"));
            Assert.IsFalse(request.IsBad);
            // IsBad follows the RequestIsBad parameter and turns on only for exactly "true";
            // "True" leaves it false.
            request.SetParameter("RequestIsBad", "True");
            Assert.IsFalse(request.IsBad);
            request.SetParameter("RequestIsBad", "true");
            Assert.IsTrue(request.IsBad);
            Assert.IsTrue(request.SetRuntimeData("Started", 5));
            // A null runtime value is refused, so reading that key gives null, as if it had never
            // been set.
            Assert.IsFalse(request.SetRuntimeData("Empty", null));
            Assert.AreEqual(5, request.GetRuntimeData("Started"));
            Assert.IsNull(request.GetRuntimeData("Empty"));
        }

        [TestMethod]
        public void Connection_RaisesTheSocketsEventsAndAnswersThroughIt()
        {
            var connection = new Connection();
            // Before Initialize the connection reports an empty Guid, an empty address and port 0.
            Assert.AreEqual((Guid.Empty, "", 0), (connection.Id, connection.ClientIpAddress, connection.ClientPort));
            Assert.IsFalse(connection.Initialize(null));

            var socket = new Socket();
            var events = new List<string>();
            connection.ConnectionOpened += (s, c) => events.Add("opened");
            // The message event's Key is the connection itself, so the recorded text ends in True
            // when it matches.
            connection.ConnectionMessage += (s, m) => events.Add("message:" + m.Value + (m.Key == connection));
            connection.ConnectionClosed += (s, c) => events.Add("closed");
            Assert.IsTrue(connection.Initialize(socket));
            // Calling the fake's callbacks stands in for socket traffic; they are only there
            // because Initialize succeeded above.
            socket.OnOpen();
            socket.OnMessage("GET /api/Devices");
            socket.OnClose();
            connection.Send("reply");
            connection.Close();

            // Events arrive in socket order. Send and Close still reach the socket after the close
            // callback.
            CollectionAssert.AreEqual(new[] { "opened", "message:GET /api/DevicesTrue", "closed" }, events);
            CollectionAssert.AreEqual(new[] { "reply" }, socket.Sent);
            Assert.IsTrue(socket.Closed);
            Assert.AreEqual((socket.Id, "127.0.0.1", 50123), (connection.Id, connection.ClientIpAddress, connection.ClientPort));
        }

        [TestMethod]
        public void Server_RaisesClientRequestsAndWorkOnlyWithContent()
        {
            var server = new TestServer();
            var requests = new List<string>();
            var work = new List<Request>();
            server.ClientRequest += (s, r) => requests.Add(r.Value);
            server.WorkRequested += (s, r) => work.Add(r);
            var connection = new Connection();
            var request = new Request();

            // Only this call reaches ClientRequest. Empty data and a null connection are dropped,
            // and a null request likewise never raises WorkRequested.
            server.Receive(connection, "{\"Command\":\"GET /api/About\"}");
            server.Receive(connection, "");
            server.Receive(null, "ignored");
            server.Work(request);
            server.Work(null);

            CollectionAssert.AreEqual(new[] { "{\"Command\":\"GET /api/About\"}" }, requests);
            CollectionAssert.AreEqual(new[] { request }, work);
        }

        [TestMethod]
        public void SingleInstanceDetector_LetsOnlyTheFirstInstanceLaunch()
        {
            var entry = Assembly.GetEntryAssembly();
            // Makes this test assembly, which carries the Guid attribute above, the entry assembly
            // while the detectors run. The original is put back in finally so other tests see it.
            Assembly.SetEntryAssembly(typeof(ServiceTests).Assembly);
            try
            {
                using (var first = new SingleInstanceDetector())
                {
                    Assert.IsTrue(first.CanLaunch);
                    // The first instance is still held inside the block, so a second is refused.
                    // Both are disposed at the end of the block, which frees the next detector.
                    using var second = new SingleInstanceDetector();
                    Assert.IsFalse(second.CanLaunch);
                }
                using var afterFirst = new SingleInstanceDetector();
                Assert.IsTrue(afterFirst.CanLaunch);
            }
            finally
            {
                Assembly.SetEntryAssembly(entry);
            }
        }

        [TestMethod]
        public void PropertyChangedNotifier_RaisesOldAndNewValues()
        {
            var zone = new Zone();
            var changes = new List<PropertyChangedWithValuesEventArgs>();
            // The handler casts to the args type that carries values, so the test fails if plain
            // PropertyChanged args are raised.
            zone.PropertyChanged += (s, e) => changes.Add((PropertyChangedWithValuesEventArgs)e);
            zone.Level = 4;
            zone.Level = 9;
            Assert.AreEqual(2, changes.Count);
            // The second change goes from 4 to 9. The property name arrives as Level even though
            // the setter passes only the values.
            Assert.AreEqual(("Level", 4, 9), (changes[1].PropertyName, changes[1].OldValue, changes[1].NewValue));
        }

        [TestMethod]
        public void FrameworkExtensions_CompareJoinAndAdd()
        {
            var zone = new Zone { Level = 3 };
            // JsonCompare matches by serialized content, so two distinct instances with equal
            // Level compare true; null compares false.
            Assert.IsTrue(zone.JsonCompare(new Zone { Level = 3 }));
            Assert.IsFalse(zone.JsonCompare(new Zone { Level = 4 }));
            Assert.IsFalse(zone.JsonCompare(null));
            // A string "3" and an integer 3 serialize differently, so they do not match.
            Assert.IsFalse(((object)"3").JsonCompare(3));
            Assert.AreEqual("(a, b)", new List<string> { "a", "b" }.StringListToString());

            var list = new BindingList<string> { "a" };
            // AddRange takes either another list or loose items, and appends them in order.
            list.AddRange(new BindingList<string> { "b" });
            list.AddRange("c", "d");
            CollectionAssert.AreEqual(new[] { "a", "b", "c", "d" }, list);

            var byKey = new Dictionary<string, List<int>>();
            // The first value for a key creates its list and later values append to it, giving 1
            // then 3.
            byKey.AddCollectionValue("odd", 1);
            byKey.AddCollectionValue("odd", 3);
            CollectionAssert.AreEqual(new[] { 1, 3 }, byKey["odd"]);
        }
    }
}
