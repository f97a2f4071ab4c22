/*
 * Holds help text for QuickLogger's per-line tag configuration syntax, along with a private usage
 * example. HelpDocumentationForQuickLogger builds a new list on each call, so a caller can change
 * the returned list without affecting later calls. The final entry is an empty string.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Utility {
	public static class QuickLoggerHelpDocumentation {
		#region Public QuickLogger Help Documentation

		public static List<string> HelpDocumentationForQuickLogger() {
			List<string> helpDocumentation = new List<string>
			{
				"security - this text on a line will turn on the security logging",
				"security:[file:securelogs] - this text will turn on security logging, writes to QuickLogger.securelogs.txt",
				"splitter:[file] - this turns on 'splitter' logging to write to QuickLogger.splitter.txt (defaults to tag value)",
				"security:[turnoff] - this turns off the security tag",
				"compliance:[file:threaded][threading][datetime] - writes 'compliance' logs to QuickLogger.threaded.txt, add threading and datetime information to each log.)",
				"scheduling:[time] - turns on scheduling logging, add timestamp to each log",
				"warning:[prepend:WARNING!!] - prepends the word WARNING!! to each log for tag 'warning'",
				""
			};

			return helpDocumentation;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Shows four call forms: a plain tagged log, then restricted logs given a serial number, a
		/// serial number with device type, and null in the serial-number position with a device
		/// type.
		/// </summary>
		private static void Example1(string text, QuickLogger.LogTag tag, string deviceType, string serialNumber) {
			QuickLogger.WriteLog("Found device: " + serialNumber + " in plugin " + deviceType, tag);
			QuickLogger.WriteLogRestricted(text, serialNumber, tag);
			QuickLogger.WriteLogRestricted(text, serialNumber, deviceType, tag);
			QuickLogger.WriteLogRestricted(text, null, deviceType, tag);
		}

		#endregion
	}
}
