namespace SolsticeRestApi.Models
{
	public class TimeZoneSettingsPackage
	{
        public TimeZoneSettingsModel TimeZoneSettings { get; set; }
    }
	/// <summary>
	/// Server time zone is used by default, and TimeZoneID starts empty.
	/// </summary>
	public class TimeZoneSettingsModel
	{
		/// <summary>
		/// Gets or sets whether the server time zone should be used
		/// </summary>
		public bool UseLocalTimeZone { get; set; } = true;

		/// <summary>
		/// Gets or sets the time zone ID
		/// </summary>
		public string TimeZoneID { get; set; } = string.Empty;
	}
}
