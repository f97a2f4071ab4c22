/*
 * Tests that JsonDataSerializer round-trips a three-entry dictionary, once with string values and
 * once with object values. They also test that null input gives an empty string and a null object.
 * Each valid-data test serializes the data, deserializes the result and compares it key by key.
 * Every assertion message is prefixed with the running test method's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MelnoNia.Framework.Data
{
    [TestClass]
    public class JsonDataSerializerUnitTests
    {
        /// <summary>
        /// Runs before each test. It replaces all trace listeners with a single console listener,
        /// so trace output and failed asserts are written to the console instead of reaching the
        /// default listener.
        /// </summary>
        [TestInitialize]
        public void Test_SuppressAssertNotifications()
        {
            System.Diagnostics.Trace.Listeners.Clear();
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.ConsoleTraceListener());
        }

        [TestMethod]
        public void Test_JsonSerializer_RequestParameters_Valid()
        {
            // MethodBase.GetCurrentMethod() formats as the method signature, for example "Void
            // Test_JsonSerializer_RequestParameters_Valid()", which then labels every assertion
            // message.
            string testName = $"{MethodBase.GetCurrentMethod()}";

            var serializedObject = new Dictionary<string, string>()
            {
                { "A", "data value A" },
                { "B", "data value B" },
                { "C", "data value C" },
            };
            var theJsonSerializer = new JsonDataSerializer<Dictionary<string, string>>();
            var serializedJson = theJsonSerializer.Serialize(serializedObject);
            Assert.IsTrue(!string.IsNullOrEmpty(serializedJson), $"{testName} - failed to create JSON string");

            var deserializedObject = theJsonSerializer.Deserialize(serializedJson);
            Assert.IsNotNull(deserializedObject, $"{testName} - failed to deserialize JSON data");

            // Every original key must appear in the result with an equal value; extra keys in the
            // result are not checked.
            foreach (var objectEntry in serializedObject)
            {
                Assert.IsTrue(deserializedObject.ContainsKey(objectEntry.Key), $"{testName} - deserialized data keys do not match");
                if (deserializedObject.ContainsKey(objectEntry.Key))
                {
                    Assert.IsTrue(deserializedObject[objectEntry.Key].Equals(serializedObject[objectEntry.Key]), $"{testName} - deserialized data values do not match");
                }
            }
        }

        [TestMethod]
        public void Test_JsonSerializer_RequestParameters_Invalid()
        {
            string testName = $"{MethodBase.GetCurrentMethod()}";

            var theJsonSerializer = new JsonDataSerializer<Dictionary<string, string>>();
            var serializedJson = theJsonSerializer.Serialize(null);
            // Serialize(null) must give a null or empty string and Deserialize(null) must give
            // null, matching the null guards in JsonDataSerializer.
            Assert.IsTrue(string.IsNullOrEmpty(serializedJson), $"{testName} - failed to create JSON string");

            var deserializedObject = theJsonSerializer.Deserialize(null);
            Assert.IsNull(deserializedObject, $"{testName} - failed to deserialize JSON data");
        }

        [TestMethod]
        public void Test_JsonSerializer_ResponseData_Valid()
        {
            string testName = $"{MethodBase.GetCurrentMethod()}";

            // With object values, Json.NET reads JSON strings back as System.String, so Equals
            // against the original strings holds. Integer values would come back as Int64 and
            // compare unequal to Int32 originals.
            var serializedObject = new Dictionary<string, Object>()
            {
                { "A", "data value A" },
                { "B", "data value B" },
                { "C", "data value C" },
            };
            var theJsonSerializer = new JsonDataSerializer<Dictionary<string, Object>>();
            var serializedJson = theJsonSerializer.Serialize(serializedObject);
            Assert.IsTrue(!string.IsNullOrEmpty(serializedJson), $"{testName} - failed to create JSON string");

            var deserializedObject = theJsonSerializer.Deserialize(serializedJson);
            Assert.IsNotNull(deserializedObject, $"{testName} - failed to deserialize JSON data");

            foreach (var objectEntry in serializedObject)
            {
                Assert.IsTrue(deserializedObject.ContainsKey(objectEntry.Key), $"{testName} - deserialized data keys do not match");
                if (deserializedObject.ContainsKey(objectEntry.Key))
                {
                    Assert.IsTrue(deserializedObject[objectEntry.Key].Equals(serializedObject[objectEntry.Key]), $"{testName} - deserialized data values do not match");
                }
            }
        }

        [TestMethod]
        public void Test_JsonSerializer_ResponseData_Invalid()
        {
            string testName = $"{MethodBase.GetCurrentMethod()}";

            // The same null contract is checked for the object-valued dictionary type.
            var theJsonSerializer = new JsonDataSerializer<Dictionary<string, Object>>();
            var serializedJson = theJsonSerializer.Serialize(null);
            Assert.IsTrue(string.IsNullOrEmpty(serializedJson), $"{testName} - failed to create JSON string");

            var deserializedObject = theJsonSerializer.Deserialize(null);
            Assert.IsNull(deserializedObject, $"{testName} - failed to deserialize JSON data");
        }
    }
}
