using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

/// <summary>
/// These values get extracted from the App.config file at startup and are available
/// for runtime lookup via AppConfig.GetValue(string key, default value).
/// </summary>
namespace MelnoNia.Framework.Data
{
    public static class AppConfig
    {
        #region Fields

        /// <summary>
        /// The configuration settings from the app config file.
        /// </summary>
        public static NameValueCollection Settings { get; } = null!;

        /// <summary>
        /// The configured list of keys on initialization.
        /// </summary>
        public static List<string> Keys { get; } = null!;

        /// <summary>
        /// Is this build debuggable?
        /// </summary>
        public static bool IsAssemblyDebuggable { get; } = false;

        /// <summary>
        /// This flag makes this functionality only available for
        /// non-release builds.
        /// </summary>
        public static bool OnlyUseForDebugBuilds { get; set; } = true;

        /// <summary>
        /// This causes it to throw an exception if the given configuration settings key
        /// is not present.
        /// </summary>
        public static bool ThrowOnKeyNotPresent { get; set; } = false;

        /// <summary>
        /// This determines if there is an exception thrown when a config setting
        /// can't be parsed to assign the desired runtime value.
        /// </summary>
        public static bool ThrowOnWrongReturnType { get; set; } = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Settings and keys are copied once when the class is first used, so later changes to
        /// AppSettings are not seen.
        /// </summary>
        static AppConfig()
        {
            Settings = new NameValueCollection(ConfigurationManager.AppSettings);
            Keys = new List<string>(Settings.AllKeys);
            // DebuggableAttribute is read from this library's own assembly, not from the host
            // application, so the library's build type controls the gate. A release build carries
            // the attribute too, with the JIT optimizer on.
            IsAssemblyDebuggable = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DebuggableAttribute), false).Cast<DebuggableAttribute>().Any(attribute => attribute.IsJITOptimizerDisabled);
        }
        #endregion

        #region Where It Is Used
        /// <summary>
        /// Simple method to get bool value...
        /// </summary>
        /// <param name="keyName">The key for the field in App.Config.</param>
        /// <param name="defaultValue">If not present or match, the value to use.</param>
        public static bool GetValue(string keyName, bool defaultValue)
        {
            var validValue = defaultValue;
            // In a release build with OnlyUseForDebugBuilds left on, the default is always
            // returned, and the Throw flags have no effect.
            if ((! OnlyUseForDebugBuilds) || (IsAssemblyDebuggable))
            {
                if (Keys.Contains(keyName))
                {
                    // Boolean.TryParse ignores case and surrounding whitespace, so "TRUE" parses
                    // but "1" does not.
                    if (Boolean.TryParse(Settings[keyName], out bool value))
                    {
                        validValue = value;
                    }
                    else
                    {
                        if (ThrowOnWrongReturnType)
                        {
                            throw new SettingsPropertyWrongTypeException("value for '" + keyName + "' is not a bool!");
                        }
                    }
                }
                else
                {
                    if (ThrowOnKeyNotPresent)
                    {
                        throw new KeyNotFoundException("Key '" + keyName + "' not found!");
                    }
                }
            }
            return validValue;
        }

        /// <summary>
        /// Simple method to get string value...
        /// </summary>
        /// <param name="keyName">The key for the field in App.Config.</param>
        /// <param name="defaultValue">If not present or match, the value to use.</param>
        public static string GetValue(string keyName, string defaultValue)
        {
            var validValue = defaultValue;
            if ((! OnlyUseForDebugBuilds) || (IsAssemblyDebuggable))
            {
                if (Keys.Contains(keyName))
                {
                    // The configured value replaces the default as is, including an empty string.
                    validValue = Settings[keyName];
                }
                else
                {
                    if (ThrowOnKeyNotPresent)
                    {
                        throw new KeyNotFoundException("Key '" + keyName + "' not found!");
                    }
                }
            }
            return validValue;
        }
        #endregion
    }
}
