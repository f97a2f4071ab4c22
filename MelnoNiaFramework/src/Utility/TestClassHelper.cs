/*
 * MSTest class for Hasher. It checks byte-array comparison through the public TEST_ByteArraysEqual
 * wrapper, and round trips of HashPassword and VerifyHashedPassword for non-empty and empty
 * passwords. Failure messages put TestClass in front of the method name.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;

using System;

using System.Collections.Generic;


using System.Text;



namespace MelnoNia.Framework.Utility

{
	[TestClass]

	public class TestClassHelper
	{
		/// <summary>
		/// Writes each byte as uppercase hex with no padding, so 10 prints as "A", then ends the
		/// debug line.
		/// </summary>
		private void DBG_DumpByteArray(Byte[] bytes)
		{
			foreach (Byte b in bytes)
			{
				int iCntr = (int)b;
				System.Diagnostics.Debug.Write(iCntr.ToString("X") + " ");
			}
			System.Diagnostics.Debug.WriteLine(null);
			return;
		}

		[TestMethod]

		public void Test_Hasher_ByteArraysEqual()
		{
			string methodName = "Test_Hasher_HashPassword_ValidPassword";
			List<Byte[]> passwords = new List<byte[]>()
									 {
											Encoding.ASCII.GetBytes("aValidPassword"),
											Encoding.ASCII.GetBytes(@"!@#$(%^&*()_+=`,.;:'[]{})"),
											Encoding.ASCII.GetBytes(" ")
									 };

			// Each array is compared with the ASCII bytes of the entry at the same index in
			// passwords, so both lists must keep the same order and length.
			List<Byte[]> passwordHashes = new List<byte[]>()
										{
											new Byte[]{0x61, 0x56, 0x61, 0x6C, 0x69, 0x64, 0x50, 0x61, 0x73, 0x73, 0x77, 0x6F, 0x72, 0x64 }, //aValidPassword
											new Byte[]{0x21, 0x40, 0x23, 0x24, 0x28, 0x25, 0x5E, 0x26, 0x2A, 0x28, 0x29, 0x5F, 0x2B, 0x3D, 0x60, 0x2C, 0x2E, 0x3B, 0x3A, 0x27, 0x5B, 0x5D, 0x7B, 0x7D, 0x29 }, //!@#$(%^&*()_+=`,.;:'[]{})
											new Byte[]{ 0x20 } // <space>
										};
			int i = 0;
			foreach (Byte[] password in passwords)
			{
				Assert.IsTrue(Hasher.TEST_ByteArraysEqual(password, passwordHashes[i]), TestClass + "." + methodName + " - comparison failed for: " + System.Text.Encoding.ASCII.GetString(password));
				i++;
			}

			// Passing the same array twice takes the reference-equality branch of ByteArraysEqual.
			Assert.IsTrue(Hasher.TEST_ByteArraysEqual(passwords[0], passwords[0]), TestClass + "." + methodName + " - failed self comparison");
			// All three pairs differ in length, so each comparison returns false before any byte
			// is checked.
			Assert.IsFalse(Hasher.TEST_ByteArraysEqual(passwords[0], passwords[1]), TestClass + "." + methodName + " - failed to detect differences in byte arrays for: " + Encoding.ASCII.GetString(passwords[0]) + " and " + Encoding.ASCII.GetString(passwords[1]));
			Assert.IsFalse(Hasher.TEST_ByteArraysEqual(passwords[0], passwords[2]), TestClass + "." + methodName + " - failed to detect differences in byte arrays for: " + Encoding.ASCII.GetString(passwords[0]) + " and " + Encoding.ASCII.GetString(passwords[2]));
			Assert.IsFalse(Hasher.TEST_ByteArraysEqual(passwords[1], passwords[2]), TestClass + "." + methodName + " - failed to detect differences in byte arrays for: " + Encoding.ASCII.GetString(passwords[1]) + " and " + Encoding.ASCII.GetString(passwords[2]));
		}

		[TestMethod]

		public void Test_Hasher_HashPassword_ValidPassword()
		{

			string methodName = "Test_Hasher_HashPassword_ValidPassword";
			string badPassword = "bogus";
			// A single space is not empty, so HashPassword hashes it like any other string.
			List<string> passwords = new List<string>() { "aValidPassword", @"!@#$(%^&*()_+=`,.;:'[]{}", " " };
			foreach (string password in passwords)
			{

				// The salt is random on each call, so the same password gives a different string
				// each time. VerifyHashedPassword reads the salt back out of the stored string.
				string hashedPassword = Hasher.HashPassword(password);
				Assert.IsFalse(String.IsNullOrEmpty(hashedPassword), TestClass + "." + methodName + " - could not hash password: " + password);
				Assert.IsTrue(Hasher.VerifyHashedPassword(hashedPassword, password), TestClass + "." + methodName + " - could not verify password: " + password);
				// "bogus" differs from every entry, so the test expects its derived hash not to
				// match the stored one.
				Assert.IsFalse(Hasher.VerifyHashedPassword(hashedPassword, badPassword), TestClass + "." + methodName + " - incorrectly verified password: " + password);
			}
		}

		[TestMethod]
		public void Test_Hasher_HashPassword_InvalidPassword()
		{

			string methodName = "Test_Hasher_HashPassword_ValidPassword";
			string badPassword = "bogus";
			List<string> passwords = new List<string>() { "" };
			foreach (string password in passwords)
			{

				string hashedPassword = Hasher.HashPassword(password);
				// HashPassword returns an empty string for empty input.
				Assert.IsTrue(String.IsNullOrEmpty(hashedPassword), TestClass + "." + methodName + " - created hash for invalid password: '" + password + "'");
				// VerifyHashedPassword returns false for an empty stored hash before any Base64
				// decoding, whatever the password is.
				Assert.IsFalse(Hasher.VerifyHashedPassword(hashedPassword, password), TestClass + "." + methodName + " - could not verify password: " + password);
				Assert.IsFalse(Hasher.VerifyHashedPassword(hashedPassword, badPassword), TestClass + "." + methodName + " - incorrectly verified password: " + password);
			}
		}
		private string TestClass { get; } = "Hasher";
		/// <summary>
		/// HashPassword and VerifyHashedPassword are static and resolve through the type name,
		/// while TEST_ByteArraysEqual needs this instance.
		/// </summary>
		private Hasher Hasher { get; } = new Hasher();
	}

}
