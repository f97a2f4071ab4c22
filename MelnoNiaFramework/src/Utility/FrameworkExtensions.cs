using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Newtonsoft.Json;

namespace MelnoNia.Framework.Utility {
	/// <summary>
	/// it is important to make these extensions because they are often leveraged by sub subsystems;
	/// if you make them in your device, they will not be available to the subsystems;
	/// </summary>
	public static class FrameworkExtensions {
		private const string emptySpace = "";

		/// <summary>
		/// Returns if the input object is equivalent to this object based on a serialized string comparison.
		/// </summary>
		/// <param name="obj">the current object instance</param>
		/// <param name="another">the object to compare</param>
		/// <returns></returns>
		public static bool JsonCompare(this object obj, object another) {
			// Both null counts as equal here, before the null check below.
			if(ReferenceEquals(obj, another)) {
				return true;
			}
			if((obj == null) || (another == null)) {
				return false;
			}
			// Type is compared first, because two different types can serialize to identical JSON.
			// The result also depends on property order in the serialized text.
			if(obj.GetType() != another.GetType()) {
				return false;
			}

			var objJson = JsonConvert.SerializeObject(obj);
			var anotherJson = JsonConvert.SerializeObject(another);
			return objJson.Equals(anotherJson);
		}

		/// <summary>
		/// Joins a list of string together.  For example "Sample String1", "Sample String2" would return "(Sample String1, Sample String2)"
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public static string StringListToString(this List<string> list) {
			// Example: ["a", "b"] gives "(a, b)". A null or empty list still gives "()".
			return StringListToString(list, ", ", "(", ")");
		}

		/// <summary>
		/// Joins a list of string together and joins them with a custom separator.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="separator"></param>
		/// <returns></returns>
		private static string StringListToString(List<string> list, string separator = emptySpace, string pretext = emptySpace, string posttext = emptySpace) {
			StringBuilder returnStr = new StringBuilder(pretext);
			if(list != null) {
				// The separator starts empty, so the first item gets no leading separator.
				string sep = emptySpace;
				foreach(string str in list) {
					returnStr.Append(sep);
					returnStr.Append(str);
					sep = separator;
				}
			}
			// The pretext and posttext are always written, even when the list is null.
			returnStr.Append(posttext);
			return returnStr.ToString();
		}

		/// <summary>
		/// Joins a list of string together and joins them with a custom separator.
		/// </summary>  
		/// <param name="list"></param>
		/// <param name="separator"></param>
		/// <param name="pretext"></param>
		/// <param name="posttext"></param>
		/// <returns></returns>
		private static string StringListToString2(List<string> list, string separator = emptySpace, string pretext = emptySpace, string posttext = emptySpace) {
			return pretext + string.Join(", ", list) + posttext;
		}

		/// <summary>
		/// for adding one binding list to another
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list"></param>
		/// <param name="toAdd"></param>
		public static void AddRange<T>(this BindingList<T> list, BindingList<T> toAdd) {
			// This enumerates toAdd while adding to list. Adding a list to itself changes the list
			// during enumeration, and BindingList raises a change event for each item.
			foreach(var item in toAdd) {
				list.Add(item);
			}
		}

		/// <summary>
		/// for adding an array to a binding list
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list"></param>
		/// <param name="toAdd"></param>
		public static void AddRange<T>(this BindingList<T> list, params T[] toAdd) {
			foreach(var item in toAdd) {
				list.Add(item);
			}
		}

		/// <summary>
		/// for adding a value of a list to a dictionary of lists
		/// </summary>
		/// <typeparam name="S"></typeparam>
		/// <typeparam name="T"></typeparam>
		/// <param name="dict"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public static void AddCollectionValue<S, T>(this Dictionary<S, List<T>> dict, S key, T value) {
			// A null dictionary or key is ignored silently. Dictionary rejects null keys.
			if(dict != null && key != null) {
				if(dict.ContainsKey(key) && dict[key] != null) {
					dict[key].Add(value);
				}
				else {
					// A missing key, or a key mapped to null, gets a fresh list holding just this
					// value.
					dict[key] = new List<T> { value };
				}
			}
		}

		/// <summary>
		/// this should work for most objects (some circular references will cause failirues)
		/// </summary>
		/// <typeparam name="A"></typeparam>
		/// <typeparam name="B"></typeparam>
		/// <param name="a"></param>
		/// <returns></returns>
		public static B CloneWithJSON<A, B>(this A a) {
			// B can differ from A. Members are matched by their JSON names, and unmatched ones are
			// dropped.
			var output = default(B);
			try {
				output = JsonConvert.DeserializeObject<B>(JsonConvert.SerializeObject(a));
			}
			catch { } //will not do anything if there are circular references
			return output;
		}

		/// <summary>
		/// this should work for most objects (some circular references will cause failirues)
		/// </summary>
		/// <typeparam name="A"></typeparam>
		/// <param name="a"></param>
		/// <returns></returns>
		public static A CloneWithJSON<A>(this A a) {
			return CloneWithJSON<A, A>(a);
		}
	}
}
