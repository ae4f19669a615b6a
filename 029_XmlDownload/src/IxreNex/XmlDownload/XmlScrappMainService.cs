/*
 * Runs one scraping job for a single download request: it takes a browser context, a package and
 * its metadata list, and saves each linked CFDI XML and cancellation acuse PDF to disk.
 * ProcessPackageMetadata calls StartScrappingAsync, which checks its inputs, stops any leftover
 * task, creates a fresh CancellationTokenSource and starts ExecuteScrappingAsync as
 * _currentScrapTask; the caller then awaits that task. ProcessDownloads works through documents in
 * batches with two downloads at a time, sending each URL to DownloadCFDI or DownloadPDF and
 * stopping once the daily download limit is reported. _scrapCts, _currentScrapTask, LastUpdate and
 * IsRunning are shared state guarded by _lockObject, and StopProcessAsync cancels and clears them.
 * Subscribers learn of progress, errors and downloads through the events declared at the top.
 */
using Microsoft.Playwright;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Platforma;
using IxreNex.Playwrigh;
using IxreNex.Abstractions.Playwrigh;
using SATScrapService = SyvaTec.Web.SATScrapService;
using LoginData = SATScrapper.Common.LoginData;
using IxreNex.XmlDownload.PlatformCFDI;
using IxreNex.XmlDownload.Utilities;
using static IxreNex.XmlDownload.XmlScrappMainService;

namespace IxreNex.XmlDownload
{
    public partial class XmlScrappMainService
    {
        /// <summary>
        /// Raised by RaiseDownloadLinkExtractedEvent while _lockObject is held, so a handler on
        /// another thread that reads LastUpdate or IsRunning waits until the handler returns.
        /// </summary>
        internal delegate void DownloadLinkExtractedHandler(object sender, XmlMetadataProgressEventArgs args);
        internal event DownloadLinkExtractedHandler OnDownloadLinkExtracted;

        /// <summary>
        /// The optional Creada flag defaults to false, but RaiseMetadataExtractedEvent always
        /// passes true.
        /// </summary>
        internal delegate void MetadataExtractedHandler(object sender, XmlMetadataProgressEventArgs args, bool Creada = false);
        internal event MetadataExtractedHandler OnMetadataExtracted;

        internal delegate void ServiceDoneHandler(object sender, XmlProgressEventArgs args);
        internal event ServiceDoneHandler OnDone;

        internal delegate void ErrorHandler(object sender, XmlProgressEventArgs args);
        internal event ErrorHandler OnError;

        internal delegate void CFDIDownloadedH(object sender, XmlIncreaseCountEventArgs args);
        internal event CFDIDownloadedH OnCFDIDownloaded;

        internal delegate void ProcessStartedHandler(object sender, XmlProgressEventArgs args);

        /// <summary>
        /// Carries the download request together with the package list that RaiseScrappProgress
        /// reloads from the orchestrator.
        /// </summary>
        public event EventHandler<CFDIDownloadedEventArgs> OnScrappProgress;

        /// <summary>
        /// Reloads the packages for the request's Rfc, GuidCompany and DownloadGUID before raising,
        /// so subscribers see the current stored package state and not a cached copy.
        /// </summary>
        private async Task RaiseScrappProgress(DownloadRequest Request)
        {
            List<DownloadReqPackage> packagesByDownloadGuid = await Orchestrator.Instance.GetDownloadPackages(Request.Rfc, Request.GuidCompany, Request.DownloadGUID);
            // The request Id is zero-padded to five digits, so Id 42 becomes "00042".
            var ScrappArgs = new CFDIDownloadedEventArgs(new ScrappProgressEventArgs(Request, Request.Id.ToString("00000")), packagesByDownloadGuid);

            OnScrappProgress?.Invoke(this, ScrappArgs);
        }

        // Propiedad pública
        public int WaitRequestTime { get; set; }

        /// <summary>
        /// Backing field for LastUpdate. DownloadCFDI and DownloadPDF write it directly without the
        /// lock to record download activity.
        /// </summary>
        private DateTime lastUpdate;

