// Start of the stand-in for the local SACI server and its ADD document store, as a program of its own:
//   mono AddService.exe <program's .exe.config> <data folder> [schema version]
// It listens at the address that the program's settings give for SACI (SaciEndpoint).
using System;
using System.Configuration;
using System.Threading;

namespace AddService
{
    public static class Program
    {
        public const string k_Version = "4.5.0.0";

        public static int Main(string[] args)
        {
            if (args.Length < 2 || args.Length > 3)
            {
                Console.Error.WriteLine("Uso: AddService.exe <archivo .exe.config del programa> <carpeta de datos> [versión de esquema]");
                return 2;
            }
            var configuracion = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = args[0] }, ConfigurationUserLevel.None);
            string direccion = configuracion.AppSettings.Settings["SaciEndpoint"]?.Value;
            if (string.IsNullOrEmpty(direccion))
            {
                Console.Error.WriteLine("Falta SaciEndpoint en " + args[0]);
                return 2;
            }
            int esquema = args.Length == 3 ? int.Parse(args[2]) : 1;
            using (var servidor = new Servidor(direccion, args[1], k_Version, esquema))
            {
                servidor.Start();
                Console.WriteLine("SACI/ADD de prueba en " + direccion + " (esquema " + esquema + "), datos en " + args[1]);
                var fin = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
                fin.WaitOne();
            }
            return 0;
        }
    }
}
