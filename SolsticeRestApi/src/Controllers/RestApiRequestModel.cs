namespace SolsticeRestApi.Controllers
{
    /// <summary>
    /// A request for the manager: the command route and the values it needs, sent as one JSON
    /// message whose items are named Item1, Item2 like the tuples of SolsticeController.SendRequest.
    /// </summary>
    public class RestApiRequestModel<T1, T2> : Tuple<T1, T2>
    {
        public RestApiRequestModel(T1 item1, T2 item2) : base(item1, item2)
        {
        }
    }

    /// <summary>
    /// A request for the manager with one more value.
    /// </summary>
    public class RestApiRequestModel<T1, T2, T3> : Tuple<T1, T2, T3>
    {
        public RestApiRequestModel(T1 item1, T2 item2, T3 item3) : base(item1, item2, item3)
        {
        }
    }
}
