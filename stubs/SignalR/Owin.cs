// Stand-in for the Owin self-host the hubs are started with: IAppBuilder (Owin), MapSignalR
// (Microsoft.AspNet.SignalR.Core's Owin.OwinExtensions), UseCors and CorsOptions
// (Microsoft.Owin.Cors) and WebApp.Start (Microsoft.Owin.Hosting), on HttpListener.
using System;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin.Cors;
using SignalR.Server;

namespace Owin
{
    /// <summary>What a startup sets up for the server: SignalR's path and settings, CORS.</summary>
    public interface IAppBuilder
    {
    }

    public static class OwinExtensions
    {
        /// <summary>Serves the hubs under /signalr.</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder builder) => MapSignalR(builder, new HubConfiguration());

        public static IAppBuilder MapSignalR(this IAppBuilder builder, HubConfiguration configuration)
        {
            var app = (AppBuilder)builder;
            app.SignalRPath = "/signalr";
            app.Configuration = configuration ?? new HubConfiguration();
            return builder;
        }
    }

    public static class CorsExtensions
    {
        /// <summary>Answers cross-origin requests (and their preflight) for any origin.</summary>
        public static IAppBuilder UseCors(this IAppBuilder builder, CorsOptions options)
        {
            ((AppBuilder)builder).Cors = options != null;
            return builder;
        }
    }
}

namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        public static CorsOptions AllowAll { get; } = new CorsOptions();
    }
}

namespace Microsoft.Owin.Hosting
{
    using global::Owin;

    public static class WebApp
    {
        /// <summary>Starts the server on url (e.g. http://localhost:8080) as startup sets it up; Dispose stops it.</summary>
        public static IDisposable Start(string url, Action<IAppBuilder> startup)
        {
            var app = new AppBuilder();
            startup(app);
            return new LongPollingServer(url, app.SignalRPath, app.Configuration, app.Cors);
        }

        /// <summary>Starts the server with a new TStartup, whose Configuration(IAppBuilder) sets it up.</summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var startup = Activator.CreateInstance<TStartup>();
            var configuration = typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) })
                ?? throw new MissingMethodException(typeof(TStartup).FullName, "Configuration");
            return Start(url, app => configuration.Invoke(startup, new object[] { app }));
        }
    }
}

namespace SignalR.Server
{
    internal sealed class AppBuilder : Owin.IAppBuilder
    {
        public string SignalRPath { get; set; }
        public HubConfiguration Configuration { get; set; } = new HubConfiguration();
        public bool Cors { get; set; }
    }
}