        public DateTime LastUpdate
        {
            get
            {
                lock (_lockObject)
                {
                    return lastUpdate;
                }
            }
            private set
            {
                lock (_lockObject)
                {
                    lastUpdate = value;
                }
            }
        }

        public DownloadRequest downloadRequest;
        public ServiceKey serviceKey;
        public int metadataRetryMaxCount;
        public string EmitedCFDIFolderPath;
        public string ReceivedCFDIFolderPath;

        private string rfc;
        private CfdiDownloadParameter cfdiDownloadParameter;
        /// <summary>
        /// Starts at the scrappTotalRequest value passed to StartScrappingAsync and goes up by one
        /// for each file that downloads successfully.
        /// </summary>
        private int scrappingTotalCount;
        private readonly PlaywrightBrowserManager _browserManager;

        /// <summary>
        /// Task started by StartScrappingAsync. ProcessPackageMetadata,
        /// CancelAndWaitForPreviousTaskAsync and StopProcessAsync await it, and
        /// CleanupTaskResources sets it to null.
        /// </summary>
        private Task _currentScrapTask;
        /// <summary>
        /// Source of the token handed to the worker. CancelCurrentTask cancels it, and
        /// CleanupTaskResources disposes it and sets it to null.
        /// </summary>
        private CancellationTokenSource _scrapCts;
        /// <summary>
        /// Has one slot, so only one StartScrappingAsync call can run its start sequence at a time.
        /// Other callers wait up to 5 seconds.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new(1, 1); // Control de concurrencia
        /// <summary>
        /// Guards lastUpdate, _isRunning, _scrapCts, _currentScrapTask and the raising of
        /// OnDownloadLinkExtracted.
        /// </summary>
        private readonly object _lockObject = new();
        /// <summary>
        /// When true, StartScrappingAsync throws ObjectDisposedException and IsRunning reports
        /// false.
        /// </summary>
        private volatile bool _isDisposed = false;
        /// <summary>
        /// StartScrappingAsync sets this to true and StopProcessAsync sets it back to false. While
        /// it is true, new start requests are refused.
        /// </summary>
        private volatile bool _isRunning = false;

