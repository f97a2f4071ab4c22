/*
 * Defines request messages for the manager that carry more values than a command and a login
 * token. Each is a Tuple subclass whose constructor only passes its arguments on. In every one,
 * Item1 is the command and Item2 the login token, and the rest follow constructor order.
 * Reordering parameters therefore changes which value is sent under each ItemN name.
 */
namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Requests for the manager that carry more values than RestApiRequestModel holds; each is
    /// sent as one JSON message whose items are named Item1, Item2 and on, in constructor order.
    /// </summary>
    public static class RestApiCommands
    {
        /// <summary>
        /// Item3 is the device id, Item4 the description, and Item5 and Item6 the credentials.
        /// </summary>
        public class SetDeviceDescription : Tuple<string, Guid, string, string, string, string>
        {
            public SetDeviceDescription(string command, Guid loginToken, string id, string description, string userName, string password)
                : base(command, loginToken, id, description, userName, password)
            {
            }
        }

        /// <summary>
        /// Unlike SetDeviceDescription, the credentials come before the payload: Item4 is the user,
        /// Item5 the password and Item6 the network information.
        /// </summary>
        public class SetDeviceNetworkSettings : Tuple<string, Guid, string, string, string, string>
        {
            public SetDeviceNetworkSettings(string command, Guid loginToken, string id, string userName, string password, string networkInformation)
                : base(command, loginToken, id, userName, password, networkInformation)
            {
            }
        }
    

        /// <summary>
        /// Item3 is the device id, and Item4 and Item5 are the credentials.
        /// </summary>
        public class Get8021XCapability : Tuple<string, Guid, string, string, string>
        {
            public Get8021XCapability(string command, Guid loginToken, string id, string userName, string password)
                : base(command, loginToken, id, userName, password)
            {
            }
        }

        public class Get8021XConfiguration : Tuple<string, Guid, string, string, string>
        {
            public Get8021XConfiguration(string command, Guid loginToken, string id, string userName, string password)
                : base(command, loginToken, id, userName, password)
            {
            }
        }

        /// <summary>
        /// No device id: Item3 is a certificate file path, and Item4 says whether it is a root
        /// certificate.
        /// </summary>
        public class Get8021XInformation : Tuple<string, Guid, string, bool>
        {
            public Get8021XInformation(string command, Guid loginToken, string certificatePath, bool isRootCertificate)
                : base(command, loginToken, certificatePath, isRootCertificate)
            {
            }
        }

        /// <summary>
        /// Built on RestApiRequestModel, so the whole configuration travels as one text in Item3.
        /// </summary>
        public class Set8021XConfiguration : RestApiRequestModel<string, Guid, string>
        {
            public Set8021XConfiguration(string command, Guid loginToken, string configuration)
                : base(command, loginToken, configuration)
            {
            }
        }
    }
}
