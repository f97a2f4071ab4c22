/*
 * Holds per-entry restrictions that are checked against a LogTagInfo before a write, serial
 * numbers first and then device type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MelnoNia.Framework.Utility
{
	public class QuickLogBag
	{
		protected List<string> RestrictedToSerialNumbers { get; set; } = null;
		protected string RestrictedToDeviceType { get; set; } = null;

		public virtual bool OkayToWriteLog(LogTagInfo tagInfo)
		{
			bool result = true;
			// A null list means there is no restriction. An empty list blocks every write, and
			// only a subclass setting the property can produce one.
			if (result && this.RestrictedToSerialNumbers != null)
			{
				if (this.RestrictedToSerialNumbers.Count == 0)
				{
					result = false;
				}
				else if (tagInfo.ValidateSerialNumbers(this.RestrictedToSerialNumbers) == false)
				{
					result = false;
				}
			}
			if (result && this.RestrictedToDeviceType != null)
			{
				// This passes when the tag has no device types configured or its list includes
				// this one.
				if (tagInfo.ValidateDeviceType(this.RestrictedToDeviceType) == false)
				{
					result = false;
				}
			}
			return result;
		}
		public virtual string AppendText(string text)
		{
			if (this.RestrictedToDeviceType != null)
			{
				text = (text ?? "");
			}
			return text;
		}
		public void AddSerialNumber(string serialNumber)
		{
			if (this.RestrictedToSerialNumbers == null)
			{
				this.RestrictedToSerialNumbers = new List<string>();
			}
			this.RestrictedToSerialNumbers.Add(serialNumber);
		}
		public void AddDeviceType(string deviceType)
		{
			// Only one device type is kept, so a later call replaces the earlier one.
			RestrictedToDeviceType = deviceType;
		}
	}
}
