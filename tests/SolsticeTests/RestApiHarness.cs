using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;

namespace SolsticeTests
{
    /// <summary>
    /// Runs the REST API in process through its own start, on a free port, with the manager
    /// stand-in on 127.0.0.1:9000, where ManagerWorker connects.
    /// </summary>
    [TestClass]
    public static class RestApiHarness
    {
        private static IWebHost restApi;
        private static WebApplication manager;

        public static HttpClient Client { get; private set; }

        public static string SessionId { get; } = Guid.NewGuid().ToString();

        public static readonly string[] QuietLogging = { "--Logging:LogLevel:Default=Warning" };

        [AssemblyInitialize]
        public static void Start(TestContext context)
        {
            StartManager();
            restApi = SolsticeRestApi.Program.BuildWebHost(QuietLogging.Concat(new[] { "--urls", $"http://127.0.0.1:{FreePort()}" }).ToArray());
            restApi.Start();
            Client = new HttpClient { BaseAddress = new Uri(restApi.ServerFeatures.Get<IServerAddressesFeature>().Addresses.First()) };
        }

        [AssemblyCleanup]
        public static void Stop()
        {
            restApi.StopAsync().Wait();
            StopManager();
        }

        public static void StartManager()
        {
            manager = ManagerStandIn.Program.Build(QuietLogging);
            manager.StartAsync().Wait();
        }

        public static void StopManager()
        {
            manager.StopAsync().Wait();
            manager.DisposeAsync().AsTask().Wait();
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Sends what a client sends: the session header unless told not to, and the body as JSON
        /// (a string is sent as the JSON text it holds, so "null" sends no data).
        /// </summary>
        public static (HttpStatusCode Status, string Body) Send(HttpMethod method, string route, object body = null, bool session = true)
        {
            var request = new HttpRequestMessage(method, route);
            if (session)
            {
                request.Headers.Add("SessionId", SessionId);
            }
            if (body != null)
            {
                request.Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            return Read(Client.Send(request));
        }

        /// <summary>
        /// Posts a form with one small file and the given values.
        /// </summary>
        public static (HttpStatusCode Status, string Body) SendForm(HttpMethod method, string route, string fieldName, string fileName, string fileText, params (string Name, string Value)[] values)
        {
            var form = new MultipartFormDataContent();
            if (fileName != null)
            {
                form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(fileText)), fieldName, fileName);
            }
            foreach (var (name, value) in values)
            {
                form.Add(new StringContent(value), name);
            }
            var request = new HttpRequestMessage(method, route) { Content = form };
            request.Headers.Add("SessionId", SessionId);
            return Read(Client.Send(request));
        }

        private static (HttpStatusCode Status, string Body) Read(HttpResponseMessage response)
        {
            return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// The manager stand-in answers with the message it was sent, so a reply that carries the
        /// route and each input shows that the manager received them.
        /// </summary>
        public static void AssertManagerWasSent((HttpStatusCode Status, string Body) reply, params string[] expected)
        {
            Assert.AreEqual(HttpStatusCode.OK, reply.Status, reply.Body);
            foreach (var text in expected)
            {
                StringAssert.Contains(reply.Body, text);
            }
        }
    }
}
