namespace SolsticeRestApi.Models
{
    public class CreateTesiraUserPackage
    {
        public CreateTesiraUserModel TesiraUser { get; set; }
    }

    /// <summary>
    /// A user to create on a Tesira device.
    /// </summary>
    public class CreateTesiraUserModel
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Username { get; set; } = string.Empty;

        [System.ComponentModel.DataAnnotations.Required]
        public string Password { get; set; } = string.Empty;
    }
}
