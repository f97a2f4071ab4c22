// Stand-in for the manager service, the program that commands the devices on the network, which
// is not part of this project. It answers each request with what it was sent and keeps no state;
// it always refuses licence activation.
using System.Net.WebSockets;
using System.Text;
using Newtonsoft.Json;

namespace ManagerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Listens on 127.0.0.1:9000, where ManagerWorker connects.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.UseUrls("http://127.0.0.1:9000");
            var app = builder.Build();
            app.UseWebSockets();
            app.Run(async context =>
            {
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = 400;
                    return;
                }

                using var socket = await context.WebSockets.AcceptWebSocketAsync();
                var message = await ReceiveMessage(socket);
                var reply = message.Contains("\"POST /api/Activation\"")
                    ? new Dictionary<string, string> { ["Code"] = "403", ["Message"] = "activation refused", ["Data"] = string.Empty }
                    : new Dictionary<string, string> { ["Code"] = "200", ["Message"] = "ok", ["Data"] = message };
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                await socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
                await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "done", CancellationToken.None);
            });
            return app;
        }

        /// <summary>
        /// Reads one whole text message, however many frames it takes.
        /// </summary>
        private static async Task<string> ReceiveMessage(WebSocket socket)
        {
            var buffer = new byte[4096];
            using var message = new MemoryStream();
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                message.Write(buffer, 0, result.Count);
            }
            while (!result.EndOfMessage);
            return Encoding.UTF8.GetString(message.ToArray());
        }
    }
}
