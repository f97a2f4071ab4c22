/*
 * Encrypts and decrypts strings with a key and initialization vector stored by Initialize, which
 * must first be called with two non-empty strings. Encrypt turns UTF-8 text into Base64 ciphertext
 * with AES in CBC mode, and Decrypt reverses it, optionally with Rijndael. Both derive a 32-byte
 * key from the key string through PasswordDeriveBytes with no salt and use the IV string's UTF-8
 * bytes directly. They return an empty string on missing state, empty input or any exception.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MelnoNia.Framework.Utility {
	public class Encryptor {
		/// <summary>
		/// If either argument is empty it returns false and keeps any previously stored values.
		/// </summary>
		public bool Initialize(string key, string initializationVector) {
			bool initialized = false;
			if(!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(initializationVector)) {
				InitializationVector = initializationVector;
				Key = key;
				initialized = true;
			}
			return initialized;
		}

		private bool Initialized => !string.IsNullOrEmpty(InitializationVector) && !string.IsNullOrEmpty(Key);

		private string InitializationVector { get; set; }

		private string Key { get; set; }

		/// <summary>
		/// In bits; KeySize / 8 asks the derivation for 32 bytes.
		/// </summary>
		private int KeySize => 256;

		public string Encrypt(string message) {
			string encryptedBase64String = string.Empty;
			try {
				if(Initialized && !string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(InitializationVector) && !string.IsNullOrEmpty(Key)) {
					// AES needs a 16-byte IV, for example 16 ASCII characters; any other length
					// makes CreateEncryptor throw, and the catch turns that into an empty result.
					byte[] initializationVectorBytes = Encoding.UTF8.GetBytes(InitializationVector);
					PasswordDeriveBytes derivedPassword = new PasswordDeriveBytes(Key, null);
					byte[] messageBytes = Encoding.UTF8.GetBytes(message);
					byte[] keyBytes = derivedPassword.GetBytes(KeySize / 8);
					AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
					aes.Mode = CipherMode.CBC;
					ICryptoTransform encryptor = aes.CreateEncryptor(keyBytes, initializationVectorBytes);

					MemoryStream memoryStream = new MemoryStream();
					CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
					cryptoStream.Write(messageBytes, 0, messageBytes.Length);
					// Writes the final padded block; without it ToArray would miss the last block
					// of ciphertext.
					cryptoStream.FlushFinalBlock();
					byte[] encrypted = memoryStream.ToArray();

					memoryStream.Close();
					cryptoStream.Close();

					encryptedBase64String = Convert.ToBase64String(encrypted);
				}
			}
			catch(Exception) {
				// Failure and empty input give the same empty result, so callers cannot tell them
				// apart.
				encryptedBase64String = string.Empty;
			}

			return encryptedBase64String;
		}

		public string Decrypt(string encrypted, bool useRijndael) {
			string decrypted = string.Empty;
			try {
				if(Initialized && !string.IsNullOrEmpty(encrypted) && !string.IsNullOrEmpty(InitializationVector) && !string.IsNullOrEmpty(Key)) {
					byte[] initializationVectorBytes = Encoding.UTF8.GetBytes(InitializationVector);
					PasswordDeriveBytes derivedPassword = new PasswordDeriveBytes(Key, null);
					byte[] encryptedBytes = Convert.FromBase64String(encrypted);
					byte[] keyBytes = derivedPassword.GetBytes(KeySize / 8);
					SymmetricAlgorithm symmetricAlgorithm;
					if(useRijndael) {
						// With its default 128-bit block size, Rijndael in CBC mode produces the
						// same transform as AES here, so either branch can read output from
						// Encrypt.
						symmetricAlgorithm = new RijndaelManaged { Mode = CipherMode.CBC };
					}
					else {
						symmetricAlgorithm = new AesCryptoServiceProvider { Mode = CipherMode.CBC };
					}
					ICryptoTransform decryptor = symmetricAlgorithm.CreateDecryptor(keyBytes, initializationVectorBytes);

					MemoryStream memoryStream = new MemoryStream(encryptedBytes);
					CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
					// Padding only adds bytes, so the ciphertext length is an upper bound on the
					// plaintext length.
					byte[] messageBytes = new byte[encryptedBytes.Length];
					// Reads until the buffer is full or the stream ends, and returns the count of
					// plaintext bytes with padding removed; a 5-byte message gives 16 bytes of
					// ciphertext and a count of 5.
					int decryptedCount = cryptoStream.ReadAtLeast(messageBytes, messageBytes.Length, false);

					memoryStream.Close();
					cryptoStream.Close();

					// Only the decrypted count is decoded, so the zeroed tail of the buffer is
					// ignored.
					decrypted = Encoding.UTF8.GetString(messageBytes, 0, decryptedCount);
				}
			}
			catch(Exception) {
			}

			return decrypted;
		}
	}
}
