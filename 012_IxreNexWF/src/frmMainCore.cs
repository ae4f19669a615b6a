/*
 * Hosts the pieces the main form relies on. ScriptManager takes JSON strings, turns them into
 * Filtros and passes them to frmMain. ServiceInitializer starts a Cassini web server and an OWIN
 * SignalR host on local ports, scanning upward from the SyvaTecPort setting: Cassini starts its
 * scan at the base port and SignalR at base+1. Start failures are logged and not rethrown. ToExcel
 * maps document type codes to display names and provides a fixed export folder.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Web.UI;
using System.Windows.Forms;
using SyvaTec.Utils;
using IxreNex.Logger;
using IxreNex.UserInterface;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.Utilities;
using IxreNex.XmlDownload.GenerarExcel;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json;
using IxreNex.Schemas.DownloadOrchestrator;
using IxreNex.WF.SignalR;
using IxreNex.WF.Utilities;
using CassiniDev;
using System.Threading.Tasks;

namespace IxreNex.WF
{
    /// <summary>
    /// ComVisible lets COM callers reach the public methods. Each method expects the Filtros JSON
    /// shape and forwards the result to the main form unchanged.
    /// </summary>
    [ComVisible(true)]
    public class ScriptManager
    {
        private frmMain _mainForm;

        public ScriptManager(frmMain mainForm)
        {
            _mainForm = mainForm;
        }

        public void Notify(string message)
        {
            Filtros filtros = JsonConvert.DeserializeObject<Filtros>(message);
            _mainForm.ActualizarFiltros(filtros);
        }

        public void Exportar(string message)
        {
            Filtros filtros = JsonConvert.DeserializeObject<Filtros>(message);
            _mainForm.Exportar(filtros);
        }
    }

    public class ServiceInitializer
    {
        public int CassiniPort { get; private set; }
        public int SignalRPort { get; private set; }
        public CassiniDevServer CassiniServer { get; private set; }
        private IDisposable _signalRApp;

        public ServiceInitializer()
        {
            // Inicializar CassiniServer
            CassiniServer = new CassiniDevServer();
        }

        public async Task StartSignalRServerAsync()
        {
            // The work runs inside ExecutionTimer under the label "StartSignalRServer". Exceptions
            // are caught and logged inside the lambda, so the awaited task completes even when
            // startup fails.
            await ExecutionTimer.MeasureExecutionTimeAsync(async () =>
            {
                try
                {

                    // Configurar puerto base desde AppSettings
                    int basePort = Conversions.ToInt(ConfigurationManager.AppSettings["SyvaTecPort"], 7001);
                    // With the 7001 fallback and no setting, SignalR scans from 7002 while Cassini
                    // scans from 7001.
                    int startingPort = basePort + 1;

                    // Intentar encontrar puerto disponible para SignalR
                    SignalRPort = FindAvailablePort(startingPort);
                    string signalREndpoint = $"http://localhost:{SignalRPort}";

                    // Inicializar SignalR
                    _signalRApp?.Dispose();
                    _signalRApp = null;

                    _signalRApp = WebApp.Start<Startup>(signalREndpoint);
                }
                catch (Exception ex)
                {
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Fail, $"Error iniciando SignalR: {ex}", MethodBase.GetCurrentMethod(), ex);
                }
            }, "StartSignalRServer");
        }

        public async Task StartCassiniServerAsync()
        {
            await ExecutionTimer.MeasureExecutionTimeAsync(async () =>
            {
                try
                {

                    int basePort = Conversions.ToInt(ConfigurationManager.AppSettings["SyvaTecPort"], 7001);
                    int port = FindAvailablePort(basePort);
                    // CassiniPort is recorded before StartServer runs, so it holds the chosen port
                    // even if the server then fails to start.
                    CassiniPort = port;

                    string virtualPath = "/SyvaTec";
                    string hostname = "localhost";

                    // StartServer runs on a thread-pool thread. The web root is the WebFolder
                    // setting combined with the entry assembly's directory.
                    await Task.Run(() =>
                    {
                        CassiniServer.StartServer(
                            Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).Directory.FullName, ConfigurationManager.AppSettings["WebFolder"]),
                            port,
                            virtualPath,
                            hostname
                        );
                    });
                }
                catch (Exception ex)
                {
                    IxreNex.Logger.Logger.WriteLog(LoggerType.Fail, "Error iniciando CassiniServer: " + ex.Message, MethodBase.GetCurrentMethod(), ex);
                }
            }, "StartCassiniServer");
        }

        /// <summary>
        /// Tries up to maxAttempts ports in order and returns the first that has no TCP listener.
        /// For example, with start 7001 and listeners on 7001 and 7002, it returns 7003. Past 65535
        /// the scan continues from 49152. If every candidate is busy, it throws
        /// InvalidOperationException.
        /// </summary>
        public static int FindAvailablePort(int startingPort = 8000, int maxAttempts = 100)
        {
            int port = startingPort;
            for (int attempt = 0; attempt < maxAttempts; attempt++)
            {
                if (!IsPortInUse(port))
                {
                    return port;
                }
                port++;

                // Al superar el puerto máximo, volver al rango efímero
                if (port > 65535)
                {
                    port = 49152; // Comenzar desde los puertos efímeros
                }
            }

            throw new InvalidOperationException($"No se encontró un puerto disponible después de {maxAttempts} intentos");
        }

        /// <summary>
        /// Only active TCP listeners are checked. A port that has been chosen but not yet bound
        /// still reads as free, so two scans that run before either server binds can pick the same
        /// port.
        /// </summary>
        private static bool IsPortInUse(int port)
        {
            var ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();

            // Verificar conexiones TCP activas
            var tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();
            foreach (var endpoint in tcpConnInfoArray)
            {
                if (endpoint.Port == port)
                    return true;
            }

            return false;
        }


    }

    public class ToExcel
    {

        /// <summary>
        /// Accepts either a one-letter code or the full name, with "Nómina" accepted with or
        /// without the accent. Any other value, including null, maps to an empty string.
        /// </summary>
        private string mapTypeToString(string TypeChar)
        {
            switch (TypeChar)
            {
                case "N":
                case "Nomina":
                case "Nómina":
                    return "Nómina";
                case "I":
                case "Ingreso":
                    return "Ingreso";
                case "E":
                case "Egreso":
                    return "Egreso";
                case "P":
                case "Pago":
                    return "Pago";
                case "T":
                case "Traslado":
                    return "Traslado";
                default:
                    return "";
            }
        }
        private string getPathExcel(string path)
        {
            // The argument is ignored; the export folder is always C:\SyvaTecExcel, created when
            // absent.
            path = @"C:\SyvaTecExcel";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }


    }
}
