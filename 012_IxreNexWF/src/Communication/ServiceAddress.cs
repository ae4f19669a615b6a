using System;
using System.Configuration;
using System.IO;
using IxreNex.Common;
using Newtonsoft.Json.Linq;

namespace IxreNex.WF.Communication
{
    /// <summary>
    /// Puerto de los hubs del servicio, como lo buscan las conexiones de Communication: el de
    /// {DbLocation}\signal.dat ({"Port":N}, 1025 a 65535) si está, si no SignalRPort.
    /// </summary>
    public static class ServiceAddress
    {
        public static int GetPort()
        {
            int port = Conversions.ToInt(ConfigurationManager.AppSettings["SignalRPort"], 0);
            string dbLocation = ConfigurationManager.AppSettings["DbLocation"] ?? AppDomain.CurrentDomain.BaseDirectory;
            string signalDataFile = Path.Combine(dbLocation, "signal.dat");
            try
            {
                if (File.Exists(signalDataFile))
                {
                    // A missing Port gives 0. A Port value that cannot be read as an integer
                    // throws and lands in the catch, keeping the configured port.
                    int filePort = (int?)JObject.Parse(File.ReadAllText(signalDataFile))["Port"] ?? 0;
                    // Ports 1024 and below, and 0, keep the SignalRPort value. For example,
                    // {"Port":80} is ignored.
                    if (filePort > 1024 && filePort < 65536)
                    {
                        port = filePort;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error leyendo configuración de SignalR: {ex.Message}. Usando puerto {port}");
            }
            return port;
        }

        public static string GetBaseAddress() => $"http://localhost:{GetPort()}/";
    }
}
