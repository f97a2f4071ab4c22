// Stand-in for the Fleck WebSocket package, which the package registry does not serve.
// It holds only the members that MelnoNia.Framework.Server.Connection calls.
namespace Fleck
{
    /// <summary>
    /// Who is at the other end of a WebSocket.
    /// </summary>
    public interface IWebSocketConnectionInfo
    {
        Guid Id { get; }

        string ClientIpAddress { get; }

        int ClientPort { get; }
    }
}
