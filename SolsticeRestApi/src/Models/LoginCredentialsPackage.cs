/*
 * Nests a LoginCredentialsModel from a shared framework under Credentials.
 */
using MelnoNia.Framework.Models;

namespace SolsticeRestApi.Models
{
    public class LoginCredentialsPackage
    {
        public LoginCredentialsModel Credentials { get; set; }
    }
}
