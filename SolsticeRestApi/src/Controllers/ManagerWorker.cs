/*
 * Sends one request to the manager over a WebSocket and returns the reply as a tuple. DoWork
 * resolves HostName to its first IPv4 address and builds a ws or wss URI on Port. It sends the
 * request serialized as JSON in one text message, then collects the reply until end of message.
 * Finally it closes the socket and parses the reply as a flat string dictionary. Failures come
 * back as values rather than exceptions: socket errors and other exceptions give code 500 with a
 * message, and an unusable reply gives code 0.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelnoNia.Framework.Utility;

namespace SolsticeRestApi.Controllers
{
    public class ManagerWorker
    {
        /// <summary>
        /// Public so that ReportFailure can read the same keys from the reply dictionary.
        /// </summary>
        public const string CodeKeyName = "Code";
        public const string MessageKeyName = "Message";

        /// <summary>
        /// Size of each receive chunk, not a limit on the reply; a longer reply takes several
        /// reads.
        /// </summary>
        private int ResponseBufferLength => 4096;
        private string DataKeyName => "Data";

        public string HostName { get; set; } = "localhost";
        public int Port { get; set; } = 9000;
        public bool RunSecurely { get; set; }

        private string GetWebHostLocation()
        {
            var hostLocation = string.Empty;
            var hostAddress = GetIPAddressV4(HostName);
            // Uri treats the scheme without regard to case, so the upper-case names are accepted.
            var wsProtocol = "WSS";

            if (!RunSecurely)
            {
                wsProtocol = "WS";
            }
            // An empty result, from no IPv4 address or a non-positive Port, makes new Uri throw in
            // DoWork, and the general catch returns code 500 with that message.
            if (!string.IsNullOrEmpty(hostAddress) && !string.IsNullOrEmpty(HostName) && Port > 0)
            {
                hostLocation = $"{wsProtocol}://{hostAddress}:{Port}";
            }
            return hostLocation;
        }

        private string GetIPAddressV4(string hostname)
        {
            var ipV4 = string.Empty;
            // Only IPv4 is used, so for localhost an IPv6 loopback address listed first is
            // skipped.
            var hostAddress = Dns.GetHostAddresses(hostname);
            foreach (var address in hostAddress)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipV4 = address.ToString();
                    break;
                }
            }
            return ipV4;
        }

        /// <summary>
        /// The result is (reached manager with Code and Data, code, data, whole reply). Succeeded
        /// only means the reply was well formed; callers judge success from the code.
        /// </summary>
        public async Task<(bool Succeeded, int Code, string Response, Dictionary<string, string> Values)> DoWork(object requestItem)
        {
            try
            {
                using (var connectToManager = new ClientWebSocket())
                {
                    // CancellationToken.None means there is no timeout on connect, send or
                    // receive.
                    await connectToManager.ConnectAsync(new Uri(GetWebHostLocation()), CancellationToken.None);

                    if (connectToManager.State == WebSocketState.Open)
                    {
                        // A Tuple serializes with Item1, Item2 and so on as property names, so the
                        // request's fields are positional.
                        var sendJson = JsonConvert.SerializeObject(requestItem);
                        QuickLogger.LogRequest(sendJson);
                        var sendBytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(sendJson));
                        await connectToManager.SendAsync(sendBytes, WebSocketMessageType.Text, true, CancellationToken.None);

                        var fullReceive = false;
                        var response = new ArraySegment<byte>(new byte[ResponseBufferLength]);
                        using var replyBytes = new MemoryStream();

                        // Loops until EndOfMessage, collecting each chunk's bytes; the whole reply
                        // is decoded once, so a chunk boundary cannot split a UTF-8 character.
                        while (!fullReceive)
                        {
                            var result = await connectToManager.ReceiveAsync(response, CancellationToken.None);
                            fullReceive = result.EndOfMessage;
                            // response.Array is the reused buffer, and only result.Count bytes of
                            // it are new on each read.
                            replyBytes.Write(response.Array, 0, result.Count);
                        }

                        await connectToManager.CloseAsync(WebSocketCloseStatus.NormalClosure, "normal", CancellationToken.None);

                        // Values must be JSON scalars; a nested object or array cannot be read as
                        // a string, and the general catch below turns that into code 500.
                        var responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(replyBytes.ToArray()));
                        
                        if (responseDictionary!=null && responseDictionary.ContainsKey(CodeKeyName) && responseDictionary.ContainsKey(DataKeyName))
                        {
                            // Convert.ToInt32 accepts a numeric string such as "200"; other text
                            // throws FormatException, which also ends as code 500.
                            return new ValueTuple<bool, int, string, Dictionary<string, string>>(true, Convert.ToInt32(responseDictionary[CodeKeyName]), responseDictionary[DataKeyName], responseDictionary);
                        }
                    }
                }
            }
            catch (WebSocketException)
            {
                return new ValueTuple<bool, int, string, Dictionary<string, string>>(false, 500, "Cannot connect to Manager", new Dictionary<string, string>());
            }
            catch (Exception exception)
            {
                return new ValueTuple<bool, int, string, Dictionary<string, string>>(false, 500, exception.Message, new Dictionary<string, string>());
            }

            // Reached when the socket did not open or the reply lacked Code or Data. Code 0 becomes
            // a 500 in ReportFailure.
            return new ValueTuple<bool, int, string, Dictionary<string, string>>(false, 0, string.Empty, new Dictionary<string, string>());
        }
    }
}
