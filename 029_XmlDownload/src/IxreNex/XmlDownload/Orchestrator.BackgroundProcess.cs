using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Utils;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.DataStorage;
using IxreNex.Models;
using IxreNex.Models.Platforma;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;
using IxreNex.XmlDownload.Entities;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Models.Download;
using IxreNex.XmlDownload.Infrastructure;
using IxreNex.XmlDownload.Services;
using IxreNex.XmlDownload.Workers;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Models.Storage.Descargas;
using System.Text.Json;
using RfcGroup = IxreNex.Models.Queue.RfcGroup;
using ServiceQueueItem = IxreNex.Models.Queue.ServiceQueueItem;

namespace IxreNex.XmlDownload
{
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        #region CONFIGURACION DE LOS SERVICIOS ACTIVOS

        /// <summary>
        /// Reviews the SAT metadata package under a polling lease.
        /// </summary>
        /// <param name="key">The service key.</param>
        /// <param name="downloadRequest">The download request.</param>
        /// <param name="package">The download request package.</param>
        /// <param name="cfdiDownloadParameter">The CFDI download parameter.</param>
        internal async Task ServicioSAT_ReviewMetadataSATPackage(
            ServiceKey key,
            DownloadRequest downloadRequest,
            DownloadReqPackage package,
            CfdiDownloadParameter cfdiDownloadParameter)
        {
            string rfc = downloadRequest?.Rfc ?? "";

            // One lease per taxpayer and package ID keeps a single metadata review running for
            // that package at a time. An empty taxpayer ID is passed as "" rather than null.
            await _pollingCoordinator.ExecuteWithLeaseAsync(
                rfc,
                package.Id.ToString(),
                PlatformKind.SAT,
                async (ct) => await HandleMetadataRequestAsync(key, downloadRequest, package, cfdiDownloadParameter, ct),
                960,
                30);
        }

        internal async Task Plataforma_ReviewCFDIPackage(
            ServiceKey key,
            DownloadRequest downloadRequest,
            DownloadReqPackage package,
            CfdiDownloadParameter cfdiDownloadParameter)
        {
            string rfc = downloadRequest?.Rfc ?? "";

            await _pollingCoordinator.ExecuteWithLeaseAsync(
                rfc,
                package.Id.ToString(),
                PlatformKind.PLATFORM,
                async (ct) => await HandlePlatformPackageAsync(key, downloadRequest, package, cfdiDownloadParameter, ct),
                960,
                30);
        }

        private async Task Scraping_ReviewMetadataLinkPackage(
            DownloadRequest downloadRequest,
            DownloadReqPackage package1,
            DownloadReqPackage package2,
            CfdiDownloadParameter cfdiDownloadParameter,
            CancellationToken ct = default)
        {
            string rfc = downloadRequest?.Rfc ?? "";
            // The first package's ID wins. The second is used only when the first is null, so this
            // key must match the one other callers use for the same pair.
            string packageKey = (package1 ?? package2)?.Id.ToString();

            if (string.IsNullOrWhiteSpace(packageKey))
                return;

            // With the web service enabled, scraping runs under the SAT lease keyed like the
            // web-service poll, so the two cannot run at once for the same package.
            if (DownloadConfiguration.WsSatEnabled)
            {
                await _pollingCoordinator.ExecuteWithLeaseAsync(
                    rfc,
                    packageKey,
                    PlatformKind.SAT,
                    async (innerCt) => await HandleScrapingPackageAsync(downloadRequest, package1, package2, cfdiDownloadParameter, innerCt),
                    960,
                    30);
                return;
            }

            // Without the web service there is no lease. Duplicate work is held off only by the
            // processed-tracking check in SafeScrapingAsync.
            await SafeScrapingAsync(downloadRequest, package1, package2, cfdiDownloadParameter, ct);
        }

