using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace MelnoNia.Framework.Utility
{
	/// <summary>
	/// A refactoring of several General Utility functions into a utlity area
	/// </summary>
	public static class SystemIOUtility
	{
		/// <summary>
		/// Matches the extension with a case-sensitive ordinal comparison after the pattern search.
		/// This drops files that the search pattern also returns, such as "a.txts" for "*.txt" or
		/// ones differing only in case. Example: "txt" or "a.b.txt" both become ".txt".
		/// </summary>
		public static List<string> GetFilesInFolderForExtension(string folder, string extension)
		{
			List<string> items = new List<string>();
			if (String.IsNullOrWhiteSpace(folder) == false
				&& String.IsNullOrWhiteSpace(extension) == false
				&& System.IO.Directory.Exists(folder))
			{
				extension = StripExtension(extension, ".");
				foreach (var file in System.IO.Directory.EnumerateFiles(folder, "*" + extension))
				{
					if (System.IO.Path.GetExtension(file).Equals(extension))
					{
						items.Add(file);
					}
				}
			}
			return items;
		}
		/// <summary>
		/// Keeps only the text after the last dot, then adds prepend if one is given. Example:
		/// ("a.b.txt", ".") gives ".txt". Null or blank input returns null, even when prepend is
		/// set.
		/// </summary>
		public static string StripExtension(string extension, string prepend = null)
		{
			string result = null;
			if (String.IsNullOrWhiteSpace(extension) == false)
			{
				int i = extension.LastIndexOf(".");
				if (i > -1)
				{
					result = extension.Substring(i + 1);
				}
				else
				{
					result = extension;
				}
				if(prepend != null)
				{
					result = prepend + result;
				}
			}
			return result;
		}

		/// <summary>
		/// Using .NET JSON library, serializes two objects and compares the JSON strings.
		/// </summary>
		/// <typeparam name="A"></typeparam>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static bool AreTheseEquivalentObjects<A>(A a, A b)
		{
			// Equality depends on the serializer's member order and formatting, so the same data
			// in a dictionary with a different insertion order compares unequal.
			string aJSON = JsonConvert.SerializeObject(a);
			string bJSON = JsonConvert.SerializeObject(b);
			return (aJSON.Equals(bJSON));
		}
		public static bool AreTheseEquivalentObjects(object a, object b)
		{
			string aJSON = JsonConvert.SerializeObject(a);
			string bJSON = JsonConvert.SerializeObject(b);
			return (aJSON.Equals(bJSON));
		}
		public static string SerializeObject(object o)
		{
			return JsonConvert.SerializeObject(o);
		}
		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}

		/// <summary>
		/// Using .NET JSON library, serializes two objects and compares the JSON strings.
		/// </summary>
		/// <typeparam name="A"></typeparam>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static bool HaveSamePropertiesAndValues<A, B>(A a, B b)
		{
			string aJSON = JsonConvert.SerializeObject(a);
			string bJSON = JsonConvert.SerializeObject(b);
			return (aJSON.Equals(bJSON));
		}
		public static bool HaveSamePropertiesAndValues<A>(A a, A b)
		{
			return HaveSamePropertiesAndValues<A, A>(a, b);
		}

		/// <summary>
		/// One shared Random instance; System.Random is not thread-safe, so concurrent callers
		/// share its state.
		/// </summary>
		private static Random _rand = new Random();
		public static Random Random { get { return _rand; } }
		public static string GenerateRandomString(int length)
		{
			StringBuilder chars = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				// Printable ASCII from '!' to '~' inclusive.
				var c = (char)GenerateRandomNumber(33, 126);
				chars.Append(c);
			}
			return chars.ToString();
		}
		/// <summary>
		/// Wrapper for Random Number Generation because it does not create a new object
		/// </summary>
		/// <param name="low"></param>
		/// <param name="high"></param>
		/// <returns></returns>
		public static int GenerateRandomNumber(int low, int high)
		{
			// high + 1 makes the upper bound inclusive; high of int.MaxValue overflows.
			return Random.Next(low, high + 1);
		}
	}
}
