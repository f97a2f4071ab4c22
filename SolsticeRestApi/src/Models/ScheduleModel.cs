using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Solstice.Common.Schedule;
using MelnoNia.Framework.Models;
using Solstice.Common.Common;

namespace SolsticeRestApi.Models
{
	/// <summary>
	/// Wrapper whose EventInfo property holds a scheduled preset event.
	/// </summary>
	public class PresetEventPackage
    {
        /// <summary>
        /// Event Model
        /// </summary>
        public PresetEventModel EventInfo { get; set; }
    }

    public class PresetEventModel
	{
		/// <summary>
		/// Id has no Required attribute, so a body may leave it empty.
		/// </summary>
		public string Id { get; set; }
        /// <summary>
        /// Gets or sets the name of the event
        /// </summary>
        [Required]
		public string Name { get; set; }
		/// <summary>
		/// ISO8601 format date string
		/// </summary>
		[Required]
		public string StartDateTime { get; set; }
		/// <summary>
		/// ISO8601 format date string
		/// </summary>
		public string EndDateTime { get; set; }
		/// <summary>
		/// Windows timezone ID
		/// </summary>
		[Required]
		public string TimeZone { get; set; }

        /// <summary>
        /// System Id
        /// </summary>
        [Required]
		public string SystemId { get; set; }
		/// <summary>
		/// Preset Id
		/// </summary>
		[Required]
		public string PresetId { get; set; }
		/// <summary>
		/// Device credentials
		/// </summary>
		public CredentialsModel Credentials { get; set; }
		/// <summary>
		/// Tesira Event Recurrence Pattern
		/// </summary>
		public TesiraEventRecurrenceModel Recurrence { get; set; }
    }

	public class DeviceListEventPackage
    {
        public DeviceListEventModel EventInfo { get; set; }
    }

	public class TesiraDeviceListEventPackage
	{
		public TesiraDeviceListEventModel EventInfo { get; set; }
	}

	public class DevioFirmwareEventPackage
	{
		public DevioFirmwareEventModelREST EventInfo { get; set; }
	}

	/// <summary>
	/// Wrapper whose EventInfo property holds a firmware event model.
	/// </summary>
	public class TesiraFirmareEventPackage
    {
		public TesiraFirmareEventModel EventInfo { get; set; }
    }

	/// <summary>
	/// Holds daily, weekly and monthly recurrence options; each is null unless the body sets it.
	/// </summary>
	public class TesiraEventRecurrenceModel
	{
		public DailyRecurrenceModel Daily { get; set; }
		public WeeklyRecurrenceModel Weekly { get; set; }
		public MonthlyRecurrenceModel Monthly { get; set; }
	}

	/// <summary>
	/// Has no fields; a daily recurrence is marked only by this object being present.
	/// </summary>
	public class DailyRecurrenceModel
	{
	}

	public class WeeklyRecurrenceModel
	{
		public int Interval { get; set; }
		/// <summary>
		/// Days is null when the body omits it.
		/// </summary>
		public string[] Days { get; set; }
	}

	public class MonthlyRecurrenceModel
	{
		public int Interval { get; set; }
	}

	public class EventsModel
	{
		/// <summary>
		/// EventIds is get-only and starts empty, so Required never sees a null list.
		/// </summary>
		[Required]
		public List<string> EventIds { get; } = new List<string>();
	}

	/// <summary>
	/// Device credentials travel with the reboot request.
	/// </summary>
	public class TesiraRebootDeviceModel
	{
        public string DeviceSerialNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

	public class AtomFirmwareEventPackage
	{
		public AtomFirmwareEventModel EventInfo { get; set; }
	}

	/// <summary>
	/// A scheduled task on Tesira devices, each with the credentials that it asks for.
	/// </summary>
	public class TesiraDeviceListEventModel
	{
		/// <summary>
		/// Id has no Required attribute, so a body may leave it empty.
		/// </summary>
		public string Id { get; set; }
		[Required]
		public string Name { get; set; }
		/// <summary>
		/// ISO8601 format date string
		/// </summary>
		[Required]
		public string StartDateTime { get; set; }
		/// <summary>
		/// ISO8601 format date string
		/// </summary>
		public string EndDateTime { get; set; }
		/// <summary>
		/// Windows timezone ID
		/// </summary>
		[Required]
		public string TimeZone { get; set; }
		[Required]
		public List<TesiraRebootDeviceModel> Devices { get; set; } = new List<TesiraRebootDeviceModel>();
		/// <summary>
		/// Tesira Event Recurrence Pattern
		/// </summary>
		public TesiraEventRecurrenceModel Recurrence { get; set; }
	}

	/// <summary>
	/// A scheduled firmware update of Tesira devices.
	/// </summary>
	public class TesiraFirmareEventModel : TesiraDeviceListEventModel
	{
		[Required]
		public string FirmwareVersion { get; set; }
	}
}
