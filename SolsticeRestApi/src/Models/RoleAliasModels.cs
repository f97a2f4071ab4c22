using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for RoleAlias Data
    /// </summary>
    public class RoleAliasModel
    {
        /// <summary>
        /// Gets or sets the role
        /// </summary>
        [Required]
        public string Role { get; set; } = "";

        /// <summary>
        /// Gets or sets the role alias
        /// </summary>
        [Required]
        public string Alias { get; set; } = "";
    }

    /// <summary>
    /// A collection of RoleAliasModels
    /// </summary>
    public class RoleAliasModelCollection
    {
        /// <summary>
        /// Gets or sets the List of RoleAliasModel
        /// </summary>
        [Required]
        public List<RoleAliasModel> RoleAliasModels { get; set; } = [];
    }
}
