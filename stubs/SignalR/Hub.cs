// Stand-in for the hub types of Microsoft.AspNet.SignalR.Core (SignalR 2 server): Hub, Hub<T>,
// IHub, HubCallerContext, IGroupManager and the client collections a hub pushes through. Written
// from what the project's hubs call; the protocol side is in LongPollingServer.cs.
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;
using SignalR.Server;

namespace Microsoft.AspNet.SignalR.Hubs
{
    /// <summary>A hub as the connection pipeline sees it.</summary>
    public interface IHub : IDisposable
    {
        HubCallerContext Context { get; set; }
        Task OnConnected();
        Task OnReconnected();
        Task OnDisconnected(bool stopCalled);
    }

    /// <summary>The clients a hub context reaches: every connection of the hub, one connection, a group.</summary>
    public interface IHubConnectionContext<T>
    {
        T All { get; }
        T Client(string connectionId);
        T Group(string groupName);
    }

    /// <summary>The clients a hub reaches from inside a call, the calling connection included.</summary>
    public interface IHubCallerConnectionContext<T> : IHubConnectionContext<T>
    {
        T Caller { get; }
    }
}

namespace Microsoft.AspNet.SignalR
{
    /// <summary>The connection that made the current call.</summary>
    public class HubCallerContext
    {
        internal HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
    }

    /// <summary>Adds and removes connections to the hub's groups.</summary>
    public interface IGroupManager
    {
        Task Add(string connectionId, string groupName);
        Task Remove(string connectionId, string groupName);
    }

    /// <summary>
    /// Base of a hub: one instance is made for each call and each connect, reconnect and
    /// disconnect; the client pushes go through <see cref="Clients"/> (dynamic methods).
    /// </summary>
    public abstract class Hub : IHub
    {
        public IHubCallerConnectionContext<dynamic> Clients { get; set; }
        public HubCallerContext Context { get; set; }
        public IGroupManager Groups { get; set; }

        public virtual Task OnConnected() => Task.FromResult(true);
        public virtual Task OnReconnected() => Task.FromResult(true);
        public virtual Task OnDisconnected(bool stopCalled) => Task.FromResult(true);

        internal virtual void Attach(string connectionId, string hubName)
        {
            Context = new HubCallerContext(connectionId);
            Groups = new GroupManager(hubName);
            Clients = new HubClients<object>(hubName, connectionId);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>A hub whose client methods are those of the interface T.</summary>
    public abstract class Hub<T> : Hub where T : class
    {
        public new IHubCallerConnectionContext<T> Clients { get; set; }

        internal override void Attach(string connectionId, string hubName)
        {
            base.Attach(connectionId, hubName);
            Clients = new HubClients<T>(hubName, connectionId);
        }
    }
}
