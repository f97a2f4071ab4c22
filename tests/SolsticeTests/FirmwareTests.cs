/*
 * Drives each firmware family's REST routes through the in-process harness: Tesira at
 * api/Firmware, then Atom, Devio and Extended. Each happy-path test runs list, update, import and
 * remove, plus an updatability query for all but Extended. Each call expects status OK and a reply
 * that contains its route label and inputs. Import goes through AssertImported, which is told the
 * form field and the reply keys that route uses for path and name. The last test sends requests
 * that lack a session, a file or a body and expects the exact 400 message for each.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    [TestClass]
    public class FirmwareTests
    {
        /// <summary>
        /// One remove body is shared by all four routes, and each DELETE expects the file name to
        /// come back in the reply.
        /// </summary>
        private static readonly object Remove = new { FirmwareRemove = new { FileName = "old.fw" } };

        /// <summary>
        /// Uploads a small firmware file; the manager is sent where it was put and its name, and
        /// the temporary file is gone once the call returns.
        /// </summary>
        private static void AssertImported(string route, string fieldName, string pathName, string nameName)
        {
            // SendForm attaches the text as the file's bytes under fieldName, adds the session
            // header and returns the status and body.
            var reply = SendForm(HttpMethod.Post, route, fieldName, "update_1.2.3.fw", "firmware bytes");
            AssertManagerWasSent(reply, "POST /" + route, "update_1.2.3.fw");
            // The reply is parsed as JSON so the temporary path and the file name can be read by
            // the keys the caller names, which differ per route.
            var sent = JObject.Parse(reply.Body);
            Assert.AreEqual("update_1.2.3.fw", sent.Value<string>(nameName));
            var tempFilePath = sent.Value<string>(pathName);
            // The upload must have been stored under the system temp folder, and it must already
            // be gone when the reply arrives.
            StringAssert.StartsWith(tempFilePath, Path.GetTempPath());
            Assert.IsFalse(File.Exists(tempFilePath));
        }

        [TestMethod]
        public void TesiraFirmware_IsListedUpdatedImportedAndRemoved()
        {
            // A GET without a body is expected to carry only the session id, which Send adds as a
            // header by default.
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware"), "GET /api/Firmware", SessionId);
            // Credentials travel inside each device entry, but only the user name is checked in
            // the reply.
            var update = new { FirmwareUpdate = new { FirmwareVersion = "4.2.0", Devices = new[] { new { DeviceSerialNumber = "SN1", UserName = "tech", Password = "secret" } } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Firmware", update), "PUT /api/Firmware", "4.2.0", "SN1", "tech");
            AssertImported("api/Firmware", "firmware", "Filepath", "Filename");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Firmware", Remove), "DELETE /api/Firmware", "old.fw");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware/Updatability"), "GET /api/Firmware/Updatability", SessionId);
        }

        [TestMethod]
        public void AtomFirmware_IsListedUpdatedImportedAndRemoved()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware/Atom"), "GET /api/Firmware/Atom", SessionId);
            var update = new { FirmwareUpdate = new { FirmwareVersion = "2.1", Devices = new[] { new { DeviceSerialNumber = "A1" } } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Firmware/Atom", update), "PUT /api/Firmware/Atom", "2.1", "A1");
            // Atom, Devio and Extended imports read the file from the formFile field and report
            // path and name under Item3 and Item4.
            AssertImported("api/Firmware/Atom", "formFile", "Item3", "Item4");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Firmware/Atom", Remove), "DELETE /api/Firmware/Atom", "old.fw");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware/Atom/Updatability"), "GET /api/Firmware/Atom/Updatability", SessionId);
        }

        [TestMethod]
        public void DevioFirmware_IsListedUpdatedImportedAndRemoved()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware/Devio"), "GET /api/Firmware/Devio", SessionId);
            var update = new { FirmwareUpdate = new { FirmwareVersion = "3.0", Devices = new[] { new { DeviceSerialNumber = "D1" } } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Firmware/Devio", update), "PUT /api/Firmware/Devio", "3.0", "D1");
            AssertImported("api/Firmware/Devio", "formFile", "Item3", "Item4");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Firmware/Devio", Remove), "DELETE /api/Firmware/Devio", "old.fw");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware/Devio/Updatability"), "GET /api/Firmware/Devio/Updatability", SessionId);
        }

        [TestMethod]
        public void ExtendedFirmware_IsListedUpdatedImportedAndRemoved()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Firmware/Extended"), "GET /api/Firmware/Extended", SessionId);
            // The Extended update has no FirmwareUpdate wrapper: the file path and device list sit
            // at the top level, and each device also names its type.
            var update = new { FirmwarePath = "qtpro_5.0.bin", Devices = new[] { new { DeviceSerialNumber = "Q1", DeviceType = "QtPro", UserName = "tech" } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Firmware/Extended", update), "PUT /api/Firmware/Extended/", "qtpro_5.0.bin", "Q1");
            AssertImported("api/Firmware/Extended", "formFile", "Item3", "Item4");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Firmware/Extended", Remove), "DELETE /api/Firmware/Extended", "old.fw");
        }

        [TestMethod]
        public void FirmwareRoutes_RefuseWhatTheyCheck()
        {
            // Each route is sent with session: false, so no SessionId header is sent, and must
            // answer 400 with the same text; the route is passed as the assert message to show
            // which one failed.
            foreach (var route in new[] { "api/Firmware", "api/Firmware/Devio", "api/Firmware/Extended", "api/Firmware/Devio/Updatability" })
            {
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, route, session: false), route);
            }
            foreach (var route in new[] { "api/Firmware", "api/Firmware/Atom", "api/Firmware/Devio", "api/Firmware/Extended" })
            {
                // A null fileName makes SendForm skip the file part, so the form carries only a
                // Version value and must be refused.
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot firmware file"), SendForm(HttpMethod.Post, route, null, null, null, ("Version", "1")), route);
            }
            // The string "null" is sent as the JSON text null, so the handler receives no update
            // data.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot firmware update data"), Send(HttpMethod.Put, "api/Firmware/Devio", "null"));
            // An empty file name is refused just as a missing one would be.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot firmware file name"), Send(HttpMethod.Delete, "api/Firmware", new { FirmwareRemove = new { FileName = "" } }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "bad Upgrades information"), Send(HttpMethod.Put, "api/Firmware/Extended", "null"));
        }
    }
}
