/*
 * Adds a login device name, null by default, to user-name and password credentials.
 */
namespace MelnoNia.Framework.Models
{
    public class LoginCredentialsModel : CredentialsModel
    {
        public LoginCredentialsModel() : base() { }

        public string LoginDevice { get; set; }
    }
}
