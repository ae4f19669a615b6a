using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Storage;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;
using IxreNex.Models.Queue.Enums;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.DataStorage.Application;
using IxreNex.Models.Download;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Queue.Domain;
using IxreNex.XmlDownload.Queue.Domain.Specifications;
using IxreNex.XmlDownload.Queue.Domain.Policies;
using IxreNex.Models.Storage.Data;
using System.Linq;
using ServiceQueueItem = IxreNex.Models.Queue.ServiceQueueItem;
using RfcGroup = IxreNex.Models.Queue.RfcGroup;
using DownloadGroup = IxreNex.Models.Queue.DownloadGroup;

namespace IxreNex.XmlDownload.Domain.Queue.Services
{
    public class QueueService : IQueueService
    {
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _urgentQueue;
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _highQueue;
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _lowQueue;
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        private readonly IProcessManager _processManager;
        private readonly IImpersonationService _impersonator;
        private readonly GlobalParameters _parameters;
        private readonly CompanyEligibilitySpec _companySpec;
        private readonly PackageEnqueueableSpec _packageSpec;
        private readonly QueueCapacityPolicy _capacityPolicy;
        // Keys leased out of the queues and not yet released: their packages are in flight.
        private readonly ConcurrentDictionary<string, byte> _leasedKeys = new ConcurrentDictionary<string, byte>();

        public QueueService(IStorageFacade StorageFacade, IStorageQueryFacade StorageQueryFacade, IProcessManager processManager, IImpersonationService Impersonator, GlobalParameters Parameters,
            IQueueWithKeyTracking<ServiceQueueItem> urgentQueue,
            IQueueWithKeyTracking<ServiceQueueItem> highQueue,
            IQueueWithKeyTracking<ServiceQueueItem> lowQueue)
        {
            _storageFacade = StorageFacade;
            _storageQueryFacade = StorageQueryFacade;
            _processManager = processManager;
            _impersonator = Impersonator;
            _parameters = Parameters;
            _urgentQueue = urgentQueue;
            _highQueue = highQueue;
            _lowQueue = lowQueue;
            _companySpec = new CompanyEligibilitySpec();
            _packageSpec = new PackageEnqueueableSpec();
            _capacityPolicy = new QueueCapacityPolicy();
        }

