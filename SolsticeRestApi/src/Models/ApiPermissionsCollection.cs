/*
 * Carries a list of permission entries, each allowing or denying one command for one role, with
 * every field marked Required for model validation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    public class ApiPermissionModel
    {
        /// <summary>
        /// A bool can never be null, so Required here never fails for a missing value.
        /// </summary>
        [Required]
        public bool Allowed { get; set; }

        [Required]
        public string Command { get; set; } = "";

        [Required]
        public string Role { get; set; } = "";
    }

    public class ApiPermissionsCollection
    {
        [Required]
        public List<ApiPermissionModel> ApiPermissions { get; set; } = new List<ApiPermissionModel>();
    }
}
