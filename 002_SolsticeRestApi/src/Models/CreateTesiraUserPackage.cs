namespace SolsticeRestApi.Models
{
    public class CreateTesiraUserPackage
    {
        public CreateTesiraUserModel TesiraUser { get; set; }
    }
}
