/*
 * Unit tests for shared models that carry logic of their own, built directly with no REST API or
 * manager involved. They cover copying network options between instances and the change events of
 * the bindable update options. They also cover Atom authentication lookup, firmware model copy and
 * default rules, and how MFA targets are masked for display.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Solstice.Common;
using Solstice.Common.Models;

namespace SolsticeTests
{
    /// <summary>
    /// The network options and the common models that hold rules of their own.
    /// </summary>
    [TestClass]
    public class CommonModelsTests
    {
        /// <summary>
        /// Fills a source with a value in each device family's options plus a network interface. It
        /// then checks that ReplaceWith copies into the target's existing sub-objects instead of
        /// swapping them, and copies lists item by item so later edits on either side stay apart.
        /// </summary>
        [TestMethod]
        public void NetworkOptions_ReplaceWithCopiesIntoTheSameInstancesAndRaisesChanges()
        {
            var source = new NetworkOptions();
            source.TesiraNetworkOptions.DefaultTimeout = 9;
            source.TesiraNetworkOptions.DiscoveryOptions.SegmentDevices.Add("10.0.0.5");
            source.DevioNetworkOptions.DiscoveryOptions.Authentications.Add(new DevioAuthentication { Port = 2222, Password = "pw" });
            source.DevioNetworkOptions.DiscoveryOptions.IPAddresses.Add("10.0.0.6");
            source.AtomNetworkOptions.DiscoveryOptions.Authentications.Add(new AtomAuthentication { UserName = "tech", Password = "pw" });
            source.DynasoundNetworkOptions.SNMPTimeoutInMs = -5;
            source.DynasoundNetworkOptions.DiscoveryOptions.DeviceConfigInfo.Add(new DeviceConfigInfo { SerialNumber = "D1" });
            source.QtProNetworkOptions.DiscoveryOptions.SegmentDevices.Add("10.0.0.7");
            source.HybridBoxNetworkOptions.DiscoveryOptions.IpAddresses.Add("10.0.0.8");
            source.NetworkInterfaces.Add(new NetworkInterface { Id = "eth0", IpAddress = "10.0.0.2", Enabled = true });

            var target = new NetworkOptions();
            var tesira = target.TesiraNetworkOptions;
            target.ReplaceWith(source);
            Assert.AreSame(tesira, target.TesiraNetworkOptions);
            Assert.AreEqual(9, target.TesiraNetworkOptions.DefaultTimeout);
            Assert.AreEqual(2222, target.DevioNetworkOptions.DiscoveryOptions.Authentications.Single().Port);
            Assert.AreNotSame(source.AtomNetworkOptions.DiscoveryOptions.Authentications[0], target.AtomNetworkOptions.DiscoveryOptions.Authentications[0]);
            // The source's timeout of -5 arrives as 0, so ReplaceWith does not carry a negative
            // timeout over as is.
            Assert.AreEqual(0, target.DynasoundNetworkOptions.SNMPTimeoutInMs);
            Assert.AreEqual(source.DynasoundNetworkOptions, target.DynasoundNetworkOptions);
            // Editing the target's entry leaves the source's unchanged, so the device config
            // entries are copied, not shared.
            target.DynasoundNetworkOptions.DiscoveryOptions.DeviceConfigInfo[0].SerialNumber = "edited";
            Assert.AreEqual("D1", source.DynasoundNetworkOptions.DiscoveryOptions.DeviceConfigInfo[0].SerialNumber);
            CollectionAssert.AreEqual(new[] { "10.0.0.8" }, target.HybridBoxNetworkOptions.DiscoveryOptions.IpAddresses);
            source.NetworkInterfaces[0].IpAddress = "changed";
            Assert.AreEqual("10.0.0.2", target.NetworkInterfaces.Single().IpAddress);

            // ReplaceWith on the bindable update options must raise PropertyChanged, here at least
            // twice for a copy holding an interface and a hybrid box address.
            var update = new UpdateNetworkOptions();
            update.NetworkInterfaces.Add(new UpdateNetworkInterface { Id = "eth0" });
            update.HybridBoxNetworkOptions.DiscoveryOptions.IpAddresses.Add("10.0.0.9");
            var bound = new UpdateNetworkOptions();
            var changes = 0;
            bound.PropertyChanged += (s, e) => ++changes;
            bound.ReplaceWith(update);
            Assert.IsTrue(changes >= 2);
            Assert.AreEqual("eth0", bound.NetworkInterfaces.Single().Id);

            changes = 0;
            // A change deep inside the hybrid box discovery options surfaces as exactly one
            // PropertyChanged on the outer object. Assigning a value equal to the current one
            // raises none.
            bound.HybridBoxNetworkOptions.DiscoveryOptions.Enabled = false;
            Assert.AreEqual(1, changes, "a hybrid box change reaches the bound options");
            changes = 0;
            bound.TesiraNetworkOptions.DefaultTimeout = bound.TesiraNetworkOptions.DefaultTimeout;
            Assert.AreEqual(0, changes, "an equal value raises nothing");

            // Building NetworkOptions from an update carries the hybrid box addresses over but not
            // the network interfaces, which come out empty.
            var fromUpdate = new NetworkOptions(update);
            Assert.AreEqual(0, fromUpdate.NetworkInterfaces.Count);
            CollectionAssert.AreEqual(new[] { "10.0.0.9" }, fromUpdate.HybridBoxNetworkOptions.DiscoveryOptions.IpAddresses);
        }

        /// <summary>
        /// Find compares user names exactly, case included, so TECH matches nothing. Every entry
        /// with the name comes back in list order, and the entry added with no user name is the one
        /// found under admin.
        /// </summary>
        [TestMethod]
        public void AtomDiscovery_FindsAuthenticationsByUserName()
        {
            var discovery = new AtomDeviceDiscoveryOptions();
            discovery.Authentications.Add(new AtomAuthentication { UserName = "tech", Password = "one" });
            discovery.Authentications.Add(new AtomAuthentication { Password = "two" });
            discovery.Authentications.Add(new AtomAuthentication { UserName = "tech", Password = "three" });
            CollectionAssert.AreEqual(new[] { "one", "three" }, discovery.Find("tech").Select(a => a.Password).ToArray());
            Assert.AreEqual("two", discovery.Find("admin").Single().Password);
            Assert.AreEqual(0, discovery.Find("TECH").Count);
        }

        /// <summary>
        /// Kind devio makes the copy a Devio file only. FirmwareInformation takes Version from the
        /// model, defaults NotesFormat to Text, takes IsRemovable from its argument and gives an
        /// empty FileName for a null model.
        /// </summary>
        [TestMethod]
        public void FirmwareModels_KeepTheirDefaultsAndCopyRules()
        {
            var model = new FirmwareCloudModel { Version = "1.0", Kind = "devio", Deprecated = "true" };
            var copy = new FirmwareCloudModel(model);
            Assert.AreEqual(("1.0", "devio", "true"), (copy.Version, copy.Kind, copy.Deprecated));
            Assert.IsTrue(copy.IsDevioFile && !copy.IsTesiraFile && !copy.IsAtomFile);

            var information = new FirmwareInformation(model, true);
            Assert.AreEqual(("1.0", "Text", true), (information.Version, information.NotesFormat, information.IsRemovable));
            Assert.AreEqual("", new FirmwareInformation(null, true).FileName);
            // With a file path, IsRemovable is true for a bare model but false for the one with a
            // version and deprecated flag, and the copy constructor keeps the path.
            Assert.IsTrue(new FirmwareInformationWithFilePath(new FirmwareCloudModel(), "/fw/a").IsRemovable);
            Assert.IsFalse(new FirmwareInformationWithFilePath(model, "/fw/a").IsRemovable);
            Assert.AreEqual("/fw/b", new FirmwareInformationWithFilePath(new FirmwareInformationWithFilePath(information, "/fw/b")).FilePath);
        }

        /// <summary>
        /// Email drops the start of the address up to its dot. SMS trims spaces and masks all but
        /// the last four digits as xxx-xxx-, while a bare four-digit value stays as is. An unknown
        /// type such as voice gives an empty text.
        /// </summary>
        [TestMethod]
        public void MfaFormats_ObscureTheirTargets()
        {
            Assert.AreEqual("Email at lima@example.com", new MfaFormatModel(new MfaMethodModel { MfaType = "email", Value = "ana.lima@example.com" }).value);
            Assert.AreEqual("SMS at xxx-xxx-4567", MfaFormatModel.ObscureType(new MfaMethodModel { MfaType = "sms", Value = " 555-123-4567 " }));
            Assert.AreEqual("SMS at 4567", MfaFormatModel.ObscureType(new MfaMethodModel { MfaType = "sms", Value = "4567" }));
            Assert.AreEqual("", MfaFormatModel.ObscureType(new MfaMethodModel { MfaType = "voice", Value = "x" }));
        }
    }
}
