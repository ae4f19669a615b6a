using System;
using Microsoft.AspNet.SignalR.Client;
using IxreNex.Common;

namespace IxreNex.WF.Communication
{
    /// <summary>
    /// Sesión con el servicio mientras se registra una descarga: una conexión propia a sus hubs
    /// (ServiceAddress) que se abre con GetProxy y se cierra con Close.
    /// </summary>
    public class AuthenticationServiceProxy
    {
        private readonly HubConnection _connection;

        private AuthenticationServiceProxy(HubConnection connection)
        {
            _connection = connection;
        }

        public bool IsConnected => _connection.State == ConnectionState.Connected;

        public static AuthenticationServiceProxy GetProxy()
        {
            var connection = new HubConnection(ServiceAddress.GetBaseAddress());
            connection.CreateHubProxy("HubDownloadService");
            try
            {
                connection.Start().Wait(TimeSpan.FromSeconds(15));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"No se pudo abrir la sesión con el servicio: {ex.Message}");
            }
            return new AuthenticationServiceProxy(connection);
        }

        public void Close()
        {
            _connection.Stop();
            _connection.Dispose();
        }
    }
}