        internal async Task SafeScrapingAsync(
            DownloadRequest downloadRequest,
            DownloadReqPackage package1,
            DownloadReqPackage package2,
            CfdiDownloadParameter cfdiDownloadParameter,
            CancellationToken ct = default)
        {
            string rfc = downloadRequest?.Rfc ?? "";
            var packageId = (package1 ?? package2)?.Id.ToString();

            Colored.WriteLine($"[DEDUP-SCRAP] SafeScrapingAsync ENTRADA: rfc={rfc}, packageId={packageId}", defaultColor: ConsoleColor.Yellow);
            if (string.IsNullOrWhiteSpace(packageId))
            {
                Colored.WriteLine($"[DEDUP-SCRAP] SafeScrapingAsync RETURN: packageId vacío", defaultColor: ConsoleColor.Yellow);
                return;
            }
            
            // The package's metadata state is looked up in the store: a package whose metadata is
            // already downloaded skips scraping. A missing record lets scraping proceed.
            var paquete = package1 ?? package2;
            var alreadyProcessed = await _storageQueryFacade.ObtenerPaquetePorIdAsync(rfc, paquete.GuidCompany, paquete.Id);
            if (alreadyProcessed != null && alreadyProcessed.MetadataDescargada)
            {
                Colored.WriteLine($"[DEDUP-SCRAP] Paquete {packageId} YA PROCESADO (documentos={alreadyProcessed.TotalDocumentos})", defaultColor: ConsoleColor.Yellow);
                return;
            }
            
            // When the web service is enabled this method does nothing after the dedup check. In
            // that mode scraping reaches HandleScrapingPackageAsync only through the leased path.
            if (!DownloadConfiguration.WsSatEnabled)
            {
                await HandleScrapingPackageAsync(downloadRequest, package1, package2, cfdiDownloadParameter, ct);
            }
        }
        
        public void ReportarEstadoDetallado(string fase)
        {
            // This is the union of every key some component still works on: service dictionaries,
            // scraping in-flight keys, polling leases and channel reservations. A queue key
            // missing from this set is treated as a zombie.
            var activeKeys = new HashSet<string>();

            foreach (var k in _wsSatDictionary.Keys)
                activeKeys.Add(k);

            foreach (var k in _scrapingDictionary.Keys)
                activeKeys.Add(k);

            foreach (var k in _wsPlatDictionary.Keys)
                activeKeys.Add(k);

            var scrapingStrategy = _workerStrategies.Find(s => s is Workers.ScrapingWorkerStrategy) as Workers.ScrapingWorkerStrategy;
            if (scrapingStrategy != null)
            {
                foreach (var k in scrapingStrategy.GetInflightKeys())
                    activeKeys.Add(k);
            }

            if (_pollingCoordinator != null)
            {
                foreach (var k in _pollingCoordinator.GetInflightKeys())
                    activeKeys.Add(k);
            }

            if (_channelReservationRegistry != null)
            {
                foreach (var k in _channelReservationRegistry.GetAllReservedKeys())
                    activeKeys.Add(k);
            }

            // Returns early when no queue holds an active key and nothing is in flight, so an idle
            // system skips zombie detection.
            if ((_urgentQueue.GetActiveKeys().Count + _highQueue.GetActiveKeys().Count + _lowQueue.GetActiveKeys().Count) == 0 && activeKeys.Count == 0)
                return;

            // The queue labels are padded to equal width because they are passed on with each
            // released key.
            DetectarZombiesEnCola("URGENTE", _urgentQueue, activeKeys);
            DetectarZombiesEnCola("ALTA   ", _highQueue, activeKeys);
            DetectarZombiesEnCola("BAJA   ", _lowQueue, activeKeys);
        }

        private int ContarPlatEnviandoSolicitud()
        {
            int count = 0;
            foreach (var svc in _wsPlatDictionary.Values)
            {
                // Counts platform services that have no platform request ID yet. A null service or
                // package counts as well.
                if (string.IsNullOrEmpty(svc?.Package?.PlatformRequestId))
                    count++;
            }
            return count;
        }

        private void DetectarZombiesEnCola(string nombre, dynamic cola,
            HashSet<string> llavesVivas)
        {
            // The queue is dynamic, so at runtime it must expose GetActiveKeys returning
            // List<string> and be enumerable as ServiceQueueItem. Otherwise the call throws a
            // binder or cast exception.
            List<string> llavesEnCola = cola.GetActiveKeys();
            // Items with a null service key are skipped, so they never count as having an ID.
            var keysConIds = new HashSet<string>(((IEnumerable<ServiceQueueItem>)cola)
                .Where(x => x?.ServiceKey?.Key != null)
                .Select(x => x.ServiceKey.Key));

            foreach (var llave in Domain.Services.QueueZombieDetector.DetectarZombies(
                llavesEnCola, llavesVivas, keysConIds))
            {
                // Each detected zombie key is released in its queue so new work for that key can
                // be dequeued again.
                _queueService.LiberarLlaveBloqueada(nombre, llave);
            }
        }

