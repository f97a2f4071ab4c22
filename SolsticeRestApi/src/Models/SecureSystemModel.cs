namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for a secure system
    /// </summary>
    public class SecureSystemModel
    {
        /// <summary>
        /// Flag for enabling system security
        /// </summary>
        public bool Secure { get; set; }
    }
}
