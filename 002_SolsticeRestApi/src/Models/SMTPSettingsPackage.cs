using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the SMTP settings
    /// </summary>
    public class SMTPSettingsPackage
    {
        /// <summary>
        /// Settings starts as a new instance so it is never null.
        /// </summary>
        public SMTPSettings Settings { get; set; } = new SMTPSettings();
    }
}
