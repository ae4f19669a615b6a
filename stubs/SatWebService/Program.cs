// Start of the stand-in for SAT's bulk-download web services, as a program of its own:
//   mono SatWebService.exe <program's .exe.config> <folder of CFDI XML files>
// It listens at the addresses that the program's settings give for SAT's services.
using System;
using System.Configuration;
using System.Linq;
using System.Threading;

namespace SatWebService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Uso: SatWebService.exe <archivo .exe.config del programa> <carpeta de CFDI XML>");
                return 2;
            }
            var configuracion = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = args[0] }, ConfigurationUserLevel.None);
            var direcciones = ServicioSat.ClavesDirecciones.Select(clave => configuracion.AppSettings.Settings[clave]?.Value).ToList();
            if (direcciones.Any(string.IsNullOrEmpty))
            {
                Console.Error.WriteLine("Faltan en " + args[0] + " las direcciones: " + string.Join(", ", ServicioSat.ClavesDirecciones));
                return 2;
            }
            using (var servicio = new ServicioSat(direcciones, args[1]))
            {
                servicio.Start();
                Console.WriteLine("Servicio SAT de prueba en " + string.Join(", ", direcciones.Distinct()) + " sirviendo " + args[1]);
                var fin = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; fin.Set(); };
                fin.WaitOne();
            }
            return 0;
        }
    }
}
