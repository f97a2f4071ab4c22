/*
 * A round-trip test. It generates a random 16-character key and IV and initializes one Encryptor
 * with them. It then encrypts and decrypts each sample message on the AES path and asserts that
 * the text comes back unchanged.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MelnoNia.Framework.Utility {
	[TestClass]
	public class EncryptorUnitTests {
		/// <summary>
		/// The samples cover long prose, whitespace only, and punctuation including a backslash and
		/// quotes.
		/// </summary>
		private List<string> GenerateValidEncryptionStrings() {
			return new List<string>
			{
				"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum",
				"                  ",
				"~`!@#$%^&*()_-+={[}]|\\:;'<,>.?/"
			};
		}

		[TestMethod]
		public void Test_Encryptor_Valid() {
			// Sixteen ASCII characters encode to 16 UTF-8 bytes, matching the IV size AES
			// requires; the same length is also used for the key string.
			int keyLength = 16;
			string initializationVector = EncryptionKeyGenerator.Generate(keyLength);
			string key = EncryptionKeyGenerator.Generate(keyLength);
			Encryptor.Initialize(key, initializationVector);
			foreach(string message in GenerateValidEncryptionStrings()) {
				string encryptedString = Encryptor.Encrypt(message);
				// False selects the AES branch, the same algorithm Encrypt uses.
				string decryptedString = Encryptor.Decrypt(encryptedString, false);
				Assert.IsTrue(message.Equals(decryptedString), "ASSERT! EncryptorUnitTests encryption test result: " + decryptedString + " did not match original: " + message);
			}
		}

		private Encryptor Encryptor { get; } = new Encryptor();

		private EncryptionKeyGenerator EncryptionKeyGenerator { get; } = new EncryptionKeyGenerator();
	}
}
