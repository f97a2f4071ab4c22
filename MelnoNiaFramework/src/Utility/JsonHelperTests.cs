/*
 * Unit tests for JsonHelper's two query paths. ExtractKeypathFromJson returns the JSON text found
 * at a key path. ExtractJsonToValues flattens a document into JsonEndpoint entries, and
 * GetValueByKeys looks one of them up by its keys. Each test serializes a nested fixture object
 * with Json.NET, runs the helper on that text, and compares the result with the source object,
 * often by deserializing the returned text again. The asserts expect key matching to ignore case,
 * array indices to work as keys such as "0", and empty arrays to come back as the literal "[]".
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;
using MelnoNia.Framework.Utility;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Dynamic;

namespace MelnoNia.Framework.Utility
{
	[TestClass]
	public class JsonHelperTests
	{
		/// <summary>
		/// Each test sets this before its asserts, and it is used only to label assertion messages.
		/// </summary>
		string methodName;

		#region Test JSON Strings
		/// <summary>
		/// Serves two roles: it is stored as an ordinary string property value, and it is the text
		/// the helper is expected to return for an empty array. The tests then check that both
		/// cases give the same result.
		/// </summary>
		private const string emptyBrackets = "[]";
		#endregion

		#region Object Helpers
		/// <summary>
		/// Root fixture built by CreateMuddJsonString. It mixes scalars, a date, a nested object,
		/// lists of strings and objects, empty lists, and a string holding "[]".
		/// </summary>
		public class JsonHelperMudd
		{
			public string Name { get; set; }
			public DateTime Birthdate { get; set; }
			public MuddAddress Address { get; set; }
			/// <summary>
			/// A public field rather than a property. Json.NET serializes public fields too, so
			/// "Clones" appears in the JSON like the other members.
			/// </summary>
			public List<MuddClone> Clones = null;
			public string EmptyBrackets { get; set; }
			public List<string> EmptyStringList { get; set; }
			public List<string> SeasonList { get; set; }
			public List<MuddAddress> EmptyAddresses { get; set; }
			public List<MuddAddress> AllAddresses { get; set; }
			/// <summary>
			/// Shared generator behind MuddCloneHobby.HoursPerDay. Json.NET skips static members,
			/// so it never appears in the JSON.
			/// </summary>
			public static Random Random = new Random();
		}

		public class MuddClone
		{
			/// <summary>
			/// The initializers keep Hobbies and Address non-null even for instances made by the
			/// parameterless constructor, which deserialization uses.
			/// </summary>
			public string Name { get; set; } = string.Empty;
			public List<MuddCloneHobby> Hobbies { get; set; } = new List<MuddCloneHobby>();
			public bool Active { get; set; } = true;
			public MuddAddress Address { get; set; } = new MuddAddress();
			public MuddClone() { }
			/// <summary>
			/// Each hobby name becomes one MuddCloneHobby, and the address fields are filled, so a
			/// clone's JSON has nested arrays and objects to walk into.
			/// </summary>
			public MuddClone(string name, int designation, params string[] hobbies)
			{
				Name = name;
				Designation = designation;
				foreach (string s in hobbies)
					Hobbies.Add(new MuddCloneHobby(s));
				// Set to an empty string, not left null, so this endpoint carries an empty string
				// value.
				Address.Address = "";
				Address.City = "Portland";
				Address.State = "OR";
				Address.PostalCode = "12345";
			}
			public int Designation { get; set; }
		}

		public class MuddCloneHobby
		{
			public string Name { get; set; } = string.Empty;
			/// <summary>
			/// Random.Next(24) gives 0 to 23, so this number varies between runs. The tests compare
			/// only hobby names.
			/// </summary>
			public int HoursPerDay = JsonHelperMudd.Random.Next(24);
			public MuddCloneHobby(string hobby)
			{
				Name = hobby;
			}
		}
		public class MuddAddress
		{
			public string Address { get; set; }
			public string City { get; set; }
			public string State { get; set; }
			public string PostalCode { get; set; }
			public MuddAddress() { }
		}
		#endregion

		/// <summary>
		/// Supplies a fixed JSON array whose single object nests several levels of objects, empty
		/// arrays and empty strings. It is used as a realistic document that must extract with no
		/// errors.
		/// </summary>
		public class DeviceSettingsPeripheralsData
		{
			public static string JSON()
			{
				return "[{\"peripherals\":{\"microphone\":{\"micVol\":0,\"micMute\":true,\"devices\":[],\"selected\":{\"deviceId\":\"\"}},\"speaker\":{\"speakVol\":0,\"speakMute\":true},\"muteSyncOn\":true,\"primaryDisplay\":{\"resolutions\":[],\"resolution\":\"\",\"touchScreen\":false,\"displayName\":\"\"},\"camera\":{\"devices\":[],\"selected\":{\"deviceId\":\"\"}},\"maintenanceMode\":false},\"system\":{\"roomName\":\"room-05507763\"},\"network\":{\"wired\":{\"secondaryDns\":\"\",\"primaryDns\":\"172.20.1.20\",\"autoDns\":true,\"gateway\":\"\",\"netmask\":\"255.255.0.0\",\"ip\":\"172.20.101.174\",\"enableDhcp\":true},\"hostname\":\"EasyConnectMPX100-05507763\"},\"device\":{\"language\":\"en-US\",\"datetime\":{\"ntpServersFromDhcpFirst\":true,\"ntpServer\":\"pool.ntp.org\",\"ntpEnabled\":true,\"tz\":\"UTC\",\"isoDateTimeLocal\":\"2017-08-10 11:30:32\"}},\"room\":{\"hostSwitchStatus\":\"UCRoomSystem\"}}]";
			}
		}

		/// <summary>
		/// The serialized form holds the three base properties at top level, one nested base
		/// object, a two-element array of base objects, and one empty array. That gives every
		/// empty-bracket case a top-level, nested and array-element location.
		/// </summary>
		private class TestEmptyBrackets : TestEmptyBracketsBase
		{
			public TestEmptyBracketsBase SingleBase { get; set; } = new TestEmptyBracketsBase();
			public List<TestEmptyBracketsBase> Base { get; set; } = new List<TestEmptyBracketsBase>() { new TestEmptyBracketsBase(), new TestEmptyBracketsBase() };
			public List<TestEmptyBracketsBase> EmptyBase { get; set; } = new List<TestEmptyBracketsBase>();
		}
		/// <summary>
		/// Each instance contributes one plain string, one string whose value is "[]", and one
		/// empty list.
		/// </summary>
		private class TestEmptyBracketsBase
		{
			public string Name { get; set; } = "Bob";
			public string EmptyBrackets { get; set; } = emptyBrackets;
			public List<string> EmptyList { get; set; } = new List<string>();
		}
		/// <summary>
		/// Holds bracket characters inside string values. The tests check that these come back
		/// intact rather than being read as array delimiters.
		/// </summary>
		private class SingleBracket
		{
			public string SingleBracketText { get; set; } = "[";
			public List<string> MultipleBrackets { get; set; } = new List<string>() { "[", "]" };
		}
		/// <summary>
		/// Serializes to "{}", the empty-object case in the empties test.
		/// </summary>
		private class EmptyClassForJsonExtract
		{
		}
		/// <summary>
		/// Three levels of nested lists, used to check indexing into arrays of arrays by keys like
		/// "0","0","0".
		/// </summary>
		private class ArrayOfArrays
		{
			public List<List<List<string>>> Values { get; set; } = new List<List<List<string>>>();
			/// <summary>
			/// Fills Values with 4 x 2 x 3 = 24 strings. For example, i=0, j=0, k=1 yields "brown
			/// house at number 1", which is the value Values[0][0][0] that the array-of-arrays test
			/// expects.
			/// </summary>
			public void Populate()
			{
				List<string> colors = new List<string> { "brown", "blue", "red", "green", "white" };
				List<string> places = new List<string>() { "house", "apartment" };
				// Clearing first means a second call rebuilds the same 24 entries instead of
				// appending more.
				Values.Clear();
				// i indexes only the first four colors, which gives four outer lists.
				for (int i = 0; i < 4; ++i)
				{
					var colorList = new List<List<string>>();
					for (int j = 0; j < 2; ++j)
					{
						var streetList = new List<string>();
						for (int k = 1; k <= 3; ++k)
							streetList.Add($"{colors[i]} {places[j]} at number {k}");
						colorList.Add(streetList);
					}
					Values.Add(colorList);
				}
			}
		}
		#region Initialization
		//***********************************************************
		//* Test Setup
		//*
		//***********************************************************
		[TestInitialize]
		public void Test_SuppressAssertNotifications()
		{
			// Removes the default listener, which opens the assert notification window
			Trace.Listeners.Clear();

			// Defines our own listener to print to the console instead
			Trace.Listeners.Add(new ConsoleTraceListener());
		}
		#endregion

		#region JSON
		//***********************************************************
		//* ExtractKeypathFromJson
		//*
		//***********************************************************

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Valid_TestValue()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_TestValue";

			JsonHelperMudd m;
			string output = null;
			// A top-level key returns the scalar text without JSON quotes, so it equals the Name
			// string directly.
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(CreateMuddJsonString(out m), out output, new string[] { "Name" }), "fail");
			Assert.IsTrue(output.Equals(m.Name), "bad name");
		}

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Valid_TestClones()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_TestValue"; JsonHelperMudd m;
			// One JSON string is reused for every key path below, so each call runs on identical
			// input.
			string json = CreateMuddJsonString(out m), result;

			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "Clones" }), "fail");
			var clones = JsonConvert.DeserializeObject<List<MuddClone>>(result);
			Assert.IsTrue(clones != null && clones.Count == m.Clones.Count, "bad clones, no biscuit");

			// "0" selects the first array element, and the returned text is a whole object that
			// deserializes back to a clone.
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "Clones", "0" }), "fail");
			var clone = JsonConvert.DeserializeObject<MuddClone>(result);
			Assert.IsTrue(clone != null, "fail");
			Assert.IsTrue(clone.Address.City.Equals(m.Clones[0].Address.City), "bad clone city");

			// Lower-case "clones" and "hobbies" match the serialized "Clones" and "Hobbies", so
			// lookup is expected to ignore case.
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "clones", "0", "hobbies" }), "fail");
			var hobbies = JsonConvert.DeserializeObject<List<MuddCloneHobby>>(result);
			Assert.IsTrue(hobbies != null, "bad hobbies");

			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "clones", "0", "hobbies", "0" }), "fail");
			var hobby = JsonConvert.DeserializeObject<MuddCloneHobby>(result);
			Assert.IsTrue(hobby.Name.Equals(m.Clones[0].Hobbies[0].Name), "bad hobby name");

			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "clones", "0", "address" }), "fail");
			var address = JsonConvert.DeserializeObject<MuddAddress>(result);
			Assert.IsTrue(address.City.Equals(m.Clones[0].Address.City), "bad address");

			// Walking to a leaf string returns it unquoted, so it compares equal to the city
			// string.
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "clones", "0", "address", "city" }), "fail");
			Assert.IsTrue(result.Equals(m.Clones[0].Address.City), "bad city");
		}

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Valid_EmptyBrackets()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_EmptyBrackets";
			var testEmptyBrackets = JsonConvert.SerializeObject(new TestEmptyBrackets());
			// Each path below must yield exactly "[]". It does not matter whether the JSON value
			// there is the string "[]" (EmptyBrackets) or an empty array (EmptyList, EmptyBase).
			TestForEmptyBrackets(testEmptyBrackets, "emptybrackets");
			TestForEmptyBrackets(testEmptyBrackets, "emptylist");
			TestForEmptyBrackets(testEmptyBrackets, "singlebase", "emptybrackets");
			TestForEmptyBrackets(testEmptyBrackets, "singlebase", "emptylist");
			TestForEmptyBrackets(testEmptyBrackets, "emptybase");
			TestForEmptyBrackets(testEmptyBrackets, "base", "0", "emptybrackets");
			TestForEmptyBrackets(testEmptyBrackets, "base", "0", "emptylist");
		}

		/// <summary>
		/// Shared assertion: the key path must resolve, and the text found there must be exactly
		/// the emptyBrackets literal.
		/// </summary>
		private void TestForEmptyBrackets(string json, params string[] keypath)
		{
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out var result, keypath), "fail");
			Assert.IsTrue(result.Equals(emptyBrackets), "bad brackets");
		}

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Invalid_TestValue()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_TestValue";

			JsonHelperMudd m;
			string output = null;
			// A key that does not exist in the document makes the call return false instead of
			// throwing.
			Assert.IsFalse(JsonHelper.ExtractKeypathFromJson(CreateMuddJsonString(out m), out output, new string[] { "WhoDat" }), "fail");
		}

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Valid_TestSingleBracket()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_TestSingleBracket";

			SingleBracket obj = new SingleBracket();
			string json = JsonConvert.SerializeObject(obj);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			string result;
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "MultipleBrackets" }), "fail");
			// The array is returned as JSON text that deserializes back to the same "[", "]"
			// sequence.
			Assert.IsTrue(JsonConvert.DeserializeObject<List<string>>(result ?? "").SequenceEqual(obj.MultipleBrackets));

			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out result, new string[] { "SingleBracketText" }), "fail");
			Assert.IsTrue(obj.SingleBracketText.Equals(result.ToString()));
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid()
		{
			methodName = "Validate_ExtractJsonToValues_Valid";

			var json = CreateMuddJsonString();
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			// Run with default options. The errors collection is printed in the message if
			// extraction reports failure.
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors), methodName + " failed extraction: " + errors.ToString());
			Assert.IsTrue(errors.Count == 0, methodName + " unexpected errors: " + errors.ToString());
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid_TestValue()
		{
			methodName = "Validate_ExtractJsonToValues_Valid_TestValue";
			JsonHelperMudd m;
			var json = CreateMuddJsonString(out m);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors), methodName + " failed extraction: " + errors.ToString());
			JsonHelper.JsonEndpoint result;
			// The lookup keys are lower case, while the stored Keys are compared ignoring case
			// below. The match therefore does not depend on the casing of the serialized names.
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new string[] { "address", "city" }));
			Assert.IsTrue(result.Keys.Count == 2, methodName + " incorrect key count");
			Assert.IsTrue(result.Keys[0].Equals("address", StringComparison.OrdinalIgnoreCase), methodName + " incorrect key: address");
			Assert.IsTrue(result.Keys[1].Equals("city", StringComparison.OrdinalIgnoreCase), methodName + " incorrect key: city");
			// Endpoint values for JSON strings are expected to have string as their runtime type.
			Assert.IsTrue(result.Value.GetType().Equals(typeof(string)));
			Assert.IsTrue(result.Value.ToString().Equals(m.Address.City));
		}

		/// <summary>
		/// test to make sure single brackets were deserialized and not dropped
		/// added to address issue where it was looking for single bracket [[7db68ac0-391a-4...]]
		/// </summary>
		[TestMethod]
		public void Validate_ExtractJsonToValues_CornerCase_Brackets()
		{
			methodName = "Validate_ExtractJsonToValues_CornerCase_Brackets";
			var testEmptyBrackets = new TestEmptyBrackets();
			var tebJson = JsonConvert.SerializeObject(testEmptyBrackets);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			JsonHelper.JsonEndpoint result;

			// remove un-array objects
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(tebJson, out endpoints, out var errors, keepArraysIntact: false), methodName + " failed extraction: " + errors.ToString());
			// With arrays flattened, the count is 3 top-level + 3 under SingleBase + 2 Base
			// elements x 3 + 1 for EmptyBase = 13. An empty array stays one endpoint whose value
			// is "[]".
			Assert.IsTrue(endpoints.Count == 13, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "Name" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == testEmptyBrackets.Name, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "EmptyBrackets" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == emptyBrackets, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "EmptyList" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == emptyBrackets, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "SingleBase", "Name" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == testEmptyBrackets.SingleBase.Name, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "SingleBase", "EmptyBrackets" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == emptyBrackets, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "SingleBase", "EmptyList" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == emptyBrackets, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "Base", "0", "Name" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == testEmptyBrackets.Base[0].Name, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "EmptyBase" }), "bad result");
			Assert.IsTrue(result.Value.ToString() == emptyBrackets, "bad result");

			// keep un-array objects
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(tebJson, out endpoints, out errors, keepArraysIntact: true), methodName + " failed extraction: " + errors.ToString());
			// With arrays kept whole, the count is 3 top-level + 3 under SingleBase + 1 for Base +
			// 1 for EmptyBase = 8.
			Assert.IsTrue(endpoints.Count == 8, "bad result");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "Base" }), "bad result");
			// The kept array is stored as JSON text that deserializes back into the two base
			// objects.
			var tebBaseList = JsonConvert.DeserializeObject<List<TestEmptyBracketsBase>>(result.Value.ToString());
			Assert.IsTrue(tebBaseList != null, "bad result");
			Assert.IsTrue(tebBaseList.Count == testEmptyBrackets.Base.Count, "bad result");
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid_TestAllValues_NonArray()
		{
			methodName = "Validate_ExtractJsonToValues_Valid_TestAllValues_NonArray";
			JsonHelperMudd m;
			var json = CreateMuddJsonString(out m);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors, keepArraysIntact: false), methodName + " failed extraction: " + errors.ToString());
			CheckOutValue(endpoints, m.Name, "name");
			// Birthdate is serialized as a date string, so it is compared by parsing rather than
			// by type and text.
			CheckOutCast(endpoints, m.Birthdate, "birthdate");
			CheckOutValue(endpoints, m.Address.Address, "address", "address");
			CheckOutValue(endpoints, m.Address.City, "address", "city");
			CheckOutValue(endpoints, m.Address.State, "address", "state");
			CheckOutValue(endpoints, m.Address.PostalCode, "address", "postalcode");
		}

		/// <summary>
		/// Requires the endpoint value's runtime type to be exactly T and its text to match the
		/// property's ToString. In practice this means string properties.
		/// </summary>
		private void CheckOutValue<T>(List<JsonHelper.JsonEndpoint> values, T property, params string[] keys)
		{
			Assert.IsTrue(JsonHelper.GetValueByKeys(values, out var result, keys), "key(s) not found: " + string.Join(".", keys.ToList()));
			result.Value.GetType();
			Assert.IsTrue(result.Value.GetType().Equals(typeof(T)));
			Assert.IsTrue(result.Value.ToString().Equals(property.ToString()));
		}

		/// <summary>
		/// Handles only DateTime: both sides are parsed and compared as dates, and any other T
		/// fails the test. If either parse fails, no equality assert runs.
		/// </summary>
		private void CheckOutCast<T>(List<JsonHelper.JsonEndpoint> values, T property, params string[] keys)
		{
			Assert.IsTrue(JsonHelper.GetValueByKeys(values, out var result, keys), "key(s) not found: " + string.Join(".", keys.ToList()));
			Type type = typeof(T);
			string s = property.ToString();
			if (type == typeof(DateTime))
			{
				if (DateTime.TryParse(result.Value ?? "", out var resultValue) && DateTime.TryParse(s ?? "", out var propertyValue))
					Assert.IsTrue(resultValue == propertyValue, "values not equal for " + string.Join(".", keys.ToList()));
			}
			else
				Assert.Fail("Unhandled type: {0}", type);
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid_TestAllValues_ArrayIsEndpoint()
		{
			methodName = "Validate_ExtractJsonToValues_Valid_TestAllValues_ArrayIsEndpoint";
			JsonHelperMudd m;
			var json = CreateMuddJsonString(out m);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors, keepArraysIntact: true), methodName + " failed extraction: " + errors.ToString());
			// With arrays kept whole, each list property must be one endpoint holding the whole
			// array.
			CheckOutArrayIsEndpoint(endpoints, m.EmptyStringList, "emptystringlist");
			CheckOutArrayIsEndpoint(endpoints, m.SeasonList, "seasonlist");
			CheckOutArrayIsEndpoint(endpoints, m.Clones, "clones");
			CheckOutArrayIsEndpoint(endpoints, m.EmptyAddresses, "emptyaddresses");
			CheckOutArrayIsEndpoint(endpoints, m.AllAddresses, "alladdresses");
		}

		/// <summary>
		/// An empty list must map to exactly "[]". A non-empty one must deserialize to a
		/// List&lt;T&gt; of the same length. First elements are compared through string formatting,
		/// which for class elements without a ToString override renders as the type name on both
		/// sides.
		/// </summary>
		private void CheckOutArrayIsEndpoint<T>(List<JsonHelper.JsonEndpoint> values, List<T> properties, params string[] keys)
		{
			Assert.IsTrue(JsonHelper.GetValueByKeys(values, out var result, keys), "key(s) not found: emptystringlist");
			var resultValue = result.Value.ToString();
			// Enters if either side looks empty. The two asserts inside then demand that both are
			// empty, so a mismatch fails here.
			if (resultValue.Equals(emptyBrackets) || properties.Count == 0)
			{
				Assert.IsTrue(properties.Count == 0, "bad bracket result 1");
				Assert.IsTrue(resultValue.Equals(emptyBrackets), "bad bracket result 2");
				return;
			}
			List<T> outputList = JsonConvert.DeserializeObject<List<T>>(resultValue);
			Assert.IsFalse(outputList == null, string.Format("{0} {1} is not a collection of type {2}", methodName, string.Join(".", result.Keys), typeof(T)));
			Assert.IsTrue(outputList.Count == properties.Count, "bad list count");
			Assert.IsTrue(string.Format("{0}", outputList[0]) == string.Format("{0}", properties[0]), "first elements not equal");
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid_TestAllValues_ArrayIsNotEndpoint()
		{
			methodName = "Validate_ExtractJsonToValues_Valid_TestAllValues_ArrayIsNotEndpoint";
			JsonHelperMudd m;
			var json = CreateMuddJsonString(out m);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors, keepArraysIntact: false), methodName + " failed extraction: " + errors.ToString());
			// With arrays flattened, each element becomes its own set of endpoints keyed by its
			// index.
			CheckOutArrayIsNotEndpoint(endpoints, m.EmptyStringList, "emptystringlist");
			CheckOutArrayIsNotEndpoint(endpoints, m.SeasonList, "seasonlist");
			CheckOutArrayIsNotEndpoint(endpoints, m.Clones, "clones");
			CheckOutArrayIsNotEndpoint(endpoints, m.EmptyAddresses, "emptyaddresses");
			CheckOutArrayIsNotEndpoint(endpoints, m.AllAddresses, "alladdresses");
		}

		/// <summary>
		/// validate properties array and endpoints keys count match
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="values"></param>
		/// <param name="properties"></param>
		/// <param name="keys"></param>
		private void CheckOutArrayIsNotEndpoint<T>(List<JsonHelper.JsonEndpoint> values, List<T> properties, params string[] keys)
		{
			// An empty list has no elements to flatten. It is expected to remain a single endpoint
			// whose value is "[]".
			if (properties.Count == 0)
			{
				Assert.IsTrue(JsonHelper.GetValueByKeys(values, out var emptyResult, keys), "key(s) not found: " + string.Join(".", keys));
				Assert.IsTrue(emptyResult.Value.ToString().Equals(emptyBrackets), "bad bracket result");
				return;
			}

			// Counts elements by collecting the distinct second key, the array index, of every
			// endpoint under keys[0]. For example, the two clones produce many endpoints each but
			// only "0" and "1", giving 2.
			var childrenKeys = new List<string>();
			foreach (var json in values)
			{
				// Only the first key is checked, and ignoring case, so this helper works only for
				// top-level arrays.
				if (!json.Keys[0].Equals(keys[0], StringComparison.OrdinalIgnoreCase))
					continue;
				var indexKey = json.Keys[1];
				if (!childrenKeys.Contains(indexKey)) // Contains just in case property exists in multiple places?
					childrenKeys.Add(indexKey);
			}
			Assert.IsTrue(properties.Count == childrenKeys.Count, "collection count not equal");
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_ArrayIsEndpoint()
		{
			methodName = "Validate_ExtractJsonToValues_ArrayIsEndpoint";
			JsonHelperMudd m;
			var json = CreateMuddJsonString(out m);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors, keepArraysIntact: true), methodName + " failed 1");
			// With arrays kept whole, the array itself is an endpoint and nothing inside it is.
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out var result, new[] { "alladdresses" }), "alladdresses SHOULD have been found");
			Assert.IsFalse(JsonHelper.GetValueByKeys(endpoints, out var address, new[] { "alladdresses", "0", "address" }), "address should NOT have been found");
			Assert.IsFalse(JsonConvert.DeserializeObject<List<MuddAddress>>(result.Value.ToString()) == null);
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out errors, keepArraysIntact: false), methodName + " failed 2");
			// With arrays flattened, the reverse holds: the array key has no endpoint, but element
			// fields such as index 0's address do.
			Assert.IsFalse(JsonHelper.GetValueByKeys(endpoints, out result, new[] { "alladdresses" }), "alladdresses should NOT have been found");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out address, new[] { "alladdresses", "0", "address" }), "address SHOULD have been found");
			Assert.IsTrue(address.Value.ToString().Equals(m.AllAddresses[0].Address), $"{address} does not equal {m.AllAddresses[0].Address}");
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_InvalidJson()
		{
			methodName = "Validate_ExtractJsonToValues_InvalidJson";

			var json = CreateMuddJsonString();
			var endpoints = new List<JsonHelper.JsonEndpoint>();

			// lob off last few chars to make json invalid
			json = json.Remove(10);
			// Remove(10) keeps only the first ten characters. The test expects extraction to still
			// report success, returning the truncated text as one endpoint instead of failing.
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors), methodName + " should not have failed");
			Assert.IsTrue(endpoints.Count == 1, methodName + " did not return one endpoint");
			Assert.IsTrue(endpoints[0].Value == json, methodName + " endpoint value is not correct");
		}

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Valid_TestEmpties()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_TestEmpties";

			string emptyString = string.Empty;
			string emptyStringJson = JsonConvert.SerializeObject(emptyString);
			// With no keys, the call is expected to succeed on each of the empty forms: an empty
			// string value, an empty array and an empty object.
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(emptyStringJson, out var result), "fail");
			List<string> emptyList = new List<string>();
			string emptyListJson = JsonConvert.SerializeObject(emptyList);
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(emptyListJson, out result), "fail");
			var emptyObject = new EmptyClassForJsonExtract();
			string emptyObjectJson = JsonConvert.SerializeObject(emptyObject);
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(emptyObjectJson, out result), "fail");
		}

		[TestMethod]
		public void Validate_ExtractKeypathFromJson_Valid_TestArrayOfArrays()
		{
			methodName = "Validate_ExtractKeypathFromJson_Valid_TestArrayOfArrays";

			var arrays = new ArrayOfArrays();
			// An unpopulated instance serializes with an empty Values array, which must extract
			// without error.
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(JsonConvert.SerializeObject(arrays), out var t), "fail");
			arrays.Populate();
			var json = JsonConvert.SerializeObject(arrays);
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out t), "fail");
			// With no keys, the returned text equals the whole input unchanged.
			Assert.IsTrue(json == t, "fail");
			Assert.IsTrue(JsonHelper.ExtractKeypathFromJson(json, out t, new string[] { "Values", "0", "0", "0" }), "fail");
			Assert.IsTrue(t == arrays.Values[0][0][0], "fail");
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_DeviceSettings_Valid()
		{
			methodName = "Validate_ExtractJsonToValues_Valid";

			var json = DeviceSettingsPeripheralsData.JSON();
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			// Expected to extract with an empty errors collection.
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var errors), methodName + " failed extraction: " + errors.ToString());
			Assert.IsTrue(errors.Count == 0, methodName + " unexpected errors: " + errors.ToString());
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid_TestArrayOfArrays()
		{
			methodName = "Validate_ExtractJsonToValues_Valid_TestArrayOfArrays";

			var arrays = new ArrayOfArrays();
			string json = JsonConvert.SerializeObject(arrays);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(json, out endpoints, out var t), "fail");
			arrays.Populate();
			// Flattening the populated nested lists exercises three levels of index keys.
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(JsonConvert.SerializeObject(arrays), out endpoints, out t, keepArraysIntact: false), "fail");
		}

		[TestMethod]
		public void Validate_ExtractJsonToValues_Valid_TestSingleBracket()
		{
			methodName = "Validate_ExtractJsonToValues_Valid_TestArrayOfArrays";

			SingleBracket obj = new SingleBracket();
			var singleBracketJson = JsonConvert.SerializeObject(obj);
			var endpoints = new List<JsonHelper.JsonEndpoint>();
			Assert.IsTrue(JsonHelper.ExtractJsonToValues(singleBracketJson, out endpoints, out var t), "fail");
			// Two endpoints for two properties means the default mode keeps MultipleBrackets as
			// one array endpoint. GetValueByKeys below relies on this.
			Assert.IsTrue(endpoints.Count == 2, "fail");
			Assert.IsTrue(JsonHelper.GetValueByKeys(endpoints, out JsonHelper.JsonEndpoint result, new[] { "MultipleBrackets" }));
			Assert.IsTrue(JsonConvert.DeserializeObject<List<string>>(result.Value ?? "").SequenceEqual(obj.MultipleBrackets));
		}
		#endregion

		#region Prepare JSON
		/// <summary>
		/// Convenience overload for tests that need only the JSON text and not the source object.
		/// </summary>
		public string CreateMuddJsonString()
		{
			JsonHelperMudd m;
			return CreateMuddJsonString(out m);
		}
		/// <summary>
		/// Builds the root fixture, serializes it, and hands back the object so that tests can
		/// compare extracted values with it.
		/// </summary>
		public string CreateMuddJsonString(out JsonHelperMudd mudd)
		{
			// This same instance is used for Address and as AllAddresses[0], so its data appears
			// twice in the JSON.
			var home = new MuddAddress { Address = "1 Main St", City = "Salem", State = "OR", PostalCode = "97301" };
			mudd = new JsonHelperMudd
			{
				Name = "Mudd",
				Birthdate = new DateTime(1970, 1, 2),
				Address = home,
				Clones = new List<MuddClone> { new MuddClone("Alice", 1, "chess", "golf"), new MuddClone("Barbara", 2, "piano") },
				EmptyBrackets = emptyBrackets,
				EmptyStringList = new List<string>(),
				SeasonList = new List<string> { "spring", "summer", "fall", "winter" },
				EmptyAddresses = new List<MuddAddress>(),
				AllAddresses = new List<MuddAddress> { home, new MuddAddress { Address = "2 Oak Ave", City = "Bend", State = "OR", PostalCode = "97701" } }
			};
			// Serialized with Json.NET's default settings, so member names keep their declared
			// casing.
			return JsonConvert.SerializeObject(mudd);
		}

		/// <summary>
		/// Default instances leave the list members null, so each element serializes those members
		/// as JSON nulls.
		/// </summary>
		public string CreateMuddArrayJsonString()
		{
			var list = new List<JsonHelperMudd>() { new JsonHelperMudd(), new JsonHelperMudd(), new JsonHelperMudd(), new JsonHelperMudd() };
			return JsonConvert.SerializeObject(list);
		}
		#endregion
	}
}
