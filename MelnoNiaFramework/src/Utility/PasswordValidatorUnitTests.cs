/*
 * Runs the default PasswordValidator over lists of passwords and asserts that each is accepted or
 * rejected. The returned reason goes into the failure message.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;


using System.Collections.Generic;





namespace MelnoNia.Framework.Utility

{
	public class PasswordValidatorUnitTests
	{
		[TestMethod]

		public virtual void Test_PasswordValidator_ValidatePassword_Valid()
		{
			string methodName = "Test_PasswordValidator_ValidatePassword_Valid";
			bool isValid = false;
			string reason = string.Empty;
			// The single entry has 10 characters, which is inside 1 to 64, and the default pattern
			// matches anything.
			List<string> passwords = new List<string>() { "LoisLane1!" };
			foreach (string password in passwords)
			{
				(isValid, reason) = PasswordValidator.ValidatePassword(password);
				Assert.IsTrue(isValid, methodName + " - marked valid password: " + password + " as invalid, message: '" + reason + "'.");
			}
		}

		[TestMethod]

		public virtual void Test_PasswordValidator_ValidatePassword_Invalid()
		{

			string methodName = "Test_PasswordValidator_ValidatePassword_Invalid";
			var isValid = false;
			var reason = string.Empty;
			// The empty string fails the presence check, and the second entry is longer than 64
			// characters, so each is rejected by a different branch.
			List<string> passwords = new List<string>() { "", "a really really long password that exceeds the maximum length of sixty four characters or thereabouts." };
			foreach (string password in passwords)
			{
				(isValid, reason) = PasswordValidator.ValidatePassword(password);
				Assert.IsFalse(isValid, methodName + " - marked invalid password: " + password + " as valid.");
			}
		}
		private PasswordValidator PasswordValidator { get; } = new PasswordValidator();
	}
}
