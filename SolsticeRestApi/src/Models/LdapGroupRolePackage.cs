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

    /// <summary>
    /// The role that members of one LDAP group are given.
    /// </summary>
    public class LdapGroupRoleModel
    {
        /// <summary>
        /// Gets or sets the group
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public string GroupName { get; set; } = "";

        /// <summary>
        /// Gets or sets the role
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public string Role { get; set; } = "";
    }
}