        /// <summary>
        /// GESTIONA LOS PROCESOS PERIODICAMENTE CADA X MINUTOS VALIDANDO EL PROCESO PENDIENTES 
        /// Y REINICIALIZANDO PROCESOS O VOLVIDNDOLOS ACTIVOS 
        /// </summary>
        public async Task PeriodicCheck()
        {
            // Errors are logged and then rethrown, so the caller's loop sees the failure.
            try
            {
                // Clean up signal at the start so a completed signal does not short-circuit the next wait
                if (_wakeUp.Task.IsCompleted) _wakeUp = new TaskCompletionSource<bool>();

                // se evalua el estado de las colas 
                ReportarEstadoDetallado("Ciclo periódico");
            }
            catch (Exception ex)
            {
                Colored.WriteLine(nameof(Orchestrator), $"{ex}", ConsoleColor.Red);
                throw;
            }
        }

        /// <summary>
        /// Construye un snapshot inmutable del estado del sistema.
        /// </summary>
        private SystemStateSnapshot BuildStateSnapshot()
        {
            // Each queue is read separately and not under one lock. Counts and keys in the
            // snapshot can therefore disagree if a queue changes in between.
            var allQueueKeys = _urgentQueue.GetActiveKeys()
                .Concat(_highQueue.GetActiveKeys())
                .Concat(_lowQueue.GetActiveKeys())
                .ToList();

            int urgentCount = _urgentQueue.Count();
            int highCount = _highQueue.Count();
            int lowCount = _lowQueue.Count();
            int urgentKeys = _urgentQueue.GetActiveKeys().Count;
            int highKeys = _highQueue.GetActiveKeys().Count;
            int lowKeys = _lowQueue.GetActiveKeys().Count;

            return new SystemStateSnapshot(
                urgentQueueSize: urgentCount,
                highQueueSize: highCount,
                lowQueueSize: lowCount,
                urgentActiveKeys: urgentKeys,
                highActiveKeys: highKeys,
                lowActiveKeys: lowKeys,
                bufferCount: _packageBuffer?.GetSnapshot()?.Count ?? 0,
                wsSatDictCount: _wsSatDictionary.Count,
                wsPlatDictCount: _wsPlatDictionary.Count,
                scrapingDictCount: _scrapingDictionary.Count,
                pollingInflightCount: _pollingCoordinator?.ActiveCount ?? 0,
                allActiveKeys: allQueueKeys.AsReadOnly(),
                classifyKey: ClassifyBlockingKey
            );
        }

        /// <summary>
        /// Clasifica una key que tiene un lease activo en los diccionarios para diagnosticar
        /// qué queda bloqueada y por qué en el FINAL CLEAN UP.
        /// </summary>
        private string ClassifyBlockingKey(string key)
        {
            // ¿Está en el diccionario WsSat?
            if (_wsSatDictionary.ContainsKey(key))
                return "WsSat";

            // ¿Está en el diccionario WsPlat?
            if (_wsPlatDictionary.ContainsKey(key))
                return "WsPlat";

            // ¿Está en el diccionario Scraping?
            if (_scrapingDictionary.ContainsKey(key))
                return "Scraping";

            // ¿Tiene polling activo?
            if (_pollingCoordinator != null && _pollingCoordinator.GetInflightKeys().Contains(key))
                return "Polling";

            // ¿ScrapingInflight (TryAddInflight)?
            var scrapingStrategy = _workerStrategies?.Find(s => s is Workers.ScrapingWorkerStrategy) as Workers.ScrapingWorkerStrategy;
            // The checks run in a fixed order and the first match names the key, so a key held by
            // both a dictionary and polling is reported as the dictionary. "ORPHAN" means nothing
            // holds it.
            if (scrapingStrategy != null && scrapingStrategy.GetInflightKeys().Contains(key))
                return "ScrapingInflight";

            return "ORPHAN";
        }

        #endregion

        #region ADD SEND DOCUMENTS

        #endregion

        #region WEBHOOK ADD RESPONSE HANDLER

        /// <summary>
        /// Handler para procesar respuestas de ADD vía WEBHOOK
        /// Se ejecuta automáticamente cuando el webhook del ADD termina
        /// </summary>
        private async void HandleADDSyncCompletedAsync(object sender, ADDSyncCompletedEventArgs syncArgs)
        {
            // The handler is async void, so an exception that escaped it could not be observed by
            // the caller. The catch keeps logging failures from crashing the process.
            try
            {
                Console.WriteLine($"[INFO] ADD SYNC COMPLETADO:");
                Console.WriteLine($"       ✅ Paquetes: {syncArgs.AffectedPackages.Count}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en HandlerADDSyncCompleted: {ex.Message}");
            }
        }

