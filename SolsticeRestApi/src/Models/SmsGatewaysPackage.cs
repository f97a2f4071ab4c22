/*
 * Lists SMS gateways, each with an ID, a provider description and a gateway value. The list starts
 * empty rather than null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SolsticeRestApi.Models
{
    public class SMSGatewaysPackage
    {
        public List<SMSGateway> Gateways { get; set; } = new List<SMSGateway>();
    }

    public class SMSGateway
    {
        public string Id { get; set; }
        public string ProviderDescription { get; set; }
        public string ProviderGateway { get; set; }
    }
}
