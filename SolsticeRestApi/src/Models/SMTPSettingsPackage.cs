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

    /// <summary>
    /// The mail server that alert emails are sent through
    /// </summary>
    public class SMTPSettings
    {
        [Required]
        public string Server { get; set; } = "";

        /// <summary>
        /// Port 25 unless the body gives another
        /// </summary>
        public int Port { get; set; } = 25;

        public bool UseSSL { get; set; }

        public string UserName { get; set; } = "";

        public string Password { get; set; } = "";

        [Required]
        public string FromAddress { get; set; } = "";
    }
}
