// Start of the stand-in for SAT's invoice portal, as a program of its own:
//   mono SatPortal.exe <program's .exe.config> <folder of CFDI XML files>
// It listens at the portal address that the program's settings give (SatPlaywrightConf.UrlBase).
using System;
using System.Configuration;
using System.Threading;

namespace SatPortal
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Uso: SatPortal.exe <archivo .exe.config del programa> <carpeta de CFDI XML>");
                return 2;
            }
            var configuracion = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = args[0] }, ConfigurationUserLevel.None);
            string direccion = configuracion.AppSettings.Settings[PortalSat.ClaveDireccion]?.Value;
            if (string.IsNullOrEmpty(direccion))
            {
                Console.Error.WriteLine("Falta en " + args[0] + " la dirección " + PortalSat.ClaveDireccion);
                return 2;
            }
            using (var portal = new PortalSat(direccion, args[1]))
            {
                portal.Start();
                Console.WriteLine("Portal SAT de prueba en " + direccion + " sirviendo " + args[1]);
                var fin = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
                fin.WaitOne();
            }
            return 0;
        }
    }
}
