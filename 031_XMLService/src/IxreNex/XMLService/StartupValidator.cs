namespace IxreNex.XMLService
{
    public partial class StartupValidator
    {
        /// <summary>
        /// The hubs are served on http://localhost:{SignalRPort}/, so the port must be configured
        /// and free before the service starts.
        /// </summary>
        private void ValidateHttpPort()
        {
            var setting = System.Configuration.ConfigurationManager.AppSettings["SignalRPort"];
            _logger.Info($"Validando puerto HTTP: {setting ?? "(null)"}...");
            // TryParse also fails on a missing key, so a null setting and a non-numeric one get
            // the same error. 0 is refused because it would mean any free port.
            if (!int.TryParse(setting, out var port) || port < 1 || port > 65535)
            {
                _errors.Add("SignalRPort no está configurado en App.config o no es un puerto válido. Agregue la clave <add key=\"SignalRPort\" value=\"8080\" /> en appSettings.");
                return;
            }

            try
            {
                // Only loopback is probed, and the port is released at once so the hubs can bind
                // it right after.
                var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                _logger.Info($"  Puerto HTTP {port} disponible.");
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                _errors.Add($"El puerto HTTP {port} está en uso por otro proceso o no se puede abrir. Detalle: {ex.Message}");
            }
        }
    }
}
