namespace MelnoNia.Framework.Utility
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.IO;
	using System.Xml.Serialization;
	using System.Reflection;
	using System.Xml.Schema;
	using System.Linq;
	using System.Text;
	using Newtonsoft.Json;
	using MelnoNia.Framework;


	public static class QuickLogger
	{
		private const char INDENTATION = '-';

		#region "Dev switches: Not To Be Committed"
		private static string s_SageVueFolder = @"C:\ProgramData\Welvitec\SageVue\";

		private static string s_zzzFile = "welvitec.zzz";
		private static string s_logDefaultFileName = @"QuickLogger.txt";
		private static Action<string> s_writeToDiagnostic = null;

		/// <summary>
		/// Set to True (standard) to re-create the log file each time the app is started.
		/// </summary>
		private static bool s_RecreateLogOnManagerStart = true;

		/// <summary>
		/// Set to True (default) to make a backup copy of an existing log before re-creating.
		/// </summary>
		private static bool s_BackupOnStartup = true;

		/// <summary>
		/// Disable the entire logger, so that calling QuickLogger functions have no overhead.
		/// </summary>
		public static bool DISABLEQUICKLOGGER = true;

		/// <summary>
		/// Disable writing to the history logger.
		/// </summary>
		private static bool DISABLEHISTORYLOGGER = true;
		/// <summary>
		/// Disable writing to the diagnostic logger.
		/// </summary>
		private static bool DISABLEDIAGNOSTICLOGGER = true;
		private static bool s_LoggerHasError = false;

		#endregion

		public enum LogTag
		{
			none = 0,
			ALL_LOGS,
				TAG, ROUTE, help, MONITOR, timeThread, 	
			download, serialize,
			scheduling, scheduler,
			splitter,
			systems, timezone,
			alertsent, notifications, emailSent, 
			discovery, discoveryDevio, discoveryAtom, discoveryTesira, 
				DISCOVERYONLY,
				NATIVEDISCOVERY,
				GetDevices,
			DEV_Diagnostic,
			APIRoute, 
				launch, 
				firmwareUpdateGET, 
				firmwareUpdate, 
				security,
				APImimic,
				
			writeTesiraDevices, writeSystems, writePluginDevices, 
			deviceprofiles, deviceTasks, compliance, deviceProfilesApply,
			nonAPI, controller, history, occupied, ODM, TODM, emergencyMfaOff, login, deviceLog, device,
			legacy, devio, atom, dynasound, qtpro, passwordPlugins,

			CONNECTION,
			tabs, voipUpdate,
			networkTrace, websiteTrace, credentialTrace, atomLock,
			mdns, tesiraDiscovery,
			processResponse,
			socketIO, eventSED, bubbleWrap, httpRequest, networkOptions,
			RestApi, REST, API,

		}

		private static List<string> FIRST_TIME_FILE_HEADER_MAIN = new List<string>();

		private static char _indentFiller = ' ';
		private static int _indentSpaces = 0;

		public static string SageVueFolder
		{
			get
			{
				return s_SageVueFolder;
			}
			set
			{
				try
				{
					s_SageVueFolder = value;
				}
				catch { }
			}
		}

		#region "Settings"
		/// <summary>
		/// Thread-safe call to get a dictionary full of LogTagInfo objects in an initialized state that represent the state of log tags.
		/// </summary>
		private static Dictionary<LogTag, LogTagInfo> LogTags
		{
			get
			{
				lock (lockLogs)
				{
					// The dictionary is built under the lock, but the returned dictionary and its
					// entries are then read and changed with no lock.
					if (_dictTags == null)
						InitializeLogInfo();
				}
				return _dictTags;
			}
		}

		public static bool IsThisARestrictedTag(LogTag tag)
		{
			return new List<LogTag>() { LogTag.none, LogTag.ALL_LOGS, LogTag.TAG, LogTag.ROUTE, LogTag.help }.Contains(tag);
		}

		/// <summary>
		/// Since LogTag Definitions are their own class, we need a way to tell them how to initialize themselves.
		/// </summary>
		/// <param name="tag"></param>
		/// <param name="logInfo"></param>
		/// <returns></returns>
		private static bool CreateALogTagInfo(LogTag tag, out LogTagInfo logInfo)
		{
			bool exists = true;
			logInfo = new LogTagInfo(tag);
			switch(tag)
			{
				case LogTag.none:
					// Tags for which this returns false never enter the dictionary, so indexing
					// LogTags with them throws. Callers that reach here with none, TAG or ROUTE
					// end up in their own catch blocks.
					exists = false;
					break;
				case LogTag.TAG:
				case LogTag.ROUTE:
					// ALL_LOGS can exist, but we don't want to initialize it like a normal tag.
					exists = false;
					break;
				case LogTag.timeThread:
					{
						logInfo.Threading = true;
						logInfo.AddDate = true;
						logInfo.AddTime = true;
					}
					break;
				case LogTag.MONITOR:
					{
						logInfo.TagOn = true;
					}
					break;

				case LogTag.ALL_LOGS:
				case LogTag.help:
					break;

				default:
					// This relies on the enum order placing DISCOVERYONLY through NATIVEDISCOVERY
					// next to each other; inserting a member between them changes which tags set
					// the flag.
					if (tag >= LogTag.DISCOVERYONLY && tag <= LogTag.NATIVEDISCOVERY)
					{
						SERIALNUMBER_RESTRICTION_REQUIRED = true;
						break;
					}
					
					break;

			}
			return exists;
		}

		private static bool LineHasValidUniqueTag(Dictionary<string, LogTag> dictValidTagNames, string secretLine, out LogTag tag, out string tagAdditionalInfo)
		{
			bool ret = false;
			var trimmedSecret = secretLine;
			tagAdditionalInfo = null;

			// Only ":[" starts the options. For "serial:[serial:AB1]" the options are
			// "[serial:AB1]" and the name is "serial". A line with no ":[" is taken whole as a tag
			// name.
			int start = secretLine.IndexOf(":[");
			if (start > -1)
			{
				tagAdditionalInfo = secretLine.Substring(start + 1);
				trimmedSecret = secretLine.Substring(0, start);
			}

			trimmedSecret = trimmedSecret.ToLower().Trim();

			// Special tags are processed before the uniqueness check, so a ROUTE line acts even
			// though ROUTE is never added as a normal tag.
			ProcessSpecialTags(trimmedSecret, tagAdditionalInfo);

			if (dictValidTagNames.TryGetValue(trimmedSecret, out LogTag tagFromFile))
			{
				ret = true;
				tag = tagFromFile;
				// Each tag name is removed once it is matched, so a repeated line for the same tag
				// is ignored and only its first occurrence sets options.
				dictValidTagNames.Remove(trimmedSecret);
			}
			else
				tag = LogTag.none;

			return ret;
		}

		/// <summary>
		/// Process the LogTags that have specific enumerated text
		/// </summary>
		/// <param name="trimmedSecret"></param>
		/// <param name="tagAdditionalInfo"></param>
		private static void ProcessSpecialTags(string trimmedSecret, string tagAdditionalInfo)
		{
			foreach (var tag in (LogTag[])Enum.GetValues(typeof(LogTag)))
			{
				if (tag.ToString().Equals(trimmedSecret, StringComparison.OrdinalIgnoreCase))
					ProcessSpecialTagInformation(tag, tagAdditionalInfo);
			}
		}

		/// <summary>
		/// Process specific tags that expect more information on the same line
		/// </summary>
		/// <param name="logTag"></param>
		/// <param name="text"></param>
		private static void ProcessSpecialTagInformation(LogTag logTag, string text)
		{
			if (text == null || !text.StartsWith("["))
			{
				return;
			}
			while (true)
			{
				if (!string.IsNullOrWhiteSpace(text))
				{
					if (GrabBracketedText(text, out var key, out var value, out var remainder))
					{
						if (logTag == LogTag.ROUTE && text.ToLower().StartsWith("[printresponse"))
						{
							// [printResponse:testconnection]
							var colon = text.IndexOf(":");
							if (colon > -1 && text.Length > colon + 1)
							{
								// The last character of the text is dropped, so
								// "[printResponse:testconnection]" yields the route
								// "testconnection". Only the first colon in the whole remaining
								// text is used.
								var route = text.Substring(colon + 1, text.Length - colon - 1 - 1); // May have more than just \r\n but we don't care as much.
								var routeInformation = AddOrGetRoute(route, new RouteInformation(route));
								routeInformation.WriteResponse = true;
							}
						}
						// This loops on the remainder. GrabBracketedText returns null when no
						// further "[" exists, and that null then ends the loop.
						text = remainder; // Causes loop
						continue; // While(true)
					}

				}
				break; // While(true)
			}
		}


		/// <summary>
		/// Sets up the initial state of the quick logger
		/// </summary>
		private static void InitializeLogInfo()
		{
			var dictValidTagNames = new Dictionary<string, LogTag>();
			_dictTags = new Dictionary<LogTag, LogTagInfo>();
			foreach (LogTag tag in Enum.GetValues(typeof(LogTag)))
			{
				if (CreateALogTagInfo(tag, out LogTagInfo logInfo))
				{
					_dictTags.Add(tag, logInfo);
					dictValidTagNames.Add(tag.ToString().ToLower(), tag);
				}
			}

			var secretFilePath = GetSecretFilePath();

			if (!string.IsNullOrWhiteSpace(secretFilePath) && File.Exists(secretFilePath))
			{
				var lines = File.ReadAllLines(secretFilePath);
				if (lines != null && lines.Length > 0)
				{
					foreach (var line in lines)
					{
						if (LineHasValidUniqueTag(dictValidTagNames, line, out LogTag tag, out string tagAdditionalInfo))
						{
							// LogTags is read again inside this loop; _dictTags is already
							// assigned, so the property returns it without re-running
							// InitializeLogInfo.
							LogTags[tag].TagOn = true;
							LogTags[tag].ZZZTag = true;

							ProcessPostTagInformation(tagAdditionalInfo, LogTags[tag]);

						}

					}
					// ALL_LOGS is merged only after every line has been read, so options given to
					// it reach tags listed earlier or later in the file alike.
					Process_ALL_LOGS();

				}
			}
		}

		/// <summary>
		/// Handle the special case where the All tag is turned on.
		/// </summary>
		private static void Process_ALL_LOGS()
		{
			if (LogTags.TryGetValue(LogTag.ALL_LOGS, out LogTagInfo allLogs) && allLogs.TagOn)
			{
				foreach (var kvp in LogTags)
				{
					if (kvp.Key != LogTag.ALL_LOGS)
						kvp.Value.MergeWithALL_LOGS(LogTags[LogTag.ALL_LOGS]);
				}
			}
		}

		/// <summary>
		/// Process the additional information associated with each LogTag. 
		/// Here is an example on a single line; &lt;tag name&gt;[more0[more1[more2]]]
		/// </summary>
		/// <param name="text"></param>
		/// <param name="tag"></param>
		private static void ProcessPostTagInformation(string text, LogTagInfo tag)
		{
			if (text == null || !text.StartsWith("["))
			{
				return;
			}
			while (true)
			{
				if (!string.IsNullOrWhiteSpace(text))
				{
					if (GrabBracketedText(text, out var key, out var value, out var remainder))
					{
						switch (key)
						{
							case "file":
								{
									// "[file]" with no value names the file after the tag. File
									// infos are shared by name, so tags that give the same value
									// write into one file.
									var fileName = string.IsNullOrWhiteSpace(value) ? tag.Tag.ToString() : value;
									if (!LogTagInfo.LoggerFiles.TryGetValue(fileName, out LoggerFileInfo loggerFileInfo))
									{
										loggerFileInfo = new LoggerFileInfo(fileName);
										LogTagInfo.LoggerFiles.Add(fileName, loggerFileInfo);
									}

									tag.LoggerFileInfo = loggerFileInfo;

									break;
								}

							case "turnoff":
								{
									// turnoff clears TagOn after the tag line has set it, so the
									// tag's options are still recorded but the tag does not write.
									tag.TagOn = false;
									break;
								}
							case "datetime":
								{
									tag.AddDate = true;
									tag.AddTime = true;
									break;
								}
							case "date":
								{
									tag.AddDate = true;
									break;
								}
							case "time":
								{
									tag.AddTime = true;
									break;
								}
							case "prepend":
								{
									if (string.IsNullOrWhiteSpace(value))
										break;
									// Repeated prepend options are concatenated in file order
									// rather than replacing one another.
									tag.PrePend = tag.PrePend + value;
								}
								break;

							case "serial":
								{
									if (string.IsNullOrWhiteSpace(value))
										break;
									tag.AddSerialNumbers(value);
								}
								break;

							case "plugin":
								if (string.IsNullOrWhiteSpace(value))
									break;
								tag.AddDeviceTypes(value);
								break;
							case "threading":
								tag.Threading = true;
								break;
						}
						text = remainder;
						continue;
					}
				}
				break;
			}
		}

		#endregion

		/// <summary>
		/// Grabs the specific sections of text, for special tagged logtags. Returns the text after the found bracketed text as the remainder.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <param name="remainder"></param>
		/// <returns></returns>
		private static bool GrabBracketedText(string text, out string key, out string value, out string remainder)
		{
			key = null;
			value = null;
			remainder = null;
			if (text == null || !text.StartsWith("["))
				return false;

			var end = text.IndexOf("]");
			if (end == -1)
				return false;

			var colon = text.IndexOf(":");
			if (colon > -1 && colon < end)
			{
				// A colon counts only if it comes before the first "]". "[file:x]" gives key
				// "file" and value "x"; "[datetime]" gives key "datetime" and a null value.
				key = text.Substring(1, colon - 1).ToLower();
				value = text.Substring(colon + 1, end - colon - 1);
			}
			else
			{
				key = text.Substring(1, end - 1).ToLower();
				value = null;
			}

			// The remainder starts at the next "[" after position 0, even one nested before the
			// closing bracket. "[a[b]]" therefore parses key "a[b" and then continues with "[b]]".
			var nextStart = text.IndexOf('[', 1);
			if (nextStart > -1)
				remainder = text.Substring(nextStart);

			return true;
		}

		public static bool CanWriteTag(LogTag tag)
		{
			if (!OkayToWriteLogs(tag))
				return false;
			var tagInfo = LogTags[tag];
			return tagInfo.TagOn;
		}


		/// <summary>
		/// Add padding and indentation as needed.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="tags"></param>
		/// <returns></returns>
		private static string AddAdditionalInfo(string text, params LogTag[] tags)
		{
			StringBuilder sbAdd = new StringBuilder();
			// The indentation is added here once, for every output.
			sbAdd.Append(_indentFiller, _indentSpaces);
			bool threading = false;
			bool date = false;
			bool time = false;
			foreach (var tag in tags)
			{
				var tagInfo = LogTags[tag];
				if (!string.IsNullOrWhiteSpace(tagInfo.PrePend))
					sbAdd.Append(tagInfo.PrePend);
				if (tagInfo.Threading)
					threading = true;
				if (tagInfo.AddTime)
					time = true;
				if (tagInfo.AddDate)
					date = true;
			}
			sbAdd.Append(text);
			if (threading)
				sbAdd.Append(string.Format(" **{0}**", Thread.CurrentThread.ManagedThreadId));
			if (time)
				sbAdd.Append(" [" + DateTime.Now.ToShortTimeString() + "]");
			if (date)
				sbAdd.Append(" [" + DateTime.Now.ToShortDateString() + "]");

			return sbAdd.ToString();
		}

		#region "Indentation"

		public static List<string> GetSerialsForTag(LogTag tag)
		{
			var lstSerials = new List<string>();
			try
			{
				if (DISABLEQUICKLOGGER)
					return lstSerials;
				var logTagInfo = LogTags[tag];
				lstSerials.AddRange(logTagInfo._serialNumbers);
			}
			catch { }
			return lstSerials;
		}

		public static void Indent(int spaces = 3)
		{
			if (DISABLEQUICKLOGGER)
				return;
			_indentSpaces += spaces;
			// A zero step resets the indentation, so Indent(0) clears it. A negative step that
			// would drop below zero clamps to 0.
			if (_indentSpaces < 0 || spaces == 0)
				_indentSpaces = 0;
		}

		public static void Indent(int spaces, char c)
		{
			if (DISABLEQUICKLOGGER)
				return;
			// The filler character stays changed for every later line until it is set again, not
			// only for this indent.
			_indentFiller = c;
			Indent(spaces);
		}

		private static string GetLogIndentation()
		{
			string text = string.Empty;
			if (_indentSpaces > 0)
				text = new string(_indentFiller, _indentSpaces);
			return text;
		}

		#endregion

		#region "Exceptions"

		private class QuickLoggerException : Exception
		{
			public QuickLoggerException() { }
			public QuickLoggerException(string message) : base(message) { }
			public QuickLoggerException(string message, Exception inner) : base(message, inner) { }
		}

		public static void ThrowAnException(string message = "QuickLogger exception")
		{
			if (DISABLEQUICKLOGGER)
				return;
			throw new QuickLoggerException(message);
		}

		#endregion

		public static void Initialize()
		{

			try
			{

				// Write Instructions
				if (LogTags.TryGetValue(LogTag.help, out LogTagInfo helpTagInfo))
				{
					if (helpTagInfo.TagOn)
					{
						foreach (string s in QuickLoggerHelpDocumentation.HelpDocumentationForQuickLogger())
							WriteLog(s, LogTag.help);
					}
				}

			}
			catch { }
		}


		public static void Disposal()
		{
			try
			{
				s_writeToDiagnostic = null;
				_writeToHistory = null;

			}
			catch { }
		}


		private static bool SERIALNUMBER_RESTRICTION_REQUIRED = false;

		#region "Validate Serials"

		/// <summary>
		/// When processing a TAG starting with [serial:XY123...], only serial numbers
		/// that have been Sent Up From Sageserver are relevant.
		/// </summary>
		/// <param name="logTag"></param>
		/// <param name="serialsToValidate">Serials sent up from Sageserver with a TAG</param>
		/// <returns></returns>
		public static List<string> ValidateSerialsForTag(LogTag logTag, List<string> serialsToValidate)
		{
			var validSerials = new List<string>();
			if (GetValidSerialsForTag(logTag, out List<string> serialTags) && serialTags.Count > 0)
			{
				if (serialTags.Count > 0)
				{
					foreach (var serial in serialsToValidate)
					{
						if (serialTags.Contains(serial))
							validSerials.Add(serial);
					}
				}
			}
			else
			{
				// No serial list for the tag means no filtering, so the input list itself is
				// returned, not a copy.
				validSerials = serialsToValidate;
			}


			return validSerials;
		}

		/// <summary>
		/// When processing a TAG starting with [serial:XY123...], only serial numbers
		/// that have been Sent Up From Sageserver are relevant.
		/// </summary>
		/// <param name="logTag"></param>
		/// <param name="validSerials">Serials set for the TAG</param>
		/// <returns></returns>
		public static bool GetValidSerialsForTag(LogTag logTag, out List<string> validSerials)
		{
			var isValid = true;
			validSerials = new List<string>();
			try
			{
				if (DISABLEQUICKLOGGER)
					return isValid;
				var logTagInfo = LogTags[logTag];
				if (logTagInfo._serialNumbers.Count > 0)
					validSerials = logTagInfo._serialNumbers;
				else
					isValid = false;
			}
			catch { }
			return isValid;
		}

		#endregion



		/// <summary>
		/// Base function to write a QuickLogger log.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="tags"></param>
		public static void WriteLog(string text, params LogTag[] tags)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;

				var dictFilesAndTags = new Dictionary<LoggerFileInfo, List<LogTagInfo>>();
				foreach (var tag in tags)
				{
					var logTagInfo = LogTags[tag];
					if (tag == LogTag.DEV_Diagnostic)
					{
						if(CanWriteTag(tag))
						{
							// All the tags passed, not just this one, feed prefix, thread, time
							// and date, so options from one tag affect the output of others in the
							// same call.
							var textWithInfo = AddAdditionalInfo(text, tags);
							WriteToDiagnosticFile("QUICK: " + textWithInfo + Environment.NewLine);
						}
					}
					else if (tag == LogTag.history)
					{
						if (CanWriteTag(tag))
						{
							var textWithInfo = AddAdditionalInfo(text, tags);
							WriteToHistory(textWithInfo);
						}
					}
					else if (CanWriteTag(tag))
						dictFilesAndTags.AddCollectionValue(key: logTagInfo.LoggerFileInfo, value: logTagInfo);
				}

				if(dictFilesAndTags.Count > 0)
				{
					foreach(var kvp in dictFilesAndTags)
					{
						var textWithInfo = AddAdditionalInfo(text, tags);
						WriteToLog(textWithInfo, kvp.Key, kvp.Value.ToArray());

					}
				}
			}
			catch(Exception ex)
			{
				// Only the first failure is reported; later failures are silently dropped for the
				// rest of the process.
				if (!s_LoggerHasError)
				{
					Diagnostics.DebugOut("EXCEPTION! WriteLog - message: " + ex.Message);
					s_LoggerHasError = true;
				}
			}

		}

		#region "WriteLogSpecific"
		public static void WriteLogRestricted(string text, string serialNumber, params LogTag[] tags)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;
				WriteLogRestricted(text, serialNumber, null, tags);
			}
			catch { }
		}

		public static void WriteLogRestricted(string text, string serialNumber, string deviceType, params LogTag[] tags)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;
				var qlogBag = new QuickLogBag();

				if (!string.IsNullOrWhiteSpace(serialNumber))
					qlogBag.AddSerialNumber(serialNumber);
				if (!string.IsNullOrWhiteSpace(deviceType))
					qlogBag.AddDeviceType(deviceType);

				WriteLogBag(qlogBag, text, tags);
			}
			catch { }
		}

		public static void WriteLogBag(QuickLogBag bag, string text, params LogTag[] tags)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;

				var writeBag = new List<LogTag>();
				foreach (var tag in tags)
				{
					var logTagInfo = LogTags[tag];
					if (bag.OkayToWriteLog(logTagInfo))
						writeBag.Add(tag);
				}

				if (writeBag.Count > 0)
				{
					text = bag.AppendText(text);
					WriteLog(text, writeBag.ToArray());
				}
			}
			catch { }

		}
		#endregion

		#region "Write Object"

		/// <summary>
		/// Write a object to the QuickLogger.
		/// </summary>
		/// <param name="objectToLog"></param>
		/// <param name="tags"></param>
		public static void WriteObject(object objectToLog, string serialNumber, string deviceType, params LogTag[] tags)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;

				// Validate we can write it before looping through things
				var tagRestrict = new List<LogTag>();
				foreach (var tag in tags)
				{
					if (!IsThisARestrictedTag(tag))
						tagRestrict.Add(tag);
				}

				if (tagRestrict.Count > 0)
				{
					// Only the tags that are not restricted go on.
					if (WillThisBeWritten(serialNumber, deviceType, tagRestrict.ToArray()))
					{
						foreach (PropertyInfo propInfo in objectToLog.GetType().GetProperties())
							WriteLogRestricted(string.Format("{0} = {1}", propInfo.Name, propInfo.GetValue(objectToLog)), serialNumber, deviceType, tagRestrict.ToArray());
					}
				}
			}
			catch { }
		}

		#endregion

		#region "Base Functions"

		/// <summary>
		/// Verifies we don't have restrictions blocking the quicklogger from working.
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		private static bool OkayToWriteLogs(LogTag tag)
		{
			bool oktoWrite = false;
			try
			{
				oktoWrite = !DISABLEQUICKLOGGER;

				if (oktoWrite)
				{
					// Has SageVue been installed? If not, the zzz file won't exist...
					if (!SecretFileExists())
					{
						// The flag is never set back to false here, so once the settings file is
						// seen missing, every public entry point returns early for the rest of the
						// process.
						DISABLEQUICKLOGGER = true; // File will not re-appear.
						oktoWrite = false;
					}
				}

				if (oktoWrite)
				{
					string path = GetFullPath(tag);
					if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(Path.GetDirectoryName(path)))
						oktoWrite = false;
				}
			}
			catch
			{
				oktoWrite = false;
			}

			return oktoWrite;
		}

		private static bool SecretFileExists()
		{
			var fullPath = GetSecretFilePath();
			return File.Exists(fullPath);
		}

		private static string GetSecretFilePath()
		{
			var path = Path.Combine(SageVueFolder,s_zzzFile);
			return path;
		}

		public static void SetDiagnosticAction(Action<string> action)
		{
			if (!DISABLEDIAGNOSTICLOGGER && !DISABLEQUICKLOGGER)
				s_writeToDiagnostic = action;
		}
		private static void WriteToDiagnosticFile(string text)
		{
			try
			{
				if (s_writeToDiagnostic != null)
					s_writeToDiagnostic(text);
			}
			catch { }
		}

		private static object lockLogs = new object();
		private static Dictionary<LogTag, LogTagInfo> _dictTags = null;

		private static Action<string, string, string, string, string, string> _writeToHistory = null;

		public static void InjectHistoryWriteAction(Action<string, string, string, string, string, string> action)
		{
			if (!DISABLEHISTORYLOGGER && !DISABLEQUICKLOGGER)
				_writeToHistory = action;
		}
		private static void WriteToHistory(string text)
		{
			if (DISABLEHISTORYLOGGER)
				return;
			if (_writeToHistory != null)
				_writeToHistory(text, "Fatal", "Internal", "", "", "");
		}

		#region "Routing"

		private static Dictionary<string, RouteInformation> _dictRouteTags = new Dictionary<string, RouteInformation>();

		public static bool GetRouteInformation(string route, out RouteInformation routeInformation)
		{
			bool exists = false;
			routeInformation = null;
			try
			{
				if (_dictRouteTags.TryGetValue(route, out routeInformation))
				{
					exists = true;
				}

			}
			catch { }

			return exists;
		}
		private static RouteInformation AddOrGetRoute(string route, RouteInformation routeInformation)
		{
			RouteInformation retValue = null;
			try
			{
				// A route already known is returned as it is.
				if (_dictRouteTags.TryGetValue(route, out retValue))
					return retValue;
				else if (routeInformation != null)
				{
					_dictRouteTags.Add(route, routeInformation);
					retValue = routeInformation;
				}
				else
					retValue = null;

			}
			catch { }

			return retValue;
		}

		public static void AssociateRouteWithTags(string route, params LogTag[] tags)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;
				var info = AddOrGetRoute(route, new RouteInformation(route));

				foreach (var tag in tags)
				{
					// Be careful adding these as others exist - like history. You could create an infinite loop depending
					// on where/when this is set and how the logtag is invoked in code.
					if (!info.LogTags.Contains(tag))
						info.LogTags.Add(tag);
				}
			}
			catch { }
		}
		#endregion

		public static string ObscurePassword(string password)
		{
			if (string.IsNullOrWhiteSpace(password))
				return string.Empty;
			return "#####";
		}

		public static string FormatForLog(this Models.CredentialExtended credentials)
		{
			return FormatForLog(credentials.UserName, credentials.Password);
		}

		public static string FormatForLog(string userName, string password)
		{
			return "(" + userName + ", " + ObscurePassword(password) + ")";
		}

		public static string ExtractFileNameFromPath(string path)
		{
			string fileName = string.Empty;
			try
			{
				if (string.IsNullOrWhiteSpace(path))
					return string.Empty;
				fileName = Path.GetFileName(path);
			}
			catch
			{ }

			return fileName;
		}

		/// <summary>
		/// Serializes an object to its JSON string equivalent.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		/// <param name="outData"></param>
		/// <returns></returns>
		public static bool SerializeData<T>(T data, out string outData)
		{
			var success = false;
			outData = string.Empty;
			try
			{
				var jsonSerializer = new MelnoNia.Framework.Data.JsonDataSerializer<T>();
				outData = jsonSerializer.Serialize(data);
				success = true;
			}
			catch { success = false; }
			return success;
		}

		public static bool WriteObjectAsJSONToSageVueFolder(object obj, string fileName)
		{
			var success = false;
			if (DISABLEQUICKLOGGER)
				return false;

			try
			{
				var jsonText = JsonConvert.SerializeObject(obj);

				success = WriteFileToSageVueFolder(fileName, jsonText, overwrite: true);
			}
			catch { success = false; }
			return success;
		}

		public static bool WriteFileToSageVueFolder(string fileName, string text, bool overwrite = true)
		{
			if (DISABLEQUICKLOGGER)
				return false;

			bool success = false;
			try
			{
				// This allows us to kind of consider both the path name only and SageVue folder.
				string fullpath = fileName;
				// A plain prefix test, so a name that already starts with the folder string is
				// used as given. Any other name, including a relative subpath, is joined to the
				// folder.
				if (!fileName.StartsWith(s_SageVueFolder))
					fullpath = Path.Combine(s_SageVueFolder, fileName);

				if (ValidateLogPath(fullpath))
				{
					bool canWrite = true;
					if (File.Exists(fullpath))
					{
						if (overwrite)
							File.Delete(fullpath);
						else
							canWrite = false;
					}

					if (canWrite)
					{
						// Any existing file has already been deleted, so appending here starts a
						// fresh file.
						using (StreamWriter streamWriter = new StreamWriter(fullpath, true))
						{
							streamWriter.WriteLine(text);
							success = true;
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

		private static bool ValidateLogPath(string fullPath)
		{
			var exists = false;
			if (fullPath != null)
			{
				// We can get here before upper code has called create first. Also, there is no 
				// need to create upper folders, as there are others in the path, such as ProgramData.
				if (Directory.Exists(Path.GetDirectoryName(fullPath)))
					exists = true;
			}
			return exists;
		}

		/// <summary>
		/// Determines if we need to re-create the log by moving the earlier log to a .bak version and creating an empty new one.
		/// Also, write out any headers as needed.
		/// </summary>
		/// <param name="tags"></param>
		private static void BeforeWrite(LoggerFileInfo loggerFileInfo, params LogTagInfo[] tags)
		{
			// Validate whether this file should be recreated.
			string fullPath = GetFullPath(loggerFileInfo);

			// A file is rebuilt only on its first write in this process; Initialized then stays
			// true, so later writes append. Several tags sharing one LoggerFileInfo share that
			// single reset.
			if (s_RecreateLogOnManagerStart && !loggerFileInfo.Initialized)
			{
				if (s_BackupOnStartup && File.Exists(fullPath))
				{
					// The backup name replaces every ".txt" in the full path, so a folder
					// containing ".txt" in its name is rewritten as well. An existing backup is
					// deleted first because File.Move fails when the target exists.
					string fileBak = fullPath.Replace(".txt", ".Bak.txt");

					if (File.Exists(fileBak))
						File.Delete(fileBak);
					File.Move(fullPath, fileBak);
				}

				using (StreamWriter streamWriter = new StreamWriter(fullPath, false))
				{
					// The header lists only the tags passed on this first write, not every tag
					// later routed to the same file.
					streamWriter.WriteLine("Tags in this file: " + tags.Select((t) => t.Tag.ToString()).ToList().StringListToString());

					foreach (var str in loggerFileInfo.FirstTimeWrite)
						streamWriter.WriteLine(str);

					streamWriter.WriteLine(string.Empty);
				}
				loggerFileInfo.Initialized = true;
			}
		}

		private static string GetFullPath(LogTag logTag)
		{
			LogTagInfo info = LogTags[logTag];
			return GetFullPath(info.LoggerFileInfo);
		}

		private static string GetFullPath(LoggerFileInfo loggerFileInfo)
		{
			// Tags with no LoggerFileInfo, or with an empty FileExtender, all resolve to the same
			// default file in the data folder.
			string fileName = s_logDefaultFileName;
			if(loggerFileInfo != null && !string.IsNullOrWhiteSpace(loggerFileInfo.FileExtender))
			{
				if (string.IsNullOrWhiteSpace(loggerFileInfo.FileName))
				{
					int ptDot = s_logDefaultFileName.LastIndexOf('.');
					if(ptDot > -1)
						fileName = s_logDefaultFileName.Substring(0, s_logDefaultFileName.Length - 4) + "." + loggerFileInfo.FileExtender + s_logDefaultFileName.Substring(ptDot);
					loggerFileInfo.FileName = fileName;
				}
				else
					fileName = loggerFileInfo.FileName;
			}

			return Path.Combine(s_SageVueFolder, fileName);
		}

		private static bool IsValidPath(string path)
		{
			var result = false;

			if (!string.IsNullOrWhiteSpace(path))
			{
				if (File.Exists(path))
					result = true;
				else
				{
					var directory = Path.GetDirectoryName(path);
					if (!string.IsNullOrWhiteSpace(directory) && Directory.Exists(directory))
					{
						if (!_dictDirectory.ContainsKey(directory))
						{
							string testPath = Path.Combine(directory, "TestLogger.txt");
							// CreateNew throws if a leftover test file exists; that exception is
							// not caught here. Each directory's result is cached, so the probe
							// runs at most once per directory.
							using (var stream = new FileStream(testPath, FileMode.CreateNew, FileAccess.Write))
								stream.WriteByte(0xff);
							if (File.Exists(testPath))
							{
								File.Delete(testPath);
								result = true;
							}

							_dictDirectory.Add(directory, result);
						}
						else
						{
							result = _dictDirectory[directory];
						}
					}
				}
			}
			return result;
		}

		private static Dictionary<string, bool> _dictDirectory = new Dictionary<string, bool>();

		/// <summary>
		/// Creates files as needed, writes out any headers as needed.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="tags"></param>
		private static void WriteToLog(string text, LoggerFileInfo loggerFileInfo, params LogTagInfo[] tags)
		{
			string fullPath = GetFullPath(loggerFileInfo);

			if (ValidateLogPath(fullPath))
			{
				BeforeWrite(loggerFileInfo, tags);

				using (StreamWriter streamWriter = new StreamWriter(fullPath, true))
				{
					streamWriter.WriteLine(text);
				}
			}
		}

		#endregion

		private static bool WillThisBeWritten(string serialNumber, string deviceType, params LogTag[] tags)
		{
			var write = false;
			if (!DISABLEQUICKLOGGER)
			{
				foreach (var tag in tags)
				{
					var logTagInfo = LogTags[tag];
					// A tag that is on is enough. Otherwise the bag's own check decides, so a
					// serial or device-type match can allow writing even for a tag that is off.
					if (CanWriteTag(tag))
					{
						write = true;
						break;
					}

					var bag = new QuickLogBag();
					if (!string.IsNullOrWhiteSpace(serialNumber))
						bag.AddSerialNumber(serialNumber);
					if (!string.IsNullOrWhiteSpace(deviceType))
						bag.AddDeviceType(deviceType);

					if (bag.OkayToWriteLog(logTagInfo))
					{
						write = true;
						break; // foreach(var tag in tags
					}
				}
			}

			return write;
		}

		#region "Logging Request / Response"
		/// <summary>
		/// Takes the JSON for a request and reads the 'Command' field.
		/// </summary>
		/// <param name="jsonRequest"></param>
		public static void LogRequest(string jsonRequest)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;

				var route = QuickLoggerExtensions.GetElementFromJsonString(jsonRequest, "Command");

				if (!string.IsNullOrWhiteSpace(route))
				{
					List<LogTag> tags = new List<LogTag>() { LogTag.APIRoute };

					if (QuickLogger.GetRouteInformation(route, out RouteInformation routeInfo))
						tags.AddRange(routeInfo.LogTags);
					QuickLogger.WriteLog("[API Request]" + route, tags.ToArray());
				}
			}
			catch { }
		}

		/// <summary>
		/// Looks for Response.Parameters.Command property up to 3 levels deep for a invariant match (upper/lower irrelevant). 
		/// Then checks "Route" information for what was associated with it.
		/// Outputs as needed.
		/// </summary>
		/// <typeparam name="Response"></typeparam>
		/// <param name="response"></param>
		public static void LogResponse<Response>(Response response)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;

				// This can tell us whether we have an API route or not!!
				if (QuickLoggerExtensions.GetAndCastGenericProperty(
						response,
						out string route,
						new string[] { "Request", "Parameters", "Command" }))
				{
					if (QuickLogger.GetRouteInformation(route, out RouteInformation info))
					{
						if (info.WriteResponse)
							DumpToFile(response, info.RouteFileName);
					}
					else
					{
						// Create a new one if it does not exist.
						info = new RouteInformation(route);
					}


					List<LogTag> tags = new List<LogTag>() { LogTag.APIRoute };
					tags.AddRange(info.LogTags);

					string code;
					string message;
					code = QuickLoggerExtensions.GetAndCastGenericProperty(response, new string[] { "Result", "Code" });
					message = QuickLoggerExtensions.GetAndCastGenericProperty(response, new string[] { "Result", "Message" });
					QuickLogger.WriteLog("[API RESPONSE] " + route + " Code = " + code + ", Message=" + message, tags.ToArray());
				}
			}
			catch { }
		}

		public static void DumpToFile<T>(T t, string filename, bool appendTime = false)
		{
			try
			{
				if (DISABLEQUICKLOGGER)
					return;
				var dataSerializer = new MelnoNia.Framework.Data.JsonDataSerializer<T>();
				string text = dataSerializer.Serialize(t);
				string timeSuffix = string.Empty;
				if (appendTime)
				{
					timeSuffix = DateTime.Now.ToString("_HH_mm_ss");
				}

				// A name "x" with appendTime gives something like "File_Dump_x_14_05_09.json". A
				// later dump with the same name replaces the file.
				var finalFilename = "File_Dump_" + filename + timeSuffix + ".json";
				File.WriteAllText(Path.Combine(SageVueFolder, finalFilename), text);
			}
			catch { }
		}

		public static void DumpToFile(object o, string filename, bool appendTime = false)
		{
			DumpToFile<object>(o, filename, appendTime);
		}
		#endregion

		public static void WriteLogSerial(string serialNumber, string text, LogTag tag)
		{
			WriteLogRestricted(text, serialNumber, tag);
		}

		public static string TruncatePath(string path)
		{
			string fileName = string.Empty;
			try
			{
				if (string.IsNullOrWhiteSpace(path))
					return string.Empty;
				fileName = Path.GetFileName(path);
			}
			catch
			{ }
			return fileName;
		}
	}



}
