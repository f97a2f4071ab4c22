namespace SolsticeRestApi.Models
{
    public class CreateLocalUserPackage
    {
        public CreateLocalUserModel LocalUser { get; set; }
    }
}
