namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for turning off messaging
    /// </summary>
    public class TurnOffMessagingModel
    {
        /// <summary>
        /// Gets or sets the flag controlling if all notifications are turned off
        /// </summary>
        public bool TurnOffNotifications { get; set; }
        /// <summary>
        /// Gets or sets the flag controlling if all emails are turned off when we turned off notifications
        /// </summary>
        public bool TurnOffEmails { get; set; }
        /// <summary>
        /// Gets or sets the flag controlling if all SMS messages are turned off when we turned off notifications
        /// </summary>
        public bool TurnOffSMS { get; set; }
    }
}
