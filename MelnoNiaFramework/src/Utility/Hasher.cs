using System;
using System.Security.Cryptography;

namespace MelnoNia.Framework.Utility
{
	/// <summary>
	/// Salted password hashing and verification.
	/// The Rfc2898DeriveBytes object is disposed after use
	/// and the salt size is given as a byte count.
	/// </summary>
	public class Hasher
	{
		/// <summary>
		/// Size of salt.
		/// </summary>
		private const int SaltSize = 16;

		/// <summary>
		/// Size of hash.
		/// </summary>
		private const int HashSize = 32;

		/// <summary>
		/// size of the hashed password byte array to be used with Buffer Copy
		/// </summary>
		private const int HashedPasswordSize = 49;

		/// <summary>
		/// number of hash iterations to use
		/// </summary>
		private const int NumHashIterations = 1000;

		/// <summary>
		/// Hashes the password.
		/// </summary>
		/// <param name="password">The password.</param>
		/// <returns>the hashed and salted password</returns>
		public static string HashPassword(string password)
		{
			// A null or empty password returns an empty string instead of a hash.
			string result = String.Empty;
			if (String.IsNullOrEmpty(password) == false)
			{
				//Create Salt
				byte[] salt; byte[] hash;
				// Layout: 1 format byte left at 0, then 16 salt bytes, then 32 hash bytes, for
				// 1+16+32 = 49 bytes total. VerifyHashedPassword depends on this exact layout.
				byte[] hashedPasswordBytes = new byte[HashedPasswordSize];
				// This constructor makes a random salt of SaltSize bytes.
				using (Rfc2898DeriveBytes bytes = new Rfc2898DeriveBytes(password, SaltSize, NumHashIterations))
				{
					salt = bytes.Salt;
					hash = bytes.GetBytes(HashSize);
				}

				Buffer.BlockCopy(salt, 0, hashedPasswordBytes, 1, SaltSize);
				Buffer.BlockCopy(hash, 0, hashedPasswordBytes, SaltSize + 1, HashSize);
				result = Convert.ToBase64String(hashedPasswordBytes);
			}
			return result;
		}

		public static bool VerifyHashedPassword(string hashedPassword, string password)
		{
			bool result = false;
			if (String.IsNullOrEmpty(hashedPassword) == false && String.IsNullOrEmpty(password) == false)
			{
				byte[] hashedPasswordBytes = Convert.FromBase64String(hashedPassword);
				// Rejects input of any other length or with a nonzero first byte. A string that is
				// not valid Base64 throws here rather than returning false.
				if (hashedPasswordBytes.Length == HashedPasswordSize && hashedPasswordBytes[0] == 0x0)//it's the version that NEW code uses
				{
					byte[] salt = new byte[SaltSize];
					Buffer.BlockCopy(hashedPasswordBytes, 1, salt, 0, SaltSize);
					byte[] storedHash = new byte[HashSize];
					Buffer.BlockCopy(hashedPasswordBytes, SaltSize + 1, storedHash, 0, HashSize);

					byte[] computedHash;
					using (Rfc2898DeriveBytes bytes = new Rfc2898DeriveBytes(password, salt, NumHashIterations))
					{
						computedHash = bytes.GetBytes(HashSize);
					}

					result = ByteArraysEqual(storedHash, computedHash);
				}
			}
			return result;
		}

		/// <summary>
		/// Simple, but effective, byte-per-byte comparison.
		/// </summary>
		private static bool ByteArraysEqual(byte[] a, byte[] b)
		{
			// Runs through every byte without stopping early, so comparison time depends only on
			// length.
			bool result = false;
			if (a == b)
			{
				result = true;
			}
			else if (a != null && b != null && a.Length == b.Length)
			{
				result = true;
				for (int i = 0; i < a.Length; i++)
				{
					result &= (a[i] == b[i]);
				}
			}
			return result;
		}

		/// <summary>
		/// Used to test the static, private method ByteArraysEqual(byte[] a, byte[] b)
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public bool TEST_ByteArraysEqual(byte[] a, byte[] b )
		{
			return ByteArraysEqual(a, b);
		}
	}
}
