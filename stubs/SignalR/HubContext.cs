// Stand-in for GlobalHost, the connection manager and the hub contexts of
// Microsoft.AspNet.SignalR.Core (SignalR 2 server), with the client proxies behind Clients.X:
// dynamic ones (DynamicObject) and typed ones for Hub<T> (a RealProxy over the interface T).
using System;
using System.Dynamic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using SignalR.Server;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>The clients of one hub, reached from outside a hub call.</summary>
    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }
    }

    /// <summary>The clients of one hub, reached from outside a hub call, with the methods of T.</summary>
    public interface IHubContext<T>
    {
        IHubConnectionContext<T> Clients { get; }
    }

    public interface IConnectionManager
    {
        IHubContext GetHubContext<THub>() where THub : IHub;
        IHubContext<TClient> GetHubContext<THub, TClient>() where THub : IHub where TClient : class;
    }

    /// <summary>The process-wide connection manager and hub pipeline.</summary>
    public static class GlobalHost
    {
        public static IConnectionManager ConnectionManager { get; } = new HubContexts();
        public static IHubPipeline HubPipeline { get; } = new Pipeline();
    }

    /// <summary>Settings given to MapSignalR.</summary>
    public class HubConfiguration
    {
        /// <summary>Sends the exception's message to the client when a hub method fails.</summary>
        public bool EnableDetailedErrors { get; set; }
    }
}

namespace SignalR.Server
{
    internal sealed class HubContexts : IConnectionManager
    {
        public IHubContext GetHubContext<THub>() where THub : IHub => new DynamicContext(typeof(THub).Name);

        public IHubContext<TClient> GetHubContext<THub, TClient>() where THub : IHub where TClient : class
            => new Context<TClient>(typeof(THub).Name);

        private sealed class DynamicContext : IHubContext
        {
            public DynamicContext(string hubName) { Clients = new HubClients<object>(hubName, null); }
            public IHubConnectionContext<dynamic> Clients { get; }
        }

        private sealed class Context<T> : IHubContext<T>
        {
            public Context(string hubName) { Clients = new HubClients<T>(hubName, null); }
            public IHubConnectionContext<T> Clients { get; }
        }
    }

    internal sealed class GroupManager : IGroupManager
    {
        private readonly string _hubName;
        public GroupManager(string hubName) { _hubName = hubName; }

        public Task Add(string connectionId, string groupName)
        {
            Connections.Get(connectionId)?.SetGroup(Connections.GroupKey(_hubName, groupName), true);
            return Task.FromResult(true);
        }

        public Task Remove(string connectionId, string groupName)
        {
            Connections.Get(connectionId)?.SetGroup(Connections.GroupKey(_hubName, groupName), false);
            return Task.FromResult(true);
        }
    }

    /// <summary>Who a push goes to.</summary>
    internal enum TargetKind { All, Client, Group }

    internal sealed class HubClients<T> : IHubCallerConnectionContext<T>
    {
        private readonly string _hubName;
        private readonly string _callerId;

        public HubClients(string hubName, string callerId)
        {
            _hubName = hubName;
            _callerId = callerId;
        }

        public T All => Proxy(TargetKind.All, null);
        public T Caller => Proxy(TargetKind.Client, _callerId);
        public T Client(string connectionId) => Proxy(TargetKind.Client, connectionId);
        public T Group(string groupName) => Proxy(TargetKind.Group, groupName);

        private T Proxy(TargetKind kind, string key)
        {
            Func<string, object[], Task> send = (method, args) => Connections.Push(_hubName, kind, key, method, args);
            if (typeof(T) == typeof(object))
                return (T)(object)new ClientProxy(send);
            return (T)new TypedClientProxy(typeof(T), send).GetTransparentProxy();
        }
    }

}

namespace Microsoft.AspNet.SignalR.Hubs
{
    /// <summary>
    /// Clients.X on a dynamic hub: every member call is a push of that name; Invoke(name, args)
    /// pushes a name given as a string (public, so that a dynamic call binds to it).
    /// </summary>
    public sealed class ClientProxy : DynamicObject
    {
        private readonly Func<string, object[], Task> _send;
        internal ClientProxy(Func<string, object[], Task> send) { _send = send; }

        public Task Invoke(string method, params object[] args) => _send(method, args ?? new object[0]);

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = _send(binder.Name, args);
            return true;
        }
    }
}

namespace SignalR.Server
{
    /// <summary>Clients.X.Method(args) on a Hub&lt;T&gt;: each method of T is a push of its name.</summary>
    internal sealed class TypedClientProxy : RealProxy
    {
        private readonly Func<string, object[], Task> _send;

        public TypedClientProxy(Type clientInterface, Func<string, object[], Task> send) : base(clientInterface)
        {
            _send = send;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var sent = _send(call.MethodName, call.Args);
            object returned = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType == typeof(void) ? null : sent;
            return new ReturnMessage(returned, null, 0, call.LogicalCallContext, call);
        }
    }
}
