/*
 * Holds the filters for one log tag. Comma-separated serial numbers and device types are split
 * into lists, and an empty list means the tag accepts every value. Each new instance points at the
 * shared default LoggerFileInfo in the static LoggerFiles map. MergeWithALL_LOGS folds another
 * tag's filters into this one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static MelnoNia.Framework.Utility.QuickLogger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoNia.Framework.Utility
{
	/// <summary>
	/// Keeps track of state and filtering of log input
	/// Write once, read many
	/// </summary>
	public class LogTagInfo
	{

		/// <summary>
		/// Every instance shares this map. The constructor reads the empty-string key, so removing
		/// that entry makes construction throw KeyNotFoundException.
		/// </summary>
		public static Dictionary<string, LoggerFileInfo> LoggerFiles = new Dictionary<string, LoggerFileInfo>()
		{
			{ string.Empty, new LoggerFileInfo (string.Empty) { FileName = "QuickLogger.txt" } }
		};

		public List<string> _serialNumbers = new List<string>();
		public List<string> _deviceTypes = new List<string>();

		public LogTagInfo(LogTag tag)
		{
			Tag = tag;
			LoggerFileInfo = LoggerFiles[string.Empty];
		}

		public LogTag Tag { get; set; }
		public bool TagOn { get; set; }
		public bool ZZZTag { get; set; }
		public LoggerFileInfo LoggerFileInfo { get; set; }
		public bool Threading { get; set; }
		public bool AddDate { get; set; }
		public bool AddTime { get; set; }
		public string PrePend { get; set; }

		public void MergeWithALL_LOGS(LogTagInfo logTagInfo)
		{
			// The merge runs only when this tag is on and is not ALL_LOGS itself. Any non-empty
			// list from the other tag is appended to this tag's list.
			if (TagOn && Tag != LogTag.ALL_LOGS)
			{
				if (logTagInfo._serialNumbers.Count > 0)
				{
					_serialNumbers.AddRange(logTagInfo._serialNumbers);
					// Distinct().ToList() replaces the field with a new list, so a reference to
					// the old list held elsewhere stops tracking this one.
					_serialNumbers = _serialNumbers.Distinct().ToList();
				}
				if (logTagInfo._deviceTypes.Count > 0)
				{
					_deviceTypes.AddRange(logTagInfo._deviceTypes);
					_deviceTypes = _deviceTypes.Distinct().ToList();
				}
			}
		}
		public void AddSerialNumbers(string text)
		{
			SplitStringToList(text, _serialNumbers);
		}
		public bool ValidateSerialNumber(string serialNumber)
		{
			return (_serialNumbers.Count == 0 || _serialNumbers.Contains(serialNumber));
		}
		public bool ValidateSerialNumbers(List<string> serialNumber)
		{
			// With configured {"A1","B2"}, the input {"C3","B2"} gives true, the input {} gives
			// false and a null input gives true.
			if (serialNumber == null || _serialNumbers.Count == 0)
			{
				// An unspecified logTag will always "valid"
				return true;
			}
			else if (serialNumber.Count == 0)
			{
				// The configuration requires serial numbers, but none are provided, hard fail
				return false;
			}
			else
			{
				// check each, next, return true on first match, false otherwise
				return serialNumber.Any(x=>_serialNumbers.Contains(x));
			}
		}
		public void AddDeviceTypes(string text)
		{
			SplitStringToList(text, _deviceTypes);
		}
		public bool ValidateDeviceType(string deviceType)
		{
			return _deviceTypes.Count == 0 || _deviceTypes.Contains(deviceType);
		}

		public static void SplitStringToList(string text, List<string> list)
		{
			if (String.IsNullOrWhiteSpace(text) == false)
			{
				// Entries are not trimmed, so "A1, B2,,C3" adds "A1", " B2" and "C3". Values
				// already in the list are added again.
				string[] arr = text.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (arr.Length > 0)
				{
					list.AddRange(arr.ToList());
				}
			}
		}
	}
}
