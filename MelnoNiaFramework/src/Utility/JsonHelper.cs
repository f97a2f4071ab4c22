using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MelnoNia.Framework.Utility
{
	public static class JsonHelper
	{
		public const string emptyBrackets = "[]";
		private static string[] debug_breakpoint;

		public static void ExtractJsonToValues_DEBUG(string json, bool arrayIsEndpoint, params string[] keypathToBreakOn)
		{
			var bag = new ExtractJsonBag { ArraysAreEndpoints = arrayIsEndpoint };
			var currentKeys = new List<string>();

			if(keypathToBreakOn != null && keypathToBreakOn.Length > 0)
			{
				bag.SetupDebugCatch(keypathToBreakOn);
			}

			bag.DEBUG_StopOnFailure();

			ExtractJsonToValues(bag, json, currentKeys);

			var endpoints = bag.Endpoints;
			var errors = bag.Errors;
		}

		public static bool ExtractJsonToValues(string json, out List<JsonEndpoint> values, out List<string> errors, bool keepArraysIntact = true, ExtractJsonBag bag = null)
		{
			if(bag == null)
			{
				bag = new ExtractJsonBag { ArraysAreEndpoints = keepArraysIntact };
			}

			var currentKeys = new List<string>();

			ExtractJsonToValues(bag, json, currentKeys);

			values = bag.Endpoints;
			errors = bag.Errors;

			// Endpoints are appended to the bag's lists, so a reused bag keeps entries from
			// earlier calls.
			return bag.Success;
		}

		public class JsonEndpoint
		{
			public List<string> Keys { get; set; } = new List<string>();
			public string Value { get; set; } = String.Empty;
		}

		public class ExtractJsonBag
		{
			public List<JsonEndpoint> Endpoints { get; set; } = new List<JsonEndpoint>();
			private bool success = true;
			public bool Success
			{
				get { return success; }
				set 
				{ 
					// The stop hook runs before the new value is stored, so Success still reads
					// its old value while the hook runs.
					if(debug_stop_on_failure && !value)
					{
						DEBUG_StopOnFailure(DEBUG_LastKeypathProcessed);
					}

					success = value; 
				}
			}
			public bool ArraysAreEndpoints { get; set; }
			/// <summary>
			/// Forced paths must match the full keypath exactly and case-sensitively, so ["items"]
			/// keeps that whole subtree as one raw JSON string.
			/// </summary>
			List<List<string>> ForcedEndpoints { get; set; } = new List<List<string>>();

			public void AddForcedEndpoint(params string[] forcedEndpoint)
			{
				ForcedEndpoints.Add(forcedEndpoint.ToList());
			}

			public bool IsAForcedEndpoint(params string[] keypathToEvaluate)
			{
				bool result = false;

				foreach(var p in ForcedEndpoints)
				{
					// Every node on every path checks all forced paths, so each extra forced path
					// adds work at every node.
					if(p.SequenceEqual(keypathToEvaluate))
					{
						result = true;
						break;
					}
				}

				return result;
			}

			public List<string> Errors { get; set; } = new List<string>();

			public List<string> Logging { get; set; } = new List<string>();
			private string[] debug_key_values;
			private bool debug_stop_on_failure = false;
			public string[] DEBUG_LastKeypathProcessed { get; set; }
			public void DEBUG_SetCurrentKeypath(params string[] keys)
			{
				DEBUG_LastKeypathProcessed = keys;

				// Breaks only on the one path given; each later call to SetupDebugCatch replaces
				// it.
				if(debug_key_values != null && keys.SequenceEqual(debug_key_values))
				{
					DEBUG_CatchKeypath(debug_key_values);
				}
			}

			public void SetupDebugCatch(params string[] keys)
			{
				debug_key_values = keys;
			}

			public void DEBUG_StopOnFailure(bool setFlag = true)
			{
				debug_stop_on_failure = setFlag;
			}

			public void DEBUG_StopOnFailure(params string[] keysBeingProcessed)
			{
				var breakpoint = "";
			}

			public void DEBUG_CatchKeypath(params string[] keysAboutToBeProcessed)
			{
				var breakpoint = "";
			}
		}

		private static void ExtractJsonToValues(ExtractJsonBag bag, string json, List<string> currentKeys)
		{
			try
			{
				List<JsonEndpoint> endpoints;
				var keypathToEvaluate = currentKeys.ToArray();

				bag.DEBUG_SetCurrentKeypath(keypathToEvaluate);

				// Null, empty, "[]" and forced paths are recorded whole under the current keys;
				// "[]" must match exactly, so "[ ]" still goes down the array branch and adds
				// nothing.
				if (String.IsNullOrEmpty(json) || json.Equals(emptyBrackets) || bag.IsAForcedEndpoint(keypathToEvaluate))
				{
					// It's not a valid JSON object or array and it doesn't conform to a string, it's the endpoint
					ProcessAsEndpoint(bag, json, currentKeys);
				}
				else if (ThisIsAnArray(json))
				{
					ProcessAsArray(bag, json, currentKeys);
				}
				else if (ThisIsAnObject(json))
				{
					ProcessAsObject(bag, json, currentKeys);
				}
				else
				{
					// Not an array or an object, it's the endpoint
					ProcessAsEndpoint(bag, json, currentKeys);
				}
			}
			catch(Exception ex)
			{
				bag.Errors.Add(ex.Message);
				// Once any branch fails, Success stays false; parsing still continues for sibling
				// keys, so Endpoints may be partial.
				bag.Success = false;
			}
		}

		private static bool ProcessAsEndpoint(ExtractJsonBag bag, string json, List<string> currentKeys)
		{
			JsonEndpoint endpoint = new JsonEndpoint();
			endpoint.Keys.AddRange(currentKeys);
			endpoint.Value = json;
			bag.Endpoints.Add(endpoint);
			return true;
		}

		private static bool ProcessAsObject(ExtractJsonBag bag, string json, List<string> currentKeys)
		{
			bool success = true;

			var jsonDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json, TextSettings);

			if (jsonDict.Count > 0)
			{
				foreach (KeyValuePair<string, object> keyValue in jsonDict)
				{
					string key = keyValue.Key;
					object value = keyValue.Value;

					var type = value?.GetType();

					List<string> origParams = new List<string>(currentKeys)
					{
						key
					};

					// Object and array values are re-serialized through ToString and parsed again
					// at the next level, so every nested level is parsed twice; a null JSON value
					// is passed on as null and recorded as an endpoint. A JSON string is an
					// endpoint as it stands, even when its text looks like an array or object.
					if (value == null || value is string)
						ProcessAsEndpoint(bag, (string)value, origParams);
					else
						ExtractJsonToValues(bag, ValueText(value), origParams);
				}
			}

			return success;
		}

		private static void ProcessAsArray(ExtractJsonBag bag, string json, List<string> currentKeys)
		{
			if (bag.ArraysAreEndpoints)
			{
				ProcessAsEndpoint(bag, json, currentKeys);
			}
			else
			{
				JArray jsonArray = ParseArray(json);


				// Indices become path segments as text, so {"a":[5,6]} yields ["a","0"]=5 and
				// ["a","1"]=6.
				for (var arrayIndex = 0; arrayIndex < jsonArray.Count; ++arrayIndex)
				{
					JToken element = jsonArray[arrayIndex];

					List<string> origParams = new List<string>(currentKeys)
					{
						$"{arrayIndex}"
					};

					if (element.Type == JTokenType.String)
						ProcessAsEndpoint(bag, (string)element, origParams);
					else
						ExtractJsonToValues(bag, ValueText(element), origParams);
				}
			}
		}

		/// <summary>
		/// Dates stay the text they were sent as, so no culture reformats them.
		/// </summary>
		private static readonly JsonSerializerSettings TextSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		/// <summary>
		/// Parses an array as JArray.Parse does, so one that is not closed throws, but keeps dates as text.
		/// </summary>
		private static JArray ParseArray(string json)
		{
			using var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None };
			JArray jsonArray = JArray.Load(reader);
			while (reader.Read())
			{
			}
			return jsonArray;
		}

		/// <summary>
		/// A value's text: a string, object or array as it reads, and a number or bool in its JSON
		/// form, not the current culture's. A null value throws, as ToString does.
		/// </summary>
		private static string ValueText(object value)
		{
			if (value is JValue jsonValue && jsonValue.Type != JTokenType.Null)
				value = jsonValue.Value;
			return value is bool || value is IFormattable ? JsonConvert.ToString(value) : value.ToString();
		}

		private static bool ThisIsAnObject(string json)
		{
			bool thisIsAnObject = false;

			try
			{
				var jsonDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);

				// An empty object "{}" counts as not an object, so it falls through and is stored
				// as a literal endpoint value.
				if (jsonDict != null && jsonDict.Count > 0)
				{
					thisIsAnObject = true;
				}
			}
			catch (Exception) //Normally, we'd catch the particular exception here, but, since the json string being provided may be well formed but not an object...
			{
				thisIsAnObject = false;
			}

			return thisIsAnObject;
		}

		private static bool ThisIsAnArray(string json)
		{
			// An empty or all-whitespace string is not an array.
			return (json ?? "").TrimStart().StartsWith('[');
		}

		public static void ExtractKeypathFromJson_DEBUG(string json, out string endpoint, List<string> keypathToBreakOn, params string[] keypath)
		{
			// This is held in a static field, so it stays set for every later lookup on any thread
			// until it is replaced.
			debug_breakpoint = keypathToBreakOn.ToArray();

			ExtractKeypathFromJson(json, out endpoint, keypath);
		}

		private static void DEBUG_CatchExtractionFailure(List<string> currentKeys)
		{
			var breakpoint = string.Empty;
		}

		private static void DEBUG_CheckForKeypathBreakpoint(List<string> currentKeys)
		{
			if(debug_breakpoint != null && debug_breakpoint.SequenceEqual(currentKeys))
			{
				var breakpoint = string.Empty;
			}
		}

		public static bool ExtractKeypathFromJson(string json, out string endpoint, params string[] keypath)
		{
			bool found = false;
			endpoint = string.Empty;

			try
			{
				for (var i = 0; i < keypath.Length; ++i)
				{
					// Keys are lowercased in the caller's own array, so the caller sees its
					// keypath changed after the call.
					keypath[i] = keypath[i].ToLower();
				}

				var currentKeys = new List<string>();

				if (!string.IsNullOrEmpty(json) && keypath != null)
				{
					ExtractKeypathFromJson(json, ref found, currentKeys, ref endpoint, keypath);
				}
			}
			catch
			{
				found = false;
			}

			return found;
		}

		private static bool ExtractKeypathFromJson(string json, ref bool success, List<string> currentKeys, ref string endpoint, params string[] fullKeypath)
		{
			List<string> origParams = null;

			try
			{
				DEBUG_CheckForKeypathBreakpoint(currentKeys);

				// A match is only reached once every segment has been consumed; because segments
				// are lowercased, currentKeys must carry the requested segment, not the document's
				// key, for this comparison to succeed.
				if(fullKeypath.SequenceEqual(currentKeys)) // we've extracted the entire keypath, the remaining json string is the endpoint's value
				{
					endpoint = json;
					success = true;
				}
				else if (string.IsNullOrEmpty(json) || json.Equals(emptyBrackets))
				{
					HandleEndOfTheLine(currentKeys);
				}
				else if (ThisIsAnArray(json)) // we haven't found the endpoint yet and the next element is an array
				{
					// This line is only reached when currentKeys is shorter than the keypath,
					// unless the path ran past its end, in which case the index throws and is
					// caught as a failure.
					string currentAttempted = fullKeypath[currentKeys.Count];

					// A non-numeric segment facing an array, or an index past the end, ends the
					// search quietly with success left false.
					if (int.TryParse(currentAttempted, out int index))
					{
						if (index > -1)
						{
							var jsonArray = ParseArray(json);

							if (jsonArray != null)
							{
								if (jsonArray.Count > index)
								{
									var element = jsonArray[index];
									origParams = new List<string>(currentKeys);
									origParams.Add(currentAttempted ?? String.Empty);

									ExtractKeypathFromJson(ValueText(element), ref success, origParams, ref endpoint, fullKeypath);
								}
							}
						}
					}
				}
				else if (ThisIsAnObject(json)) // we haven't found the endpoint yet and the next element is an object
				{
					string currentAttempted = fullKeypath[currentKeys.Count];

					var jsonDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(json, TextSettings);

					if (jsonDict.Count > 0)
					{
						foreach (KeyValuePair<string, object> keyValue in jsonDict)
						{
							string key = keyValue.Key;
							object value = keyValue.Value;

							// The first key that matches ignoring case wins; for {"A":1,"a":2}
							// with the path "a", the value 1 is returned.
							if (key.Equals(currentAttempted, StringComparison.OrdinalIgnoreCase))
							{
								origParams = new List<string>(currentKeys);
								origParams.Add(currentAttempted);

								// A null value throws on ToString here, and the catch reports the
								// lookup as not found.
								ExtractKeypathFromJson(ValueText(value), ref success, origParams, ref endpoint, fullKeypath);
								break;
							}
						}
					}
				}
				else
				{
					HandleEndOfTheLine(currentKeys);
				}
			}
			catch(Exception ex)
			{
				success = false;

				DEBUG_CatchExtractionFailure(currentKeys);
			}

			return success;
		}

		private static void HandleEndOfTheLine(List<string> currentKeys)
		{
			// too little, too late - no endpoint, therefore, no errors to record; this is how the 'end of the road' is denoted
			// The reason for the errors being ignored is because we're attempting to traverse to an unknown endpoint

			DEBUG_CatchExtractionFailure(currentKeys);
		}

		public static bool GetValueByKeys(this List<JsonEndpoint> values, out JsonEndpoint outValue, params string[] keys)
		{
			return GetValueByKeyList(values, out outValue, keys.ToList());
		}

		public static bool GetValueByKeyList(this List<JsonEndpoint> values, out JsonEndpoint outValue, List<string> keys)
		{
			bool found = false;
			outValue = null;

			if (values != null && keys != null && values.Count > 0 && keys.Count > 0)
			{
				foreach (var keyValue in values)
				{
					//compare list of keys contained in the dictionary item to the params passed in (case insensitive)
					if (keyValue.Keys.SequenceEqual(keys, StringComparer.OrdinalIgnoreCase))
					{
						found = true;
						outValue = keyValue;
						break;
					}
				}
			}

			return found;
		}
	}
}
