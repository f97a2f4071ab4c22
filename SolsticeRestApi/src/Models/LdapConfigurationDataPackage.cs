using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the LdapConfigurationData
    /// </summary>
    public class LdapConfigurationDataPackage
    {
        /// <summary>
        /// Ldap Configuration Model
        /// </summary>
        public LdapConfigurationDataModel LdapConfiguration { get; set; }
    }

    /// <summary>
    /// The LdapConfigurationModel
    /// </summary>
    public class LdapConfigurationDataModel
    {
        /// <summary>
        /// Default Port
        /// </summary>
        private const int defaultLdapPort = 389;
        /// <summary>
        /// Gets or sets the Ldap Enabled
        /// </summary>
        [Required]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the use of SSL
        /// </summary>
        [Required]
        public bool UseSSL { get; set; }

        /// <summary>
        /// Gets or sets the Ldap Host Name
        /// </summary>
        [Required]
        public string HostName { get; set; } = "";

        /// <summary>
        /// Gets or sets the Ldap Port
        /// </summary>
        [Required]
        public int Port { get; set; } = defaultLdapPort;

        /// <summary>
        /// Gets or sets the base DN
        /// </summary>
        [Required]
        public string BaseDN { get; set; } = "";

        /// <summary>
        /// Gets or sets the Authentication Mode
        /// </summary>
        [Required]
        public string AuthenticationMode { get; set; } = "";

        /// <summary>
        /// Gets or sets the Login DN
        /// </summary>
        public string LoginDN { get; set; } = "";

        /// <summary>
        /// Gets or sets the Password
        /// </summary>
        public string Password { get; set; } = "";
    }
}
