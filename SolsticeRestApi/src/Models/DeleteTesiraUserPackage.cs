/*
 * Wraps the user name of a user to delete; the name is Required and empty by default.
 */
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    public class DeleteTesiraUserPackage
    {
        public DeleteTesiraUserModel TesiraUser { get; set; }
    }

    public class DeleteTesiraUserModel
    {
        [Required]
        public string Username { get; set; } = string.Empty;
    }
}
