/*
 * Exercises the sign-in, session and status routes through the shared REST harness, then CORS and
 * a standalone start of the program in development mode. Most tests send a request with or without
 * the harness session and check the reply's status, or the command and fragments it carries. The
 * heartbeat test stops the manager and restarts it in finally, so later tests still find it
 * running. The last test launches a separate process on a free port and polls it until it answers.
 */
using System.Diagnostics;
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    [TestClass]
    public class SessionTests
    {
        [TestMethod]
        public void Login_SendsTheCredentialsToTheManager()
        {
            var reply = Send(HttpMethod.Post, "api/Login", new { Credentials = new { UserName = "ana", Password = "pw" } }, session: false);
            // Only the user name is asserted; the password is sent but not checked as a fragment.
            AssertManagerWasSent(reply, "POST /api/Login", "ana");
        }

        [TestMethod]
        public void LoginMfa_SendsTheCodeToTheManager()
        {
            var reply = Send(HttpMethod.Post, "api/Login/LoginMfa", new { Credentials = new { UserName = "ana", Password = "pw", MfaCode = "123456" } }, session: false);
            // The MFA code must pass through along with the user name.
            AssertManagerWasSent(reply, "POST /api/Login/LoginMfa", "ana", "123456");
        }

        [TestMethod]
        public void SendMfaCode_SendsTheTargetToTheManager()
        {
            var reply = Send(HttpMethod.Post, "api/Login/SendMfaCode", new { UserName = "ana", Method = "Email", Target = "ana@example.com" }, session: false);
            // Only the target is asserted, not the delivery method.
            AssertManagerWasSent(reply, "POST /api/Login/SendMfaCode", "ana@example.com");
        }

        [TestMethod]
        public void Logout_WithASession_Answers200()
        {
            Assert.AreEqual(HttpStatusCode.OK, Send(HttpMethod.Get, "api/Logout").Status);
        }

        [TestMethod]
        public void About_SendsTheSessionToTheManager()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/About"), "GET /api/About", SessionId);
        }

        [TestMethod]
        public void Startup_GivesVersionAndCopyright()
        {
            var reply = Send(HttpMethod.Get, "api/Startup", session: false);
            AssertManagerWasSent(reply, "REST API v1.0.0.0", "Copyright");
        }

        [TestMethod]
        public void IsAlive_BeatsOnlyWhileTheManagerAnswers()
        {
            // Heartbeat.Beating is true while the manager runs.
            Assert.IsTrue(JObject.Parse(Send(HttpMethod.Get, "api/IsAlive", session: false).Body)["Heartbeat"].Value<bool>("Beating"));
            StopManager();
            try
            {
                // With the manager stopped, the route still answers 200 and reports the heartbeat
                // as not beating instead of failing.
                var reply = Send(HttpMethod.Get, "api/IsAlive", session: false);
                Assert.AreEqual(HttpStatusCode.OK, reply.Status);
                Assert.IsFalse(JObject.Parse(reply.Body)["Heartbeat"].Value<bool>("Beating"));
            }
            finally
            {
                // Restarting in finally keeps the manager up for other tests even if an assert
                // fails.
                StartManager();
            }
        }

        [TestMethod]
        public void Activation_IsRefused()
        {
            // Activation answers 403 even without a session.
            Assert.AreEqual(HttpStatusCode.Forbidden, Send(HttpMethod.Post, "api/Activation", new { Key = "ABCD-1234" }, session: false).Status);
        }

        [TestMethod]
        public void SessionRoutes_RefuseWhatTheyCheck()
        {
            // An empty password counts as no credentials.
            var reply = Send(HttpMethod.Post, "api/Login", new { Credentials = new { UserName = "ana", Password = "" } }, session: false);
            Assert.AreEqual((HttpStatusCode.BadRequest, "No credentials provided."), reply);
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, "api/Logout", session: false));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, "api/About", session: false));
            // A literal JSON null gives "forgot data" with no session needed.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Post, "api/Activation", "null", session: false));
        }

        [TestMethod]
        public void Cors_OutsideDevelopment_AllowsOnlyThisMachine()
        {
            // Outside development, only the local origin gets an Access-Control-Allow-Origin
            // header. The origin is passed as the assert message so a failure shows which case
            // broke.
            foreach (var (origin, allowed) in new[] { ("http://localhost", true), ("http://elsewhere.example", false) })
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "api/Startup");
                request.Headers.Add("Origin", origin);
                var response = Client.Send(request);
                Assert.AreEqual(allowed, response.Headers.Contains("Access-Control-Allow-Origin"), origin);
            }
        }

        /// <summary>
        /// Started as the README starts it, so that Swagger finds the documentation file named
        /// after the program.
        /// </summary>
        [TestMethod]
        public void Start_InDevelopment_ServesSwaggerAndAnyOrigin()
        {
            // A fresh free port keeps this process from clashing with the harness's host.
            var url = $"http://127.0.0.1:{FreePort()}";
            // Runs the built program through dotnet, with its base directory as the working
            // directory, the chosen URL and the Development environment.
            var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "SolsticeRestApi.dll"), "--urls", url, "--environment", "Development" })
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true
            };
            using var process = Process.Start(start);
            try
            {
                using var client = new HttpClient { BaseAddress = new Uri(url) };
                var request = new HttpRequestMessage(HttpMethod.Get, "swagger/v1/swagger.json");
                request.Headers.Add("Origin", "http://elsewhere.example");
                HttpResponseMessage response = null;
                // Polls for up to 60 tries, 500 ms apart, about 30 seconds in all, while the
                // process starts up; until it listens, a send throws HttpRequestException.
                for (var tries = 0; response == null && tries < 60; ++tries)
                {
                    try
                    {
                        response = client.Send(request);
                    }
                    catch (HttpRequestException)
                    {
                        Thread.Sleep(500);
                        // HttpClient refuses to send the same HttpRequestMessage twice, so each
                        // retry builds a new one with the Origin header.
                        request = new HttpRequestMessage(HttpMethod.Get, "swagger/v1/swagger.json");
                        request.Headers.Add("Origin", "http://elsewhere.example");
                    }
                }
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
                var paths = JObject.Parse(response.Content.ReadAsStringAsync().Result)["paths"];
                // Each listed route must appear under the Swagger document's paths.
                foreach (var route in new[] { "/api/Login", "/api/Login/LoginMfa", "/api/Login/SendMfaCode", "/api/Logout", "/api/IsAlive", "/api/About" })
                {
                    Assert.IsNotNull(paths[route], route);
                }
                // In development any origin is allowed, so the header holds a single *.
                Assert.AreEqual("*", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
            }
            finally
            {
                // Killed in finally so the child process does not outlive the test.
                process.Kill();
            }
        }
    }
}