        #endregion

        #region FINAL CLEAN UP

        /// <summary>
        /// Limpia todas las colas y servicios cuando no hay procesos activos
        /// </summary>
        private async Task FinalCleanUp()
        {
            try
            {
                // The state report runs first so zombie queue keys are released before services
                // are stopped.
                ReportarEstadoDetallado("FINAL CLEAN UP");

                // Antes del cleanup general, reconciliar paquetes atorados
                await ReconciliarDocumentosSinArchivoAsync();

                // Services are stopped only after reconciliation. Any exception before this point
                // skips the stop and is only logged.
                await StopAllServices();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en FinalCleanUp: {ex.Message}");
            }
        }

        /// <summary>
        /// Reconciliación de documentos sin archivo.
        /// </summary>
        private async Task ReconciliarDocumentosSinArchivoAsync()
        {
        }

        #endregion

        #region INICIAR PROCESO O PARAR PROCESO DEL CONTROLLER PRINCIPAL

        /// <summary>
        /// INICIAR PROCESO DE BACKGROUND PARA LAS SOLICITUDES HACIA AL SAT
        /// </summary>
        /// <param name="IsInstalled"></param>
        /// <returns></returns>
        public async Task StartThread(bool IsInstalled)
        {
            // One start at a time: a second call while the orchestrator runs does nothing.
            if (!_startThreadSemaphore.Wait(0))
                return;
            this.IsInstalled = IsInstalled;
            _cts = new CancellationTokenSource();
            // The periodic loop starts before the database routing, so PeriodicCheck can run while
            // the queues are still empty. It and the central worker end when Stop cancels _cts.
            var loop = new ControllerLoop(PeriodicCheck);
            await loop.StartThread(_cts.Token);

            // ══════════════════════════════════════════════════════════════
            // ARRANQUE DESDE BD: fuente única de verdad para el estado de colas
            // - El agente acaba de arrancar; sus colas están VACÍAS.
            // - Enrutar UNA SOLA VEZ desde BD (no en cada ciclo)
            //
            // Los workers se arrancan DESPUÉS de enrutar desde BD.
            // ══════════════════════════════════════════════════════════════
            await CargarRequestsDesdeBDAsync();

            try
            {
                Colored.WriteLine(nameof(Orchestrator), $"[INFO] {await _packageBuffer.GetStatisticsAsync()}", ConsoleColor.Green);

                // Filtrar estrategias: Si no hay credenciales FIEL, el SAT solo puede atenderse con el Scraper
                var activeStrategies = _workerStrategies.ToList();
                // Without usable signing credentials the web-service strategy is dropped, which
                // leaves SAT work to the scraper.
                if (!IxreNex.Common.CerManager.NeedSatWebService)
                {
                    var wsSatStrategy = activeStrategies.OfType<Workers.SatWorkerStrategy>().FirstOrDefault();
                    if (wsSatStrategy != null)
                    {
                        activeStrategies.Remove(wsSatStrategy);
                        Colored.WriteLine(nameof(Orchestrator), $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [ESTRATEGIA] ⚠️ Sin credenciales válidas para el SAT: estrategia WsSat DESACTIVADA.", ConsoleColor.Yellow);
                    }
                }

                // Workers se arrancan después de enrutar desde BD; el worker central y el envío al
                // ADD corren a la par.
                _workerTask = WorkerMethod(_cts.Token);
                _addDocumentSender.StartLoop(_cts.Token);
                var workerTasks = activeStrategies.Select(s => SignalWorker(s, _cts.Token)).ToList();
                // This waits until every worker ends. Cancellation surfaces as
                // OperationCanceledException and is only logged.
                await Task.WhenAll(workerTasks);
            }
            catch (OperationCanceledException)
            {
                LogSystem.Instance.Logger("WorkerLoop", "Workers canceled.");
            }
            _startThreadSemaphore.Release();
        }

        /// <summary>
        /// Signals the worker to wake up without advancing its scheduler.
        /// Used for event-driven reactivity (Signal on Enqueue).
        /// </summary>
        private void WakeUpWorker()
        {
            // The current signal is read once so that completing it cannot hit a replacement
            // created at the same moment. TrySetResult also makes a double completion harmless.
            var current = _wakeUp;
            if (!current.Task.IsCompleted)
            {
                current.TrySetResult(true);
            }

            // señalar explícitamente a cada loop individual
            foreach (var loopManager in _workerLoops)
            {
                try
                {
                    // Each loop is signalled separately, and a failure in one does not stop the
                    // rest from being woken.
                    loopManager.WakeUp();
                }
                catch
                {
                    // Ignora errores de un loop individual
                    // para no romper la señal de los demás
                }
            }
        }
        
        /// <summary>
        /// Core Worker Method:
        /// Uses IWorkerStrategy for dynamic, eliminating manual dictionaries.
        /// </summary>
        private async Task WorkerMethod(CancellationToken token)
        {
            // The dictionary lives across iterations, so HandleQueues can track polling tasks
            // between wake-ups.
            var pollingTasks = new Dictionary<string, Task>();

            while (!token.IsCancellationRequested)
            {
                // ── LOGICAL WAIT (EVENT-OR-TIMEOUT) ─────────────────────────────────
                // We wait for either:
                // 1. 1 second (minimum poll frequency)
                // 2. A logical signal (TaskCompletionSource triggered on Enqueue)
                var currentWake = _wakeUp.Task;
                // Wakes on whichever comes first: one second passing or an enqueue signal. A
                // cancelled delay only completes the WhenAny, and the loop condition then ends the
                // loop.
                await Task.WhenAny(Task.Delay(1000, token), currentWake);
                
                // Clean up the signal for the next wait
                if (currentWake.IsCompleted && _wakeUp.Task.IsCompleted)
                    _wakeUp = new TaskCompletionSource<bool>();
                
                try
                {
                    // 🔍 MONITOREO: Log de estado
                    int activeCount = _wsSatDictionary.Count + _wsPlatDictionary.Count + _scrapingDictionary.Count;
                    int queuedCount = _urgentQueue.Count() + _highQueue.Count() + _lowQueue.Count();

                    // Diagnostic logging runs only while something is queued or active, so idle
                    // cycles stay quiet.
                    if (activeCount > 0 || queuedCount > 0)
                    {
                        // Log frecuente cuando hay descargas
                        Colored.WriteLine($"[DEDUP-WORKER] 🔄 [{DateTime.Now:HH:mm:ss}] Estado: {_urgentQueue.Count()} URGENT, {_highQueue.Count()} HIGH, {_lowQueue.Count()} LOW | Activos: WsSat={_wsSatDictionary.Count}, WsPlat={_wsPlatDictionary.Count}, Scraping={_scrapingDictionary.Count}");
                        
                        // Mostrar keys activos para diagnóstico
                        var polledKeys = _wsSatDictionary.Keys.ToList();
                        var polledKeysPlat = _wsPlatDictionary.Keys.ToList();
                        var polledKeysScraping = _scrapingDictionary.Keys.ToList();
                        Colored.WriteLine($"[DEDUP-WORKER] 🔑 Keys activos: WsSat=[{string.Join(",", polledKeys)}], WsPlat=[{string.Join(",", polledKeysPlat)}], Scraping=[{string.Join(",", polledKeysScraping)}]");
                        
                        Colored.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [WORKER] .. Estado: URGENT={_urgentQueue.Count()}, HIGH={_highQueue.Count()}, LOW={_lowQueue.Count()}, ActiveWS={_wsSatDictionary.Count}, ActivePlat={_wsPlatDictionary.Count}, ActiveScraping={_scrapingDictionary.Count}, RECON={_pollingCoordinator?.GetInflightKeys().Count ?? 0}", defaultColor: ConsoleColor.Gray);

                        // ──────── DIAGNÓSTICO: Estado de colas ADD ────────
                        var packageBuffer = _packageBuffer;
                        int pkgItems = packageBuffer?.GetSnapshot()?.Count ?? 0;
                        int urgKeys = _urgentQueue.GetActiveKeys().Count;
                        int highKeys = _highQueue.GetActiveKeys().Count;
                        int lowKeys = _lowQueue.GetActiveKeys().Count;
                        
                        Colored.WriteLine($"[DEDUP-WORKER] 🔍 PackageBuffer: {pkgItems} items en snapshot", defaultColor: ConsoleColor.Cyan);
                        Colored.WriteLine($"[DEDUP-WORKER] 🔍 UrgentQueue: {urgKeys} keys activos, HighQueue: {highKeys} keys, LowQueue: {lowKeys} keys", defaultColor: ConsoleColor.Cyan);
                    }

                    // ── 1. ESTRATEGIAS MANUALES (QUEUE DRIVEN) ───────────────────────
                    HandleQueues(token, pollingTasks);
                    }
                    catch (Exception ex)
                    {
                        // Log de error, pero el bucle DEBE continuar para no morir
                        LogSystem.Instance.Logger(nameof(WorkerMethod), $"Error en iteración de WorkerMethod: {ex.Message}", IxreNex.Models.Enums.LogType.Error);
                    }
            }

            // Cancelación de hilos al salir del worker
            foreach (var loopManager in _workerLoops)
                await loopManager.StopAsync();
        }
        #endregion

        #region CONTROOL DE SOLO VIGENCIA DE LA FIEL

        /// <summary>
        /// Periodically revalidates the FIEL certificate against the SAT.
        /// Runs every hour. If the FIEL was owned by the agent and it expired,
        /// revokes it and switches back to scraping mode.
        /// If the agent never owned the FIEL, does nothing.
        /// </summary>
        private async Task RevalidarFielAsync(CancellationToken token)
        {
            // Revalidation interval — 1 hour
            var interval = TimeSpan.FromHours(1);

            // Wait 30 seconds after agent start before first revalidation
            await Task.Delay(30_000, token);

            // Cancellation makes Task.Delay throw OperationCanceledException, so the method ends
            // by exception rather than by this condition.
            while (!token.IsCancellationRequested)
            {
                // Wait for the configured interval before the next revalidation
                await Task.Delay(interval, token);

                // If agent never owned the FIEL, nothing to revoke — skip
                if (!CerManager.AgentOwnsFiel) continue;

                await CerManager.RevalidateAndRevokeIfNeededAsync();
            }
        }

        #endregion

        #region DISPATCH EAGER REQUESTS
        
        #endregion
        

        #region COMPANY MANAGER

        /// <summary>
        /// Stop all services except urgent service (company-level control)
        /// </summary>
        public void StopAllButUrgentServices(Guid companyGuid)
        {
            _companyManager.StopAllButUrgentServices(companyGuid);
        }

        private void StopAllButUrgent_Services(Guid companyGuid)
        {
            _companyManager.StopAllButUrgentServices(companyGuid);
        }

        /// <summary>
        /// Stop low priority services (company-level control)
        /// </summary>
        public void StopLowPriorityServices(Guid companyGuid)
        {
            _companyManager.StopLowPriorityServices(companyGuid);
        }

        private void StopLowPriority_Services(Guid companyGuid)
        {
            _companyManager.StopLowPriorityServices(companyGuid);
        }
        #endregion
        
        #region ASIGNED GUID

        /// <summary>
        /// Obtiene todos los documentos ZIP del ultimo request de TODOS los RFCs del Agente
        /// Usa el último request de cada RFC para máxima consistencia
        /// </summary>
        public async Task<List<DownloadReqDocument>> GetAllDocumentsForADD()
        {
            return await _addDocumentSender.GetAllDocumentsForADDAsync();
        }
        #endregion

        #region METODOS AUXILIARES
        /// <summary>
        /// Handles the 'Error' event from the scraping service.
        /// This handler is invoked when the scraping process encounters an error.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="args">The error information passed by the event. It contains information
        /// about the error that occurred during the scraping process.</param>
        private async void HandleMetadataScrappingError(object sender, XmlProgressEventArgs args)
        {
            this.ReportarEstadoDetallado("SCRAPING ERROR");
        }

        /// <summary>
        /// Deletes the CFDI service.
        /// </summary>
        /// <param name="cfdiService">The CFDI service to delete.</param>
        private void DeleteCfdiService(IWsPlatDownloadService cfdiService)
        {
            // The service is looked up by its own key and stopped before it is removed, so a
            // stopped service never stays registered.
            if (_wsPlatDictionary.TryGetValue(cfdiService.ServiceKey.Key, out var service))
            {
                service.Stop();

                _wsPlatDictionary.TryRemove(cfdiService.ServiceKey.Key, out _);
            }
        }

        /// <summary>
        /// Deletes metadata service from the dictionary.
        /// </summary>
        /// <param name="xmlDownloadService">The xml download service to delete.</param>
        private void DeleteMetadataService(IWsSatDownloadService xmlDownloadService)
        {
            // The service is stopped before removal. A key that is already gone makes this a
            // no-op.
            if (_wsSatDictionary.TryGetValue(xmlDownloadService.ServiceKey.Key, out var service))
            {
                service.Stop();

                _wsSatDictionary.TryRemove(xmlDownloadService.ServiceKey.Key, out _);
            }
        }
        #endregion
    }
}
