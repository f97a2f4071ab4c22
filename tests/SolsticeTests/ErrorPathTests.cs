/*
 * Drives the REST controllers through the shared harness to check the rejections they make
 * themselves and what they pass to the manager when input is missing or unusual. `Send` and
 * `SendForm` return a status and body pair, where the body echoes what the manager was sent.
 * `AssertManagerWasSent` looks for fragments in that body. A separate test calls the shared
 * failure mapping directly through a thin subclass to pin which manager code becomes which HTTP
 * result.
 */
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;
using SolsticeRestApi.Controllers;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    /// <summary>
    /// The error checks the controllers make themselves, what the manager gets when input is
    /// missing, and how the manager's codes become HTTP results.
    /// </summary>
    [TestClass]
    public class ErrorPathTests
    {
        [TestMethod]
        public void ControllerChecks_AnswerForMissingInputAndRepliesKeepTheirText()
        {
            // 3800 one-byte and 100 two-byte characters make 4000 bytes in UTF-8. The test expects
            // the multi-byte tail to arrive whole, with no U+FFFD replacement character from a
            // split sequence.
            var text = new string('A', 3800) + new string('é', 100);
            var label = Send(HttpMethod.Post, "api/Label", new { Label = new { Text = text } });
            AssertManagerWasSent(label, new string('é', 100));
            Assert.IsFalse(label.Body.Contains('\uFFFD'));

            // With no body, the request handed to the manager carries an empty ApiVersion.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Settings/AlertEmail"), "\"ApiVersion\":\"\"");
            // Sent without the session header, a null body is rejected with this exact text.
            Assert.AreEqual((HttpStatusCode.BadRequest, "No credentials provided."), Send(HttpMethod.Post, "api/Login", "null", session: false));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Put, "api/User/info", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot device network settings"), Send(HttpMethod.Put, "api/DeviceNetworkSettings/SN1", "{\"DeviceNetworkSettings\":null}"));
            // Every AssetGroup route must reject both a JSON null and an empty object with "forgot
            // data".
            foreach (var (method, route) in new[] { (HttpMethod.Post, "api/AssetGroup"), (HttpMethod.Put, "api/AssetGroup"), (HttpMethod.Put, "api/AssetGroup/Assign"), (HttpMethod.Delete, "api/AssetGroup") })
            {
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(method, route, "null"), route);
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(method, route, new { }), route);
            }

            var form = new MultipartFormDataContent
            {
                { new ByteArrayContent("layout"u8.ToArray()), "layoutFile", "Room1.tmf" },
                { new ByteArrayContent("cdi"u8.ToArray()), "cdiFile", "Room2.cdi" }
            };
            var request = new HttpRequestMessage(HttpMethod.Post, "api/Devices/Tesira/Layout/Import") { Content = form };
            // Added by hand because this request is built directly rather than through `Send`.
            request.Headers.Add("SessionId", SessionId);
            var layout = JObject.Parse(Client.Send(request).Content.ReadAsStringAsync().Result);
            // The reply leaves both cdi fields empty even though a cdi file part was sent.
            Assert.AreEqual("", layout.Value<string>("CdiFilename"));
            Assert.AreEqual("", layout.Value<string>("CdiFilepath"));

            // The form carries a certificate file plus one interface description whose Method is
            // null.
            var dot1x = SendForm(HttpMethod.Put, "api/Device8021X/Configuration/SN3", "VoIPSlot2_RootCertificate", "root.pem", "ROOT",
                ("Interface0", "{\"Interface\":\"voip\",\"Method\":null,\"Slot\":\"2\"}"));
            AssertManagerWasSent(dot1x, "PUT /api/Device8021X/Configuration/{id}");
            // Item3 holds the manager's request as a JSON string, and its Interfaces array has a
            // single entry.
            var voip = (JObject)JObject.Parse(JObject.Parse(dot1x.Body).Value<string>("Item3"))["Interfaces"].Single();
            Assert.AreEqual("2", voip.Value<string>("Slot"));
            // The certificate file's bytes arrive Base64-encoded in RootCertificate.
            Assert.AreEqual("ROOT", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(voip.Value<string>("RootCertificate"))));

            foreach (var query in new[] { "Capability", "Configuration" })
            {
                // Both VoIP queries send the manager an empty Item4.
                AssertManagerWasSent(Send(HttpMethod.Get, "api/Devices/Extended/VoIP/" + query + "/SN2"), "GET /api/Devices/Extended/VoIP/" + query + "/{id}", "\"Item4\":\"\"");
            }

            // A 31 MiB upload still reaches the manager with its file name.
            var firmware = SendForm(HttpMethod.Post, "api/Firmware", "firmware", "large.fw", new string('x', 31 * 1024 * 1024));
            AssertManagerWasSent(firmware, "POST /api/Firmware", "large.fw");
        }

        /// <summary>
        /// Hands a manager reply to the mapping every controller uses.
        /// </summary>
        private class ReportingController : SolsticeController
        {
            public ReportingController()
            {
                // Gives the controller a real `HttpContext`, so tests can read the headers its
                // response sets.
                ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext() };
            }

            public IActionResult Report(string code, string message)
            {
                return ReportFailure(new Dictionary<string, string> { ["Code"] = code, ["Message"] = message, ["Data"] = "" }, 0, "");
            }
        }

        [TestMethod]
        public void ReportFailure_MapsTheManagersCodes()
        {
            var passwordMessage = "The specified network password is not correct.";
            // A 400 carrying this particular message returns the message in the body; any other
            // 400 message gives a bare BadRequest.
            Assert.AreEqual(passwordMessage, ((BadRequestObjectResult)new ReportingController().Report("400", passwordMessage)).Value);
            Assert.IsInstanceOfType(new ReportingController().Report("400", "bad input"), typeof(BadRequestResult));

            var unauthorized = new ReportingController();
            Assert.AreEqual(401, ((StatusCodeResult)unauthorized.Report("401", "")).StatusCode);
            // A 401 also sets the WWW-Authenticate header.
            Assert.AreEqual("None realm=SageVue", unauthorized.Response.Headers["WWW-Authenticate"].ToString());

            Assert.AreEqual(406, ((StatusCodeResult)new ReportingController().Report("406", "")).StatusCode);
            // Code "0" maps to a 500.
            Assert.AreEqual(500, ((StatusCodeResult)new ReportingController().Report("0", "")).StatusCode, "no usable reply is a server error");

            var unlisted = new ReportingController();
            // An unlisted code such as 418 maps to Unauthorized, but without the header a real 401
            // sets.
            Assert.IsInstanceOfType(unlisted.Report("418", ""), typeof(UnauthorizedResult));
            Assert.IsFalse(unlisted.Response.Headers.ContainsKey("WWW-Authenticate"));
        }
    }
}
