using Microsoft.AspNet.SignalR;
using Owin;

namespace IxreNex.WF.SignalR
{
    public class Startup
    {
        /// <summary>
        /// OWIN calls this once when the self-hosted server starts; the hub routes exist only after
        /// MapSignalR runs.
        /// </summary>
        public void Configuration(IAppBuilder app)
        {
            // Habilitar CORS (Cross-Origin Resource Sharing)
            app.UseCors(Microsoft.Owin.Cors.CorsOptions.AllowAll);

            // Configurar la conexión SignalR
            var config = new HubConfiguration
            {
                EnableDetailedErrors = false
            };

            // Añadir rutas de SignalR con fully qualified name
            Owin.OwinExtensions.MapSignalR(app, config);
        }
    }
}