        /// <summary>
        /// Método principal: Llena las colas desde el storage (syncronizado)
        /// </summary>
        public async Task FillQueues()
        {
            // Any exception in the cycle goes to ExceptionManager and the cycle just ends; nothing
            // is enqueued after the failing step, and the next call starts over from storage.
            try
            {
                // ORCH DIAG: snapshot ActiveKeys al inicio del ciclo para trazar race conditions entre workers
                var currentActiveKeys = new HashSet<string>(
                    _urgentQueue.Select(x => new IxreNex.Models.Download.ServiceKey(x.Package).Key)
                    .Concat(_highQueue.Select(x => new IxreNex.Models.Download.ServiceKey(x.Package).Key))
                    .Concat(_lowQueue.Select(x => new IxreNex.Models.Download.ServiceKey(x.Package).Key)));

                // 1. Consultar empresas con pendientes
                var empresas = await _storageQueryFacade.ObtenerEmpresasConPendientesAsync();

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    WorkerLogger.Instance.Infrastructure("ORCH", "FILLQ_STEP1",
                        $"EmpresasConPendientes={empresas?.Count() ?? 0} ActiveKeys={currentActiveKeys.Count}");

                // A null result from the storage query would throw here and go to the outer catch;
                // the log line above already guards against null.
                if (!empresas.Any())
                    return;

                // Filtrar empresas por IsFielValida
                var validCompanies = empresas
                    .Where(company => _companySpec.IsSatisfiedBy(company.RFC, company.UltimoEstatusFiel))
                    .Select(company => company.CompanyGuid)
                    .ToList();

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    WorkerLogger.Instance.Infrastructure("ORCH", "FILLQ_STEP2",
                        $"ValidCompanies={validCompanies.Count} Filtradas(FIEL)={empresas.Count() - validCompanies.Count} " +
                        $"Ejemplos:[{string.Join(",", empresas.Where(MatchesFielStatus).Select(c => c.RFC + ":" + c.UltimoEstatusFiel).Take(3))}]");

                // With no eligible company, no request can count as active, so nothing below could
                // be enqueued.
                if (!validCompanies.Any())
                    return;

                // 2. Consultar CompaniesData, DownloadRequest y DownloadReqPackage (tipos internos)
                var allRequests = await _storageQueryFacade.ObtenerTodasLasSolicitudesPorEmpresaActiva();

                // Identificar GUIDs de DownloadRequest activos
                var activeRequestGuids = new HashSet<Guid>(
                    allRequests
                        .Where(r =>
                            validCompanies.Contains(r.GuidCompany) &&
                            r.EstatusDescarga != $"{IxreNex.Models.Storage.Enumeradores.Descarga.EstatusDescarga.TERM}" &&
                            r.EstatusDescarga != $"{IxreNex.Models.Storage.Enumeradores.Descarga.EstatusDescarga.ERR1}" &&
                            r.EstatusDescarga != $"{IxreNex.Models.Storage.Enumeradores.Descarga.EstatusDescarga.Canceled}")
                        .Select(r => r.DownloadGUID)
                );

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    WorkerLogger.Instance.Infrastructure("ORCH", "FILLQ_STEP3",
                        $"AllRequests={allRequests?.Count ?? 0} ActiveRequestGuids={activeRequestGuids.Count}");

                // Packages are read for all active companies, not only the FIEL-valid ones;
                // eligibility is left to the package spec, which gets the active request GUIDs of
                // valid companies only.
                var allPackages = await GetAllPackages();

                // 3. Filtrar paquetes usando el validador externo
                var now = DateTime.Now;

                // The spec takes the requests already queued or in process (its contract), which
                // are the requests of the packages whose keys are active in a queue, not every
                // non-terminal request: with those, no package of a running request would qualify.
                var requestGuidsEnCola = new HashSet<Guid>(allPackages
                    .Where(p => _urgentQueue.ContainsKey(new IxreNex.Models.Download.ServiceKey(p).Key)
                             || _highQueue.ContainsKey(new IxreNex.Models.Download.ServiceKey(p).Key)
                             || _lowQueue.ContainsKey(new IxreNex.Models.Download.ServiceKey(p).Key))
                    .Select(p => p.DownloadGuid));

                // Calcular todos los paquetes elegibles
                var newPackages = allPackages
                    .Where(p => _packageSpec.IsSatisfiedBy(
                        p,
                        currentActiveKeys,
                        requestGuidsEnCola,
                        now
                    ))
                    .ToList();

                // 4. Paquetes atascados: metadata solicitada, sin descargar y sin DownloadRequest activo
                var stuckPackages = allPackages
                    .Where(p =>
                        p.SATMetadataCodigoSolicitud != 0 &&
                        !p.MetadataDescargada &&
                        p.EstatusDescarga != IxreNex.Models.Storage.Enumeradores.Paquete.EstatusPaqueteEnSistema.Descargado &&
                        p.EstatusDescarga != IxreNex.Models.Storage.Enumeradores.Paquete.EstatusPaqueteEnSistema.Discarded &&
                        p.EstatusDescarga != IxreNex.Models.Storage.Enumeradores.Paquete.EstatusPaqueteEnSistema.Skip &&
                        !activeRequestGuids.Contains(p.DownloadGuid) &&
                        currentActiveKeys.Contains($"{p.GuidCompany}-{p.Id}") == false
                    )
                    .ToList();

                // Cierra los paquetes atascados cuyo DownloadRequest padre ya no se re-expandirá
                if (stuckPackages.Any())
                {
                    // The RFC is looked up by company GUID for the status update. ToDictionary
                    // throws on a duplicate CompanyGuid, and the outer catch would then end the
                    // whole fill cycle.
                    var empresaCacheStuck = empresas.ToDictionary(e => e.CompanyGuid, e => e.RFC);
                    foreach (var stuck in stuckPackages)
                    {
                        // Each stuck package gets its own try, so one failed status update is
                        // logged and the loop goes on to the rest.
                        try
                        {
                            // Eager resolution: si el parent está en TERM/ERR1/Canceled,
                            // no va a re-expandir → cerrar el paquete falso ahora.
                            var parent = allRequests.FirstOrDefault(r => r.DownloadGUID == stuck.DownloadGuid);
                            var parentStatus = parent?.EstatusDescarga ?? "UNKNOWN";
                            // A parent missing from allRequests cannot be judged, so the package
                            // is skipped rather than closed; the missing parent is logged and the
                            // package stays as it is.
                            if (parent == null)
                            {
                                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                                    WorkerLogger.Instance.Infrastructure("ORCH", "STUCK_EAGER_SKIPPED",
                                        $"PKG:{stuck.Id} DL:{stuck.DownloadGuid} Motivo:PARENT_NOT_IN_ALLREQUESTS");
                                continue;
                            }
                            var parentNotExpanding = new[] {
                                $"{IxreNex.Models.Storage.Enumeradores.Descarga.EstatusDescarga.TERM}",
                                $"{IxreNex.Models.Storage.Enumeradores.Descarga.EstatusDescarga.ERR1}",
                                $"{IxreNex.Models.Storage.Enumeradores.Descarga.EstatusDescarga.Canceled}"
                            };
                            // Only parents in TERM, ERR1 or Canceled are final; any other status
                            // means the request may still expand, so the package is left for that
                            // request to finish.
                            if (!parentNotExpanding.Contains(parentStatus))
                                continue;
                            // A package requested in the last five minutes is left alone even
                            // under a closed parent, so one created just before the parent's
                            // status was read is not closed early. Example: now 10:00 leaves
                            // anything requested after 09:55 untouched.
                            if (stuck.FechaSolicitud > now.AddMinutes(-5))
                                continue; // paquete recién creado
                            // The RFC comes from the company list first, then from the parent
                            // request, then the literal "UNKNOWN".
                            var stuckRfc = empresaCacheStuck.TryGetValue(stuck.GuidCompany, out var name) ? name : (parent?.Rfc ?? "UNKNOWN");
                            await _storageFacade.ActualizarEstatusDescargaPaqueteAsync(
                                stuckRfc, stuck.GuidCompany, stuck.Id,
                                IxreNex.Models.Storage.Enumeradores.Paquete.EstatusPaqueteEnSistema.Error);
                            if (WorkerLogger.Instance.IsEnabled("ORCH"))
                                WorkerLogger.Instance.Infrastructure("ORCH", "STUCK_EAGER_REMEDIATED",
                                    $"PKG:{stuck.Id} DL:{stuck.DownloadGuid} ParentStatus:{parentStatus} Motivo:STUCK_EAGER_PARENT_CLOSED");
                        }
                        catch (Exception ex)
                        {
                            if (WorkerLogger.Instance.IsEnabled("ORCH"))
                                WorkerLogger.Instance.Infrastructure("ORCH", "STUCK_EAGER_REMEDIATION_FAILED",
                                    $"PKG:{stuck.Id} Error:{ex.Message}");
                        }
                    }
                }

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    WorkerLogger.Instance.Infrastructure("ORCH", "FILLQ_STEP4",
                        $"AllPackages={allPackages?.Count ?? 0} NewPackages(elegibles)={newPackages.Count}");

                if (newPackages.Any() == false)
                {
                    // The active-key count is only for the console message; the method returns
                    // either way.
                    var activeInFlight = _urgentQueue.GetActiveKeys().Count + _highQueue.GetActiveKeys().Count + _lowQueue.GetActiveKeys().Count;
                    if (activeInFlight != 0)
                    {
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [COLA] 0 paquetes nuevos. ActiveKeys:{activeInFlight} (pueden estar en polling o procesando)");
                    }
                    return;
                }

                // Each package goes to exactly one queue by its Prioridad. A value outside
                // URGENTE, Alta and Baja matches none of the three and is never enqueued.
                AddPackagesToQueue(_urgentQueue, newPackages.Where(x => x.Prioridad == (int)EPriority.URGENT).ToList());
                AddPackagesToQueue(_highQueue, newPackages.Where(x => x.Prioridad == (int)EPriority.HIGH).ToList());
                AddPackagesToQueue(_lowQueue, newPackages.Where(x => x.Prioridad == (int)EPriority.LOW).ToList());

                // 5. Log del estado final (usar ActiveKeys para saber cuántos están siendo procesados)
                int activeUrgente = _urgentQueue.GetActiveKeys().Count;
                int activeAlta = _highQueue.GetActiveKeys().Count;
                int enBaja = _lowQueue.GetActiveKeys().Count;
                int enFila = _urgentQueue.Count() + _highQueue.Count() + _lowQueue.Count();
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [COLA] +{newPackages.Count} paquetes (Urgente:{newPackages.Where(x => x.Prioridad == (int)EPriority.URGENT).Count()} Alta:{newPackages.Where(x => x.Prioridad == (int)EPriority.HIGH).Count()} Baja:{newPackages.Where(x => x.Prioridad == (int)EPriority.LOW).Count()}) | EnFila:{enFila} ActiveKeys:{activeUrgente + activeAlta + enBaja}");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "FillQueues: " + ex.Message);
            }
        }

