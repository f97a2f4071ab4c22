namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for retrieving and updating notification settings
    /// </summary>
	public class NotificationsSettingsPackage
	{
		/// <summary>
        ///  Gets or sets A model for retrieving and updating notification settings
        /// </summary>
		public NotificationsSettingsModel NotificationsSettings { get; set; }
    }

    /// <summary>
    /// Model for retrieving and updating notification settings
    /// </summary>
    public class NotificationsSettingsModel
    {
        /// <summary>
        /// Gets or sets the expiry interval for notifications in days
        /// </summary>
        public int ExpiryIntervalDays { get; set; } = 14; //  Default of 14 day expiry
    }
}
