using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Connect.HubDownload;
using IxreNex.DataStorage.Application;
using IxreNex.DataStorage.Infrastructure.Data;
using IxreNex.Infrastructure;
using IxreNex.Models.Connect;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.Application.Services.Downloads;
using IxreNex.XmlDownload.Services;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Hosting;
using Owin;

namespace IxreNex.XMLService
{
    /// <summary>
    /// Lo que el servicio levanta y detiene: el almacén, el orquestador de descargas, los avisos de
    /// descarga y los hubs de SignalR en http://localhost:{puerto}/.
    /// </summary>
    public sealed class XmlServiceHost : IDisposable
    {
        private readonly string _dbLocation;
        private readonly int _port;
        private SqliteDbFactory _factory;
        private StorageFacade _storage;
        private Orchestrator _orchestrator;
        private DownloadNotificationService _notifications;
        private IDisposable _webApp;
        private Task _orchestratorTask;
        private static bool _pipelineReady;

        public XmlServiceHost(string dbLocation, int port)
        {
            _dbLocation = dbLocation;
            _port = port;
        }

        public string Url => $"http://localhost:{_port}/";

        /// <summary>
        /// DbLocation y SignalRPort de la configuración; una ruta relativa es relativa a la
        /// carpeta del programa.
        /// </summary>
        public static XmlServiceHost FromSettings()
        {
            int.TryParse(ConfigurationManager.AppSettings["SignalRPort"], out var port);
            return new XmlServiceHost(ResolveDbLocation(), port);
        }

        public static string ResolveDbLocation()
        {
            var setting = ConfigurationManager.AppSettings["DbLocation"];
            if (string.IsNullOrWhiteSpace(setting)) setting = "data";
            return Path.IsPathRooted(setting) ? setting : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting);
        }

        public async Task StartAsync()
        {
            Directory.CreateDirectory(_dbLocation);
            _factory = new SqliteDbFactory(_dbLocation);
            _storage = new StorageFacade(_factory);
            var query = new StorageQueryFacade(_factory);
            await _storage.EnsureMasterDatabaseAsync();

            // SACI (the ADD's host) from the setting SaciEndpoint (SaciConfiguration's machine
            // lookup loads a COM component in another AppDomain, which ends Mono itself here);
            // with an endpoint, the ADD client the hubs and the orchestrator use.
            var saciEndpoint = ConfigurationManager.AppSettings["SaciEndpoint"];
            ServiceLocator.IsInstalledSaci = !string.IsNullOrEmpty(saciEndpoint);
            ServiceLocator.SaciEndpoint = saciEndpoint;
            if (ServiceLocator.IsInstalledSaci && ServiceLocator.ADDService == null)
                ServiceLocator.ADDService = new ADDManager(saciEndpoint);

            // The engine's parameters: their defaults, with the GlobalParameters.{name} settings.
            var parameters = SyvaTec.Utils.CommonUtils.GetConfig<GlobalParameters>();
            var processManager = new ProcessManager(_storage, query);
            var impersonation = new ImpersonationService();
            _orchestrator = new Orchestrator(processManager, _storage, query,
                new CfdiDownloadService(parameters, processManager),
                new PackageDownloadPipeline(processManager, query),
                impersonation, ServiceLocator.ADDService, parameters);

            _orchestrator.WsSatServiceFactory = _orchestrator.CrearServicioWsSat;
            _orchestrator.ScrapingServiceFactory = (request, package, param) => new ScrapingCfdiDownloadDictionary(new Models.Download.ServiceKey(package), request, package, param, processManager, query);
            ServiceLocator.StorageFacade = _storage;
            ServiceLocator.StorageQueryFacade = query;
            ServiceLocator.ImpersonationService = impersonation;
            ServiceLocator.Orchestrator = _orchestrator;

            IniciarValidadorEsquemas(saciEndpoint, query);

            _notifications = new DownloadNotificationService();
            _notifications.Initialize(_orchestrator);

            if (!_pipelineReady)
            {
                // The hubs' connection and call diagnostics (once per process).
                GlobalHost.HubPipeline.AddModule(new IxreNex.Connect.CrashDetectorModule());
                _pipelineReady = true;
            }
            _webApp = WebApp.Start(Url, app =>
            {
                app.UseCors(CorsOptions.AllowAll);
                app.MapSignalR(new HubConfiguration { EnableDetailedErrors = true });
            });
            Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] [XMLService] Hubs en {Url}signalr (almacén: {_dbLocation})");

            _orchestratorTask = _orchestrator.StartThread(ServiceLocator.IsInstalledSaci);
        }

        /// <summary>
        /// El validador de esquemas de las empresas en el ADD (hubs de empresas): SACI, el almacén,
        /// el orquestador y la versión del ADD, que da SACI si responde al arrancar.
        /// </summary>
        private void IniciarValidadorEsquemas(string saciEndpoint, IStorageQueryFacade query)
        {
            CompanySchemaValidator.Initialize(ServiceLocator.ADDService?.SaciUri ?? saciEndpoint);
            CompanySchemaValidator.SetStorageFacade(_storage);
            CompanySchemaValidator.SetStorageQueryFacade(query);
            CompanySchemaValidator.SetOrchestrator(_orchestrator);
            try
            {
                CompanySchemaValidator.SetCurrentAddVersion(ServiceLocator.ADDService?.GetSaciVersion());
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] [XMLService] Versión del ADD no disponible: {ex.Message}");
            }
        }

        public async Task StopAsync()
        {
            if (_orchestrator != null)
                await _orchestrator.StopProcess();
            if (_orchestratorTask != null)
                await Task.WhenAny(_orchestratorTask, Task.Delay(TimeSpan.FromSeconds(15)));
            Dispose();
            Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] [XMLService] Detenido.");
        }

        public void Dispose()
        {
            _webApp?.Dispose();
            _webApp = null;
            _notifications?.Dispose();
            _notifications = null;
            if (ServiceLocator.Orchestrator == _orchestrator)
                ServiceLocator.Orchestrator = null;
            _storage?.Dispose();
            _storage = null;
            _factory?.Dispose();
            _factory = null;
        }
    }
}
