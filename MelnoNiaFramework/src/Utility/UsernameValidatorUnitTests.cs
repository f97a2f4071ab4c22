/*
 * Checks UsernameValidator.ValidateUsername with its default settings against names that should
 * pass and names that should fail.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MelnoNia.Framework.Utility
{
    [TestClass]
    public class UsernameValidatorUnitTests
    {
        /// <summary>
        /// One default validator, with lengths 1 to 128 and the default pattern of disallowed
        /// characters, is shared by both tests.
        /// </summary>
        private UsernameValidator UsernameValidator { get; } = new UsernameValidator();

        [TestMethod]
        public virtual void Test_UsernameValidator_ValidateUsername_Valid()
        {
            string methodName = "Test_UsernameValidator_ValidateUsername_Valid";
            bool isValid = false;
            string message = string.Empty;
            List<string> usernames = new List<string>();
            // These names use letters and underscores only; the underscore is not in the
            // disallowed set.
            usernames.Add("LarsenEWhipsnade");
            usernames.Add("Rufous_T_Firefly");
            // Each name is asserted on its own, so the first failure stops the test and names the
            // entry that failed.
            foreach (string username in usernames)
            {
                (isValid, message) = UsernameValidator.ValidateUsername(username);
                // The validator's message is included so a failure shows its reason.
                Assert.IsTrue(isValid, methodName + " - marked valid username: " + username + " as invalid, message: '" + message + "'.");
            }
        }

        [TestMethod]
        public virtual void Test_UsernameValidator_ValidateUsername_Invalid()
        {
            string methodName = "Test_UsernameValidator_ValidateUsername_Invalid";
            bool isValid = false;
            // The empty string fails the null-or-empty check. Every other name contains at least
            // one disallowed character, and most rows try a single character at the end, the start
            // and the middle.
            List<string> usernames = new List<string>()
            {
                "", "Larson E Whipsnade", "Larson.E.Whipsnade@welvitec.com", "Welvitec/Larson.E.Whipsnade@welvitec.com",
                "Larson!", "!Larson", "Lar!son",
                "Larson@", "@Larson", "Lar@son",
                "Larson#", "#Larson", "Lar#son",
                "Larson$", "$Larson", "Lar$son",
                "Larson%", "%Larson", "Lar%son",
                "Larson^", "^Larson", "Lar^son",
                "Larson&", "&Larson", "Lar&son",
                "Larson*", "*Larson", "Lar*son",
                "Larson(", "(Larson", "Lar(son",
                "Larson(", "(Larson", "Lar(son",
                "Larson)", ")Larson", "Lar)son",
                "Larson:", ":Larson", "Lar:son",
                "Larson;", ";Larson", "Lar;son",
                "Larson\"", "\"Larson", "Lar\"son",
                "Larson'", "'Larson", "Lar'son",
                "Larson<", "<Larson", "Lar<son",
                "Larson>", ">Larson", "Lar>son",
                "Larson?", "?Larson", "Lar?son",
                "Larson/", "/Larson", "Lar/son",
                "Larson\\", "\\Larson", "Lar\\son",
                "Larson[", "[Larson", "Lar[son",
                "Larson]", "]Larson", "Lar]son",
                "Larson|", "|Larson", "Lar|son",
                "Larson{", "{Larson", "Lar{son",
                "Larson}", "}Larson", "Lar}son",
                "Larson+", "+Larson", "Lar+son",
                "Larson=", "=Larson", "Lar=son",
                "Larson`", "`Larson", "Lar`son",
                "Larson~", "~Larson", "Lar~son"
            };
            foreach (string username in usernames)
            {
                (isValid, _) = UsernameValidator.ValidateUsername(username);
                // The message is discarded here; only the verdict for each name is asserted.
                Assert.IsFalse(isValid, methodName + " - marked invalid username: " + username + " as valid.");
            }
        }
    }
}
