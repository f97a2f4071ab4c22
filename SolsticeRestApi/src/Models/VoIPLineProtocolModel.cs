namespace SolsticeRestApi.Models
{
    /// <summary>
    /// Model for a VoIP Line Protocol
    /// </summary>
    public class VoIPLineProtocolModel
    {
        /// <summary> VoIP Line </summary>
        public int Line { get; set; }
        /// <summary> VoIP Line Vendor </summary>
        public string ProxyVendor { get; set; } = string.Empty;
        /// <summary> SIP Server Address </summary>
        public string ProxyAddress { get; set; } = string.Empty;
        /// <summary> SIP Server Port </summary>
        public uint ProxyPort { get; set; }
        /// <summary> User Name for Authentication </summary>
        public string AuthenticationUserName { get; set; } = string.Empty;
        /// <summary> Password for Authentication </summary>
        public string AuthenticationPassword { get; set; } = string.Empty;
        /// <summary> Registry SIP URI User Name </summary>
        public string SipUserName { get; set; } = string.Empty;
        /// <summary> Registry SIP URI Display Name </summary>
        public string SipDisplayName { get; set; } = string.Empty;
        /// <summary> Registry SIP URI Domain Name </summary>
        public string SipDomainName { get; set; } = string.Empty;
        /// <summary> NetBios Domain of 'SIP URI' User </summary>
        public string NetBiosDomain { get; set; } = string.Empty;
    }
}
