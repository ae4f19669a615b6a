// Stand-in for the SignalR 2 server's HTTP side (Microsoft.AspNet.SignalR.Core on the Owin
// HttpListener host): answers the requests of the real Microsoft.AspNet.SignalR.Client 2.4.2 over
// long polling: negotiate, connect, start, send, poll, reconnect, abort and ping under /signalr.
// Other transports are refused, so the client's automatic choice falls back to long polling.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json.Linq;

namespace SignalR.Server
{
    internal sealed class LongPollingServer : IDisposable
    {
        private const string Protocol = "2.1";
        private static readonly TimeSpan PollHold = TimeSpan.FromSeconds(20);
        private readonly HttpListener _listener = new HttpListener();
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly string _path;
        private readonly HubConfiguration _configuration;
        private readonly bool _cors;

        public LongPollingServer(string url, string path, HubConfiguration configuration, bool cors)
        {
            _path = path;
            _configuration = configuration;
            _cors = cors;
            _listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            _listener.Start();
            Task.Run(Listen);
        }

        private async Task Listen()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) when (_stop.IsCancellationRequested) { return; }
                catch (HttpListenerException) { continue; }
                _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var origin = request.Headers["Origin"];
                if (_cors && origin != null)
                {
                    response.AddHeader("Access-Control-Allow-Origin", origin);
                    response.AddHeader("Access-Control-Allow-Credentials", "true");
                    if (request.HttpMethod == "OPTIONS")
                    {
                        response.AddHeader("Access-Control-Allow-Methods", request.Headers["Access-Control-Request-Method"] ?? "GET, POST");
                        response.AddHeader("Access-Control-Allow-Headers", request.Headers["Access-Control-Request-Headers"] ?? "");
                        Write(response, 204, null);
                        return;
                    }
                }
                var localPath = request.Url.AbsolutePath.TrimEnd('/');
                if (_path == null || !localPath.StartsWith(_path + "/", StringComparison.OrdinalIgnoreCase))
                {
                    Write(response, 404, null);
                    return;
                }
                var answer = await Answer(localPath.Substring(_path.Length + 1).ToLowerInvariant(), request).ConfigureAwait(false);
                Write(response, answer == null ? 400 : 200, answer);
            }
            catch (Exception ex)
            {
                Trace.TraceError("SignalR {0}: {1}", request.RawUrl, ex);
                try { Write(response, 500, ex.Message); } catch { }
            }
        }

        /// <summary>The JSON answer of one protocol request, or null for a request this server refuses.</summary>
        private async Task<string> Answer(string operation, HttpListenerRequest request)
        {
            var query = request.QueryString;
            var hubs = JArray.Parse(query["connectionData"] ?? "[]").Select(h => (string)h["Name"]).ToArray();
            if (operation == "negotiate")
            {
                var unknown = hubs.FirstOrDefault(h => HubTypes.Resolve(h) == null);
                if (unknown != null)
                    throw new InvalidOperationException($"'{unknown}' Hub could not be resolved.");
                // The token is the bare id and a colon, unlike SignalR, which sends a protected
                // connection token.
                var id = Guid.NewGuid().ToString("D");
                // A null KeepAliveTimeout turns keep-alive off in the client, where SignalR by
                // default sends a timeout. TryWebSockets false keeps the client from trying
                // WebSockets.
                return new JObject
                {
                    ["Url"] = _path,
                    ["ConnectionToken"] = id + ":",
                    ["ConnectionId"] = id,
                    ["KeepAliveTimeout"] = null,
                    ["DisconnectTimeout"] = Connections.DisconnectTimeout.TotalSeconds,
                    ["TryWebSockets"] = false,
                    ["ProtocolVersion"] = Protocol,
                    ["TransportConnectTimeout"] = 5.0
                }.ToString(Newtonsoft.Json.Formatting.None);
            }
            if (operation == "ping")
                return "{\"Response\":\"pong\"}";
            // Only long polling is served here; SignalR also serves WebSockets, server-sent events
            // and forever frame.
            if (query["transport"] != "longPolling")
                return null;

            // The token is "connectionId:"; a token this process has not seen (a restart of the
            // service) starts the connection again under its id, with the groups of its groups token.
            var token = query["connectionToken"] ?? "";
            var connectionId = token.Split(':')[0];
            if (!Guid.TryParse(connectionId, out _))
                return null;
            var connection = Connections.Get(connectionId);
            if (operation == "abort")
            {
                if (Connections.Remove(connectionId) != null)
                    await Dispatcher.Run(connection, Step.Disconnect, true).ConfigureAwait(false);
                return "";
            }
            if (operation == "connect" || connection == null)
            {
                connection = Connections.Add(new Connection(connectionId, hubs));
                connection.RestoreGroups(query["groupsToken"]);
            }
            connection.Seen(true);
            try
            {
                switch (operation)
                {
                    case "connect":
                        await Dispatcher.Run(connection, Step.Connect, false).ConfigureAwait(false);
                        return "{\"C\":\"0\",\"S\":1,\"M\":[]}";
                    case "start":
                        return "{\"Response\":\"started\"}";
                    case "send":
                        var body = await new StreamReader(request.InputStream, Encoding.UTF8).ReadToEndAsync().ConfigureAwait(false);
                        var data = body.Split('&').Where(p => p.StartsWith("data=")).Select(p => WebUtility.UrlDecode(p.Substring(5))).FirstOrDefault();
                        var result = await Dispatcher.Invoke(connection, JObject.Parse(data), _configuration.EnableDetailedErrors).ConfigureAwait(false);
                        return result.ToString(Newtonsoft.Json.Formatting.None);
                    case "reconnect":
                        await Dispatcher.Run(connection, Step.Reconnect, false).ConfigureAwait(false);
                        goto case "poll";
                    case "poll":
                        var messages = await connection.Poll(query["messageId"], PollHold, _stop.Token).ConfigureAwait(false);
                        return messages.ToString(Newtonsoft.Json.Formatting.None);
                    default:
                        return null;
                }
            }
            finally
            {
                connection.Seen(false);
            }
        }

        private static void Write(HttpListenerResponse response, int status, string body)
        {
            response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(body ?? "");
            response.ContentType = "application/json; charset=UTF-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Close();
        }
    }
}
