namespace SolsticeRestApi.Models
{
    /// <summary>
    /// The LdapGroupRoleModel property is null when the body omits it.
    /// </summary>
    public class LdapGroupRolePackage
    {
        /// <summary>
        /// Ldap Group Role Model
        /// </summary>
        public LdapGroupRoleModel LdapGroupRoleModel { get; set; }
    }
}
