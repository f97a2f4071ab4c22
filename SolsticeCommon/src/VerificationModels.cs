namespace Solstice.Common
{
    using MelnoNia.Framework.Models;

    /// <summary>
    /// Used for Mfa verification
    /// </summary>
    public class MfaVerificationCredentials : CredentialsModel
    {
        public string VerificationCode { get; set; }
        public bool RememberMe { get; set; }
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// Mfa Verification model for Api Request
    /// </summary>
    public class MfaVerificationModel
    {
        public string VerificationCode { get; set; }
        public bool RememberMe { get; set; }
        public string DeviceId { get; set; }
    }
}
