using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// A collection of LdapGroupRoleModels
    /// </summary>
    public class LdapGroupRoleCollection
    {
        /// <summary>
        /// Gets or sets the List of LdapGroupRoleModel
        /// </summary>
        [Required]
        public List<LdapGroupRoleModel> LdapGroupRoles { get; set; } = [];
    }
}
