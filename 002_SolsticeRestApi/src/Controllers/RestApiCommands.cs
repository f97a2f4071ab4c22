namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// Requests for the manager that carry more values than RestApiRequestModel holds; each is
    /// sent as one JSON message whose items are named Item1, Item2 and on, in constructor order.
    /// </summary>
    public static class RestApiCommands
    {
        public class SetDeviceDescription : Tuple<string, Guid, string, string, string, string>
        {
            public SetDeviceDescription(string command, Guid loginToken, string id, string description, string userName, string password)
                : base(command, loginToken, id, description, userName, password)
            {
            }
        }

        public class SetDeviceNetworkSettings : Tuple<string, Guid, string, string, string, string>
        {
            public SetDeviceNetworkSettings(string command, Guid loginToken, string id, string userName, string password, string networkInformation)
                : base(command, loginToken, id, userName, password, networkInformation)
            {
            }
        }
    }
}
