/*
 * Builds random strings from a 62-character alphabet of lowercase letters, uppercase letters and
 * digits. Each index comes from a cryptographic random number generator. The alphabet is built
 * once per instance; Generate asks NextRandomIndex for one index per requested character, and the
 * TEST_ properties expose the alphabet and its length to unit tests.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MelnoNia.Framework.Utility {
	public class EncryptionKeyGenerator {
		private const int NumLetters = 26;
		private const int NumDigits = 10;

		private int NumAllowedEncryptionKeyCharacters => AllowedEncryptionKeyCharacters.Length;

		private static string CreateAllowedEncryptionKeyCharacters() {
			StringBuilder sb = new StringBuilder();
			//lower case letters
			for(int i = 0; i < NumLetters; i++) {
				sb.Append((char)('a' + i));
			}
			//upper case letters
			for(int i = 0; i < NumLetters; i++) {
				sb.Append((char)('A' + i));
			}
			//digits
			for(int i = 0; i < NumDigits; i++) {
				sb.Append((char)('0' + i));
			}
			return sb.ToString();
		}

		public string Generate(int keyLength) {
			StringBuilder encryptionKey = new StringBuilder();
			int lastRandomIndex = -1;

			// A zero or negative length skips the loop and returns an empty string.
			if(keyLength > 0) {
				for(int i = 0; i < keyLength; i++) {
					int randomIndex = NextRandomIndex(NumAllowedEncryptionKeyCharacters);
					// lastRandomIndex stays -1, and NextRandomIndex returns values below the
					// alphabet length, so every draw is appended and the result has exactly
					// keyLength characters.
					if(randomIndex > lastRandomIndex && randomIndex < NumAllowedEncryptionKeyCharacters) {
						encryptionKey.Append(AllowedEncryptionKeyCharacters[randomIndex]);
					}
				}
			}

			return encryptionKey.ToString();
		}

		private int NextRandomIndex(int maxExclusive) {
			byte[] buffer = new byte[4];
			// Rejection sampling keeps the modulo uniform. For 62, uint.MaxValue % 62 is 3, so
			// limit is 4294967292, a multiple of 62. The four values from 4294967292 upward are
			// redrawn.
			uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxExclusive);
			uint value;
			do {
				Random.GetBytes(buffer);
				value = BitConverter.ToUInt32(buffer, 0);
			} while(value >= limit);
			return (int)(value % (uint)maxExclusive);
		}

		public string TEST_AllowedEncryptionKeyCharacters => AllowedEncryptionKeyCharacters;

		public int TEST_NumAllowedEncryptionKeyCharacters => NumAllowedEncryptionKeyCharacters;

		private string AllowedEncryptionKeyCharacters { get; set; } = CreateAllowedEncryptionKeyCharacters();

		private RandomNumberGenerator Random { get; set; } = RandomNumberGenerator.Create();
	}
}
