/*
 * Runs one Platform CFDI download for a single package. It sends a date-range request through a
 * retry engine, then acts on the outcome: it hands a valid request id to a shared polling
 * coordinator or to a local background worker, splits the range into sub-ranges when the engine
 * asks for subdivision, or withdraws. Once a request is ready, DownloadAndUnzipAsync fetches the
 * metadata JSON and CFDI ZIP URLs, turns them into DownloadReqDocument lists and hands those to
 * the package pipeline. Each branch that ends the package's work sets IsRunning to false, invokes
 * the removeSelf callback and calls NotifyWorkerFinishedAsync on the job coordinator. Two static
 * fields, shared by all instances in the process, track consecutive Platform request failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using IxreNex.XmlDowload.SAT.Domain;
using IxreNex.Abstractions.Fiel;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Common;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Queue.Enums;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Application.Services;
using DownloadRequest = IxreNex.Models.Storage.Descargas.DownloadRequest;

namespace IxreNex.XmlDownload.PlatformCFDI
{
    public partial class WsPlatDownloadService : IWsPlatDownloadService, ICancellableService
    {
        #region declaracion de variables

        /// <summary>
        /// Global settings read for the poll TTL, the emitted and received CFDI folder names and
        /// the PlataformaCaptureResponse switch. The constructor stores it without a null check and
        /// also passes it to ResilienceConfig.
        /// </summary>
        private readonly GlobalParameters _parameters;
        /// <summary>
        /// Storage facade. Its only use here is to persist the Platform request id of the package
        /// before polling starts.
        /// </summary>
        private readonly IStorageFacade _storage;
        private readonly IImpersonationService _impersonator;
        private readonly IPackageJobCoordinator _coordinator;
        private readonly IPackageDownloadPipeline _pipeline;
        /// <summary>
        /// FIEL tracker. It receives ReportSuccess when a request succeeds and ReportFielError when
        /// a FIEL error surfaces. The constructor stores it without a null check.
        /// </summary>
        private readonly IFielConsensusTracker _fielTracker;
        private readonly IErrorClassifier _errorClassifier;
        /// <summary>
        /// Built in the constructor from the resilience config and the error classifier. Every
        /// Platform request in this class goes through it, and its Outcome selects the branch taken
        /// afterwards.
        /// </summary>
        private readonly RetryEngine _retryEngine;
        private readonly ResilienceConfig _resilienceConfig;
        /// <summary>
        /// Required, because the constructor throws on null. It is invoked at the end of each
        /// finishing path, either before or after the coordinator is notified, depending on the
        /// path.
        /// </summary>
        private readonly Action _removeSelf; // callback que reemplaza al antiguo RemoveService(self)
        /// <summary>
        /// Created anew by each ProcessDownload call. Stop cancels it. Its token is also linked
        /// with the coordinator's package token for polling and for the background worker.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly CfdiDownloadParameter _cfdiDownloadParameter;
        /// <summary>
        /// Holds the background task started by StartDownloadWorker. Nothing in this class awaits
        /// it.
        /// </summary>
        private Task _workerTask;

        //CONTROL DE AUTO-THROTTLING PARA PLATAFORMA
        private static int _consecutivePlatErrors = 0;
        /// <summary>
        /// Start of the current streak of Platform request failures. Like the counter above, it is
        /// static, so every instance in the process shares it. A success resets it to MinValue, and
        /// the first failure after that sets it to now. For example, three failures spread over 2.5
        /// minutes are logged as Consecutivos:3 Ventana:2.5min.
        /// </summary>
        private static DateTime _firstPlatErrorTime = DateTime.MinValue;

        #endregion


        #region Propiedades
        /// <summary>
        /// Source of the RFC, date range, company GUID, download GUID and base directory used
        /// throughout the download.
        /// </summary>
        private readonly DownloadRequest _downloadRequest;
        /// <summary>
        /// Solicitud de descarga original (read-only).
        /// </summary>
        public DownloadRequest downloadRequest => _downloadRequest;

        /// <summary>
        /// The package is mutated by this class: a successful request sets PlatformRequestId and
        /// EstatusDescarga, and each sub-range run overwrites PlatformRequestId again.
        /// </summary>
        private readonly DownloadReqPackage _package;
        public DownloadReqPackage Package => _package;
        /// <summary>
        /// Set to true at the start of ProcessDownload. It is set back to false by
        /// CleanupServiceAsync, by the OnReady callback and by the background worker's finally
        /// block.
        /// </summary>
        private bool _isRunning;
        public bool IsRunning => _isRunning;
        private readonly ServiceKey _serviceKey;
        public ServiceKey ServiceKey => _serviceKey;
        /// <summary>
        /// Último timestamp recibido del progreso (no usado en este servicio Plat pero conserva sentido).
        /// </summary>
        private DateTime lastUpdate;

        /// <summary>
        /// Read only when a PlatformDownloadService is built, which happens once per request
        /// attempt or per download step. Set it before calling ProcessDownload.
        /// </summary>
        private string _urlApi;
        /// <summary>
        /// Dirección base del API del portal de descargas.
        /// </summary>
        public string UrlApi { set => _urlApi = value; }

        /// <summary>
        /// Passed together with the API address to PlatformConfiguration each time a
        /// PlatformDownloadService is created.
        /// </summary>
        private string _urlCripto;
        /// <summary>
        /// Dirección base del API del servicio de cifrado de credenciales.
        /// </summary>
        public string UrlCripto { set => _urlCripto = value; }

        /// <summary>
        /// The coordinator is used only when the request id also parses as a Guid. Otherwise
        /// ProcessDownload takes the local worker path even when this property is set.
        /// </summary>
        private IPlatformPollingCoordinator _pollingCoordinator;
        /// <summary>
        /// Coordinador de polling Platform centralizado.
        /// Cuando se configura, el servicio delega el polling al coordinador en ProcessDownload
        /// en vez de crear workers locales.
        /// Si es null, comportamiento legacy: CheckDownload local.
        /// </summary>
        public IPlatformPollingCoordinator PollingCoordinator { set => _pollingCoordinator = value; }

        private IChannelReservationRegistry _reservationRegistry;
        /// <summary>
        /// Registro de reservas por canal.
        /// </summary>
        public IChannelReservationRegistry ReservationRegistry { set => _reservationRegistry = value; }
        #endregion



        #region Eventos
        /// <summary>
        /// Raised once near the start of ProcessDownload with EDownloadProgress.Initialized.
        /// </summary>
        public event EventHandler<XmlProgressEventArgs> OnProcessStarted;
        /// <summary>
        /// Raised by RaiseErrorEvent with EDownloadProgress.Failed and an optional message.
        /// </summary>
        public event EventHandler<XmlProgressEventArgs> OnError;

        #endregion



        #region Constructores
        /// <summary>
        /// Throws ArgumentNullException for a null key, request, package, download parameter,
        /// impersonator, storage facade, coordinator or removeSelf. It stores parameters and
        /// fielTracker as given. Each instance builds its own resilience config, error classifier
        /// and retry engine. With this overload _pipeline stays null, so DownloadAndUnzipAsync
        /// returns false.
        /// </summary>
        public WsPlatDownloadService(ServiceKey key, DownloadRequest download, DownloadReqPackage package, CfdiDownloadParameter cfdiDownloadParameter, GlobalParameters parameters, IImpersonationService impersonator, IStorageFacade storageFacade, IPackageJobCoordinator coordinator, IFielConsensusTracker fielTracker, Action removeSelf)
        {
            _serviceKey = key ?? throw new ArgumentNullException(nameof(key));
            _downloadRequest = download ?? throw new ArgumentNullException(nameof(download));
            _package = package ?? throw new ArgumentNullException(nameof(package));
            _cfdiDownloadParameter = cfdiDownloadParameter ?? throw new ArgumentNullException(nameof(cfdiDownloadParameter));
            _parameters = parameters;
            _impersonator = impersonator ?? throw new ArgumentNullException(nameof(impersonator));
            _storage = storageFacade ?? throw new ArgumentNullException(nameof(storageFacade));
            _coordinator = coordinator ?? throw new ArgumentNullException(nameof(coordinator));
            _fielTracker = fielTracker;
            _removeSelf = removeSelf ?? throw new ArgumentNullException(nameof(removeSelf));
            _resilienceConfig = new ResilienceConfig(parameters);
            _errorClassifier = new ErrorClassifier();
            _retryEngine = new RetryEngine(_resilienceConfig, _errorClassifier);
        }

        /// <summary>
        /// Same as the overload above, plus the package pipeline. The chained constructor runs
        /// first and then _pipeline is assigned, so every other field is already set at that point.
        /// </summary>
        public WsPlatDownloadService(ServiceKey key, DownloadRequest download, DownloadReqPackage package, CfdiDownloadParameter cfdiDownloadParameter, GlobalParameters parameters, IImpersonationService impersonator, IStorageFacade storageFacade, IPackageJobCoordinator coordinator, IPackageDownloadPipeline pipeline, IFielConsensusTracker fielTracker, Action removeSelf)
            : this(key, download, package, cfdiDownloadParameter, parameters, impersonator, storageFacade, coordinator, fielTracker, removeSelf)
        {
            _pipeline = pipeline;
        }
        #endregion



        #region Métodos Públicos
        /// <summary>
        /// Returns a StepResponse whose Success is true only in the success branch or after a fully
        /// successful subdivision. Terminal, exhausted and withdrawn outcomes return Success false
        /// after cleanup. Cancellation and other exceptions are rethrown to the caller.
        /// </summary>
        public async Task<StepResponse> ProcessDownload()
        {
            // ── SOLICITUD DE CONEXIÓN [PLAT] ───────────────────────────────
            StepResponse response = new StepResponse { Success = false };
            // Returns a failed response before any event, token or logging is set up.
            if (_package == null) { response.Message = "Paquete nulo"; return response; }
            // Disposes the previous token source and creates a fresh one, so a repeated call does
            // not start already cancelled. Stop acts on the source created here.
            _cts?.Dispose();
            _cts = new CancellationTokenSource();
            _isRunning = true;
            // The started event fires before any Platform request is sent.
            RaiseProcessStartedEvent(EDownloadProgress.Initialized, _package);
            lastUpdate = DateTime.Now;
            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, downloadRequest.Rfc, _package.Id.ToString(), "Iniciando ProcessDownload");
            try
            {
                // Built once and captured by the retry lambda, so every attempt sends the same
                // dates and document type.
                var requestConfig = new CfdiRequestConfig
                {
                    StartDate = downloadRequest.FechaInicial,
                    EndDate = downloadRequest.FechaFinal,
                    TypeRequest = _package.EsEmitidos ? DocumentTypeEnum.Emitidos : DocumentTypeEnum.Recibidos
                };


                // 1.1.6 — Solicitud Plataforma con retry/subdivisión (F1).
                var requestResult = await _retryEngine.ExecuteAsync(
                    async ct =>
                    {
                        // Checks the engine's token at the start of each attempt, so cancellation
                        // stops further retries.
                        ct.ThrowIfCancellationRequested();
                        // A new Platform service is created and configured on every attempt with
                        // the current API and crypto addresses.
                        var cfdiService = new IxreNex.XmlDownload.PlatformCFDI.Services.PlatformDownloadService(
                            _cfdiDownloadParameter, _impersonator);
                        cfdiService.PlatformConfiguration(_urlApi, _urlCripto);
                        string requestId = null;
                        try
                        {
                            requestId = await cfdiService.SendRequest(requestConfig).ConfigureAwait(false);

                            // A null or empty id counts as a failure and carries error code 200.
                            // That is the value the engine reads through the error-code selector
                            // passed below.
                            return new PlatformRequestResult
                            {
                                Success = !string.IsNullOrEmpty(requestId),
                                RequestId = requestId,
                                ErrorMessage = string.IsNullOrEmpty(requestId) ? "RequestId vacío" : null,
                                ErrorCode = string.IsNullOrEmpty(requestId) ? 200 : (int?)null
                            };
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation is rethrown instead of becoming a failed result, so it
                            // leaves the retry engine as an exception.
                            throw;
                        }
                        catch (Exception exInner)
                        {
                            // FIEL errors are rethrown instead of being wrapped in a result. If
                            // they surface from the engine, the outer catch below reports them to
                            // the FIEL tracker.
                            if (SyvaTec.Common.FielValidator.EsErrorDeFielPlataforma(exInner.Message)) throw;
                            // Any other failure becomes an unsuccessful result. Its code comes
                            // from ParsePlatformErrorCode and may be null.
                            return new PlatformRequestResult
                            {
                                Success = false,
                                ErrorMessage = exInner.Message,
                                ErrorCode = ParsePlatformErrorCode(exInner)
                            };
                        }
                    },
                    result => result.ErrorCode,
                    result => result.Success,
                    "WsPlat",
                    _downloadRequest.Rfc,
                    _package.Id.ToString(),
                    _cts.Token).ConfigureAwait(false);

                // Handles Success, Subdivision, Terminal, Exhausted and GracefulWithdrawal. Any
                // other outcome leaves the response with Success false and performs no cleanup.
                switch (requestResult.Outcome)
                {
                    case RetryOutcome.Success:
                        // The id is stored on the package and the package is marked EnProceso
                        // before polling is arranged.
                        var requestId = requestResult.Value.RequestId;
                        response.Success = true;
                        _package.PlatformRequestId = requestId;
                        _package.EstatusDescarga = ECFDIDownloadStatus.EnProceso;

                        // [CIRCUIT BREAK] Éxito reportado al tracker de FIEL
                        _fielTracker.ReportSuccess(_downloadRequest.GuidCompany, "Plataforma");

                        // AUTO-TUNING: Éxito detectado. Reiniciamos el contador.
                        if (_consecutivePlatErrors != 0)
                        {
                            // Exchange resets the shared counter atomically and returns the value
                            // it replaced. The outer check only skips that work when no errors are
                            // pending. For example, after four failures the log reads "tras 4
                            // errores".
                            int previousErrors = System.Threading.Interlocked.Exchange(ref _consecutivePlatErrors, 0);
                            // Closes the error window, so the next failure starts a new streak
                            // timestamp.
                            _firstPlatErrorTime = DateTime.MinValue;
                            if (previousErrors > 0)
                            {
                                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info,
                                downloadRequest.Rfc,
                                _package.Id.ToString(),
                                $"PLAT_RECUPERADO Conexión restaurada tras {previousErrors} errores consecutivos");
                            }
                        }

                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, downloadRequest.Rfc, _package.Id.ToString(),
                            $"Solicitud creada: Solicitud={downloadRequest.DownloadGUID} RequestId={requestId} Tipo={(_package.EsEmitidos ? "Emitidos" : "Recibidos")} Intentos={requestResult.Attempts}");

                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSPLAT] RFC:{downloadRequest.Rfc} PKG:{_package.Id} Solicitud:{downloadRequest.DownloadGUID} - CFDI RequestId:{_package.PlatformRequestId} exitosa");

                        // ── COORDINADOR DE POLLING (flujo principal) ──
                        // Si hay un coordinador inyectado, delegamos el polling:
                        // 1) Registramos la solicitud en el coordinador de polling
                        // 2) Delegamos la clave PLAT_POLLING y liberamos la clave de la cola
                        // 3) El pool de COLA_DESCARGAS queda libre para SAT/Scraping
                        if (_pollingCoordinator != null && System.Guid.TryParse(requestId, out var platRequestId))
                        {
                            // The request id is persisted to storage before the entry is handed to
                            // the coordinator.
                            await _storage.ActualizarPlatformRequestIdPaqueteAsync(
                                downloadRequest.Rfc, downloadRequest.GuidCompany,
                                _package.Id, _package.PlatformRequestId);

                            // Links this run's token with the coordinator's package token, so
                            // either Stop or a package-level cancellation stops the polled
                            // download. The OnReady callback disposes this source.
                            var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(
                                _cts.Token,
                                _coordinator.GetPackageToken(_package.Id, downloadRequest.GuidCompany));
                            // Everything the coordinator needs to finish the package later. It
                            // calls OnReady once the request is ready and OnFailed when polling
                            // gives up.
                            var entry = new PlatformPollEntry
                            {
                                RequestId = platRequestId,
                                Package = _package,
                                Request = _downloadRequest,
                                CfdiParam = _cfdiDownloadParameter,
                                PackageToken = linkedCts.Token,
                                OnReady = async (capturedEntry, statusResult) =>
                                {
                                    // These flags go into WorkerFinishedArgs. A false download
                                    // result or an exception sets hadError, and a cancellation
                                    // sets wasCancelled.
                                    bool hadError = false;
                                    bool wasCancelled = false;
                                    try
                                    {
                                        // Rebuilt from the captured entry, so the download uses
                                        // the entry's package, request and parameters.
                                        var workerParam = new CFDIWorkerParameter
                                        {
                                            Package = capturedEntry.Package,
                                            DownloadRequest = capturedEntry.Request,
                                            CfdiDownloadParameter = capturedEntry.CfdiParam
                                        };
                                        // False means no metadata and no CFDI was processed, which
                                        // the notification reports as an error.
                                        bool ok = await DownloadAndUnzipAsync(workerParam, capturedEntry.PackageToken).ConfigureAwait(false);
                                        if (!ok)
                                        {
                                            hadError = true;
                                        }
                                    }
                                    catch (OperationCanceledException) { wasCancelled = true; }
                                    catch (Exception exDown)
                                    {
                                        hadError = true;
                                        // The exception is logged and not rethrown, so the finally
                                        // block below still notifies the coordinator.
                                        ExceptionManager.ManageException(exDown, $"[POLL_COORD] OnReady PKG:{capturedEntry.Package?.Id}");
                                    }
                                    finally
                                    {
                                        // This runs on success, error and cancellation alike. A
                                        // cancellation leaves hadError false and sets wasCancelled.
                                        _isRunning = false;
                                        // The linked source is disposed before notifying the
                                        // coordinator. An ObjectDisposedException at this point is
                                        // ignored.
                                        try { linkedCts.Dispose(); } catch (ObjectDisposedException) { }
                                        try
                                        {
                                            // Ends the package cycle in the coordinator, reporting
                                            // the cancel and error flags gathered above.
                                            await _coordinator.NotifyWorkerFinishedAsync(new WorkerFinishedArgs
                                            {
                                                Rfc = _downloadRequest.Rfc,
                                                CompanyGuid = _downloadRequest.GuidCompany,
                                                DownloadGuid = _downloadRequest.DownloadGUID,
                                                ServiceKey = _serviceKey.Key,
                                                ServiceQueue = new IxreNex.Models.Queue.ServiceQueueItem(_package, (EPriority)_package.Prioridad),
                                                PackageId = _package.Id,
                                                WasCancelled = wasCancelled,
                                                HadError = hadError
                                            });
                                        }
                                        catch (Exception exNotify)
                                        {
                                            // A failed notification is only logged, so removeSelf
                                            // below still runs.
                                            ExceptionManager.ManageException(exNotify, $"[POLL_COORD] OnReady.NotifyWorkerFinished PKG:{capturedEntry.Package?.Id}");
                                        }
                                        // In this path the service removes itself after the
                                        // coordinator has been notified.
                                        _removeSelf?.Invoke();
                                    }
                                },
                                OnFailed = async (capturedEntry, reason) =>
                                {
                                    try
                                    {
                                        // A polling failure ends the package as an error through
                                        // the same cleanup used for terminal outcomes. Exceptions
                                        // from cleanup are logged and not propagated.
                                        await CleanupServiceAsync(capturedEntry.Package, hadError: true);
                                    }
                                    catch (Exception exOnFail)
                                    {
                                        ExceptionManager.ManageException(exOnFail, $"[POLL_COORD] OnFailed.CleanupService PKG:{capturedEntry.Package?.Id} Reason:{reason}");
                                    }
                                }
                            };
                            // Registers the entry, then clears any earlier rejection recorded for
                            // this package id in the coordinator.
                            _pollingCoordinator.Register(entry);
                            _pollingCoordinator.ClearRejection(_package.Id);

                            // Se delega la clave de polling para liberar la cola COLA_DESCARGAS
                            var pollTtl = TimeSpan.FromMilliseconds(
                                _parameters.PlatPollTimeoutMs > 0 ? _parameters.PlatPollTimeoutMs : PlatformPollingCoordinator.DefaultPollTimeoutMs);
                            // Delegates the polling key with a TTL taken from PlatPollTimeoutMs
                            // when it is positive, otherwise from DefaultPollTimeoutMs. For
                            // example, 600000 gives a 10-minute TTL, and 0 or a negative value
                            // uses the default.
                            _coordinator.DelegatePlatPollingKey(_serviceKey.Key, pollTtl);

                            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [PLAT_RESERVE] PKG:{_package.Id} RFC:{downloadRequest.Rfc} Key={_serviceKey.Key} → Reserva PLAT creada + key de cola liberada. SAT/Scraping pueden tomar el paquete.");
                            // ProcessDownload returns Success true at this point, even though the
                            // download itself happens later in OnReady.
                            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, downloadRequest.Rfc, _package.Id.ToString(),
                                $"PLAT_POLL_DELEGATED Key={_serviceKey.Key} Active={_pollingCoordinator.ActiveCount} | Reserve(WsPlat,PLAT_POLLING) + ReleaseQueueKey → SAT/Scraping pueden tomar el paquete");
                            // No arrancamos StartDownloadWorker: el polling vive
                            // en el coordinador compartido, y este servicio termina aquí.
                            break;
                        }

                        // ── FALLBACK LEGACY: CheckDownload local ──
                        // Flujo sin el coordinador compartido.
                        await StartDownloadWorker(_package);
                        // StartDownloadWorker returns as soon as the background task is scheduled,
                        // so ProcessDownload reports success while the worker is still checking
                        // status.
                        break;

                    // Every sub-range is requested and polled inside this call, one after another,
                    // and the package is then cleaned up once. For example, 3 of 4 sub-ranges
                    // succeeding gives Success false and the message "parcial: 3/4".
                    case RetryOutcome.Subdivision:
                        {
                            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, downloadRequest.Rfc, _package.Id.ToString(),
                                $"SUBDIV_START | Canal:WsPlat PKG:{_package.Id} Rango:{_downloadRequest.FechaInicial:yyyy-MM-dd}~{_downloadRequest.FechaFinal:yyyy-MM-dd}");
                            var subResult = await ExecuteSubdividedRequestsPlatAsync(_cts.Token).ConfigureAwait(false);
                            response.Success = subResult.Success;
                            response.Message = subResult.Success
                                ? $"Subdivisión Plat OK: {subResult.SuccessfulSubRanges}/{subResult.TotalSubRanges}"
                                : $"Subdivisión Plat parcial: {subResult.SuccessfulSubRanges}/{subResult.TotalSubRanges} fallidos:{subResult.FailedRangesDescription}";
                            // Cleanup reports an error whenever any sub-range failed, and also
                            // when there were no successful sub-ranges at all.
                            await CleanupServiceAsync(_package, hadError: !subResult.Success);
                        }
                        break;

                    // Both outcomes end the package as an error. Terminal is logged at Error level
                    // and Exhausted at Warn level.
                    case RetryOutcome.Terminal:
                    case RetryOutcome.Exhausted:
                        WorkerLogger.Instance.WsPlat(
                            requestResult.Outcome == RetryOutcome.Terminal ? WorkerLogLevel.Error : WorkerLogLevel.Warn,
                            _downloadRequest.Rfc, _package.Id.ToString(),
                            $"RETIRO_LIMPIO | Canal:WsPlat PKG:{_package.Id} Causa:{requestResult.Outcome} Intentos:{requestResult.Attempts} Code:{(requestResult.ErrorCode.HasValue ? requestResult.ErrorCode.Value.ToString() : "N/A")}");
                        await CleanupServiceAsync(_package, true);
                        break;
                    // Withdrawal because requests are exhausted is treated as a clean end: cleanup
                    // is called with hadError false.
                    case RetryOutcome.GracefulWithdrawal:
                        // DA-03.1 + F1 — Solicitudes Agotadas cuenta como retiro limpio
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(),
                            $"RETIRO_LIMPIO | Canal:WsPlat Causa:SolicitudesAgotadas HadError:false");
                        await CleanupServiceAsync(_package, hadError: false);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                // F1 — la cancelación interna no debe contaminar el contador de
                // errores consecutivos de Plataforma.
                throw;
            }
            catch (Exception ex)
            {
                // A FIEL error is reported to the tracker and rethrown as FielInvalidaException
                // carrying the company GUID. The consecutive error counter is not touched on this
                // path.
                if (SyvaTec.Common.FielValidator.EsErrorDeFielPlataforma(ex.Message))
                {
                    Guid companyGuid = _downloadRequest.GuidCompany;
                    // The tracker receives the RFC from the download parameter, while the log
                    // lines use the RFC from the download request.
                    string rfcContribuyente = _cfdiDownloadParameter.Rfc;
                    _fielTracker.ReportFielError(companyGuid, "Plataforma", rfcContribuyente);
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, downloadRequest.Rfc, _package.Id.ToString(),
                        $"FIEL_ERROR Detectado error de FIEL en Plataforma: {ex.Message}");
                    throw new IxreNex.Abstractions.Fiel.FielInvalidaException(ex.Message, companyGuid, "Plataforma");
                }

                // Increment is atomic because the counter is shared by every instance that fails
                // at the same time.
                int errorCount = System.Threading.Interlocked.Increment(ref _consecutivePlatErrors);
                // Sets the streak start only on the first failure since the last reset. Later
                // failures keep it, so elapsedMinutes measures the whole streak.
                if (_firstPlatErrorTime == DateTime.MinValue) _firstPlatErrorTime = DateTime.Now;
                double elapsedMinutes = (DateTime.Now - _firstPlatErrorTime).TotalMinutes;

                // [LOG-07] Error de Plataforma en solicitud de CFDIs: PROCESO FALLIDO
                // Representa: el paquete no pudo solicitar CFDIs a Plataforma
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, downloadRequest.Rfc, _package.Id.ToString(),
                    $"PLAT_ERROR Consecutivos:{errorCount} Ventana:{elapsedMinutes:F1}min | {ex.Message}");

                // Warns each time the streak reaches a multiple of the configured maximum. With
                // the default of 10, warnings appear at 10, 20, 30 and so on. The exception is
                // still rethrown after the log.
                if (errorCount % GetMaxConsecutivePollErrors() == 0)
                {
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, downloadRequest.Rfc, _package.Id.ToString(),
                        $"⚠ PLAT_SATURADO {errorCount} errores consecutivos en {elapsedMinutes:F1}min — considerar backoff exponencial");
                }

                ExceptionManager.ManageException(ex, "WsPlatDownloadService.ProcessDownload");
                throw;
            }
            // Only reached when the switch completes without an exception.
            return response;
        }

        /// <summary>
        /// Verifica el estado de la petición de Plataforma solo cuando PlataformaCaptureResponse=true.
        /// </summary>
        private async Task<CFDIWorkerParameter> CheckDownload(CFDIWorkerParameter workerParameter, CancellationToken ct)
        {
            // Checks Platform status only when PlataformaCaptureResponse is true. Otherwise it
            // returns the parameter unchanged and nothing is downloaded. A false status result
            // becomes an InvalidOperationException, which the background worker counts as an error
            // unless its token has been cancelled.
            try
            {
                ct.ThrowIfCancellationRequested();
                if (_parameters.PlataformaCaptureResponse)
                {
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, _downloadRequest.Rfc, _package.Id.ToString(),
                        $"CheckDownload → PlataformaCaptureResponse=true, verificando estado...");
                    // CheckCFDIPlatformStatus uses the same token, so cancelling it stops the
                    // status check.
                    if (!await CheckCFDIPlatformStatus(workerParameter, ct).ConfigureAwait(false))
                        throw new InvalidOperationException("CheckDownload → estado de Plataforma no completado");
                }
                else
                {
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, _downloadRequest.Rfc, _package.Id.ToString(),
                        $"CheckDownload → PlataformaCaptureResponse=false, NO se verificará estado. Worker termina sin descargar.");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is logged to the console and rethrown, so the worker marks it as
                // cancelled, not as an error.
                Console.WriteLine($"[WSPLAT] CheckDownload cancelado. RFC:{_downloadRequest.Rfc}");
                throw;
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, including the InvalidOperationException
                // raised for an incomplete status.
                ExceptionManager.ManageException(ex, "WsPlatDownloadService.CheckDownload");
                throw;
            }
            return workerParameter;
        }

        /// <summary>
        /// Evalúa el progreso del polling y retorna el contador actualizado.
        /// Método estático de lógica pura — sin side effects — para poder testearlo directamente.
        /// Si EstadoCambio=true → resetea a 0 (hubo movimiento).
        /// Si EstadoCambio=false → incrementa en 1.
        /// </summary>
        internal static int EvaluatePollProgress(int currentCount, bool estadoCambio)
        {
            // Pure counter step for polling without progress. For example, (3, false) returns 4
            // and (3, true) returns 0.
            return estadoCambio ? 0 : currentCount + 1;
        }

        /// <summary>Máximo de errores consecutivos — lee de config para poder ajustarse en producción sin recompilar.</summary>
        internal static int GetMaxConsecutivePollErrors()
        {
            // Reads the setting on every call. A missing value, a non-number, zero or a negative
            // value all give 10, and "5" gives 5. The result is always positive, so the modulo in
            // ProcessDownload never divides by zero.
            if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["PlatMaxConsecutivePollErrors"], out int val) || val <= 0)
                val = 10;
            return val;
        }

        /// <summary>
        /// Detecta si la descarga de Plataforma realizó algún progreso útil (metadatos procesados o XMLs descargados).
        /// </summary>
        internal static bool PlatDownloadHadProgress(bool metadataProcessed, int processedDocsCount)
        {
            // Progress means that metadata was processed or that at least one CFDI document was
            // extracted. For example, (false, 0) is false and (false, 3) is true.
            return metadataProcessed || processedDocsCount > 0;
        }

        /// <summary>
        /// Downloads everything listed for the package's Platform request and feeds it to the
        /// pipeline. Metadata is processed first, then the CFDI ZIPs. Returns true only when some
        /// progress was made, and false on a missing pipeline, a service creation failure, a URL
        /// lookup failure or an empty URL list.
        /// </summary>
        public async Task<bool> DownloadAndUnzipAsync(CFDIWorkerParameter workerParameter, CancellationToken ct)
        {
            // Without a pipeline no results can be delivered, so the method stops before
            // contacting Platform.
            if (_pipeline == null)
            {
                Console.WriteLine($"[WSPLAT] DownloadAndUnzipAsync: pipeline no disponible RFC:{_downloadRequest.Rfc}");
                return false;
            }

            var cfdiService = GetCFDIService(workerParameter.CfdiDownloadParameter);
            if (cfdiService == null) return false;

            GetAllResult allUrlResult;
            try
            {
                // Guid.Parse throws when PlatformRequestId is not a GUID. That exception, like any
                // error from GetRequestUrls, is caught and turned into false.
                allUrlResult = await cfdiService.GetRequestUrls(Guid.Parse(workerParameter.Package.PlatformRequestId)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "[WSPLAT] DownloadAndUnzipAsync.GetRequestUrls");
                return false;
            }

            // Both URL lists empty counts as failure, and no pipeline call is made.
            if (allUrlResult.MetadataURLs.Count == 0 && allUrlResult.CfdiURLs.Count == 0)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                    "DownloadAndUnzip → FALLO | Sin URLs para descargar. PlatformRequestId=" + workerParameter.Package.PlatformRequestId);
                Console.WriteLine($"[WSPLAT] Sin URLs RFC:{_downloadRequest.Rfc} Package:{workerParameter.Package.Id}");
                return false;
            }

            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                $"GetAll → MetadataURLs:{allUrlResult.MetadataURLs.Count} CfdiURLs:{allUrlResult.CfdiURLs.Count}");

            bool metadataProcessed = false;
            if (allUrlResult.MetadataURLs.Count > 0)
            {
                // Runs before the ZIP step, so the ZIP step knows whether the metadata catalogue
                // has already been delivered.
                bool metaOk = await DownloadAndProcessMetadataJsonAsync(workerParameter, allUrlResult.MetadataURLs, ct).ConfigureAwait(false);
                metadataProcessed = metaOk;
            }

            int zipCount = 0;
            if (allUrlResult.CfdiURLs.Count > 0)
            {
                // The returned count is the number of CFDI documents extracted from the ZIPs, not
                // the number of ZIP files.
                zipCount = await DownloadCfdiZipsAsync(workerParameter, allUrlResult.CfdiURLs, metadataProcessed, ct).ConfigureAwait(false);
            }
            else if (metadataProcessed)
            {
                // Metadata exists but there are no ZIPs. The pipeline still receives the ZIP-stage
                // call, with an empty list and the authoritative flag set to false.
                await _pipeline.HandlePlatformZipReadyAsync(
                    workerParameter.Package, new List<DownloadReqDocument>(),
                    workerParameter.DownloadRequest, false, ct).ConfigureAwait(false);
            }

            bool progressMade = PlatDownloadHadProgress(metadataProcessed, zipCount);

            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                $"PLAT_PKG_RESUMEN PKG:{workerParameter.Package.Id} RequestId={workerParameter.Package.PlatformRequestId} " +
                $"MetaURLs:{allUrlResult.MetadataURLs.Count} CfdiURLs:{allUrlResult.CfdiURLs.Count} " +
                $"MetaProcesada:{metadataProcessed} CfdiDescargados:{zipCount} Progreso:{progressMade}");

            // The warning is only logged. The caller decides what a false return means.
            if (!progressMade)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                    $"DownloadAndUnzip → SIN PROGRESO | 0 metadata, 0 CFDIs de {allUrlResult.CfdiURLs.Count} URLs. No se marca completado.");
            }

            return progressMade;
        }

        /// <summary>
        /// Descarga y procesa el metadata.json de Storage — el catálogo maestro que SIEMPRE debe guardarse.
        /// Formato JSON array con campos estándar: Uuid, RfcEmisor, NombreEmisor, RfcReceptor, NombreReceptor,
        ///   RfcPac, FechaEmision, FechaCertificacionSat, Monto, EfectoComprobante, Estatus, FechaCancelacion.
        /// </summary>
        private async Task<bool> DownloadAndProcessMetadataJsonAsync(
            CFDIWorkerParameter workerParameter,
            List<string> metadataUrls,
            CancellationToken ct)
        {
            // Parses every metadata URL into documents and delivers them to the pipeline in a
            // single call. Returns true only when at least one document was parsed and
            // HandleMetadataReadyAsync completed. A failing URL is counted and skipped, and the
            // loop continues with the next one.
            var cfdiService = GetCFDIService(workerParameter.CfdiDownloadParameter);
            if (cfdiService == null) return false;

            var documents = new List<DownloadReqDocument>();
            // urlIndex counts files parsed without error and urlFail counts null, empty or failing
            // files. A file is counted in only one of them.
            int urlIndex = 0;
            int urlFail = 0;
            int docsVigentes = 0, docsCancelados = 0;

            foreach (var metadataUrl in metadataUrls)
            {
                ct.ThrowIfCancellationRequested();
                try
                {
                    // A null stream is counted as a failure. The logged URL is cut to at most 120
                    // characters.
                    var stream = await cfdiService.DownloadFile(metadataUrl).ConfigureAwait(false);
                    if (stream == null)
                    {
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                            $"PLAT_META_JSON | URL devolvió null stream: {metadataUrl.Substring(0, Math.Min(120, metadataUrl.Length))}...");
                        urlFail++;
                        continue;
                    }

                    string json;
                    using (var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        json = await reader.ReadToEndAsync().ConfigureAwait(false);
                    }
                    stream.Dispose();

                    // Empty or whitespace content is counted as a failure and is not parsed.
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                            $"PLAT_META_JSON | Contenido vacío en URL #{urlIndex + 1}");
                        urlFail++;
                        continue;
                    }

                    // Parsear el array JSON de Storage
                    var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(json);
                    // A body that is not a JSON array makes JArray.Parse throw, and the catch
                    // below counts the file as failed.
                    int parsed = 0;
                    foreach (var item in jsonArray)
                    {
                        ct.ThrowIfCancellationRequested();

                        // Extraer con tolerancia — los campos opcionales no deben bloquear el registro
                        string uuidRaw = item.Value<string>("Uuid");
                        // Items without a valid GUID in Uuid are skipped silently and do not
                        // affect the vigente and cancelado counts.
                        if (string.IsNullOrEmpty(uuidRaw) || !Guid.TryParse(uuidRaw, out Guid uuid))
                            continue;

                        string estatus = item.Value<string>("Estatus") ?? "";
                        string fechaCancelacionStr = item.Value<string>("FechaCancelacion") ?? "";

                        // Missing text fields become empty strings. DirectorioArchivo stays empty
                        // because metadata rows have no XML file on disk.
                        var doc = new DownloadReqDocument
                        {
                            Uuid = uuid,
                            RfcEmisor = item.Value<string>("RfcEmisor") ?? "",
                            NombreEmisor = item.Value<string>("NombreEmisor") ?? "",
                            RfcReceptor = item.Value<string>("RfcReceptor") ?? "",
                            NombreReceptor = item.Value<string>("NombreReceptor") ?? "",
                            RfcPac = item.Value<string>("RfcPac") ?? "",
                            Monto = item.Value<string>("Monto") ?? "",
                            EfectoComprobante = item.Value<string>("EfectoComprobante") ?? "",
                            EstatusDescarga = ECFDIDownloadStatus.EnProceso,
                            EsEmitidos = workerParameter.Package.EsEmitidos,
                            EsRecibidos = workerParameter.Package.EsRecibidos,
                            DownloadGuid = workerParameter.Package.DownloadGuid,
                            PackageId = workerParameter.Package.Id,
                            GuidCompany = workerParameter.Package.GuidCompany,

                            DirectorioArchivo = string.Empty,
                            ScrapWaitLink = false
                        };

                        // Fechas — parseo tolerante
                        string sFechaEm = item.Value<string>("FechaEmision") ?? "";
                        // DateTime.TryParse uses the current culture. An unparseable or missing
                        // date leaves the property at its default value.
                        if (!string.IsNullOrEmpty(sFechaEm) && DateTime.TryParse(sFechaEm, out var fechaEm))
                            doc.FechaEmision = fechaEm;

                        string sFechaCert = item.Value<string>("FechaCertificacionSat") ?? "";
                        if (!string.IsNullOrEmpty(sFechaCert) && DateTime.TryParse(sFechaCert, out var fechaCert))
                            doc.FechaCertificacionSat = fechaCert;

                        // Estatus: 0 o "cancelado" = cancelado, cualquier otro = vigente
                        if (estatus == "0" || estatus.Equals("cancelado", StringComparison.OrdinalIgnoreCase))
                        {
                            // "0" or "cancelado" in any letter case marks the document as
                            // cancelled. Everything else, including an empty value, counts as
                            // vigente. For example, "CANCELADO" gives Cancelado, and "1" or ""
                            // gives Vigente.
                            doc.Estatus = "Cancelado";
                            docsCancelados++;
                            // The cancellation date is read only for cancelled documents.
                            if (!string.IsNullOrEmpty(fechaCancelacionStr) && DateTime.TryParse(fechaCancelacionStr, out var fechaCanc))
                                doc.FechaCancelacion = fechaCanc;
                        }
                        else
                        {
                            doc.Estatus = "Vigente";
                            docsVigentes++;
                        }

                        documents.Add(doc);
                        parsed++;
                    }

                    // Incremented only after a file has been fully parsed, so a failing file does
                    // not advance it.
                    urlIndex++;
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Debug, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                        $"PLAT_META_JSON | Archivo {urlIndex}/{metadataUrls.Count}: {parsed} docs parseados OK");
                }
                catch (Exception ex)
                {
                    urlFail++;
                    ExceptionManager.ManageException(ex, $"[WSPLAT] DownloadAndProcessMetadataJson url={metadataUrl}");
                    // The file position is rebuilt as urlIndex plus urlFail. For example, if the
                    // first file parsed and the second throws, urlIndex is 1 and urlFail is 1, so
                    // the log says "#2".
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                        $"PLAT_META_JSON | EXCEPCION en archivo #{urlIndex + urlFail}: {ex.GetType().Name}: {ex.Message}");
                }
            }

            // Returns false without calling the pipeline. DownloadAndUnzipAsync then treats the
            // ZIPs as the primary catalogue.
            if (documents.Count == 0)
            {
                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                    $"PLAT_META_JSON | Sin docs procesados de {metadataUrls.Count} URLs (fallidos:{urlFail}). Fallback a CfdiXmlReader+SOAP.");
                return false;
            }

            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                $"PLAT_META_JSON | COMPLETO: {documents.Count} docs ({docsVigentes} vigentes, {docsCancelados} cancelados) " +
                $"de {urlIndex} archivos OK, {urlFail} fallidos. Entregando a HandleMetadataReadyAsync...");

            // All parsed documents from every metadata file are delivered together, tagged with
            // source "WSPLAT".
            await _pipeline.HandleMetadataReadyAsync(
                workerParameter.Package, documents, workerParameter.DownloadRequest, "WSPLAT", ct)
                .ConfigureAwait(false);

            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, workerParameter.Package.Id.ToString(),
                $"PLAT_META_JSON | HandleMetadataReadyAsync completado OK");

            return true;
        }

        /// <summary>
        /// Descarga, extrae y procesa los CfdiURLs (ZIPs con XMLs CFDI originales).
        /// Cada XML se guarda en disco y se lee con CfdiXmlReader.
        /// Si metadataAlreadyProcessed=true, los CFDIs son enriquecimiento (merge). Si false, son catálogo primario.
        /// </summary>
        private async Task<int> DownloadCfdiZipsAsync(
            CFDIWorkerParameter workerParameter,
            List<string> cfdiUrls,
            bool metadataAlreadyProcessed,
            CancellationToken ct)
        {
            // Downloads each ZIP URL, writes every GUID-named XML entry to the target folder and
            // builds one document per entry. Failures are handled per URL and the loop continues.
            // The pipeline is always called at the end, even with an empty list, and the return
            // value is the number of documents.
            var cfdiService = GetCFDIService(workerParameter.CfdiDownloadParameter);
            if (cfdiService == null) return 0;

            // Directorio objetivo según tipo de CFDI
            string baseDir = workerParameter.DownloadRequest.Directorio?.Trim() ?? string.Empty;
            // Leading slashes are removed from the folder setting so that Path.Combine does not
            // treat it as rooted and drop the base directory. For example, base "out" with
            // "\Recibidos" combines to "out\Recibidos".
            string subFolder = (workerParameter.Package.EsEmitidos ? _parameters.EmitedCFDIFolderPath : _parameters.ReceivedCFDIFolderPath)?.Trim().TrimStart('\\', '/') ?? string.Empty;
            string targetFolder = Path.Combine(baseDir, subFolder);

            // DIAGNÓSTICO: Registro de métricas de descarga para auditoría de bug de directorios
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} [DIAG-METRICS] RFC:{_downloadRequest.Rfc} PKG:{workerParameter.Package.Id} | baseDir=\"{baseDir}\" subFolder=\"{subFolder}\" targetFolder=\"{targetFolder}\" URLs={cfdiUrls.Count}");
            var documents = new List<DownloadReqDocument>();

            foreach (var cfdiUrl in cfdiUrls)
            {
                ct.ThrowIfCancellationRequested();
                // Declared outside the inner try, so the finally block can dispose it even after
                // an exception.
                Stream zipStream = null;
                try
                {
                    try
                    {
                        zipStream = await cfdiService.DownloadFile(cfdiUrl).ConfigureAwait(false);
                        // A null download skips the URL. The outer finally still runs, and it
                        // handles a null stream.
                        if (zipStream == null) continue;

                        // The whole ZIP is copied into memory and rewound to position 0 before the
                        // archive is opened.
                        using (var zipMemory = new MemoryStream())
                        {
                            await zipStream.CopyToAsync(zipMemory).ConfigureAwait(false);
                            zipMemory.Position = 0;

                            using (var archive = new ZipArchive(zipMemory, ZipArchiveMode.Read, leaveOpen: true))
                            {
                                foreach (var entry in archive.Entries)
                                {
                                    ct.ThrowIfCancellationRequested();

                                    // Directory entries (empty Name) and files whose name without
                                    // extension is not a GUID are skipped. For example,
                                    // "<guid>.xml" is accepted and "readme.txt" is not.
                                    if (string.IsNullOrEmpty(entry.Name) || !Guid.TryParse(Path.GetFileNameWithoutExtension(entry.Name), out Guid uuid))
                                        continue;

                                    // Leer texto XML del entry
                                    string xmlText;
                                    using (Stream entryStream = entry.Open())
                                    using (StreamReader reader = new StreamReader(entryStream, Encoding.UTF8))
                                        xmlText = await reader.ReadToEndAsync().ConfigureAwait(false);

                                    // Empty XML text is skipped: nothing is written and no
                                    // document is created.
                                    if (string.IsNullOrWhiteSpace(xmlText)) continue;

                                    // ── Guardar XML en disco (formato original CFDI) ──────────────────
                                    Directory.CreateDirectory(targetFolder);
                                    // Lowercasing the name means two entries that differ only in
                                    // case share one file. An existing file is never overwritten,
                                    // but a document pointing to it is still added.
                                    string safeName = entry.Name.ToLowerInvariant();
                                    string xmlPath = Path.Combine(targetFolder, safeName);
                                    if (!File.Exists(xmlPath))
                                    {
                                        byte[] xmlBytes = Encoding.UTF8.GetBytes(xmlText);

                                        // FileMode.Create together with FileShare.None holds the
                                        // file exclusively while the text is written as UTF-8
                                        // bytes.
                                        using (var xmlStream = new FileStream(xmlPath, FileMode.Create, FileAccess.Write, FileShare.None, 84852, useAsync: true))
                                        {
                                            await xmlStream.WriteAsync(xmlBytes, 0, xmlBytes.Length, ct).ConfigureAwait(false);
                                        }
                                    }

                                    else
                                    {
                                        // DIAGNÓSTICO: Indicar explícitamente en logs que este UUID ya existe físicamente y no fue re-escrito en disco
                                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [DIAG-METRICS] RFC:{_downloadRequest.Rfc} PKG:{workerParameter.Package.Id} | Archivo ya existe: {xmlPath} UUID:{uuid}");
                                    }

                                    // ── Parsear XML directamente del texto ya escrito ──────────────────
                                    var doc = new DownloadReqDocument
                                    {
                                        Uuid = uuid,
                                        EsEmitidos = workerParameter.Package.EsEmitidos,
                                        EsRecibidos = workerParameter.Package.EsRecibidos,
                                        DownloadGuid = workerParameter.Package.DownloadGuid,
                                        PackageId = workerParameter.Package.Id,
                                        GuidCompany = workerParameter.Package.GuidCompany,
                                        DirectorioArchivo = xmlPath,
                                        EstatusDescarga = ECFDIDownloadStatus.EnProceso
                                    };

                                    // The XML is parsed from the text already in memory, not read
                                    // back from disk. Parse failures leave the document with only
                                    // its UUID, flags and file path.
                                    try
                                    {
                                        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlText)))
                                        {
                                            var parsed = IxreNex.XmlDownload.CfdiXmlReader.ReadFromStream(ms);
                                            if (parsed != null)
                                            {
                                                // Each field is copied only when the parsed value is
                                                // non-default or non-empty, so a partial parse never
                                                // blanks a field.
                                                if (parsed.FechaEmision != default) doc.FechaEmision = parsed.FechaEmision;
                                                if (parsed.FechaCertificacionSat != default) doc.FechaCertificacionSat = parsed.FechaCertificacionSat;
                                                if (!string.IsNullOrEmpty(parsed.Monto)) doc.Monto = parsed.Monto;
                                                if (!string.IsNullOrEmpty(parsed.EfectoComprobante)) doc.EfectoComprobante = parsed.EfectoComprobante;
                                                if (!string.IsNullOrEmpty(parsed.RfcEmisor)) doc.RfcEmisor = parsed.RfcEmisor;
                                                if (!string.IsNullOrEmpty(parsed.NombreEmisor)) doc.NombreEmisor = parsed.NombreEmisor;
                                                if (!string.IsNullOrEmpty(parsed.RfcReceptor)) doc.RfcReceptor = parsed.RfcReceptor;
                                                if (!string.IsNullOrEmpty(parsed.NombreReceptor)) doc.NombreReceptor = parsed.NombreReceptor;
                                                if (!string.IsNullOrEmpty(parsed.RfcPac)) doc.RfcPac = parsed.RfcPac;
                                            }
                                            else
                                            {
                                                WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc,
                                                    workerParameter.Package.Id.ToString(),
                                                    $"CfdiXmlReader retornó null UUID:{uuid} — doc se registra solo con UUID y archivo");
                                            }
                                        }
                                    }
                                    catch (Exception exXml)
                                    {
                                        ExceptionManager.ManageException(exXml, $"[WSPLAT] CfdiXmlReader UUID:{uuid}");
                                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc,
                                            workerParameter.Package.Id.ToString(),
                                            $"CfdiXmlReader EXCEPCION UUID:{uuid} Error:{exXml.Message} — doc se registra con datos parciales");
                                        // doc mantiene solo Uuid y DirectorioArchivo — el archivo XML quedó en disco
                                    }

                                    // The document is added in all three cases: full parse, null
                                    // parse result and parse exception.
                                    documents.Add(doc);
                                }
                            }
                        }
                    }
                    catch (IOException exIo)
                    {
                        // An IO error is logged and the loop moves to the next URL. Documents
                        // already added from that ZIP are kept.
                        ExceptionManager.ManageException(exIo, $"[WSPLAT] DownloadAndUnzipAsync IO url={cfdiUrl}");
                    }
                    catch (Exception exEx)
                    {
                        ExceptionManager.ManageException(exEx, $"[WSPLAT] DownloadAndUnzipAsync url={cfdiUrl}");
                    }
                }
                finally
                {
                    // The downloaded stream is disposed on every path, including a skipped null,
                    // an exception or cancellation.
                    zipStream?.Dispose();
                }
            }

            Console.WriteLine($"[WSPLAT] RFC:{_downloadRequest.Rfc} Package:{workerParameter.Package.Id} " +
                               $"Extraídos:{documents.Count} de {cfdiUrls.Count} ZIPs");

            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc,
                workerParameter.Package.Id.ToString(),
                $"Descarga completada: {documents.Count} CFDIs extraídos de {cfdiUrls.Count} ZIPs. RequestId={workerParameter.Package.PlatformRequestId}");

            // Entregar siempre al pipeline centralizado.
            // Si la metadata ya se procesó, estos CFDIs siempre hacen merge.
            bool isMetaAuthoritative = metadataAlreadyProcessed
                ? true
                : documents.Count > 0;

            // The authoritative flag is true when metadata was already processed. Otherwise it is
            // true only if some documents were extracted. For example, no metadata with 0
            // documents gives false, and no metadata with 5 documents gives true.
            await _pipeline.HandlePlatformZipReadyAsync(
                workerParameter.Package, documents, workerParameter.DownloadRequest,
                isMetaAuthoritative, ct)
                .ConfigureAwait(false);

            // The count feeds PlatDownloadHadProgress in DownloadAndUnzipAsync.
            return documents.Count;
        }

        /// <summary>
        /// Limpieza del servicio tras completar o fallar la descarga.
        /// 1.1.11 — Enruta la notificación de fin de ciclo a través del coordinador.
        /// </summary>
        private async Task CleanupServiceAsync(DownloadReqPackage package, bool hadError)
        {
            // Ends the package cycle: marks the service as not running, removes it and only then
            // notifies the coordinator. WasCancelled is always false here, and a null package is
            // reported as PackageId 0.
            _isRunning = false;
            _removeSelf?.Invoke();
            await _coordinator.NotifyWorkerFinishedAsync(new WorkerFinishedArgs
            {
                Rfc = _downloadRequest.Rfc,
                CompanyGuid = _downloadRequest.GuidCompany,
                DownloadGuid = _downloadRequest.DownloadGUID,
                PackageId = package?.Id ?? 0,
                ServiceKey = _serviceKey.Key,
                ServiceQueue = new IxreNex.Models.Queue.ServiceQueueItem(_package, (EPriority)_package.Prioridad),
                WasCancelled = false,
                HadError = hadError
            });
        }

        /// <summary>
        /// Prefers a non-zero ProblemDetails status, then a non-zero StatusCode, and otherwise
        /// returns null. Errors while reading the problem details are ignored. For example, a
        /// problem status of 429 returns 429, no problem details with StatusCode 500 returns 500,
        /// and any other exception type returns null.
        /// </summary>
        private int? ParsePlatformErrorCode(Exception ex)
        {
            if (ex is IxreNex.XmlDownload.PlatformCFDI.Utils.ApiCallException apiEx)
            {
                try
                {
                    var problemDetails = apiEx.GetProblemDetails();
                    if (problemDetails != null && problemDetails.Status != 0) return problemDetails.Status;
                }
                catch { }
                if (apiEx.StatusCode != 0) return apiEx.StatusCode;
            }
            return null;
        }


        #endregion



        #region Métodos Privados
        /// <summary>
        /// Crea e inicializa el servicio de descarga de Plataforma.
        /// </summary>
        private IxreNex.XmlDownload.PlatformCFDI.Services.PlatformDownloadService GetCFDIService(CfdiDownloadParameter cfdiDownloadParameter)
        {
            // Returns a new, configured service on each call, or null after logging any error from
            // construction or configuration. Callers turn null into false or 0.
            try
            {
                IxreNex.XmlDownload.PlatformCFDI.Services.PlatformDownloadService service = new IxreNex.XmlDownload.PlatformCFDI.Services.PlatformDownloadService(cfdiDownloadParameter,_impersonator);
                service.PlatformConfiguration(_urlApi, _urlCripto);
                return service;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "WsPlatDownloadService.GetCFDIService");
                return null;
            }
        }

        /// <summary>
        /// Detiene la ejecución del servicio de descarga de Plataforma.
        /// </summary>
        public void Stop()
        {
            try
            {
                // Before the first ProcessDownload there is no source and nothing happens. A
                // second Stop does nothing because the source is already cancelled.
                if (_cts != null && !_cts.IsCancellationRequested)
                {
                    _cts.Cancel();
                }
            }
            catch (ObjectDisposedException)
            {
                // CancellationTokenSource ya disposed — operación segura de ignorar
            }
        }
        /// <summary>
        /// The event arguments carry the progress step, the given package and this service's
        /// download request.
        /// </summary>
        public void RaiseProcessStartedEvent(EDownloadProgress progress, DownloadReqPackage package)
        {
            OnProcessStarted?.Invoke(this, new XmlProgressEventArgs(progress, package, _downloadRequest));
        }

        /// <summary>
        /// Emite evento de error para reportar fallas en la descarga de Plataforma.
        /// </summary>
        /// <param name="package">Paquete que produjo el error (si aplica).</param>
        /// <param name="message">Mensaje descriptivo del error.</param>
        private void RaiseErrorEvent(DownloadReqPackage package, string message = null)
        {
            // Always reports EDownloadProgress.Failed for the given package and message.
            OnError?.Invoke(this, new XmlProgressEventArgs(EDownloadProgress.Failed, package, downloadRequest, message));
        }

        private async Task StartDownloadWorker(DownloadReqPackage package)
        {
            // Se invoca cuando hay un RequestId válido de Plataforma y no hay coordinador de polling.
            // Se delega la clave de polling, se persiste el RequestId y el worker
            // verifica el estado en segundo plano.
            var pollTtl = TimeSpan.FromMilliseconds(
                _parameters.PlatPollTimeoutMs > 0 ? _parameters.PlatPollTimeoutMs : PlatformPollingCoordinator.DefaultPollTimeoutMs);
            // Delegates the polling key before persisting the request id, then launches the status
            // check in the background. The method returns once Task.Run has scheduled the worker.
            _coordinator.DelegatePlatPollingKey(_serviceKey.Key, pollTtl);
            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, downloadRequest.Rfc, _package.Id.ToString(),
                $"PLAT_POLL_DELEGATED_INSERVICE Key={_serviceKey.Key} Ttl={pollTtl:hh\\:mm\\:ss} | Reserve(WsPlat)+ReleaseQueueKey → SAT/Scraping pueden tomar el paquete");

            await _storage.ActualizarPlatformRequestIdPaqueteAsync(downloadRequest.Rfc, downloadRequest.GuidCompany, _package.Id, _package.PlatformRequestId);

            // Linked like the coordinator path, so Stop or a package-level cancellation ends the
            // worker. The worker's finally block disposes the source.
            var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(
                _cts.Token,
                _coordinator.GetPackageToken(_package.Id, downloadRequest.GuidCompany));
            // Kept in a local so the worker can keep checking the token's cancellation state.
            var linkedToken = linkedCts.Token;

            var workerParam = new CFDIWorkerParameter
            {
                Package = _package,
                DownloadRequest = _downloadRequest,
                CfdiDownloadParameter = _cfdiDownloadParameter
            };

            _workerTask = Task.Run(async () =>
            {
                bool wasCancelled = false;
                bool hadError = false;

                try
                {
                    // Fails fast if cancellation was already requested before the task started.
                    linkedToken.ThrowIfCancellationRequested();
                    await CheckDownload(workerParam, linkedToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    wasCancelled = true;
                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(), "CANCELADO");
                    Console.WriteLine($"[WSPLAT] Cancelado. RFC:{_downloadRequest.Rfc} Package:{_package.Id}");
                }
                catch (Exception ex)
                {
                    // An ordinary exception that arrives after cancellation was requested counts
                    // as a cancellation, not an error. For example, a timeout raised while Stop is
                    // in progress gives WasCancelled true and HadError false.
                    if (linkedToken.IsCancellationRequested)
                    {
                        wasCancelled = true;
                    }
                    else
                    {
                        // A real failure is logged to the worker log and to ExceptionManager, but
                        // it is not rethrown from the task.
                        hadError = true;
                        // [LOG-07/09] El worker Plat falló por error real — PROCESO FALLIDO
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Error, _downloadRequest.Rfc, _package.Id.ToString(),
                            $"FALLIDO | {ex.GetType().Name}: {ex.Message}");
                        ExceptionManager.ManageException(ex, "WsPlatDownloadService.StartDownloadWorker");
                    }
                }
                finally
                {
                    try { linkedCts.Dispose(); } catch (ObjectDisposedException) { }

                    _isRunning = false;
                    if (!wasCancelled && !hadError)
                    {
                        // A run that completed but whose token was cancelled meanwhile is still
                        // reported as cancelled.
                        if (linkedToken.IsCancellationRequested)
                        {
                            wasCancelled = true;
                        }
                    }

                    // [LOG-09] Hilo de Descarga Plat finalizado con trabajo correcto
                    if (!wasCancelled && !hadError)
                    {
                        // Logged only when the worker ended with neither a cancellation nor an
                        // error.
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, _package.Id.ToString(),
                            $"COMPLETADO");
                    }

                    // In this path, as in CleanupServiceAsync, the service removes itself before
                    // the coordinator is notified.
                    _removeSelf?.Invoke();

                    // 1.1.11 — Reportar fin de worker al coordinador
                    await _coordinator.NotifyWorkerFinishedAsync(new WorkerFinishedArgs
                    {
                        Rfc = _downloadRequest.Rfc,
                        CompanyGuid = _downloadRequest.GuidCompany,
                        DownloadGuid = _downloadRequest.DownloadGUID,
                        ServiceKey = _serviceKey.Key,
                        ServiceQueue = new IxreNex.Models.Queue.ServiceQueueItem(_package, (EPriority)_package.Prioridad),
                        PackageId = _package.Id,
                        WasCancelled = wasCancelled,
                        HadError = hadError
                    });
                }
            });
        }

        /// <summary>
        /// Ejecuta las solicitudes de Plataforma sobre subrangos en orden FIFO.
        /// Los subrangos que agotan el límite se vuelven a subdividir hasta la profundidad máxima;
        /// los que no pueden subdividirse o fallan se registran como rangos fallidos.
        /// </summary>
        private async Task<PlatSubdivisionResult> ExecuteSubdividedRequestsPlatAsync(CancellationToken token)
        {
            // Splits the original range, then processes sub-ranges in FIFO order. Each sub-range
            // gets its own retried request and a blocking status poll, so only one sub-range is in
            // flight at a time. Ranges that ask for subdivision again are split and re-queued at
            // depth plus one.
            var subdivisionEngine = new IxreNex.XmlDowload.SAT.Domain.RangeSubdivisionStrategy();
            var initialRanges = subdivisionEngine.Subdivide(_downloadRequest.FechaInicial, _downloadRequest.FechaFinal);

            var failedRanges = new List<string>();
            int successSubRanges = 0;
            var requestIdsOk = new List<string>();
            var queue = new Queue<PlatSubdivisionWorkItem>();
            foreach (var initialRange in initialRanges)
            {
                // Initial sub-ranges start at depth 0.
                queue.Enqueue(new PlatSubdivisionWorkItem { Range = initialRange, Depth = 0 });
            }

            WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, _package.Id.ToString(),
                $"SUBDIV_PLAT_INIT | SubRangos:{initialRanges.Count}");

            while (queue.Count > 0)
            {
                // Checked once per queued item, so Stop ends the loop between sub-ranges.
                token.ThrowIfCancellationRequested();
                var workItem = queue.Dequeue();
                var range = workItem.Range;
                int depth = workItem.Depth;

                // Pausa entre requests de subrangos para no saturar a Plataforma.
                if (successSubRanges > 0 || failedRanges.Count > 0)
                {
                    // The pause applies once any sub-range has succeeded or failed. A range that
                    // was only split changes neither count, so if the first item is split, the
                    // next item still starts without a delay.
                    await Task.Delay(_resilienceConfig.SubdivisionInterRequestDelayMs, token).ConfigureAwait(false);
                }

                // Each sub-range gets a full retry cycle of its own under the same token.
                var result = await _retryEngine.ExecuteAsync(
                    async ct =>
                    {
                        ct.ThrowIfCancellationRequested();
                        var cfdiService = new IxreNex.XmlDownload.PlatformCFDI.Services.PlatformDownloadService(
                            _cfdiDownloadParameter, _impersonator);
                        cfdiService.PlatformConfiguration(_urlApi, _urlCripto);

                        // Built inside the attempt from the current range, with the same document
                        // type as the package.
                        var requestConfig = new CfdiRequestConfig
                        {
                            StartDate = range.Inicio,
                            EndDate = range.Fin,
                            TypeRequest = _package.EsEmitidos ? DocumentTypeEnum.Emitidos : DocumentTypeEnum.Recibidos
                        };

                        try
                        {
                            // An empty id is a failure with code 200, as in the main request.
                            string requestId = await cfdiService.SendRequest(requestConfig).ConfigureAwait(false);

                            return new PlatformRequestResult
                            {
                                Success = !string.IsNullOrEmpty(requestId),
                                RequestId = requestId,
                                ErrorCode = string.IsNullOrEmpty(requestId) ? 200 : (int?)null
                            };
                        }
                        catch (OperationCanceledException) { throw; }
                        catch (Exception ex)
                        {
                            // Every non-cancellation exception, FIEL errors included, becomes a
                            // failed result here.
                            return new PlatformRequestResult
                            {
                                Success = false,
                                ErrorMessage = ex.Message,
                                ErrorCode = ParsePlatformErrorCode(ex)
                            };
                        }
                    },
                    r2 => r2.ErrorCode,
                    r2 => r2.Success,
                    "WsPlat",
                    _downloadRequest.Rfc,
                    _package.Id.ToString(),
                    token).ConfigureAwait(false);

                // On success the sub-range is polled right away, before the next sub-range is
                // dequeued.
                if (result.Success)
                {
                    successSubRanges++;
                    string platRequestId = result.Value.RequestId;
                    requestIdsOk.Add(platRequestId);

                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Info, _downloadRequest.Rfc, _package.Id.ToString(),
                        $"SUBDIV_OK | SubRango:{range.Inicio:yyyy-MM-dd}~{range.Fin:yyyy-MM-dd} RequestId:{platRequestId}");

                    if (!await PollSubRangeWithoutNotifyAsync(platRequestId, token).ConfigureAwait(false))
                    {
                        // A sub-range whose status poll does not complete moves from the success
                        // count to the failures, tagged "(incomplete)".
                        successSubRanges--;
                        string incompleteRangeId = $"{range.Inicio:yyyy-MM-dd}~{range.Fin:yyyy-MM-dd}(incomplete)";
                        failedRanges.Add(incompleteRangeId);
                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(),
                            $"SUBDIV_FAIL | {incompleteRangeId}");
                    }
                }
                else if (result.Outcome == RetryOutcome.Subdivision)
                {
                    // The range is split again only while its depth is below SubdivisionMaxDepth
                    // and the engine allows it. For example, with a maximum depth of 2, a depth-2
                    // range that still asks for subdivision is recorded as "(min-range)".
                    if (depth < _resilienceConfig.SubdivisionMaxDepth && subdivisionEngine.CanSubdivide(range.Inicio, range.Fin))
                    {
                        var moreSubRanges = subdivisionEngine.Subdivide(range.Inicio, range.Fin);

                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(),
                            $"SUBDIV_RECURSE | SubRango:{range.Inicio:yyyy-MM-dd}~{range.Fin:yyyy-MM-dd} -> {moreSubRanges.Count} partes (depth:{depth + 1})");

                        foreach (var nextRange in moreSubRanges)
                        {
                            queue.Enqueue(new PlatSubdivisionWorkItem { Range = nextRange, Depth = depth + 1 });
                        }
                    }
                    else
                    {
                        string rangeId = $"{range.Inicio:yyyy-MM-dd}~{range.Fin:yyyy-MM-dd}(min-range)";
                        failedRanges.Add(rangeId);

                        WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(),
                            $"SUBDIV_TERMINAL | {rangeId} (depth:{depth})");
                    }
                }
                else
                {
                    // Other outcomes are recorded with their error code, or "unknown" when there
                    // is none.
                    string rangeId = $"{range.Inicio:yyyy-MM-dd}~{range.Fin:yyyy-MM-dd}(code:{(result.ErrorCode.HasValue ? result.ErrorCode.Value.ToString() : "unknown")})";
                    failedRanges.Add(rangeId);

                    WorkerLogger.Instance.WsPlat(WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(),
                        $"SUBDIV_FAIL | {rangeId} Outcome:{result.Outcome}");
                }
            }

            // Only leaf ranges are counted, because split parents count neither as successes nor
            // as failures. Success requires zero failures and at least one success. For example, 3
            // successes and 1 failure give Total 4 and Success false, and an empty queue gives
            // Success false.
            var finalResult = new PlatSubdivisionResult
            {
                TotalSubRanges = successSubRanges + failedRanges.Count,
                SuccessfulSubRanges = successSubRanges,
                Success = failedRanges.Count != 0 ? false : successSubRanges > 0,
                FailedRangesDescription = string.Join("; ", failedRanges)
            };

            WorkerLogger.Instance.WsPlat(finalResult.Success ? WorkerLogLevel.Info : WorkerLogLevel.Warn, _downloadRequest.Rfc, _package.Id.ToString(),
                $"SUBDIV_END | Total:{finalResult.TotalSubRanges} OK:{finalResult.SuccessfulSubRanges} Fail:{failedRanges.Count} GUIDs:[{string.Join(",", requestIdsOk)}]");

            return finalResult;
        }

        /// <summary>
        /// Overwrites the package's PlatformRequestId with this sub-request and persists it, then
        /// runs the status check without notifying the coordinator. After the loop, the package
        /// holds the id of the last sub-range polled.
        /// </summary>
        private async Task<bool> PollSubRangeWithoutNotifyAsync(string subRequestId, CancellationToken token)
        {
            _package.PlatformRequestId = subRequestId;
            await _storage.ActualizarPlatformRequestIdPaqueteAsync(_downloadRequest.Rfc, _downloadRequest.GuidCompany, _package.Id, _package.PlatformRequestId).ConfigureAwait(false);

            var workerParam = new CFDIWorkerParameter
            {
                Package = _package,
                DownloadRequest = _downloadRequest,
                CfdiDownloadParameter = _cfdiDownloadParameter
            };

            // The result of CheckCFDIPlatformStatus becomes the sub-range's completion flag.
            bool completed = await CheckCFDIPlatformStatus(workerParam, token).ConfigureAwait(false);
            return completed;
        }
        #endregion

        #region Tipos internos
        /// <summary>
        /// Resultado de una solicitud de CFDI a la Plataforma.
        /// </summary>
        private class PlatformRequestResult
        {
            public bool Success { get; set; }
            public string RequestId { get; set; }
            public string ErrorMessage { get; set; }
            /// <summary>
            /// Null when no code could be parsed from the exception. It is 200 when the request
            /// returned an empty id.
            /// </summary>
            public int? ErrorCode { get; set; }
        }

        /// <summary>
        /// Resultado agregado de la ejecución por subrangos.
        /// </summary>
        private class PlatSubdivisionResult
        {
            /// <summary>
            /// Sum of successful and failed leaf ranges.
            /// </summary>
            public int TotalSubRanges { get; set; }
            public int SuccessfulSubRanges { get; set; }
            public bool Success { get; set; }
            /// <summary>
            /// Failed range labels joined with "; ". Each label is a date range followed by a
            /// reason tag.
            /// </summary>
            public string FailedRangesDescription { get; set; }
        }

        /// <summary>
        /// Subrango pendiente con su profundidad de subdivisión.
        /// </summary>
        private class PlatSubdivisionWorkItem
        {
            public IxreNex.XmlDowload.SAT.Domain.DateRange Range { get; set; }
            /// <summary>
            /// 0 for the first split, increased by one for each further split.
            /// </summary>
            public int Depth { get; set; }
        }
        #endregion
    }
}
