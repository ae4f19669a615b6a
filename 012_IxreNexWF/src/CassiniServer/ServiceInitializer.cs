using System;
using System.Configuration;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;
using IxreNex.Logger;
using IxreNex.XmlDownload.Utilities;
using CassiniDev;

namespace IxreNex.WF.CassiniServer
{
    /// <summary>
    /// Clase encargada de inicializar el servidor CassiniDev con búsqueda dinámica de puerto.
    /// </summary>
    public class ServiceInitializer
    {
        /// <summary>
        /// Puerto en el que Cassini está corriendo.
        /// </summary>
        public int CassiniPort { get; private set; }

        /// <summary>
        /// Instancia del servidor CassiniDev.
        /// </summary>
        public CassiniDevServer CassiniServer { get; private set; }

        /// <summary>
        /// Constructor de la clase ServiceInitializer.
        /// Crea la instancia del servidor CassiniDev.
        /// </summary>
        public ServiceInitializer()
        {
            CassiniServer = new CassiniDevServer();
        }

        /// <summary>
        /// Inicia el servidor Cassini de forma asíncrona.
        /// </summary>
        public async Task StartCassiniServerAsync()
        {
            try
            {
                int port = Conversions.ToInt(ConfigurationManager.AppSettings["SyvaTecPort"]);
                // Only the configured port and the next two are tried with the default of 3
                // attempts, e.g. 8080, 8081, 8082; if all are taken, an exception is thrown and
                // logged below.
                int port2 = FindAvailablePort(port);
                // This is set before the server starts, so it holds the chosen port even if
                // StartServer then fails.
                CassiniPort = port2;

                // StartServer runs on a thread-pool thread so the Windows Forms UI thread is not
                // blocked while the server starts.
                await Task.Run(() =>
                {
                    // The web folder path is resolved against the entry executable's directory,
                    // not the current working directory.
                    CassiniServer.StartServer(
                        Path.Combine(
                            new FileInfo(Assembly.GetEntryAssembly().Location).Directory.FullName, 
                            ConfigurationManager.AppSettings["WebFolder"]),
                        port2,
                        "/SyvaTec",
                        "localhost"
                    );
                });
            }
            catch (Exception ex)
            {
                // Startup errors are logged and not rethrown, so the returned task completes
                // normally even when no server is running.
                Logger.Logger.WriteLog(LoggerType.Console, $"Error iniciando CassiniServer: {ex.Message}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Busca un puerto disponible comenzando desde el puerto inicial.
        /// </summary>
        /// <param name="startingPort">Puerto inicial.</param>
        /// <param name="maxAttempts">Número máximo de intentos.</param>
        /// <returns>Puerto disponible encontrado.</returns>
        public static int FindAvailablePort(int startingPort = 8000, int maxAttempts = 3)
        {
            int port = startingPort;
            int attempts = 0;

            while (attempts < maxAttempts)
            {
                if (!IsPortInUse(port))
                {
                    return port;
                }

                port++;
                attempts++;

                // Past the top of the port range, the search continues from 8000, e.g. starting at
                // 65535 the next port tried is 8000.
                if (port > 65535)
                {
                    port = 8000; // Reset si excede el rango válido
                }
            }

            throw new InvalidOperationException($"No se encontró un puerto disponible después de {maxAttempts} intentos");
        }

        /// <summary>
        /// Verifica si un puerto está siendo utilizado.
        /// </summary>
        /// <param name="port">Puerto a verificar.</param>
        /// <returns>True si el puerto está en uso, false si está disponible.</returns>
        private static bool IsPortInUse(int port)
        {
            // Only active TCP listeners are checked, on any local address.
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            var activeTcpListeners = ipGlobalProperties.GetActiveTcpListeners();

            foreach (var endpoint in activeTcpListeners)
            {
                if (endpoint.Port == port)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