        /// <summary>
        /// Libera la llave de un paquete bloqueado si el proceso se interrumpe
        /// </summary>
        public void LiberarLlaveBloqueada(string nombreCola, string key)
        {
            try
            {
                bool liberado = false;
                // The queue name is compared in upper case after trimming, so " alta" and "ALTA"
                // both reach the high queue. A null name throws here and goes to the catch.
                var cola = nombreCola.ToUpper().Trim();

                switch (cola)
                {
                    case "URGENTE":
                        liberado = _urgentQueue.TryReleaseKey(key);
                        break;
                    case "ALTA":
                        liberado = _highQueue.TryReleaseKey(key);
                        break;
                    case "BAJA":
                        liberado = _lowQueue.TryReleaseKey(key);
                        break;
                    // An unknown queue name releases nothing and is only written to the console.
                    default:
                        Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] - [ERROR] Cola desconocida: {nombreCola}");
                        break;
                }

                // Only a key that was actually released is logged.
                if (liberado && WorkerLogger.Instance.IsEnabled("ORCH"))
                    WorkerLogger.Instance.Infrastructure("ORCH", "ZOMBIE_KEY_LIBERADA",
                        $"[{nombreCola.Trim()}] Key zombie liberada: {key}");
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, $"Error al liberar llave {key} en {nombreCola}", "");
            }
        }

        /// <summary>
        /// Obtiene todos los paquetes pendientes de todas las solicitudes
        /// </summary>
        public async Task<List<DownloadReqPackage>> GetAllPackages()
        {
            try
            {
                var empresas = await _storageQueryFacade.ObtenerEmpresasActivasAsync();
                if (!empresas.Any())
                    return new List<DownloadReqPackage>();

                // All companies are read at the same time through Task.WhenAll.
                var allPackagesTasks = empresas.Select(async empresa =>
                {
                    // A failure for one company yields an empty list for that company, so the
                    // others are still returned.
                    try
                    {
                        var packages = await _storageQueryFacade.ObtenerTodosPaquetesPorEmpresaAsync(empresa.RFC, empresa.CompanyGuid);
                        return packages;
                    }
                    catch (Exception ex)
                    {
                        // Error reading storage — likely corrupt (unterminated string, bad JSON).
                        // Log with diagnostics and skip this company so other companies are unaffected.
                        if (WorkerLogger.Instance.IsEnabled("ORCH"))
                            WorkerLogger.Instance.Infrastructure("ORCH", "⚠ STORAGE_CORRUPTO",
                                $"RFC:{empresa.RFC} GUID:{empresa.CompanyGuid} | {ex.GetType().Name}: {ex.Message}");
                        ExceptionManager.ManageException(ex,
                            $"GetAllPackages RFC:{empresa.RFC} GUID:{empresa.CompanyGuid} — Storage posiblemente corrupto");
                        return Enumerable.Empty<DownloadReqPackage>();
                    }
                });

                var allResults = await Task.WhenAll(allPackagesTasks);
                // Null results are dropped before flattening.
                return allResults.Where(r => r != null).SelectMany(r => r).ToList();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "GetAllPackages");
                return new List<DownloadReqPackage>();
            }
        }

        /// <summary>
        /// Agrega paquetes a una cola
        /// </summary>
        private void AddPackagesToQueue(IQueueWithKeyTracking<ServiceQueueItem> queue, List<DownloadReqPackage> packages)
        {
            foreach (var p in packages)
            {
                // The cast does not check the range, but FillQueues only passes packages whose
                // Prioridad is URGENTE, Alta or Baja.
                var prioridad = (EPriority)p.Prioridad;
                var item = new ServiceQueueItem(p, prioridad);
                queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Extrae paquetes de la cola, los agrupa por RFC y prioridad, y retorna lista agrupada para envío paralelo
        /// </summary>
        public async Task<IEnumerable<RfcGroup>> ExtractAndGroupPackagesByRFCAndPriorityAsync()
        {
            var acquired = new List<QueueLease>();
            try
            {
                // Urgent items are always leased in full, with no cap. Their count is passed to
                // the capacity policy, so high and low fill whatever room the policy leaves.
                acquired.AddRange(LeaseFromQueue(_urgentQueue, _urgentQueue.Count(), EPriority.URGENT));

                // MaxHigh and MaxLow come from the global parallel limit, the high-priority
                // percentage, the urgent leases already taken and the current high and low queue
                // lengths.
                var distribution = _capacityPolicy.Calculate(
                    _parameters.ParalelPackagesMaxCount,
                    // The setting is a percentage (70) and the policy takes a fraction (0.7).
                    _parameters.HighPriorityPercentage / 100m,
                    acquired.Count,
                    _highQueue.Count(),
                    _lowQueue.Count()
                );

                acquired.AddRange(LeaseFromQueue(_highQueue, distribution.MaxHigh, EPriority.HIGH));
                acquired.AddRange(LeaseFromQueue(_lowQueue, distribution.MaxLow, EPriority.LOW));

                // With nothing leased, the storage lookups in the grouping step are skipped.
                if (!acquired.Any())
                    return Enumerable.Empty<RfcGroup>();

                var groups = await GroupPackagesByRfc(acquired.Select(l => l.Item).ToList());

                // Leases are confirmed only after grouping succeeds. On any exception the catch
                // releases every lease taken so far, so no item leaves the queues half-claimed.
                foreach (var lease in acquired)
                    lease.Confirm();

                return groups;
            }
            catch (Exception ex)
            {
                foreach (var lease in acquired)
                    lease.Release();

                ExceptionManager.ManageException(ex, "Error en ExtractAndGroupPackagesByRFCAndPriorityAsync");
                return Enumerable.Empty<RfcGroup>();
            }
        }

        /// <summary>
        /// Extrae hasta 'count' ítems de la cola, manteniendo las keys activas en el QueueTracker (lease RAII-ish).
        /// La confirmación (Confirm) se hace por el caller tras la agrupación exitosa.
        /// </summary>
        private List<QueueLease> LeaseFromQueue(IQueueWithKeyTracking<ServiceQueueItem> queue, int count, EPriority priority)
        {
            var leases = new List<QueueLease>();
            // The loop stops early only in effect: a failed TryDequeue adds nothing, so an empty
            // queue yields fewer than count leases and never more.
            for (int i = 0; i < count; i++)
            {
                if (queue.TryDequeue(out var item))
                {
                    _leasedKeys[item.ServiceKey.Key] = 0;
                    leases.Add(new QueueLease(item, priority, queue));
                }
            }
            return leases;
        }

        /// <summary>
        /// Agrupa paquetes por RFC y prioridad, consultando el RFC de la empresa.
        /// OPTIMIZACIÓN: Cacheo de RFCs para evitar múltiples consultas a BD.
        /// </summary>
        private async Task<IEnumerable<RfcGroup>> GroupPackagesByRfc(List<ServiceQueueItem> items)
        {
            if (!items.Any())
                return Enumerable.Empty<RfcGroup>();

            // Items with a null Package are dropped here and never appear in any group.
            var validItems = items.Where(item => item?.Package != null).ToList();
            var guidCompanies = validItems.Select(item => item.Package.GuidCompany).Distinct().ToList();

            // 🚀 Cacheo de RFCs: Una sola consulta por GUID único
            var rfcCache = new List<(Guid GuidCompany, string Rfc)>();
            // Lookups run one after another, one per distinct company GUID, so three items from
            // one company cost one query.
            foreach (var guidCompany in guidCompanies)
            {
                var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(guidCompany);
                rfcCache.Add((guidCompany, company?.RFC));
            }

            // A company not found, or found with a null RFC, is grouped under "UNKNOWN_RFC".
            var companyCache = rfcCache.ToDictionary(x => x.GuidCompany, x => x.Rfc ?? "UNKNOWN_RFC");

            // Usar caché para agrupar rápidamente sin más consultas a BD
            var groupedByRfc = validItems
                .GroupBy(item => {
                    // Items are grouped by RFC together with company GUID, so two companies with
                    // the same RFC stay in separate groups.
                    if (item.Package != null && companyCache.TryGetValue(item.Package.GuidCompany, out var rfc))
                    {
                        return (Rfc: rfc, GuidCompany: item.Package.GuidCompany as Guid?);
                    }
                    return (Rfc: "UNKNOWN_RFC", GuidCompany: item.Package?.GuidCompany);
                })
                .Select(rfcGroup => new RfcGroup
                {
                    Rfc = rfcGroup.Key.Rfc,
                    GuidCompany = rfcGroup.Key.GuidCompany.Value,
                    DownloadGroups = rfcGroup
                        .GroupBy(item => item.Package.DownloadGuid)
                        .Select(downloadGroup => new DownloadGroup
                        {
                            DownloadKey = downloadGroup.Key,
                            ServiceItems = downloadGroup
                                .GroupBy(item => item.ServiceKey.Key)
                                .Select(g => g.First())
                                .ToList()
                        })
                        .ToList()
                })
                .ToList();

            return groupedByRfc;
        }

        /// <summary>
        /// Un paquete se cancela de inmediato cuando ya está en un estado final (completado, con
        /// error o cancelado) o cuando aún no empezó (pendiente o recién creado).
        /// </summary>
        public bool CanCancelPackage(DownloadReqPackage package)
        {
            if (package == null)
                return false;
            var estatus = package.EstatusDescarga;
            return estatus <= (int)IxreNex.Models.ProcessManager.EstadoPaquete.INICIO
                || estatus == (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO
                || estatus >= (int)IxreNex.Models.ProcessManager.EstadoPaquete.ERROR;
        }

        /// <summary>
        /// Libera la llave de un paquete de la cola activa
        /// </summary>
        public void ReleasePackageKey(ServiceQueueItem item, EPriority priority)
        {
            // A null item or key is ignored without logging.
            if (item == null || item.ServiceKey?.Key == null)
            {
                return;
            }

            string key = item.ServiceKey.Key;
            ReleasePackageKeyByString(key, priority);
        }

        /// <summary>
        /// Libera la llave de un paquete por su clave compuesta
        /// </summary>
        public void ReleasePackageKeyByString(string key, EPriority? priority = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            bool liberado = false;
            _leasedKeys.TryRemove(key, out _);

            // Si se proporciona prioridad, liberar solo de esa cola (optimización)
            if (priority.HasValue)
            {
                switch (priority.Value)
                {
                    case EPriority.URGENT:
                        liberado = _urgentQueue.TryReleaseKey(key);
                        break;
                    case EPriority.HIGH:
                        liberado = _highQueue.TryReleaseKey(key);
                        break;
                    case EPriority.LOW:
                        liberado = _lowQueue.TryReleaseKey(key);
                        break;
                }
            }
            else
            {
                // Fallback: intentar en todas las colas
                bool liberadoEnUrgente = _urgentQueue.TryReleaseKey(key);
                bool liberadoEnAlta = _highQueue.TryReleaseKey(key);
                bool liberadoEnBaja = _lowQueue.TryReleaseKey(key);
                liberado = liberadoEnUrgente || liberadoEnAlta || liberadoEnBaja;
            }

            // Only a successful release is logged; a key that was not held leaves no trace.
            if (liberado && WorkerLogger.Instance.IsEnabled("ORCH"))
                WorkerLogger.Instance.Infrastructure("ORCH", "KEY_RELEASED",
                    $"Key={key} Priority={(priority.HasValue ? priority.ToString() : "ALL")}");
        }

        /// <summary>
        /// Limpia keys huérfanas periódicamente (método de mantenimiento)
        /// </summary>
        public void CleanOrphanedKeys()
        {
            try
            {
                CleanOrphanedKeysInQueue(_urgentQueue, "URGENTE");
                CleanOrphanedKeysInQueue(_highQueue, "HIGH");
                CleanOrphanedKeysInQueue(_lowQueue, "LOW");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "CleanOrphanedKeys");
            }
        }

        /// <summary>
        /// Helper para limpiar keys huérfanas en una cola específica
        /// </summary>
        private void CleanOrphanedKeysInQueue(IQueueWithKeyTracking<ServiceQueueItem> queue, string queueName)
        {
            // Keys are taken from the items still waiting in the queue. An active key with no
            // waiting item and no lease still in flight is treated as orphaned and released.
            var keysInQueue = new HashSet<string>(
                queue.Where(x => x?.ServiceKey?.Key != null)
                     .Select(x => x.ServiceKey.Key)
            );

            // A key leased by ExtractAndGroupPackagesByRFCAndPriorityAsync is already out of the
            // queue, so it is kept while its package is in flight, until its key is released.
            var activeKeys = queue.GetActiveKeys();

            foreach (var key in activeKeys)
            {
                if (!keysInQueue.Contains(key) && !_leasedKeys.ContainsKey(key))
                {
                    // Liberar keys huérfanas (que ya no están en la cola)
                    queue.TryReleaseKey(key);
                }
            }
        }
        public IQueueWithKeyTracking<ServiceQueueItem> UrgentQueue => _urgentQueue;
        public IQueueWithKeyTracking<ServiceQueueItem> HighQueue => _highQueue;
        public IQueueWithKeyTracking<ServiceQueueItem> LowQueue => _lowQueue;

        // Verifica la elegibilidad de la empresa
        private bool IsCompanyEligible(CompaniesData company) => _companySpec.IsSatisfiedBy(company.RFC, company.UltimoEstatusFiel);

        // Selecciona empresas de ejemplo para el log de filtrado
        private bool MatchesFielStatus(CompaniesData c) => _companySpec.IsSatisfiedBy(c.RFC, c.UltimoEstatusFiel) == true;
    }
}
