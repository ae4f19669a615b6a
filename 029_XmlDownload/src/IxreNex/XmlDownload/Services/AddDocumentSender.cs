/*
 * Runs a periodic loop that pushes downloaded documents to ADD through SACI. Pending documents are
 * grouped by DSLID and each group is handed to an XmlADDWorkerService. StartLoop launches
 * RunLoopAsync, which calls SendDocumentsToADDAsync every ADDLoopIntervalMs; that method is also
 * public, so an interlocked guard with a watchdog lets only one send run at a time. Each send
 * first returns orphaned "sending" documents to the queue, then matches ADD's companies to stored
 * ones, marks the chosen documents as sending and raises retry counts for those left unsent. The
 * number of companies handled in parallel adapts each cycle from the share of failing companies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.ADD;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.XmlDownload.Entities;
using IxreNex.XmlDownload.Domain.Services;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// Envía documentos a ADD (SACI). Loop autónomo para ADD.
    /// </summary>
    internal class AddDocumentSender
    {
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        private readonly IProcessManager _processManager;
        private readonly Func<IADDManager> _addManagerResolver;
        private readonly GlobalParameters _parameters;
        /// <summary>
        /// Written by SetSaciInstalled and read by sends running on the thread-pool loop; volatile
        /// makes the latest value visible there. Until it is true, GetCompaniesExistsInADDAsync
        /// returns an empty list and no send gets past the company check.
        /// </summary>
        private volatile bool _isInstalledSaci;
        /// <summary>
        /// Send guard: 0 when idle, 1 while a send holds it; it is only changed through Interlocked
        /// calls.
        /// </summary>
        private volatile int _isRunning = 0;
        /// <summary>
        /// UTC ticks at which the current send took the guard, or 0 when none is running; the
        /// watchdog measures elapsed time from it.
        /// </summary>
        private long _runningStartedTicks;
        private const int WatchdogTimeoutMinutes = 5;
        /// <summary>
        /// Kept so EnsureLoopRunning can link a restarted loop to the same parent token StartLoop
        /// received.
        /// </summary>
        private CancellationToken _parentToken;

        /// <summary>
        /// Re-raised with the sender and args of each per-company XmlADDWorkerService created
        /// during a send.
        /// </summary>
        internal event EventHandler<ADDSyncCompletedEventArgs> OnADDSyncCompleted;

        public AddDocumentSender(
            IStorageFacade storageFacade,
            IStorageQueryFacade storageQueryFacade,
            IProcessManager processManager,
            Func<IADDManager> addManagerResolver,
            GlobalParameters parameters)
        {
            // Every dependency is required; a null argument throws before any field is used.
            _storageFacade = storageFacade ?? throw new ArgumentNullException(nameof(storageFacade));
            _storageQueryFacade = storageQueryFacade ?? throw new ArgumentNullException(nameof(storageQueryFacade));
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
            _addManagerResolver = addManagerResolver ?? throw new ArgumentNullException(nameof(addManagerResolver));
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        internal void SetSaciInstalled(bool isInstalled)
        {
            _isInstalledSaci = isInstalled;
        }

        internal void StartLoop(CancellationToken parentToken)
        {
            // A zero or negative interval disables the autonomous loop; SendDocumentsToADDAsync
            // can still be called directly.
            if (_parameters.ADDLoopIntervalMs <= 0) return;
            // A call while the loop task is still alive is ignored; a completed task is replaced
            // by a new one.
            if (_loopTask != null && !_loopTask.IsCompleted) return;

            _parentToken = parentToken;
            // The linked source stops the loop both when the parent is cancelled and when StopLoop
            // cancels only this source.
            _loopCts = CancellationTokenSource.CreateLinkedTokenSource(parentToken);
            _loopTask = Task.Run(() => RunLoopAsync(_loopCts.Token), _loopCts.Token);
        }

        /// <summary>Supervisor: restart loop si murió sin token cancelado.</summary>
        private void EnsureLoopRunning()
        {
            // A restart happens only when the loop was started once, its task has finished and the
            // parent token is not cancelled.
            if (_parameters.ADDLoopIntervalMs <= 0) return;
            if (_loopTask == null) return;
            if (!_loopTask.IsCompleted) return;
            if (_parentToken.IsCancellationRequested) return;

            WorkerLogger.Instance.Infrastructure(
                "ORCH", "ADD_LOOP_RESTART",
                $"Loop ADD murió (Status:{_loopTask.Status}). Reiniciando.");

            // The previous source is disposed before a fresh linked one replaces it.
            try { _loopCts?.Dispose(); } catch (ObjectDisposedException) { }
            _loopCts = CancellationTokenSource.CreateLinkedTokenSource(_parentToken);
            _loopTask = Task.Run(() => RunLoopAsync(_loopCts.Token), _loopCts.Token);
        }

        internal void StopLoop()
        {
            // Cancelling makes the pending Task.Delay in RunLoopAsync throw
            // OperationCanceledException, which ends the loop; _loopTask itself is left in place.
            try { _loopCts?.Cancel(); } catch (ObjectDisposedException) { }
            try { _loopCts?.Dispose(); } catch (ObjectDisposedException) { }
            _loopCts = null;
        }

        private async Task RunLoopAsync(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    // The delay comes first, so the first loop send happens one full interval
                    // after start.
                    await Task.Delay(_parameters.ADDLoopIntervalMs, ct);
                    await SendDocumentsToADDAsync();
                }
                catch (OperationCanceledException) { break; }
                catch (Exception ex) { ExceptionManager.ManageException(ex, "RunLoopAsync", ""); }
            }
        }

        public async Task<StepResponse> SendDocumentsToADDAsync()
        {
            // From inside the loop the task is still running, so this check only restarts anything
            // when the send is called from outside.
            EnsureLoopRunning();
            // Atomically sets the guard to 1 only if it was 0; any other result means another send
            // is in progress.
            if (Interlocked.CompareExchange(ref _isRunning, 1, 0) != 0)
            {
                // Between taking the guard and recording the start ticks the value is 0, so a
                // concurrent caller in that window skips the watchdog check.
                var elapsed = Interlocked.Read(ref _runningStartedTicks);
                if (elapsed > 0)
                {
                    TimeSpan elapsedTime = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - elapsed);
                    // Example: a send that took the guard 6 minutes ago gives 6.0 > 5, so the
                    // guard is cleared; this call still returns the skip response and the next
                    // call can start a send.
                    if (elapsedTime.TotalMinutes > WatchdogTimeoutMinutes)
                    {
                        WorkerLogger.Instance.Infrastructure(
                            "ORCH", "ADD_WATCHDOG",
                            $"Guard _isRunning activo por {elapsedTime.TotalMinutes:F1}min. Forzando reset.");
                        Interlocked.Exchange(ref _isRunning, 0);
                        Interlocked.Exchange(ref _runningStartedTicks, 0);
                    }
                }
                // A skipped send reports Success = false.
                return new StepResponse { Success = false, Message = "ADD: envío ya en curso, skip" };
            }

            Interlocked.Exchange(ref _runningStartedTicks, DateTime.UtcNow.Ticks);
            try
            {
                // No other send is alive here: documents a failed send left "sending" go back to
                // the queue for this one.
                await RecuperarDocumentosEnviandoAddAsync();
                return await SendDocumentsToADDCoreAsync();
            }
            finally
            {
                // Released in finally, so an exception or early return never leaves the guard set.
                Interlocked.Exchange(ref _isRunning, 0);
                Interlocked.Exchange(ref _runningStartedTicks, 0);
            }
        }

        private async Task<StepResponse> SendDocumentsToADDCoreAsync()
        {
            // The response starts as successful; early exits below only change the message.
            var response = new StepResponse { Success = true, Message = "Servicio en proceso" };

            // The manager is resolved on every send, so one that becomes available later is picked
            // up without a restart.
            var addManager = _addManagerResolver();
            if (addManager == null)
            {
                WorkerLogger.Instance.Infrastructure("ORCH", "ADD_DIAG", "EXIT: addManager es null");
                response.Message = "Servicio de ADD no disponible";
                return response;
            }

            try
            {
                // An empty list comes back when SACI is not installed, the manager is null,
                // GetCompanies times out or an error occurs; all of these end at the exit below.
                var companiesExistsInADD = await GetCompaniesExistsInADDAsync();
                if (companiesExistsInADD != null && companiesExistsInADD.Any())
                {
                    // CA10: Limpiar NOT_IN_ADD de empresas que ahora existen en ADD (fix 701)
                    var con701 = companiesExistsInADD.Where(c => c.AddSchemaVersion == "NOT_IN_ADD").ToList();
                    if (con701.Count > 0)
                    {
                        foreach (var c in con701)
                            await _storageFacade.ResetSchemaValidationAsync(c.CompanyGuid);
                        WorkerLogger.Instance.Infrastructure("ORCH", "ADD_701_CLEARED",
                            $"{con701.Count} empresas ahora existen en ADD — NOT_IN_ADD limpiado. RFCs:{string.Join(",", con701.Take(5).Select(c => c.RFC))}");
                    }
                }
                if (companiesExistsInADD == null || companiesExistsInADD.Count == 0)
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "ADD_DIAG",
                        $"EXIT: No hay empresas en ADD. _isInstalledSaci={_isInstalledSaci}");
                    response.Success = true;
                    response.Message = "No hay empresas válidas en ADD";
                    return response;
                }

                bool anyProcessed = false;

                // DSLIDs of the matched companies, used to filter the pending-document query.
                var validDslids = new HashSet<Guid>(companiesExistsInADD.Where(c => c.DSLID.HasValue).Select(c => c.DSLID.Value));
                var allDocuments = await GetAllDocumentsForADDAsync(validDslids);

                // These two counts are used only in the diagnostic log when the DSLID filter
                // leaves nothing.
                var docDslids = allDocuments.Where(d => d.DSLID.HasValue).Select(d => d.DSLID.Value).Distinct().ToList();
                var addDslids = companiesExistsInADD.Where(c => c.DSLID.HasValue).Select(c => c.DSLID.Value).Distinct().ToList();

                if (allDocuments == null || allDocuments.Count == 0)
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "ADD_DIAG",
                        $"EXIT: GetAllDocumentsForADD retornó 0 docs. Empresas ADD: {companiesExistsInADD.Count}");
                    response.Success = true;
                    response.Message = "No hay documentos pendientes";
                    return response;
                }

                // Verificar DSLID de los documentos contra las empresas de ADD
                allDocuments = allDocuments.Where(d => d.DSLID.HasValue && companiesExistsInADD.Any(e => e.DSLID == d.DSLID)).ToList();
                // After this filter every remaining document has a DSLID value, so grouping on
                // DSLID.Value below cannot throw.
                if (allDocuments.Count == 0)
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "ADD_DIAG",
                        $"EXIT: Filtro DSLID descartó todos. DocDSLIDs:{docDslids.Count} AddDSLIDs:{addDslids.Count}");
                    response.Success = true;
                    response.Message = "No hay documentos pendientes";
                    return response;
                }

                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Documentos filtrados por DSLID: {allDocuments.Count}");

                // ADDBundle caps how many documents of one company are sent per cycle.
                var LIMIT_PER_CYCLE = _parameters.ADDBundle;

                // Agrupar por DSLID
                var allGrouped = allDocuments.GroupBy(d => d.DSLID.Value)
                                             .ToList();
                // At most 50 company groups per cycle, in the order each DSLID first appears in
                // the query result; example: 120 DSLIDs gives 50 now, the rest in later cycles.
                var groupedCompanies = allGrouped.Take(50).ToList();
                int failedCompanies = 0;
                // Denominator for the failure ratio that drives slot adjustment after the cycle.
                int totalInCycle = groupedCompanies.Count;

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    WorkerLogger.Instance.Infrastructure("ORCH", "ADD_CYCLE",
                        $"Empresas total:{allGrouped.Count} Procesando:{totalInCycle} Slots:{_currentCompanySlots}");

                // All company tasks are created at once, but the semaphore lets only
                // _currentCompanySlots of them run concurrently; the count is fixed for this
                // cycle.
                using (var companySemaphore = new SemaphoreSlim(_currentCompanySlots))
                {
                    var companyTasks = groupedCompanies.Select(async group =>
                    {
                        await companySemaphore.WaitAsync();
                        try
                        {
                            // The first ADDBundle documents of the group in query order are taken,
                            // and only those are then sorted by EstatusDescarga and newest
                            // FechaEmision.
                            var groupDocuments = group.Take(LIMIT_PER_CYCLE)
                                .OrderBy(d => d.EstatusDescarga)
                                .ThenByDescending(d => d.FechaEmision)
                                .ToList();
                            if (groupDocuments.Count == 0) return;
                            var groupDslid = group.Key;

                            // Documents are marked as sending before the worker runs, so if the
                            // send dies they can be found later by
                            // RecuperarDocumentosEnviandoAddAsync.
                            await MarcarDocumentosComoEnviandoAddAsync(groupDocuments);
                            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Iniciando carga de {groupDocuments.Count} documento{(groupDocuments.Count == 1 ? "" : "s")} para {groupDslid}");

                            // A new worker is created for each group, keyed by the DSLID as a
                            // string.
                            var processStarted = new XmlADDWorkerService(groupDslid.ToString(), _processManager, _storageQueryFacade);
                            processStarted.OnADDSyncCompleted += (s, e) => OnADDSyncCompleted?.Invoke(s, e);
                            await processStarted.ProcessStartAsync(groupDocuments, addManager.SaciUri);

                            // Documentos no enviados: incrementar RetryCount
                            var addedIds = groupDocuments.Where(d => !d.ADD).Select(d => d.Id).ToList();
                            if (addedIds.Count > 0)
                            {
                                // If no stored company matches the DSLID, the retry counts are not
                                // increased.
                                var company = await _storageQueryFacade.ObtenerEmpresaPorDSLIDAsync(groupDslid);
                                if (company != null)
                                {
                                    await _storageFacade.IncrementarADDRetryCountBatchAsync(
                                        company.RFC, company.CompanyGuid, addedIds);
                                    Console.WriteLine(
                                        $"{DateTime.Now:HH:mm:ss} [ADD] RetryCount incrementado: " +
                                        $"{addedIds.Count} doc(s) fallidos para {company.RFC} DSLID={groupDslid}");
                                }
                            }

                            // A company counts as failed when more than 30% of its documents were
                            // not sent; example: 10 documents with 4 unsent gives 4 > 3, failed,
                            // while 3 unsent does not.
                            if (groupDocuments.Count(d => !d.ADD) > groupDocuments.Count * 0.3)
                                Interlocked.Increment(ref failedCompanies);
                            // Set by any group that reaches this point; it only chooses the final
                            // message.
                            anyProcessed = true;
                        }
                        catch (Exception)
                        {
                            // An exception in one group is counted as a failure and swallowed, so
                            // the other groups keep running; its documents stay marked as sending
                            // until recovery.
                            Interlocked.Increment(ref failedCompanies);
                        }
                        finally
                        {
                            // The release in finally also covers the early return for an empty
                            // group, so waiting groups are never starved.
                            companySemaphore.Release();
                        }
                    });

                    await Task.WhenAll(companyTasks);
                }

                // Ajuste dinámico: saturaciones reducen slots, éxito los recupera
                if (totalInCycle > 0 && failedCompanies > totalInCycle * 0.3)
                {
                    // Example: 5 slots with 16 of 50 companies failed gives 16 > 15, so slots
                    // become max(1, (int)3.5) = 3; at 1 slot, (int)0.7 = 0 keeps it at 1 and
                    // nothing is logged.
                    int newSlots = Math.Max(MinCompanySlots, (int)(_currentCompanySlots * 0.7));
                    if (newSlots < _currentCompanySlots)
                    {
                        WorkerLogger.Instance.Infrastructure(
                            "ORCH", "ADD_THROTTLE_DOWN",
                            $"Saturación detectada ({failedCompanies}/{totalInCycle} empresas fallaron). Slots:{_currentCompanySlots}→{newSlots}");
                        _currentCompanySlots = newSlots;
                    }
                }
                else if (_currentCompanySlots < MaxCompanySlots)
                {
                    // Otherwise each clean cycle regains one slot, up to MaxCompanySlots.
                    _currentCompanySlots = Math.Min(MaxCompanySlots, _currentCompanySlots + 1);
                    WorkerLogger.Instance.Infrastructure(
                        "ORCH", "ADD_THROTTLE_UP",
                        $"Ciclo limpio. Slots:{_currentCompanySlots - 1}→{_currentCompanySlots} (max:{MaxCompanySlots})");
                }

                response.Success = true;
                response.Message = anyProcessed ? "Documentos enviados correctamente a ADD" : "No hay documentos pendientes";
            }
            catch (Exception ex)
            {
                // The error is recorded on the response rather than rethrown, so the loop in
                // RunLoopAsync keeps running.
                ExceptionManager.ManageException(ex, nameof(SendDocumentsToADDAsync), "");
                response.Error = ex;
                response.Success = false;
                response.Message = "Error general en envío a ADD";
            }

            return response;
        }

        /// <summary>
        /// Loop task and source are shared by StartLoop, EnsureLoopRunning and StopLoop without a
        /// lock.
        /// </summary>
        private Task _loopTask;
        private CancellationTokenSource _loopCts;

        // Throttling dinámico de saturación
        private const int MaxCompanySlots = 5;
        private const int MinCompanySlots = 1;
        private const int MaxCompaniesPerCycle = 50;
        /// <summary>
        /// Adjusted only at the end of SendDocumentsToADDCoreAsync, which the guard keeps to one
        /// send at a time unless the watchdog clears it.
        /// </summary>
        private int _currentCompanySlots = MaxCompanySlots;

        private const int IdleIntervalMs = 60000;

        internal async Task MarcarDocumentosComoEnviandoAddAsync(List<DownloadReqDocument> documents)
        {
            try
            {
                // Documents are grouped by company GUID because the batch status update needs the
                // company's RFC along with its GUID.
                foreach (var group in documents.GroupBy(d => d.GuidCompany))
                {
                    var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(group.Key);
                    // Documents of a company that cannot be found are left with their current
                    // status.
                    if (company == null) continue;
                    // Each tuple sets the document to ENVIANDO_ADD and passes 0 as its third
                    // value.
                    var docList = group.Select(d => (d.Id, ((int)ECFDIDownloadStatus.ENVIANDO_ADD).ToString(), 0)).ToList();
                    await _storageFacade.ActualizarEstatusDescargaBatchAsync(company.RFC, group.Key, docList);
                }
            }
            catch (Exception ex) { ExceptionManager.ManageException(ex, "[ADD] MarcarDocumentosComoEnviandoAddAsync", ""); }
        }

        /// <summary>
        /// Recupera documentos atascados en DESCARGA_XML_ENVIANDO_ADD sin proceso vivo.
        /// </summary>
        internal async Task RecuperarDocumentosEnviandoAddAsync()
        {
            try
            {
                // OrphanRecoveryEvaluator chooses which active companies are checked; storage then
                // resets their stuck documents one company at a time.
                var companies = IxreNex.XmlDownload.Domain.Services.OrphanRecoveryEvaluator.FiltrarEmpresasParaRecovery(
                    await _storageQueryFacade.ObtenerEmpresasActivasAsync());

                foreach (var company in companies)
                {
                    await _storageFacade.RecuperarDocumentosEnviandoAddHuerfanosAsync(
                        company.RFC,
                        company.CompanyGuid);
                }
            }
            catch (Exception ex) { ExceptionManager.ManageException(ex, "[ADD] RecuperarDocumentosEnviandoAddAsync", ""); }
        }

        internal async Task<List<CompaniesData>> GetCompaniesExistsInADDAsync()
        {
            var companiesExistsInADD = new List<CompaniesData>();
            try
            {
                // No SACI call is made until SetSaciInstalled(true) has been called.
                if (!_isInstalledSaci)
                    return companiesExistsInADD;

                var addManager = _addManagerResolver();
                if (addManager == null)
                    return companiesExistsInADD;

                // GetCompanies puede colgarse si SACI se reinicia — timeout 30s
                var getCompaniesTask = Task.Run(() => addManager.GetCompanies());
                var timeoutTask = Task.Delay(30000);
                var completed = await Task.WhenAny(getCompaniesTask, timeoutTask);
                if (completed == timeoutTask)
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "ADD_DIAG",
                        "EXIT: GetCompanies timeout (30s). SACI no respondió.");
                    return companiesExistsInADD;
                }
                // Read only after the task finished; if GetCompanies threw, this throws and lands
                // in the catch, which returns the empty list.
                var addCompanies = getCompaniesTask.Result;

                var allCompanies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
                if (allCompanies.Any() && addCompanies.Count > 0)
                    companiesExistsInADD = allCompanies.Where(company => addCompanies.Any(c => string.Equals(c.Id, company.DSLID?.ToString(), StringComparison.OrdinalIgnoreCase))).ToList();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "Error: getCompaniesExistsInADD", "");
            }
            return companiesExistsInADD;
        }

        internal async Task<List<DownloadReqDocument>> GetAllDocumentsForADDAsync(HashSet<Guid> validDslids = null)
        {
            try
            {
                // A null query result is passed through as null, and any exception also returns
                // null after logging.
                var documentsForADD = await _storageFacade.ObtenerDocumentosParaEnvioADDAsync();

                if (documentsForADD != null)
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Query retornó: {documentsForADD.Count} docs");

                if (validDslids != null)
                {
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Filtro DSLID: {validDslids.Count} válidos");
                    if (documentsForADD != null)
                        documentsForADD = documentsForADD.Where(d => d.DSLID.HasValue && validDslids.Contains(d.DSLID.Value)).ToList();
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Después de filtro: {documentsForADD?.Count ?? 0} docs");
                }

                return documentsForADD;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(GetAllDocumentsForADDAsync), "");
                return null;
            }
        }
    }
}
