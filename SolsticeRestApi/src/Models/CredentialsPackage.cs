/*
 * Nests a CredentialsModel from a shared framework under Credentials.
 */
using MelnoNia.Framework.Models;

namespace SolsticeRestApi.Models
{
    public class CredentialsPackage
    {
        public CredentialsModel Credentials { get; set; }
    }
}
