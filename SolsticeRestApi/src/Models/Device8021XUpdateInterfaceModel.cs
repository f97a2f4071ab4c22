/*
 * Holds an 802.1X update for one network interface and slot: the method, the identities, a
 * password, a status, a fast-provisioning flag, and root and client certificates as raw bytes. The
 * strings default to empty, while the certificate arrays stay null until set.
 */
namespace SolsticeRestApi.Models
{
    public class Device8021XUpdateInterfaceModel
    {
        public string Interface { get; set; } = string.Empty;

        public string Slot { get; set; } = string.Empty;

        public string Method { get; set; } = string.Empty;

        public string AnonymousIdentity { get; set; } = string.Empty;

        public string Identity { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        public string AuthenticationStatus { get; set; } = string.Empty;

        public bool IsFastMethodProvisioningEnabled { get; set; }

        public byte[] RootCertificate { get; set; }

        public byte[] ClientCertificate { get; set; }
    }
}
