/*
 * Unit tests that pass lists of addresses through one shared EmailValidator with default settings.
 * They assert that each address in the first list is accepted and each in the second is rejected.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MelnoNia.Framework.Utility {
	[TestClass]
	public class EmailValidatorUnitTests {
		[TestMethod]
		public virtual void Test_EmailValidator_ValidateEmailAddress_Valid() {
			//https://en.wikipedia.org/wiki/Email_address#Local-part
			string testName = "Test_EmailValidator_ValidateEmailAddress_Valid";
			bool valid = false;
			string validationMessage = string.Empty;
			// Used to build an address whose local part is wrapped in double quotes; the pattern
			// still matches because '@' and a later dot appear after it.
			char quote = '"';
			List<string> validEmailAddresses = new List<string>
			{
				"Larson.E.Whipsnade@welvitec.com",
				"Rufous.T.Firefly@welvitec.com",
				"Welvitec/Rufous.T.Firefly@welvitec.com",
				"prettyandsimple@welvitec.com",
				"very.common@welvitec.com",
				"disposable.style.email.with+symbol@welvitec.com",
				"other.email-with-dash@welvitec.com",
				"fully-qualified-domain@welvitec.com",
				"user.name+tag+sorting@welvitec.com",
				"x@welvitec.com",
				"example@s.welvitec",
				$"{quote}very.unusual.@.unusual.com{quote}@welvitec.com",
				"test@test.media",
				"test@test.abogado",
				"test@test.northwesternmutual"
			};

			// Assert stops at the first failing address, and its message includes the validator's
			// own explanation.
			foreach(string validEmailAddress in validEmailAddresses) {
				(valid, validationMessage) = EmailValidator.ValidateEmailAddress(validEmailAddress);
				Assert.IsTrue(valid, $"{testName} - marked valid email address: {validEmailAddress} as invalid, message: '{validationMessage}'.");
			}
		}

		[TestMethod]
		public virtual void Test_EmailValidator_ValidateEmailAddress_Invalid() {
			string testName = "Test_EmailValidator_ValidateEmailAddress_Invalid";
			bool valid = false;
			string validationMessage = string.Empty;
			List<string> invalidEmailAddresses = new List<string>();
			// The empty string takes the "no email address provided" branch, not the regex check.
			invalidEmailAddresses.Add("");
			// Has no '@' at all, so the pattern cannot match.
			invalidEmailAddresses.Add("Abc.welvitec.com");
			invalidEmailAddresses.Add("1234567890123456789012345678901234567890123456789012345678901234+x@example.com");
			// Has no dot after '@', so the pattern needs more than "localhost" to match.
			invalidEmailAddresses.Add("example@localhost");												//no top-level domain, such as example.com
			invalidEmailAddresses.Add("Duy");															//just a name no email address
			invalidEmailAddresses.Add("Joe.Smith");														//missing email domain
			invalidEmailAddresses.Add("me@here");														//no topo-level domain
			// After '@' there is "welvitec." with nothing following the dot, so the last part of
			// the pattern finds no character.
			invalidEmailAddresses.Add("john3.Doe.@welvitec.");												//end with period
			// After '@' the only dot is the first character, leaving nothing for the one-or-more
			// match that must come before it.
			invalidEmailAddresses.Add("john4.Doe.@.com");												//end with period

			foreach(string invalidEmailAddress in invalidEmailAddresses) {
				(valid, validationMessage) = EmailValidator.ValidateEmailAddress(invalidEmailAddress);
				Assert.IsFalse(valid, $"{testName} - marked invalid email address: {invalidEmailAddress} as valid.");
			}
		}

		/// <summary>
		/// One instance serves both tests, so any setting changed on it would affect both.
		/// </summary>
		private EmailValidator EmailValidator { get; } = new EmailValidator();
	}
}
