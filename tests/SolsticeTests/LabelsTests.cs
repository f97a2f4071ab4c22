/*
 * Exercises the label, asset group, notification, history and backup routes through the shared
 * harness. Each call expects status OK and a reply that contains the route label and each input
 * that was sent. Path segments such as L1 are expected back under labels ending in /id. Backup
 * import also checks that the uploaded document was stored in the temp folder and deleted before
 * the reply returned. The last test expects the exact 400 text for each missing input.
 */
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;
using static SolsticeTests.RestApiHarness;

namespace SolsticeTests
{
    /// <summary>
    /// Labels, asset groups, notifications, history and backup.
    /// </summary>
    [TestClass]
    public class LabelsTests
    {
        [TestMethod]
        public void Labels_AreListedAndDeleted()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Labels"), "GET /api/Labels", SessionId);
            // Bulk delete takes the ids from the body rather than the route, and both ids must
            // reach the reply.
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Labels", new { Labels = new[] { "L1", "L2" } }), "DELETE /api/Labels", "L1", "L2");
        }

        [TestMethod]
        public void Label_IsCreatedReadUpdatedAndDeleted()
        {
            // The colour is a nested object, and only its value, not its name, is checked.
            var created = new { Label = new { Text = "Lobby", Color = new { Name = "red", Value = "#ff0000" }, Associations = new[] { "SN1" } } };
            AssertManagerWasSent(Send(HttpMethod.Post, "api/Label", created), "POST /api/Label", "Lobby", "#ff0000", "SN1");
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Label/L1"), "GET /api/Label/id", "L1");
            // The update names the label by LabelId in the body, while read and delete take it
            // from the route.
            var updated = new { Label = new { LabelId = "L1", Text = "Foyer", Associations = new[] { "SN2" } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/Label", updated), "PUT /api/Label", "L1", "Foyer", "SN2");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Label/L1"), "DELETE /api/Label/id", "L1");
        }

        [TestMethod]
        public void AssetGroups_AreListedCreatedRenamedAssignedAndDeleted()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/AssetGroup"), "GET /api/AssetGroup", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Post, "api/AssetGroup", new { AssetGroupInfo = new { Name = "Floor 2", ParentId = "G0" } }), "POST /api/AssetGroup", "Floor 2", "G0");
            AssertManagerWasSent(Send(HttpMethod.Put, "api/AssetGroup", new { AssetGroupInfo = new { Id = "G2", Name = "Second floor" } }), "PUT /api/AssetGroup", "G2", "Second floor");
            // Each assigned device carries both a serial number and a type, and the group id,
            // serial and type are all expected in the reply.
            var assign = new { AssignGroupInfo = new { GroupId = "G2", Devices = new[] { new { SerialNumber = "SN9", DeviceType = "Devio" } } } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/AssetGroup/Assign", assign), "PUT /api/AssetGroup/Assign", "G2", "SN9", "Devio");
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/AssetGroup", new { AssetGroupInfo = new { Id = "G2" } }), "DELETE /api/AssetGroup", "G2");
        }

        [TestMethod]
        public void Notifications_AreListedAndDeleted()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Notifications"), "GET /api/Notifications", SessionId);
            AssertManagerWasSent(Send(HttpMethod.Delete, "api/Notifications", new { NotificationIDs = new[] { "N1", "N2" } }), "DELETE /api/Notifications", "N1", "N2");
        }

        [TestMethod]
        public void History_IsQueried()
        {
            // Only the date, time, user and device are checked; Count is sent but not asserted.
            var query = new { LogQueryModel = new { Count = 25, StartTime = new { Date = "2026-12-01", Time = "08:00" }, User = "ana", Device = "SN9" } };
            AssertManagerWasSent(Send(HttpMethod.Put, "api/History", query), "PUT /api/History", "2026-12-01", "08:00", "ana", "SN9");
        }

        [TestMethod]
        public void Backup_IsExported()
        {
            AssertManagerWasSent(Send(HttpMethod.Get, "api/Backup"), "POST /api/Backup", SessionId);
        }

        [TestMethod]
        public void Backup_ImportHandsTheUploadedDocumentToTheManager()
        {
            var reply = SendForm(HttpMethod.Post, "api/Backup", "document", "site.backup", "backup contents");
            AssertManagerWasSent(reply, "GET /api/Backup", "site.backup");
            // The reply is read as JSON for tempFilePath, the place where the upload was stored.
            var tempFilePath = JObject.Parse(reply.Body).Value<string>("tempFilePath");
            StringAssert.StartsWith(tempFilePath, Path.GetTempPath());
            Assert.IsFalse(File.Exists(tempFilePath), "the upload is removed once the manager has answered");
        }

        [TestMethod]
        public void LabelRoutes_RefuseWhatTheyCheck()
        {
            // Each GET is sent without the SessionId header and must be refused with the same
            // message.
            foreach (var route in new[] { "api/Labels", "api/Label/L1", "api/AssetGroup", "api/Notifications", "api/Backup" })
            {
                Assert.AreEqual((HttpStatusCode.BadRequest, "forgot session cookie"), Send(HttpMethod.Get, route, session: false), route);
            }
            // An empty object, not only a JSON null, counts as missing label data for the bulk
            // delete.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot label data"), Send(HttpMethod.Delete, "api/Labels", new { }));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot label data"), Send(HttpMethod.Post, "api/Label", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot query information"), Send(HttpMethod.Put, "api/History", "null"));
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot data"), Send(HttpMethod.Post, "api/AssetGroup", "null"));
            // The form carries a Name value but no file, because a null fileName makes SendForm
            // skip the file part.
            Assert.AreEqual((HttpStatusCode.BadRequest, "forgot import document file"), SendForm(HttpMethod.Post, "api/Backup", null, null, null, ("Name", "none")));
        }
    }
}
