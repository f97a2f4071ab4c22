namespace Solstice.Common
{
    /// <summary>
    /// Request to use Email Mfa
    /// </summary>
    public class EnableMfaEmailModel
    {
        public string MfaCode { get; set; }
        public string Target { get; set; }
    }

    /// <summary>
    /// Request to use SMS Mfa
    /// </summary>
    public class EnableMfaSMSModel
    {
        public string MfaCode { get; set; }
        public string Target { get; set; }
        /// <summary>
        /// This is the gateway identifier sent along with the SMS target.
        /// </summary>
        public string GatewayId { get; set; }
    }

    /// <summary>
    /// Request body for sending MFA code
    /// </summary>
    public class SendMfaModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Method { get; set; }
        public string Target { get; set; }
        public string Gateway { get; set; }
    }

    /// <summary>
    /// Request model for Mfa login
    /// </summary>
    public class MfaCredentialsModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string MfaCode { get; set; }
        public bool RememberMe { get; set; }
    }

    /// <summary>
    /// Lower-case names are kept so the serialized field names stay type and id.
    /// </summary>
    public class SetPrimaryMfaModel
    {
        public string type { get; set; }
        public string id { get; set; }
    }
}
