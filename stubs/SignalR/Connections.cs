// Stand-in for the connection and hub dispatch side of Microsoft.AspNet.SignalR.Core (SignalR 2
// server): the connections of the process with their message queues and groups, the hub types
// found by name, and the hub method calls and connect/reconnect/disconnect events run on them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignalR.Server
{
    /// <summary>One client connection: the hubs it named, its groups and the messages it has not acknowledged.</summary>
    internal sealed class Connection
    {
        private readonly object _lock = new object();
        private readonly List<KeyValuePair<long, JObject>> _pending = new List<KeyValuePair<long, JObject>>();
        private readonly HashSet<string> _groups = new HashSet<string>();
        private TaskCompletionSource<bool> _signal = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private CancellationTokenSource _poll;
        private long _lastId;
        private bool _groupsChanged;
        private bool _closed;
        private int _requests;
        private DateTime _lastSeen = DateTime.UtcNow;

        public Connection(string id, string[] hubs)
        {
            Id = id;
            Hubs = hubs;
        }

        public string Id { get; }

        /// <summary>The hub names as the client wrote them in connectionData.</summary>
        public string[] Hubs { get; }

        /// <summary>The client's spelling of the hub, or null when the client did not name it.</summary>
        public string HubNameFor(string hubName) => Hubs.FirstOrDefault(h => string.Equals(h, hubName, StringComparison.OrdinalIgnoreCase));

        public bool Idle(TimeSpan timeout)
        {
            lock (_lock) return _requests == 0 && DateTime.UtcNow - _lastSeen > timeout;
        }

        /// <summary>Marks a request of this connection running (true) or ended (false).</summary>
        public void Seen(bool begin)
        {
            lock (_lock)
            {
                _requests += begin ? 1 : -1;
                _lastSeen = DateTime.UtcNow;
            }
        }

        public void Enqueue(JObject message)
        {
            lock (_lock)
            {
                _pending.Add(new KeyValuePair<long, JObject>(++_lastId, message));
                _signal.TrySetResult(true);
            }
        }

        public void SetGroup(string key, bool member)
        {
            lock (_lock)
            {
                if (member ? _groups.Add(key) : _groups.Remove(key))
                    _groupsChanged = true;
            }
        }

        public bool InGroup(string key)
        {
            lock (_lock) return _groups.Contains(key);
        }

        /// <summary>The groups token the client keeps and sends back on reconnect: "id:[groups]".</summary>
        private string GroupsToken => Id + ":" + JsonConvert.SerializeObject(_groups);

        /// <summary>
        /// The token is read as plain text: the id, a colon and a JSON array. SignalR protects its
        /// groups token instead.
        /// </summary>
        public void RestoreGroups(string groupsToken)
        {
            if (groupsToken == null || !groupsToken.StartsWith(Id + ":", StringComparison.Ordinal)) return;
            var groups = JsonConvert.DeserializeObject<string[]>(groupsToken.Substring(Id.Length + 1));
            lock (_lock) _groups.UnionWith(groups);
        }

        public void Close()
        {
            lock (_lock)
            {
                _closed = true;
                _signal.TrySetResult(true);
            }
        }

        /// <summary>
        /// A long poll: drops the messages up to messageId (the client has them), then answers with
        /// the rest, waiting up to hold for one to come. A newer poll of the same connection ends
        /// this one at once.
        /// </summary>
        public async Task<JObject> Poll(string messageId, TimeSpan hold, CancellationToken stop)
        {
            CancellationTokenSource mine;
            lock (_lock)
            {
                if (long.TryParse(messageId, out var acknowledged))
                    _pending.RemoveAll(p => p.Key <= acknowledged);
                _poll?.Cancel();
                mine = _poll = CancellationTokenSource.CreateLinkedTokenSource(stop);
            }
            var timeout = Task.Delay(hold, mine.Token);
            while (true)
            {
                Task signal;
                lock (_lock)
                {
                    if (_pending.Count > 0 || _closed || mine.IsCancellationRequested) break;
                    if (_signal.Task.IsCompleted)
                        _signal = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    signal = _signal.Task;
                }
                if (await Task.WhenAny(signal, timeout).ConfigureAwait(false) == timeout) break;
            }
            lock (_lock)
            {
                if (_poll == mine) _poll = null;
                mine.Dispose();
                var response = new JObject
                {
                    ["C"] = _lastId.ToString(),
                    ["M"] = new JArray(_pending.Select(p => p.Value))
                };
                if (_groupsChanged)
                {
                    response["G"] = GroupsToken;
                    _groupsChanged = false;
                }
                return response;
            }
        }
    }

    /// <summary>The connections of the process (one registry, as GlobalHost is one).</summary>
    internal static class Connections
    {
        public static readonly TimeSpan DisconnectTimeout = TimeSpan.FromSeconds(30);
        public static readonly JsonSerializer Json = JsonSerializer.CreateDefault();
        private static readonly ConcurrentDictionary<string, Connection> All = new ConcurrentDictionary<string, Connection>();
        private static readonly Timer Sweeper = new Timer(_ => Sweep(), null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));

        public static Connection Get(string id) => id != null && All.TryGetValue(id, out var connection) ? connection : null;

        public static Connection Add(Connection connection) => All[connection.Id] = connection;

        public static Connection Remove(string id)
        {
            All.TryRemove(id, out var connection);
            connection?.Close();
            return connection;
        }

        /// <summary>Groups belong to a hub: the same group name in two hubs is two groups.</summary>
        public static string GroupKey(string hubName, string groupName) => hubName.ToLowerInvariant() + "." + groupName;

        /// <summary>Queues the client method call for every connection the target names.</summary>
        public static Task Push(string hubName, TargetKind kind, string key, string method, object[] args)
        {
            var arguments = new JArray(args.Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a, Json)));
            IEnumerable<Connection> targets =
                kind == TargetKind.Client ? new[] { Get(key) }.Where(c => c != null)
                : kind == TargetKind.Group ? All.Values.Where(c => c.InGroup(GroupKey(hubName, key)))
                : All.Values.Where(c => c.HubNameFor(hubName) != null);
            foreach (var connection in targets)
            {
                connection.Enqueue(new JObject
                {
                    ["H"] = connection.HubNameFor(hubName) ?? hubName,
                    ["M"] = method,
                    ["A"] = arguments.DeepClone()
                });
            }
            return Task.FromResult(true);
        }

        /// <summary>A connection that stopped polling for longer than DisconnectTimeout is gone.</summary>
        private static void Sweep()
        {
            foreach (var connection in All.Values.Where(c => c.Idle(DisconnectTimeout)).ToList())
            {
                if (Remove(connection.Id) != null)
                    Task.Run(() => Dispatcher.Run(connection, Step.Disconnect, false));
            }
        }
    }

    /// <summary>The hub classes of the loaded assemblies, by class name.</summary>
    internal static class HubTypes
    {
        /// <summary>
        /// Hubs are found by class name only; SignalR also takes the name given by a HubName
        /// attribute.
        /// </summary>
        private static readonly Dictionary<string, Type> ByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> Duplicates = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();

        /// <summary>The hub class of that name, or null.</summary>
        public static Type Resolve(string name)
        {
            lock (ByName)
            {
                if (!ByName.ContainsKey(name ?? ""))
                    Scan();
                if (Duplicates.Contains(name ?? ""))
                    throw new InvalidOperationException($"Duplicate hub names found: '{name}'.");
                return ByName.TryGetValue(name ?? "", out var type) ? type : null;
            }
        }

        private static void Scan()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && Scanned.Add(a)))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (var type in types.Where(t => t != null && t.IsClass && !t.IsAbstract && (t.IsPublic || t.IsNestedPublic) && typeof(Hub).IsAssignableFrom(t)))
                {
                    if (ByName.TryGetValue(type.Name, out var other) && other != type)
                        Duplicates.Add(type.Name);
                    ByName[type.Name] = type;
                }
            }
        }
    }

    internal enum Step { Connect, Reconnect, Disconnect }

    /// <summary>Runs hub methods and connection events, each on a new hub instance.</summary>
    internal static class Dispatcher
    {
        private static Hub Create(Type hubType, Connection connection)
        {
            Hub hub;
            try { hub = (Hub)Activator.CreateInstance(hubType); }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
            hub.Attach(connection.Id, hubType.Name);
            return hub;
        }

        /// <summary>OnConnected, OnReconnected or OnDisconnected of every hub the connection named.</summary>
        public static async Task Run(Connection connection, Step step, bool stopCalled)
        {
            foreach (var name in connection.Hubs)
            {
                Type hubType;
                try { hubType = HubTypes.Resolve(name); }
                catch (InvalidOperationException) { continue; }
                if (hubType == null) continue;
                Hub hub = null;
                try
                {
                    hub = Create(hubType, connection);
                    switch (step)
                    {
                        case Step.Connect:
                            if (!Pipeline.Before(m => m.BeforeConnect(hub))) break;
                            await hub.OnConnected().ConfigureAwait(false);
                            Pipeline.After(m => m.AfterConnect(hub));
                            break;
                        case Step.Reconnect:
                            if (!Pipeline.Before(m => m.BeforeReconnect(hub))) break;
                            await hub.OnReconnected().ConfigureAwait(false);
                            Pipeline.After(m => m.AfterReconnect(hub));
                            break;
                        default:
                            if (Pipeline.Before(m => m.BeforeDisconnect(hub, stopCalled)))
                                await hub.OnDisconnected(stopCalled).ConfigureAwait(false);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("SignalR {0} {1} {2}: {3}", step, hubType.Name, connection.Id, ex);
                }
                finally
                {
                    hub?.Dispose();
                }
            }
        }

        /// <summary>A hub method call {I,H,M,A}: its answer is {I,R} or {I,E}.</summary>
        public static async Task<JObject> Invoke(Connection connection, JObject call, bool detailedErrors)
        {
            var result = new JObject { ["I"] = call["I"] };
            var hubName = (string)call["H"];
            var methodName = (string)call["M"];
            var args = call["A"] as JArray ?? new JArray();
            Type hubType;
            try { hubType = HubTypes.Resolve(hubName); }
            catch (InvalidOperationException ex)
            {
                result["E"] = ex.Message;
                return result;
            }
            if (hubType == null)
            {
                result["E"] = $"'{hubName}' Hub could not be resolved.";
                return result;
            }
            // A method is picked by name and argument count only; SignalR also honours the
            // HubMethodName attribute.
            var method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && !m.IsSpecialName && !m.IsGenericMethod
                && m.GetParameters().Length == args.Count
                && m.DeclaringType != typeof(object) && m.GetBaseDefinition().DeclaringType.Assembly != typeof(Hub).Assembly);
            if (method == null)
            {
                result["E"] = $"'{methodName}' method could not be resolved on hub '{hubName}' with {args.Count} argument(s).";
                return result;
            }

            var context = new InvokerContext(hubType.Name, method.Name);
            Hub hub = null;
            try
            {
                hub = Create(hubType, connection);
                if (!Pipeline.Before(m => m.BeforeIncoming(context)))
                    return result;
                var parameters = method.GetParameters();
                var values = parameters.Select((p, i) => args[i].ToObject(p.ParameterType, Connections.Json)).ToArray();
                object value;
                try { value = method.Invoke(hub, values); }
                catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
                if (value is Task task)
                {
                    await task.ConfigureAwait(false);
                    value = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty("Result").GetValue(task) : null;
                }
                if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                    result["R"] = value == null ? JValue.CreateNull() : JToken.FromObject(value, Connections.Json);
            }
            catch (Exception ex)
            {
                Pipeline.Error(ex, context);
                result["E"] = detailedErrors ? ex.Message : $"There was an error invoking Hub method '{hubType.Name}.{method.Name}'.";
            }
            finally
            {
                hub?.Dispose();
            }
            return result;
        }
    }
}
