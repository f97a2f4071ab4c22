/*
 * Calls framework and common library helpers directly, with no server, and asserts the exact
 * result each gives. The inputs cover typed field lookups, JSON extraction under a comma-decimal
 * culture, password rules, hashing and firmware records.
 */
using System.Globalization;
using MelnoNia.Framework.Models;
using MelnoNia.Framework.Utility;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Solstice.Common;

namespace SolsticeTests
{
    /// <summary>
    /// Library calls made as a caller makes them, with input their docs speak of.
    /// </summary>
    [TestClass]
    public class LibraryFaultTests
    {
        [TestMethod]
        public void FrameworkCalls_GiveWhatTheirDocsSay()
        {
            var credentials = new CredentialExtended();
            // Port is stored as a boxed int, and the lookup is expected to succeed only when asked
            // for int, so asking for long fails instead of converting.
            credentials.Fields.Add(new KeyValuePair<string, object>("Port", 22));
            Assert.IsFalse(credentials.Fields.TryGetValue("Port", out long _));
            Assert.IsTrue(credentials.Fields.TryGetValue("Port", out int port) && port == 22);

            // A JSON null must come back as a null value and the number 52 as the text "52"; the
            // joined error list serves as the failure message.
            Assert.IsTrue(JsonHelper.ExtractJsonToValues("{\"Name\":\"Mudd\",\"Middle\":null,\"Age\":52}", out var values, out var errors), string.Join(";", errors));
            CollectionAssert.AreEqual(new[] { "Mudd", null, "52" }, values.Select(value => value.Value).ToArray());
            Assert.IsTrue(JsonHelper.ExtractJsonToValues("{\"Note\":\" \",\"Age\":52}", out values, out errors), string.Join(";", errors));
            CollectionAssert.AreEqual(new[] { " ", "52" }, values.Select(value => value.Value).ToArray());
            // With the final argument false, the unclosed array must fail and report exactly one
            // error.
            Assert.IsFalse(JsonHelper.ExtractJsonToValues("[1,2", out values, out errors, false));
            Assert.AreEqual(1, errors.Count);
            Assert.IsFalse(JsonHelper.ExtractKeypathFromJson("[{\"a\":5},{\"a\":6}", out _, "1", "a"));
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Under de-DE, where the decimal mark is a comma, 1.5 must still come back with a
                // point and the date text unchanged, and brackets and braces inside strings must
                // survive.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var json = "{\"Title\":\"[draft] Mix\",\"Gain\":1.5,\"Muted\":true,\"Since\":\"2026-07-01T10:00:00\",\"Tags\":[\"{live}\"]}";
                Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out values, out errors, false), string.Join(";", errors));
                CollectionAssert.AreEqual(new[] { "[draft] Mix", "1.5", "true", "2026-07-01T10:00:00", "{live}" }, values.Select(value => value.Value).ToArray());
                Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out var since, "Since"));
                Assert.AreEqual("2026-07-01T10:00:00", since);
            }
            finally
            {
                // Restoring the culture in finally keeps the change from leaking into later tests
                // on this thread, even when an assert fails.
                CultureInfo.CurrentCulture = culture;
            }

            // The 64 in the expected message is not set here, so it comes from the validator. Six
            // letters fail on length, and eight letters without a digit fail the pattern.
            var validator = new PasswordValidator { MinPasswordLength = 8, PasswordMatchPattern = "[0-9]" };
            Assert.AreEqual((false, "the password length: 6 is outside the allowed range: (8, 64)."), validator.ValidatePassword("abcdef"));
            Assert.AreEqual((false, "the string: 'abcdefgh' was not recognized as a valid password."), validator.ValidatePassword("abcdefgh"));
        }

        [TestMethod]
        public void Hasher_VerifiesOnlyTheRightPassword()
        {
            var hashed = Hasher.HashPassword("LoisLane1!");
            Assert.IsTrue(Hasher.VerifyHashedPassword(hashed, "LoisLane1!"));
            Assert.IsFalse(Hasher.VerifyHashedPassword(hashed, "LoisLane2!"));
        }

        [TestMethod]
        public void CommonCalls_GiveWhatTheirDocsSay()
        {
            // A record built from a null cloud model is expected to have an empty version, be
            // removable and keep the given path.
            var removable = new FirmwareInformationWithFilePath((FirmwareCloudModel)null, "/fw/a");
            Assert.AreEqual(("", true, "/fw/a"), (removable.Version, removable.IsRemovable, removable.FilePath));

            // The test passes as long as a null argument returns without throwing.
            FirmwareHelper.MoveToFolderAndDelete(null, Path.GetTempPath());
        }
    }
}
