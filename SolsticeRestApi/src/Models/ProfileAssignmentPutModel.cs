using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Solstice.Common.Profiles;
using ProfileAssignmentDeviceModel = Solstice.Common.Profiles.ProfileAssignmentDeviceModel;


namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for putting a profile assignment
    /// </summary>
    public class ProfileAssignmentPutModel
    {
        /// <summary>
        /// Gets or Sets the Profile ID
        /// </summary>
        [Required]
        public string ProfileId { get; set; } = Guid.Empty.ToString();

        /// <summary>
        /// Gets or Sets the List of Device IDs
        /// </summary>
        [Required]
        public List<ProfileAssignmentDevicePutModel> Devices { get; set; } = [];
    }

    /// <summary>
    /// A device to assign the profile to, with the credentials that the device asks for.
    /// </summary>
    public class ProfileAssignmentDevicePutModel : ProfileAssignmentDeviceModel
    {
        public string UserName { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;
    }
}
