namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the LdapPageRequestModel
    /// </summary>
    public class LdapPageRequestModelPackage
    {
        /// <summary>
        /// LdapPageRequestModel
        /// </summary>
        public LdapPageRequestModel LdapPageRequestModel { get; set; }
    }

    /// <summary>
    /// The LdapPageRequestModel
    /// </summary>
    public class LdapPageRequestModel
    {
        /// <summary>
        /// Max page size
        /// </summary>
        public const int MaxPageSize = 1000;
        /// <summary>
        /// Ldap Branch Given By Distinguished Name
        /// </summary>
        public string DistinguishedName { get; set; }
        /// <summary>
        /// The page index
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// The page size
        /// </summary>
        public int PageSize { get; set; }
    }
}
