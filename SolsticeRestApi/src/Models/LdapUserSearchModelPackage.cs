namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for the LdapUserSearchModel
    /// </summary>
    public class LdapUserSearchModelPackage
    {
        /// <summary>
        /// Ldap User Search Model
        /// </summary>
        public LdapUserSearchModel LdapUserSearchModel { get; set; }
    }

    /// <summary>
    /// Holds the user search request text; it is null when the body omits it.
    /// </summary>
    public class LdapUserSearchModel
    {
        /// <summary>
        /// Gets or sets the SearchRequest
        /// </summary>
        public string UserSearchRequest { get; set; }
    }
}
