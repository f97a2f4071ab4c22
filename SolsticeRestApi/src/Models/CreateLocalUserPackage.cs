namespace SolsticeRestApi.Models
{
    public class CreateLocalUserPackage
    {
        public CreateLocalUserModel LocalUser { get; set; }
    }

    /// <summary>
    /// A new local user: the sign-in name and password, and what GetLocalUserModel reports.
    /// </summary>
    public class CreateLocalUserModel
    {
        public string UserName { get; set; } = "";

        public string Password { get; set; } = "";

        public string FullName { get; set; } = "";

        public string EmailAddress { get; set; } = "";

        public string Role { get; set; } = "";

        public string Notes { get; set; } = "";

        public string Picture { get; set; } = "";
    }
}
