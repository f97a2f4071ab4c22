// Stand-in for the Fleck WebSocket package, which the package registry does not serve.
// It holds only the members that MelnoNia.Framework.Server.Connection calls.
namespace Fleck
{
    /// <summary>
    /// One client's WebSocket: the callbacks a server raises on it, and the calls that answer it.
    /// </summary>
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }

        Action OnClose { get; set; }

        Action<string> OnMessage { get; set; }

        IWebSocketConnectionInfo ConnectionInfo { get; }

        Task Send(string message);

        void Close();
    }
}
