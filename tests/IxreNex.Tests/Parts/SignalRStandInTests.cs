using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Owin.Hosting;
using Owin;
using Xunit;

namespace IxreNex.Tests
{
    public interface IStandInPush
    {
        Task Told(string text);
    }

    /// <summary>The hub served in these tests: a sum that also tells the caller, a failure, the disconnects seen.</summary>
    public class StandInHub : Hub<IStandInPush>
    {
        public static readonly ConcurrentDictionary<string, bool> Disconnected = new ConcurrentDictionary<string, bool>();

        public async Task<int> Add(int a, int b)
        {
            await Clients.Caller.Told("suma " + (a + b));
            return a + b;
        }

        public void Fail(string why) => throw new InvalidOperationException(why);

        public override Task OnDisconnected(bool stopCalled)
        {
            Disconnected[Context.ConnectionId] = stopCalled;
            return base.OnDisconnected(stopCalled);
        }
    }

    /// <summary>
    /// stubs/SignalR (the SignalR 2 server and Owin self-host stand-in) hosted here, and the real
    /// Microsoft.AspNet.SignalR.Client 2.4.2 talking to it as the desktop program does.
    /// </summary>
    public class SignalRStandInTests
    {
        private static readonly ConcurrentQueue<string> PipelineErrors = new ConcurrentQueue<string>();

        private class ErrorsSeen : HubPipelineModule
        {
            protected override void OnIncomingError(ExceptionContext exceptionContext, IHubIncomingInvokerContext invokerContext)
                => PipelineErrors.Enqueue(invokerContext.MethodDescriptor.Hub.Name + "." + invokerContext.MethodDescriptor.Name + ": " + exceptionContext.Error.Message);
        }

        static SignalRStandInTests()
        {
            GlobalHost.HubPipeline.AddModule(new ErrorsSeen());
        }

        private static string FreeUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://localhost:" + port;
        }

        [Fact]
        public async Task RealClient_InvokesReceivesPushesAndStops()
        {
            var url = FreeUrl();
            using (WebApp.Start(url, app => app.MapSignalR()))
            {
                var connection = new HubConnection(url);
                var hub = connection.CreateHubProxy("StandInHub");
                var told = new BlockingCollection<string>();
                hub.On<string>("Told", told.Add);
                await connection.Start();
                var id = connection.ConnectionId;
                Assert.Equal("longPolling", connection.Transport.Name);

                Assert.Equal(5, await hub.Invoke<int>("Add", 2, 3));
                Assert.True(told.TryTake(out var toCaller, 5000));
                Assert.Equal("suma 5", toCaller);

                await GlobalHost.ConnectionManager.GetHubContext<StandInHub, IStandInPush>().Clients.Client(id).Told("desde el contexto");
                Assert.True(told.TryTake(out var fromContext, 5000));
                Assert.Equal("desde el contexto", fromContext);

                connection.Stop();
                Assert.Equal(ConnectionState.Disconnected, connection.State);
                for (var i = 0; i < 50 && !StandInHub.Disconnected.ContainsKey(id); i++) Thread.Sleep(100);
                Assert.True(StandInHub.Disconnected[id]);
            }
        }

        [Fact]
        public async Task HubMethodThatThrows_GivesTheClientTheError()
        {
            var url = FreeUrl();
            using (WebApp.Start(url, app => app.MapSignalR(new HubConfiguration { EnableDetailedErrors = true })))
            using (var connection = new HubConnection(url))
            {
                var hub = connection.CreateHubProxy("StandInHub");
                await connection.Start();

                var error = await Assert.ThrowsAnyAsync<InvalidOperationException>(() => hub.Invoke("Fail", "sin datos"));
                Assert.Equal("sin datos", error.Message);
                Assert.Contains("StandInHub.Fail: sin datos", PipelineErrors);
                Assert.Equal(ConnectionState.Connected, connection.State);
            }
        }
    }
}
