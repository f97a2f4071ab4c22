/*
 * Extension and reflection helpers used around QuickLogger. They give string shortcuts for writing
 * and timestamping logs, a JSON key lookup, and GetAndCastGenericProperty overloads. These
 * overloads walk a chain of member names through properties, fields and string-keyed dictionaries.
 * The params overloads build on the single-key object overload, and each catches its own errors,
 * reporting failure through a bool or an empty string. RouteInformation turns a route into a token
 * made only of letters and digits.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static MelnoNia.Framework.Utility.QuickLogger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace MelnoNia.Framework.Utility
{
	public static class QuickLoggerExtensions
	{
		public const string ScheduleDateFormat = "MM-dd-yyyy HH:mm";
		public static string AddUTC(this string text)
		{
			// Appends the local time and the UTC time in ScheduleDateFormat, which is
			// month-day-year with a 24-hour clock and no seconds.
			return text + " Now:" + DateTime.Now.ToString(ScheduleDateFormat) + " UTC:" + DateTime.UtcNow.ToString(ScheduleDateFormat);
		}

		public static void WriteLog(this string text, params LogTag[] tags)
		{
			QuickLogger.WriteLog(text, tags);
		}

		public static string TorF(this bool isTrue, string trueString, string falseString)
		{
			return isTrue ? trueString : falseString;
		}

		public static string GetElementFromJsonString(string json, string key)
		{
			// Reads the key twice, once through dynamic and once through JObject, and logs to
			// MONITOR if the two string forms differ. A missing key gives null.
			dynamic obj = JObject.Parse(json);
			string val = obj[key];

			var jsonObject = JObject.Parse(json);

			string strVal = Convert.ToString(jsonObject[key]);
			// When the key is missing, val is null, so the comparison yields null rather than
			// false and nothing is logged.
			if (val?.Equals(strVal) == false)
			{
				("GetElementFromJsonString VALUE NOT THE SAME (" + val + " vs " + strVal + ")").WriteLog(LogTag.MONITOR);
			}
			return val;
		}

		public static bool GetAndCastGenericProperty<T, U>(T t, string property, out U u)
		{
			bool success = false;
			u = default(U);

			// GetProperties() with no flags returns only the public properties of the declared
			// type T. Names are matched case-insensitively, and the first match wins.
			var prop = typeof(T).GetProperties().Where(p => p.Name.Equals(property, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
			if (prop != default(PropertyInfo))
			{
				object objVal = prop.GetValue(t);
				try
				{
					// A cast between different value types, such as a boxed int to long, throws.
					// In that case u stays at its default and false is returned.
					u = (U)objVal;
					success = true;
				}
				catch { }
			}
			return success;
		}

		public static bool IsThisADictionary(this object o, out Type keyType, out Type valueType)
		{
			bool isDictionary = false;
			keyType = null;
			valueType = null;
			try
			{
				var t = o.GetType();
				// Only exact Dictionary<,> types match, not subclasses or other IDictionary
				// implementations. A null o throws inside the try and gives false.
				isDictionary = t.IsGenericType
					&& t.GetGenericTypeDefinition() == typeof(Dictionary<,>);
				if (isDictionary)
				{
					keyType = t.GetGenericArguments()[0];
					valueType = t.GetGenericArguments()[1];
				}
				else
				{
					keyType = null;
					valueType = null;
				}
			}
			catch { isDictionary = false; }
			return isDictionary;
		}

		public static bool GetAndCastGenericProperty(object parent, string key, out object parameter)
		{
			bool success = false;
			parameter = null;
			try
			{
				Type t = parent.GetType();
				// The lookup tries a property, then a field, then a dictionary entry, all on the
				// runtime type and including non-public members. Because members come first, on a
				// Dictionary<string,string> the key "count" returns the entry count, not a stored
				// value named "count".
				var prop = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
								.Where(p => p.Name.Equals(key, StringComparison.OrdinalIgnoreCase))
								.FirstOrDefault();
				if (prop != default(PropertyInfo))
				{
					object objVal = prop.GetValue(parent);
					parameter = objVal;
					success = true;
				}
				else
				{
					var field = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
								 .Where(p => p.Name.Equals(key, StringComparison.OrdinalIgnoreCase))
								 .FirstOrDefault();
					if (field != default(FieldInfo))
					{
						object objVal = field.GetValue(parent);
						parameter = objVal;
						success = true;
					}
					else
					{
						if (parent.IsThisADictionary(out Type keyType, out Type valueType))
						{
							var dictionary = parent as Dictionary<string, string>;
							if (dictionary != null)
							{
								// Entry lookup uses the dictionary's own comparer, unlike the
								// case-insensitive member search above.
								if (dictionary.TryGetValue(key, out string val))
								{
									parameter = val;
									success = true;
								}
							}
							else
							{
								var objectDictionary = parent as Dictionary<string, object>;
								// For any other dictionary type objectDictionary is null, and the
								// resulting exception is caught below as a failure.
								if (objectDictionary.TryGetValue(key, out object val))
								{
									parameter = val;
									success = true;
								}
							}
						}
					}
				}
			}
			catch
			{
				success = false;
			}
			return success;
		}
		public static bool GetAndCastGenericProperty<T>(object o, out T t, params string[] propertySeries)
		{
			bool success = true;
			t = default(T);
			try
			{
				object parent = o;
				// Each value found becomes the parent for the next key, so reading o.Settings.Name
				// means passing "Settings" and then "Name". With no keys, o itself is cast.
				foreach (string key in propertySeries)
				{
					if (GetAndCastGenericProperty(parent, key, out object val))
					{
						parent = val;
					}
					else
					{
						success = false;
						break;
					}
				}
				// This cast also runs after a break. On failure, t holds the cast of the last
				// value reached, or the default if that cast throws.
				t = (T)parent;
			}
			catch
			{
				success = false;
			}
			return success;
		}
		/// <summary>
		/// Given a series of properties to drill down, return the formatted string of output of the final property
		/// </summary>
		/// <param name="o"></param>
		/// <param name="propertySeries"></param>
		/// <returns></returns>
		public static string GetAndCastGenericProperty(object o, params string[] propertySeries)
		{
			var s = string.Empty;
			try
			{
				if (GetAndCastGenericProperty(o, out object value, propertySeries))
				{
					// Interpolation turns a null final value into an empty string, and any failure
					// also leaves the result empty.
					s = $"{value}";
				}
			}
			catch { }
			return s;
		}
	}

	public class RouteInformation
	{
		public string Route { get; set; } = string.Empty;
		public string RouteFileName { get; }

		public List<LogTag> LogTags { get; } = new List<LogTag>();
		public RouteInformation(string route)
		{
			Route = route;
			// "api/v1/Users" becomes "api_v1_Users" here and then "apiv1Users", because the loop
			// keeps only ASCII letters and digits and drops the underscores too. A null route
			// throws at this line.
			var underscored = route.Replace('/', '_').Replace('\\', '_').Replace(' ', '_');
			StringBuilder sb = new StringBuilder();
			foreach (var c in underscored)
			{
				if (c >= 'a' && c <= 'z')
				{
					sb.Append(c);
				}
				else if (c >= 'A' && c <= 'Z')
				{
					sb.Append(c);
				}
				else if (c >= '0' && c <= '9')
				{
					sb.Append(c);
				}
			}
			RouteFileName = sb.ToString();
		}
		public bool WriteResponse { get; set; }
	}
}
