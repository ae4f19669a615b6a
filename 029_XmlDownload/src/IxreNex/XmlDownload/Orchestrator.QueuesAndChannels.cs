using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using ExceptionManager = IxreNex.Common.ExceptionManager;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Lo que el motor de colas y workers llama y ningún archivo declaraba: la carga inicial desde
    /// la base, el paso de las colas al buffer de los workers, el arranque de cada worker, el paro
    /// de los servicios activos, los cuerpos de los canales y el aviso de cambios de solicitud.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        /// <summary>
        /// Crea el servicio del canal de servicios web del SAT para un paquete (lo da el canal).
        /// </summary>
        public Func<DownloadRequest, DownloadReqPackage, CfdiDownloadParameter, IWsSatDownloadService> WsSatServiceFactory { get; set; }

        /// <summary>
        /// Crea el servicio del canal de la plataforma para un paquete (lo da el canal).
        /// </summary>
        public Func<DownloadRequest, DownloadReqPackage, CfdiDownloadParameter, IWsPlatDownloadService> WsPlatServiceFactory { get; set; }

        /// <summary>
        /// Crea el servicio de scraping del portal del SAT para un paquete (lo da el canal).
        /// </summary>
        public Func<DownloadRequest, DownloadReqPackage, CfdiDownloadParameter, IScrapingDictionary> ScrapingServiceFactory { get; set; }

        /// <summary>
        /// SACI instalado, según quien arrancó el orquestador.
        /// </summary>
        public bool IsInstalled
        {
            get => _isInstalledSaci;
            private set
            {
                _isInstalledSaci = value;
                _addDocumentSender?.SetSaciInstalled(value);
            }
        }

        #region Arranque y colas

        /// <summary>
        /// Arranque desde la base: llena las colas con los paquetes pendientes y los pasa al buffer
        /// de los workers.
        /// </summary>
        private async Task CargarRequestsDesdeBDAsync()
        {
            try
            {
                await _queueService.FillQueues();
                await MoverColasABufferAsync();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "CargarRequestsDesdeBDAsync", "");
            }
        }

        /// <summary>
        /// Arranca el ciclo de un worker y espera hasta que se cancela.
        /// </summary>
        private async Task SignalWorker(IWorkerStrategy strategy, CancellationToken token)
        {
            var loop = _workerLoops.FirstOrDefault(l => l.WorkerName == strategy.WorkerName);
            if (loop == null)
                return;
            await loop.StartAsync(token);
            await Task.Delay(Timeout.Infinite, token);
        }

        /// <summary>
        /// Una vuelta del worker central: rellena las colas desde la base y pasa lo encolado al
        /// buffer. Solo hay una pasada en curso a la vez.
        /// </summary>
        private void HandleQueues(CancellationToken token, Dictionary<string, Task> pollingTasks)
        {
            const string llave = "QUEUES";
            if (pollingTasks.TryGetValue(llave, out var enCurso) && !enCurso.IsCompleted)
                return;
            pollingTasks[llave] = Task.Run(async () =>
            {
                try
                {
                    await _queueService.FillQueues();
                    await MoverColasABufferAsync();
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, "HandleQueues", "");
                }
            }, token);
        }

        /// <summary>
        /// Toma de las colas los paquetes que caben, los resuelve con su solicitud y los agrega al
        /// buffer que leen los workers.
        /// </summary>
        private async Task MoverColasABufferAsync()
        {
            var groups = (await _queueService.ExtractAndGroupPackagesByRFCAndPriorityAsync()).ToList();
            if (!groups.Any())
                return;
            var nuevos = await ResolveWorkItems(groups);
            if (!nuevos.Any())
                return;
            var actuales = _packageBuffer.GetSnapshot();
            var llaves = new HashSet<string>(actuales.Select(i => i.Key?.Key));
            _packageBuffer.Update(actuales.Concat(nuevos.Where(i => !llaves.Contains(i.Key?.Key))));
            WakeUpWorker();
        }

        private async Task<DownloadRequest> GetRequest(Guid companyGuid, Guid downloadGuid)
        {
            var empresa = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
            if (empresa == null)
                return null;
            return await _storageQueryFacade.ObtenerSolicitudPorGuidAsync(empresa.RFC, companyGuid, downloadGuid);
        }

        /// <summary>
        /// Detiene todos los servicios de descarga activos.
        /// </summary>
        private async Task StopAllServices()
        {
            foreach (var key in _wsSatDictionary.Keys.ToList())
                if (_wsSatDictionary.TryRemove(key, out var s)) TryStop(s.Stop, key);
            foreach (var key in _wsPlatDictionary.Keys.ToList())
                if (_wsPlatDictionary.TryRemove(key, out var s)) TryStop(s.Stop, key);
            foreach (var key in _scrapingDictionary.Keys.ToList())
                if (_scrapingDictionary.TryRemove(key, out var s))
                {
                    try { await s.StopProcessAsync(); }
                    catch (Exception ex) { ExceptionManager.ManageException(ex, $"StopAllServices {key}", ""); }
                }
            foreach (var key in _downloadServiceDictionary.Keys.ToList())
                if (_downloadServiceDictionary.TryRemove(key, out var s)) TryStop(s.Kill, key);
        }

        private static void TryStop(Action stop, string key)
        {
            try { stop(); }
            catch (Exception ex) { ExceptionManager.ManageException(ex, $"StopAllServices {key}", ""); }
        }

        #endregion

        #region Cuerpos de los canales

        private Task HandleMetadataRequestAsync(ServiceKey key, DownloadRequest request, DownloadReqPackage package, CfdiDownloadParameter param, CancellationToken ct)
        {
            var factory = WsSatServiceFactory;
            return RunChannelServiceAsync("servicios web del SAT", key, request, package, ct,
                factory == null ? null : () =>
                {
                    var service = factory(request, package, param);
                    _wsSatDictionary.TryAdd(key.Key, service);
                    return (service.ProcessDownload, service.Stop, () => _wsSatDictionary.TryRemove(key.Key, out _));
                });
        }

        private Task HandlePlatformPackageAsync(ServiceKey key, DownloadRequest request, DownloadReqPackage package, CfdiDownloadParameter param, CancellationToken ct)
        {
            var factory = WsPlatServiceFactory;
            return RunChannelServiceAsync("plataforma", key, request, package, ct,
                factory == null ? null : () =>
                {
                    var service = factory(request, package, param);
                    _wsPlatDictionary.TryAdd(key.Key, service);
                    return (service.ProcessDownload, service.Stop, () => _wsPlatDictionary.TryRemove(key.Key, out _));
                });
        }

        private Task HandleScrapingPackageAsync(DownloadRequest request, DownloadReqPackage package1, DownloadReqPackage package2, CfdiDownloadParameter param, CancellationToken ct)
        {
            var factory = ScrapingServiceFactory;
            var package = package1 ?? package2;
            var key = new ServiceKey(package);
            return RunChannelServiceAsync("scraping del portal del SAT", key, request, package, ct,
                factory == null ? null : () =>
                {
                    var service = factory(request, package, param);
                    _scrapingDictionary.TryAdd(key.Key, service);
                    return (service.ProcessDownload, service.Stop, () => _scrapingDictionary.TryRemove(key.Key, out _));
                });
        }

        /// <summary>
        /// Corre el servicio de un canal para un paquete y avisa al coordinador cuando termina. Sin
        /// servicio del canal, o cuando el servicio falla, el paquete y su solicitud quedan con el
        /// error y el paquete sale del buffer.
        /// </summary>
        private async Task RunChannelServiceAsync(string canal, ServiceKey key, DownloadRequest request, DownloadReqPackage package, CancellationToken ct,
            Func<(Func<Task<StepResponse>> Run, Action Stop, Action Remove)> crear)
        {
            string error = null;
            bool cancelado = false;
            // The package's cancellation (a request cancelled, or another channel that completed
            // it) stops its work under way; a package already cancelled leaves the buffer unrun.
            var cancelacion = _jobCoordinator.GetPackageToken(package.Id, package.GuidCompany);
            if (crear == null)
            {
                error = $"Canal de {canal} no disponible";
            }
            else if (cancelacion.IsCancellationRequested)
            {
                _packageBuffer.RemoveByPackageId(package.GuidCompany, package.Id);
                cancelado = true;
            }
            else
            {
                var (run, stop, remove) = crear();
                try
                {
                    using (ct.Register(stop))
                    using (cancelacion.Register(stop))
                    {
                        var step = await run();
                        if (step != null && !step.Success)
                            error = string.IsNullOrEmpty(step.Message) ? $"Error en el canal de {canal}" : step.Message;
                    }
                }
                catch (OperationCanceledException)
                {
                    cancelado = true;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    ExceptionManager.ManageException(ex, $"Canal {canal} RFC:{request?.Rfc} Pkg:{package?.Id}", "");
                }
                finally
                {
                    remove();
                }
            }

            if (error != null)
                await MarcarPaqueteConErrorAsync(request, package, error);

            await _jobCoordinator.NotifyWorkerFinishedAsync(new WorkerFinishedArgs
            {
                Rfc = request?.Rfc,
                CompanyGuid = package.GuidCompany,
                DownloadGuid = package.DownloadGuid,
                PackageId = package.Id,
                ServiceKey = key?.Key,
                HadError = error != null,
                WasCancelled = cancelado
            });
        }

        private async Task MarcarPaqueteConErrorAsync(DownloadRequest request, DownloadReqPackage package, string error)
        {
            try
            {
                var rfc = request?.Rfc;
                // A package cancelled meanwhile keeps its cancellation.
                var actual = await _storageQueryFacade.ObtenerPaquetePorIdAsync(rfc, package.GuidCompany, package.Id);
                if (actual != null && actual.EstatusDescarga == (int)IxreNex.Models.ProcessManager.EstadoPaquete.CANCELADO)
                    return;
                Colored.WriteLine(nameof(Orchestrator), $"[{rfc}] Paquete {package.Id}: {error}", ConsoleColor.Red);
                _packageBuffer.RemoveByPackageId(package.GuidCompany, package.Id);
                await _storageFacade.ActualizarEstatusDescargaPaqueteAsync(rfc, package.GuidCompany, package.Id, (int)IxreNex.Models.ProcessManager.EstadoPaquete.ERROR);
                // Its side shows the error before the request's status is worked out from it.
                await _processManager.SyncPackageFullAsync(rfc, package.GuidCompany, package.Id);
                await _processManager.UpdateRequestErrorAsync(rfc, package.GuidCompany, package.DownloadGuid, error, DateTime.Now);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "MarcarPaqueteConErrorAsync", "");
            }
        }

        #endregion

        #region Procesar una solicitud

        /// <summary>
        /// Sincroniza el estado del paquete con sus documentos.
        /// </summary>
        private async Task ProcesarPaqueteIndividualAsync(DownloadReqPackage package)
        {
            var empresa = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(package.GuidCompany);
            if (empresa != null)
                await _processManager.SyncPackageFullAsync(empresa.RFC, package.GuidCompany, package.Id);
        }

        /// <summary>
        /// Marca la metadata del paquete como descargada cuando ya la tiene.
        /// </summary>
        private async Task ProcesarPaqueteSatAsync(DownloadReqPackage package)
        {
            var empresa = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(package.GuidCompany);
            if (empresa != null && package.MetadataDescargada)
                await _processManager.MarkMetadataDownloadedAsync(empresa.RFC, package.GuidCompany, package.Id);
        }

        #endregion

        /// <summary>
        /// Un cambio de estado de una solicitud se avisa a la interfaz; si el aviso falla, se
        /// guarda para reintentarlo.
        /// </summary>
        private async void HandleRequestStatusChanged(object sender, RequestStatusChangedEventArgs e)
        {
            try
            {
                await NotifyUpdateDownloadAsync(e.Rfc, e.CompanyGuid, e.DownloadGuid);
            }
            catch (Exception ex)
            {
                if (IsTransientException(ex))
                    EnqueueFailedNotification(e);
                else
                    ExceptionManager.ManageException(ex, "HandleRequestStatusChanged", "");
            }
        }
    }
}
