/*
 * Tests the key generator. One test checks that the exposed alphabet and its reported length
 * agree. The other checks that a 16-character request yields a non-empty string of exactly 16
 * characters, and it is repeated ten times against the same instance.
 */
using System.Reflection;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MelnoNia.Framework.Utility {
	[TestClass]
	public class EncryptionKeyGeneratorUnitTests {
		[TestMethod]
		public void Test_EncryptionKeyGenerator_GenerateAllowedKeywords() {
			// The test name comes from reflection on the running method, so it follows the method
			// if it is renamed.
			string testName = $"{MethodBase.GetCurrentMethod()}";

			Assert.IsTrue(EncryptionKeyGenerator.TEST_AllowedEncryptionKeyCharacters.Length == EncryptionKeyGenerator.TEST_NumAllowedEncryptionKeyCharacters, $"{testName} - lengths do NOT match");
		}

		[TestMethod]
		public void Test_EncryptionKeyGenerator_Generate() {
			string testName = $"{MethodBase.GetCurrentMethod()}";
			int keyLength = 16;
			string encryptionKey = EncryptionKeyGenerator.Generate(keyLength);

			Assert.IsTrue(!string.IsNullOrEmpty(encryptionKey), $"{testName} - encryption key length is invalid.");
			Assert.IsTrue(encryptionKey.Length == keyLength, $"{testName} - encryption key length is incorrect.");
		}

		[TestMethod]
		public void Test_EncryptionKeyGenerator_Generate_A_Bunch() {
			int numTests = 10;

			for(int i = 0; i < numTests; i++) {
				// Reuses the single-key test, so the first bad key fails the whole loop.
				Test_EncryptionKeyGenerator_Generate();
			}
		}

		private EncryptionKeyGenerator EncryptionKeyGenerator { get; set; } = new EncryptionKeyGenerator();
	}
}
