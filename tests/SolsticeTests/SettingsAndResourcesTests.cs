using System.Configuration;
using System.Reflection;
using MelnoNia.Framework.Data;
using MelnoNia.Framework.Utility;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace SolsticeTests
{
    /// <summary>
    /// AppConfig, ResourceHelper and AssemblyUtility, with this project's App.config and the small
    /// resources it embeds.
    /// </summary>
    [TestClass]
    public class SettingsAndResourcesTests
    {
        private static readonly Assembly Tests = typeof(SettingsAndResourcesTests).Assembly;

        /// <summary>
        /// A test host runs under its own name, so the configuration is pointed at this project's
        /// file before AppConfig first reads it, as a program's own App.config would be.
        /// </summary>
        [ClassInitialize]
        public static void UseThisProjectsConfiguration(TestContext context)
        {
            AppContext.SetData("APP_CONFIG_FILE", Path.Combine(AppContext.BaseDirectory, "SolsticeTests.dll.config"));
        }

        [TestMethod]
        public void AppConfig_ReadsBoolsAndStrings()
        {
            Assert.IsTrue(AppConfig.GetValue("AutoDiscovery", false));
            Assert.AreEqual("Hall A", AppConfig.GetValue("SiteName", "none"));
            Assert.AreEqual("none", AppConfig.GetValue("Missing", "none"));
        }

        /// <summary>
        /// The library is built as this project is, so its gate is open only in a debug build.
        /// </summary>
        [TestMethod]
        public void AppConfig_ReadsTheFileOnlyInDebugBuilds()
        {
#if DEBUG
            Assert.IsTrue(AppConfig.IsAssemblyDebuggable);
#else
            Assert.IsFalse(AppConfig.IsAssemblyDebuggable);
            Assert.AreEqual("none", AppConfig.GetValue("SiteName", "none"));
#endif
        }

        [TestMethod]
        public void AppConfig_ThrowsOnlyWhenItsSwitchesSaySo()
        {
            try
            {
                Assert.ThrowsException<SettingsPropertyWrongTypeException>(() => AppConfig.GetValue("PollSeconds", false));
                AppConfig.ThrowOnWrongReturnType = false;
                Assert.IsTrue(AppConfig.GetValue("PollSeconds", true));
                AppConfig.ThrowOnKeyNotPresent = true;
                Assert.ThrowsException<KeyNotFoundException>(() => AppConfig.GetValue("Missing", "none"));
                Assert.ThrowsException<KeyNotFoundException>(() => AppConfig.GetValue("Missing", true));
            }
            finally
            {
                AppConfig.ThrowOnWrongReturnType = true;
                AppConfig.ThrowOnKeyNotPresent = false;
            }
        }

        [TestMethod]
        public void ResourceHelper_FindsEmbeddedResourcesEachWay()
        {
            Assert.AreEqual("hello from a resource", ResourceHelper.GetEmbeddedResourceToString("greeting.txt", Tests, eResourceFinder.findAssembly));
            Assert.AreEqual("hello from a resource", ResourceHelper.GetEmbeddedResourceToString("GREETING.txt", Tests, eResourceFinder.findAssemblyMatch));
            Assert.AreEqual("hello from a resource", ResourceHelper.GetEmbeddedResourceToString("greeting.txt", Tests, eResourceFinder.findAny));
            Assert.AreEqual("hello from a resource", ResourceHelper.GetEmbeddedResourceToString("Greeting.TXT", Tests, eResourceFinder.findAny));
            Assert.IsNull(ResourceHelper.GetEmbeddedResourceToString("greeting.txt", Tests, eResourceFinder.findLibrary));
            Assert.IsNull(ResourceHelper.GetEmbeddedResourceToString("missing.txt", Tests, eResourceFinder.findAny));
            var assembly = Tests;
            CollectionAssert.AreEqual("hello from a resource"u8.ToArray(), ResourceHelper.GetEmbeddedResourceAsBytes("greeting.txt", ref assembly, eResourceFinder.findAny));
            CollectionAssert.AreEqual(new byte[] { 0, 255, 16, 128 }, ResourceHelper.GetEmbeddedResourceAsBytes("Chime.bin", ref assembly, eResourceFinder.findAssembly));
            Assert.IsNull(ResourceHelper.GetEmbeddedResourceAsBytes("Missing.bin", ref assembly, eResourceFinder.findAssembly));
        }

        [TestMethod]
        public void ResourceHelper_ReadsResxValues()
        {
            Assert.AreEqual("Welcome to the hall", ResourceHelper.GetRESXValue(Tests, "Strings", "Welcome"));
            Assert.AreEqual("Welcome to the hall", ResourceHelper.GetRESXValue(Tests.GetName().Name, "Strings.resx", "Welcome"));
            Assert.AreEqual("Welcome to the hall", ResourceHelper.GetRESXValue(Tests.GetName().Name, "Strings.RESX", "Welcome"));
            Assert.AreEqual("Welcome to the hall", ResourceHelper.GetRESXDict(Tests, "Strings")["Welcome"]);
            Assert.IsNull(ResourceHelper.GetRESXValue(Tests, "Strings", "Missing"));
            Assert.IsNull(ResourceHelper.GetRESXValue(Tests, "NoSuchFile", "Welcome"));
        }

        [TestMethod]
        public void ResourceHelper_RefusesWhatItCannotLookUp()
        {
            Assert.ThrowsException<Exception>(() => ResourceHelper.GetEmbeddedResourceToString("greeting.csv", Tests, eResourceFinder.findAny));
            Assert.ThrowsException<Exception>(() => ResourceHelper.GetEmbeddedResourceToString("greeting.txt", Tests, eResourceFinder.findExact));
        }

        [TestMethod]
        public void AssemblyUtility_ReadsTheProgramsAttributes()
        {
            var program = new AssemblyUtility(typeof(SolsticeRestApi.Startup).Assembly);
            Assert.AreEqual(("SolsticeRestApi", "SolsticeRestApi", "1.0.0.0"), (program.CompanyName, program.ProductName, program.Version));
            StringAssert.StartsWith(program.Copyright, "Copyright");
            var none = new AssemblyUtility(null);
            Assert.AreEqual(("", "", "", ""), (none.CompanyName, none.ProductName, none.Copyright, none.Version));
        }
    }
}