        /// <summary>
        /// Indica si la instancia está actualmente en ejecución (true) u ocupada con otro RFC.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                lock (_lockObject)
                {
                    // A disposed instance reports not running even if the running flag is still
                    // set.
                    return _isRunning && !_isDisposed;
                }
            }
            private set
            {
                lock (_lockObject)
                {
                    _isRunning = value;
                }
            }
        }

        /// <summary>
        /// Bundles everything a scraping worker needs so it can be passed as one object to
        /// ExecuteScrappingAsync and the download helpers.
        /// </summary>
        public class ScrappLinkWorkerParameter
        {
            public DownloadRequest Download { get; set; }
            public DownloadReqPackage Package { get; set; }
            public List<DownloadReqDocument> Metadata { get; set; }
            public CfdiDownloadParameter CfdiDownloadParameter { get; set; }
            public IBrowserContextInfo Context { get; set; }
            public CancellationToken CancellationToken { get; set; }

            public ScrappLinkWorkerParameter()
            {
                // With the default token the worker never sees cancellation. StartScrappingAsync
                // replaces it with the _scrapCts token.
                CancellationToken = CancellationToken.None;
            }
        }

        /// <summary>
        /// Result holder for processing one page of metadata.
        /// </summary>
        public class ProcessMetadataResponse
        {
            /// <summary>
            /// Lista de documentos (registros) que fueron procesados exitosamente.
            /// </summary>
            public List<DownloadReqDocument> Documents { get; set; }

            /// <summary>
            /// True, si la página terminó justo cuando se alcanzó el total de registros a procesar.
            /// </summary>
            public bool IsComplete { get; set; }

            /// <summary>
            /// True, si se produjo un error fatal o excepción en el procesamiento de la página.
            /// </summary>
            public bool HasError { get; set; }

            /// <summary>
            /// Detalle del error (si existe).
            /// </summary>
            public string ErrorMessage { get; set; }

            public ProcessMetadataResponse()
            {
                // Documents starts as an empty list, so readers never need to check it for null.
                Documents = new List<DownloadReqDocument>();
            }
        }

        /// <summary>
        /// Stores the request, key, CFDI parameters and browser manager. Nothing runs until
        /// ProcessPackageMetadata is called.
        /// </summary>
        public XmlScrappMainService(
            ServiceKey key,
            DownloadRequest download,
            CfdiDownloadParameter parameters,
            PlaywrightBrowserManager browserManager)
        {
            serviceKey = key;
            downloadRequest = download;
            cfdiDownloadParameter = parameters;
            // Reads Rfc from parameters directly, so passing null parameters throws here.
            rfc = parameters.Rfc;
            _browserManager = browserManager;
        }

        /// <summary>
        /// Procesa los paquetes de metadatos y descarga los CFDI y PDF utilizando minería asíncrona.
        /// </summary>
        public async Task<StepResponse> ProcessPackageMetadata(IBrowserContextInfo context, DownloadReqPackage package, List<DownloadReqDocument> metadata, int scrappTotalRequest)
        {
            // A null package is reported as a failed step instead of an exception.
            // StartScrappingAsync would otherwise throw ArgumentNullException for it.
            if (package == null)
            {
                return new StepResponse { Success = false, Message = "Paquete nulo" };
            }

            try
            {
                bool started = await StartScrappingAsync(context, package, metadata, cfdiDownloadParameter, scrappTotalRequest);
                if (!started)
                {
                    return new StepResponse { Success = false, Message = "No se pudo iniciar el scraping" };
                }

                // Esperar a que termine la tarea (llamado externo, no se cancela)
                if (_currentScrapTask != null)
                {
                    // StartScrappingAsync only waits 2 seconds after starting the task, so this
                    // await is what keeps the step open until scraping finishes. Exceptions from
                    // the task end up in the catch below and become a failed StepResponse.
                    await _currentScrapTask;
                }

                return new StepResponse { Success = true };
            }
            catch (Exception ex)
            {
                // This also catches the argument exceptions thrown by StartScrappingAsync, so
                // callers always get a StepResponse and never an exception.
                return new StepResponse { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Método asíncrono para iniciar la tarea de scraping.
        /// Usa SemaphoreSlim para evitar ejecuciones concurrentes para diferentes RFCs.
        /// </summary>
        private async Task<bool> StartScrappingAsync(IBrowserContextInfo context, DownloadReqPackage package, List<DownloadReqDocument> metadata, CfdiDownloadParameter cfdiDownloadParameter, int scrappTotalRequest)
        {
            // These checks run before the semaphore is taken, so invalid input throws straight to
            // the caller without raising OnError. The cfdiDownloadParameter parameter hides the
            // field of the same name, so the null check and the worker parameter use the value
            // passed in.
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(XmlScrappMainService));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            if (metadata == null)
            {
                throw new ArgumentNullException(nameof(metadata));
            }

            if (cfdiDownloadParameter == null)
            {
                throw new InvalidOperationException("Parámetros CFDI no inicializados");
            }

            // Intentar adquirir el semáforo (control de concurrencia)
            bool semaphoreAcquired = await _semaphore.WaitAsync(TimeSpan.FromSeconds(5));
            // If the 5-second wait times out, the failure is reported through OnError and false is
            // returned. No exception is thrown.
            if (!semaphoreAcquired)
            {
                RaiseErrorEvent(package, "No se pudo adquirir el semáforo en 5 segundos");
                return false;
            }

            try
            {
                // Verificar que no haya otra tarea ejecutándose
                if (IsRunning)
                {
                    // A run that has already started is never interrupted here. Only
                    // StopProcessAsync clears IsRunning.
                    RaiseErrorEvent(package, "Ya hay una operación de scraping en curso");
                    return false;
                }

                // Cancelar y esperar cualquier tarea anterior
                await CancelAndWaitForPreviousTaskAsync();

                // Inicializar estado
                LastUpdate = DateTime.Now;
                // The counter continues from the caller's total, so a caller passing 120 sees the
                // count go 121, 122 and so on as files download.
                scrappingTotalCount = scrappTotalRequest;
                IsRunning = true;

                // Crear nuevos tokens para esta operación
                _scrapCts = new CancellationTokenSource();

                // Preparar parámetros
                var requestConfig = new ScrappLinkWorkerParameter
                {
                    Package = package,
                    Download = downloadRequest,
                    Metadata = metadata,
                    CfdiDownloadParameter = cfdiDownloadParameter,
                    Context = context,
                    CancellationToken = _scrapCts.Token
                };

                // Registrar callback de cancelación
                _scrapCts.Token.Register(() =>
                {
                });

                // Iniciar tarea asíncrona
                _currentScrapTask = ExecuteScrappingAsync(requestConfig);

                // Breve espera para confirmar que la tarea arrancó correctamente
                await Task.Delay(2000);

                // The semaphore is released in finally once this returns, so it only covers the
                // start sequence. Two runs are kept from overlapping by the IsRunning check, not
                // by the semaphore.
                return true;
            }
            catch (Exception ex)
            {
                // Si hubo error al adquirir o ejecutar, liberar semáforo
                if (semaphoreAcquired)
                {
                    _semaphore.Release();
                }

                ExceptionManager.ManageException(ex, "StartScrappingAsync");
                RaiseErrorEvent(package, ex.Message);
                return false;
            }
            finally
            {
                // Siempre liberar el semáforo cuando la operación termine
                // (sea éxito, error o cancelación)
                if (semaphoreAcquired)
                {
                    // Runs on every exit path, including the early returns when IsRunning is
                    // already true.
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Because this handler is async void, the code raising the event cannot await it or catch
        /// its exceptions.
        /// </summary>
        private async void ScrapService_OnScrappProgress(object sender, CFDIDownloadedEventArgs e)
        {
            // Turns a progress notification from the scrap service into this instance's
            // OnScrappProgress event, with freshly loaded packages.
            await RaiseScrappProgress(e.EventArgs.Request);
        }

        /// <summary>
        /// Cancela la tarea de scraping actual de forma segura.
        /// </summary>
        private void CancelCurrentTask()
        {
            // Taking the lock keeps CleanupTaskResources from disposing _scrapCts between the null
            // check and Cancel. A source that is already cancelled is left alone.
            lock (_lockObject)
            {
                if (_scrapCts != null && !_scrapCts.IsCancellationRequested)
                {
                    _scrapCts.Cancel();
                }
            }
        }

        /// <summary>
        /// Cancela y espera a que termine la tarea anterior si existe.
        /// </summary>
        private async Task CancelAndWaitForPreviousTaskAsync()
        {
            try
            {
                // The previous task is cancelled first and then awaited, so it has stopped before
                // its token source is disposed.
                CancelCurrentTask();

                if (_currentScrapTask != null)
                {
                    await _currentScrapTask;
                }

                // This runs whether or not the awaited task failed, so the next run always starts
                // with no stale source or task.
                CleanupTaskResources();
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "CancelAndWaitForPreviousTaskAsync");
                CleanupTaskResources();
            }
        }

        /// <summary>
        /// Limpia los recursos de la tarea actual.
        /// </summary>
        private void CleanupTaskResources()
        {
            lock (_lockObject)
            {
                // Disposing the source is wrapped so that disposing it twice is harmless. The
                // fields are cleared inside the same lock that CancelCurrentTask uses.
                if (_scrapCts != null)
                {
                    try
                    {
                        // Dispose is called after the task has been awaited, so the token it holds
                        // is no longer in use.
                        _scrapCts.Dispose();
                    }
                    catch (ObjectDisposedException)
                    {
                        // Ya estaba dispuesto
                    }

                    _scrapCts = null;
                }

                _currentScrapTask = null;
            }
        }

        /// <summary>
        /// Detiene el proceso de scraping y realiza el proceso de descarga. Este método corre en segundo plano y no bloquea la aplicación.
        /// </summary>
        public async Task StopProcessAsync()
        {
            // Steps run in order: cancel, await the task, release resources, clear IsRunning.
            // IsRunning is only cleared after the task has ended, so a new start cannot overlap
            // it.
            try
            {
                CancelCurrentTask();
                if (_currentScrapTask != null)
                {
                    await _currentScrapTask;
                }

                CleanupTaskResources();
                // Only after this line can StartScrappingAsync accept a new run.
                IsRunning = false;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "StopProcessAsync");
                CleanupTaskResources();
                IsRunning = false;
            }
        }

        /// <summary>
        /// Versión síncrona del StopProcessAsync (sin garantizar la espera completa de la tarea).
        /// </summary>
        public void StopProcess()
        {
            // The returned task is discarded, so this returns before the worker stops.
            // StopProcessAsync logs its own exceptions, so the catch here only sees errors thrown
            // while starting the call.
            try
            {
                // Fire & forget para evitar problemas de deadlock en el hilo principal
                _ = StopProcessAsync();
            }
            catch (Exception e)
            {
                // Exceptions go to the shared ExceptionManager and are not rethrown.
                ExceptionManager.ManageException(e, "StopProcess");
            }
        }

        /// <summary>
        /// Detiene el proceso forzadamente (similar a matar el navegador).
        /// </summary>
        public void KillPlaywright()
        {
            // Con el nuevo modelo basado en tareas, simplemente llamamos a StopProcess,
            // ya que no mantenemos una instancia propia del navegador.
            StopProcess();
        }

        /// <summary>
        /// Configuración de Playwright, incluido el modo Headless, si en la config está activado usará Firefox como navegador.
        /// </summary>
        private SatPlaywrightConf GetConfPlaywright(ScrappLinkWorkerParameter requestConfig)
        {
            // The package inside requestConfig is also dereferenced below, so a config without a
            // package throws NullReferenceException.
            if (requestConfig == null)
                throw new ArgumentNullException(nameof(requestConfig), "La configuración de solicitud no puede ser nula.");

            // Timing, URLs and the download folder come from the orchestrator's global parameters.
            // Only the scrape purpose and the login data depend on this request.
            var playwrightConfig = new SatPlaywrightConf
            {
                DelayBetweenActions = Orchestrator.Instance._parameters.DelayBetweenActions,
                DelayBetweenInputs = Orchestrator.Instance._parameters.DelayBetweenInputs,
                DelayWaitPage = Orchestrator.Instance._parameters.DelayWaitPage,
                DownloadFoder = Orchestrator.Instance._parameters.DbLocation,
                ScrapPurpose = requestConfig.Package.EsRecibidos
                               ? ESatScrapPurpose.CfdisRecibidos
                               : ESatScrapPurpose.CfdiEmitidos,
                UrlEmitidos = Orchestrator.Instance._parameters.ScrapUrlEmitidos,
                UrlMetadata = Orchestrator.Instance._parameters.ScrapUrlMetadata,
                UrlRecibidos = Orchestrator.Instance._parameters.ScrapUrlRecibidos,
                UrlFielLogin = Orchestrator.Instance._parameters.ScrapFielLogin,
                UrlBase = Orchestrator.Instance._parameters.ScrapUrlBase,
                LoginData = new LoginData
                {
                    Password = cfdiDownloadParameter?.Password,
                    Cer = cfdiDownloadParameter?.PathCert,
                    Key = cfdiDownloadParameter?.PathKey,
                    RFC = cfdiDownloadParameter?.Rfc
                }
            };

            // File.Exists returns false for a null path, so missing certificate or key settings
            // fail here with the RFC named in the message.
            if (!File.Exists(playwrightConfig.LoginData.Cer) || !File.Exists(playwrightConfig.LoginData.Key))
            {
                throw new Exception("No se encontraron los archivos de certificado y llave para " + playwrightConfig.LoginData.RFC);
            }

            return playwrightConfig;
        }

        /// <summary>
        /// Descarga en lotes los archivos xml y acuses de los documentos que tienen enlace de descarga.
        /// </summary>
        private async Task ProcessDownloads(IBrowserContextInfo context, SatPlaywrightConf _playwrightConfig, List<DownloadReqDocument> documents, ScrappLinkWorkerParameter args, SATScrapService scrapService)
        {
            // The local token source is separate from args.CancellationToken and is cancelled only
            // when a download reports the daily limit. It stops the remaining documents and
            // batches.
            try
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCRAPING] Descargando archivo xml o acuse para RFC:{args.Download.Rfc} Package:{args.Package.Id}");
                DateTime lastUpdate = DateTime.Now;
                var cancellationTokenSource = new CancellationTokenSource();
                object lockObject = new object();
                var downloadsPerBatch = 15;

                // Allows two downloads at once. The loop waits on it before starting each task, so
                // starting a new task also waits for a free slot.
                using (var batchSemaphore = new SemaphoreSlim(2, 2))
                {
                    // Procesar los elementos en lotes
                    for (int i = 0; i < documents.Count; i += downloadsPerBatch)
                    {
                        // Groups of 15 are taken in order. For 40 documents the batches hold 15,
                        // 15 and 10, with a 500 ms pause after the first two only.
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            break;
                        }

                        var batchItems = documents.Skip(i).Take(downloadsPerBatch).ToList();
                        var tasks = new List<Task>();

                        foreach (var document in batchItems)
                        {
                            if (cancellationTokenSource.Token.IsCancellationRequested)
                            {
                                break;
                            }

                            await batchSemaphore.WaitAsync();

                            var downloadTask = Task.Run(async () =>
                            {
                                try
                                {
                                    lock (lockObject)
                                    {
                                        lastUpdate = DateTime.Now;
                                    }

                                    // Documents not flagged ScrapWaitLink or without a URL are
                                    // skipped without any event, but they still release their slot
                                    // in finally.
                                    if (document.ScrapWaitLink && !string.IsNullOrEmpty(document.UrlDescarga))
                                    {
                                        bool downloaded = false;
                                        bool hasLimitBeenReached = false;

                                        if (document.UrlDescarga == ".")
                                        {
                                            // A "." URL becomes empty. It then matches no pattern,
                                            // so fileType stays "Desconocido", neither download
                                            // runs, and no event is raised.
                                            document.UrlDescarga = string.Empty;
                                        }

                                        // Definir el tipo de archivo con base en la URL
                                        string fileType = "Desconocido";
                                        // The type comes only from the URL: "RecuperaCfdi.aspx"
                                        // means an XML CFDI, and either cancellation acuse page
                                        // means a PDF.
                                        if (document.UrlDescarga != null)
                                        {
                                            if (document.UrlDescarga.Contains("RecuperaCfdi.aspx"))
                                            {
                                                fileType = "CFDI";
                                            }
                                            else if (document.UrlDescarga.Contains("AcuseSolicitudCancelacion.aspx") || document.UrlDescarga.Contains("AcuseCancelacion.aspx"))
                                            {
                                                fileType = "Acuse";
                                            }
                                        }

                                        // Verificar si se ha cancelado antes de iniciar la descarga
                                        if (cancellationTokenSource.Token.IsCancellationRequested)
                                        {
                                            // Another task may have hit the limit while this one
                                            // waited for its slot. In that case this task leaves
                                            // without downloading.
                                            return;
                                        }

                                        switch (fileType)
                                        {
                                            // Both helpers return the tuple as (limit reached,
                                            // downloaded), and it is unpacked in that order.
                                            case "Acuse":
                                                (hasLimitBeenReached, downloaded) = await DownloadPDF(context, _playwrightConfig, document, args, scrapService);
                                                break;
                                            case "CFDI":
                                                (hasLimitBeenReached, downloaded) = await DownloadCFDI(context, _playwrightConfig, document, args, scrapService);
                                                break;
                                        }

                                        if (downloaded || hasLimitBeenReached)
                                        {
                                            // The downloaded flag decides whether subscribers
                                            // increase their count. A limit hit alone is also
                                            // reported so they can show it.
                                            RaiseCFDIDownloadedEvent(args.Download, downloaded, hasLimitBeenReached);
                                        }

                                        bool limitReached = false;
                                        lock (lockObject)
                                        {
                                            if (hasLimitBeenReached)
                                            {
                                                // When the limit is reached, the document is marked
                                                // and the package is set to retry two hours later: a
                                                // hit at 10:00 gives a retry time of 12:00.
                                                document.ScrapLimite = true;
                                                document.FechaScrapLimite = DateTime.Now;
                                                args.Package.ReintenarDespuesde = DateTime.Now.AddHours(2);

                                                // Mensaje visible para el usuario
                                                downloadRequest.Estatus = "Límite diario alcanzado. Proceso alterno en progreso";
                                                limitReached = true;
                                            }
                                        }

                                        // Publicar estado de progreso si se activó el límite
                                        if (limitReached)
                                        {
                                            // Progress is raised outside the lock, because
                                            // RaiseScrappProgress awaits a call to the
                                            // orchestrator.
                                            await RaiseScrappProgress(downloadRequest);
                                        }

                                        if (hasLimitBeenReached)
                                        {
                                            // Cancelling stops this batch's remaining tasks and
                                            // every later batch. The Task.WhenAll call or the
                                            // pause between batches may then throw
                                            // OperationCanceledException, which the catch below
                                            // treats as a pause.
                                            cancellationTokenSource.Cancel();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionManager.ManageException(ex, "ProcessDownloads");
                                }
                                finally
                                {
                                    batchSemaphore.Release();
                                }
                            },
                            cancellationTokenSource.Token);

                            tasks.Add(downloadTask);
                        }

                        await Task.WhenAll(tasks);

                        // Pequeña pausa entre lotes para no bloquear completamente la interfaz.
                        if (i + downloadsPerBatch < documents.Count && !cancellationTokenSource.Token.IsCancellationRequested)
                        {
                            // The pause takes the same token, so a cancellation during the wait
                            // ends the whole loop through OperationCanceledException.
                            await Task.Delay(500, cancellationTokenSource.Token);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Operación cancelada intencionalmente
                ExceptionManager.ManageException(null, "Descarga pausada debido a límite alcanzado.");
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged and not rethrown. The caller continues as if the
                // download phase had finished.
                ExceptionManager.ManageException(ex, "Error general en la descarga.");
            }
        }

        /// <summary>
        /// Descargar el CFDI.
        /// </summary>
        private async Task<(bool, bool)> DownloadCFDI(IBrowserContextInfo context, SatPlaywrightConf _playwrightConfig, DownloadReqDocument downloadItem, ScrappLinkWorkerParameter args, SATScrapService scrapService)
        {
            // EmitedCFDIFolderPath and ReceivedCFDIFolderPath are not set by the constructor and
            // must be assigned before downloads. Trim on a null path throws before the try, so the
            // exception reaches the catch in ProcessDownloads.
            lastUpdate = DateTime.Now;
            // The file goes under the request directory plus the emitted or received subfolder,
            // chosen by EsEmitidos. The folder is created when missing.
            string path = args.Download.Directorio.Trim();
            if (downloadItem.EsEmitidos)
            {
                path = Path.Combine(path, EmitedCFDIFolderPath.Trim());
            }
            else
            {
                path = Path.Combine(path, ReceivedCFDIFolderPath.Trim());
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Files are named by UUID, so a CFDI whose XML already exists is skipped and reported
            // as neither downloaded nor limited.
            string filePath = Path.Combine(path, $"{downloadItem.Uuid}.xml");

            bool limit = false, isAcuse = false;
            try
            {
                lastUpdate = DateTime.Now;

                // Nothing is requested when the worker token is already cancelled. The result then
                // stays (false, false).
                if (!File.Exists(filePath) && !args.CancellationToken.IsCancellationRequested)
                {
                    lastUpdate = DateTime.Now;
                    (bool success, bool limitReached, string error) =
                      await scrapService.DownloadByUrlCFDI(context, _playwrightConfig, filePath, downloadItem.UrlDescarga);

                    // The limit flag is kept even when the download failed, so ProcessDownloads
                    // can stop every other download. The error text from the service is not used.
                    limit = limitReached;

                    if (success && !args.CancellationToken.IsCancellationRequested)
                    {
                        lastUpdate = DateTime.Now;
                        isAcuse = true;
                        scrappingTotalCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed download is logged and reported as not downloaded. Its limit flag keeps
                // any value already set.
                ExceptionManager.ManageException(ex, "ProcessDownloads");
            }

            return (limit, isAcuse);
        }

        /// <summary>
        /// Descargar el acuse.
        /// </summary>
        private async Task<(bool, bool)> DownloadPDF(IBrowserContextInfo context, SatPlaywrightConf _playwrightConfig, DownloadReqDocument downloadItem, ScrappLinkWorkerParameter args, SATScrapService scrapService)
        {
            // Same folder rules as DownloadCFDI, including the requirement that the two folder
            // path fields are set before use.
            lastUpdate = DateTime.Now;
            string path = args.Download.Directorio.Trim();
            if (downloadItem.EsEmitidos)
            {
                path = Path.Combine(path, EmitedCFDIFolderPath.Trim());
            }
            else
            {
                path = Path.Combine(path, ReceivedCFDIFolderPath.Trim());
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The "acusesolcan_" prefix keeps the acuse PDF apart from the XML of the same UUID in
            // the same folder.
            string filePath = Path.Combine(path, $"acusesolcan_{downloadItem.Uuid}.pdf");

            bool limit = false, isAcuse = false;
            try
            {
                lastUpdate = DateTime.Now;

                // An acuse PDF that is already on disk is skipped, which makes reruns resume where
                // they stopped.
                if (!File.Exists(filePath) && !args.CancellationToken.IsCancellationRequested)
                {
                    lastUpdate = DateTime.Now;
                    (bool success, bool limitReached) =
                      await scrapService.DownloadByUrlPDF(context, _playwrightConfig, filePath, downloadItem.UrlDescarga);

                    // The PDF service returns only success and the limit flag, and both are passed
                    // back to ProcessDownloads.
                    limit = limitReached;

                    if (success && !args.CancellationToken.IsCancellationRequested)
                    {
                        lastUpdate = DateTime.Now;
                        isAcuse = true;
                        scrappingTotalCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "ProcessDownloads");
            }

            return (limit, isAcuse);
        }

        /// <summary>
        /// Handlers run while _lockObject is held. Handlers on the same thread can still read the
        /// locked properties, because the lock can be re-entered by the thread that holds it.
        /// </summary>
        public void RaiseDownloadLinkExtractedEvent(EDownloadProgress progress, DownloadReqPackage package, DownloadReqDocument document = null)
        {
            lock (_lockObject)
            {
                OnDownloadLinkExtracted?.Invoke(this, new(progress, downloadRequest, package, document: document));
            }
        }

        /// <summary>
        /// Alerta
        /// </summary>
        private void RaiseDoneEvent(EDownloadProgress estatus, string message = null)
        {
            // Done notifications name no package, so subscribers get only the request and the
            // status.
            OnDone?.Invoke(this, new XmlProgressEventArgs(estatus, null, downloadRequest, message));
        }

        /// <summary>
        /// Alerta.
        /// </summary>
        private void RaiseErrorEvent(DownloadReqPackage package, string message = null)
        {
            // Always reported with status ERROR. package may be the one that failed to start.
            OnError?.Invoke(this, new XmlProgressEventArgs(EDownloadProgress.ERROR, package, downloadRequest, message));
        }

        /// <summary>
        /// Subscribers always receive Creada set to true through this method.
        /// </summary>
        public void RaiseMetadataExtractedEvent(EDownloadProgress progress, DownloadReqPackage package, List<DownloadReqDocument> metadaList = null)
        {
            // Liamar actualizar gui package...
            OnMetadataExtracted?.Invoke(this, new(progress, downloadRequest, package, metadaList), true);
        }

        /// <summary>
        /// increaseScrapCount tells subscribers whether to count one more downloaded file, and
        /// limitReached flags the daily limit for the same request.
        /// </summary>
        public void RaiseCFDIDownloadedEvent(DownloadRequest request, bool increaseScrapCount = false, bool limitReached = false)
        {
            // Llamar actualizar gui
            OnCFDIDownloaded?.Invoke(this, new XmlIncreaseCountEventArgs(request, increaseScrapCount, limitReached));
        }
    }
}
