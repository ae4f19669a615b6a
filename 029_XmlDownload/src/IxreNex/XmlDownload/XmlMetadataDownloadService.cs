/*
 * Requests SAT metadata and CFDI downloads for one package, polls each request until the SAT
 * answers, then fetches and stores the results, reporting progress through events. ProcessDownload
 * sends both requests concurrently and keeps the returned request ids on the package. For each
 * type that succeeded and is still pending, it starts a BackgroundWorker that runs CheckDownload.
 * CheckDownload polls the request status, saving the status code on every poll, and on a usable
 * answer hands off to DownloadMetadata or DownloadCfdi. DownloadCfdi splits each returned file
 * into single comprobante XMLs, saves each under its UUID and merges it into the package's
 * document records, up to four files at a time. The same package object is changed by
 * ProcessDownload, the workers and the parallel file loop, and lastUpdate is reset at each stage.
 */
using Microsoft.Playwright;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Platforma;
using IxreNex.XmlDowload.SAT;
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.PlatformCFDI;
using IxreNex.XmlDownload.PlatformCFDI.Services;
using IxreNex.XmlDownload.Utilities;
using SyvaTec.Storage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common;

namespace IxreNex.XmlDownload
{
    partial class XmlMetadataDownloadService : IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries.IWsSatDownloadService
    {
        internal delegate void ProcessUpdateHandler(object sender, XmlProgressEventArgs args);
        /// <summary>
        /// Carries the Creada flag to subscribers; every call in this class passes false.
        /// </summary>
        internal delegate void MetadataExtractedHandler(object sender, XmlMetadataProgressEventArgs args, bool Creada = false);
        internal delegate void ErrorHandler(object sender, XmlProgressEventArgs args);
        internal delegate void ServiceDoneHandler(object sender, XmlProgressEventArgs args);

        public event EventHandler<XmlProgressEventArgs>? OnProcessStarted;
        internal event ProcessUpdateHandler? OnProcessUpdate;
        internal event MetadataExtractedHandler? OnMetadataExtracted;
        internal event IxreNex.Abstractions.Orchestrator.CFDIDownloadedHandler? OnCFDIDownloaded;
        internal event ServiceDoneHandler? OnDone;
        public event EventHandler<XmlProgressEventArgs>? OnError;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep between unanswered status polls in CheckDownload; 0
        /// polls again at once.
        /// </summary>
        public int WaitRequestTime { set; get; }
        /// <summary>
        /// Only stores its inputs and creates metadataWorker without any handlers; the per-request
        /// workers are built later, in StartDownloadWorker.
        /// </summary>
        public XmlMetadataDownloadService(ServiceKey key, DownloadRequest _download, CfdiDownloadParameter cfdiDownloadParameter, IxreNex.Models.Connect.GlobalParameters parameters)
        {
            metadataWorker = new BackgroundWorker();
            _serviceKey = key;
            _downloadRequest = _download;
            _cfdiDownloadParameter = cfdiDownloadParameter;
            _parameters = parameters;
        }

        internal BackgroundWorker metadataWorker;
        internal DownloadRequest _downloadRequest;
        internal ServiceKey _serviceKey;
        /// <summary>
        /// Rebuilt empty at the start of each DownloadCfdi call and filled by the parallel XML
        /// loop, so it only holds the records created by the latest CFDI download on this instance.
        /// </summary>
        private List<DownloadReqDocument>? _newCfdiDocuments;
        private readonly IxreNex.Models.Connect.GlobalParameters _parameters;

        internal CfdiDownloadParameter _cfdiDownloadParameter;
        /// <summary>
        /// Upper bound on unanswered status polls per worker. The constructor does not set it, so
        /// it stays 0 unless assigned, and at 0 the first unanswered poll already gives up.
        /// </summary>
        internal int metadataRetryMaxCount;
        /// <summary>
        /// Reset at nearly every step of requesting, polling and downloading, so it holds the time
        /// of the most recent activity on any worker of this instance.
        /// </summary>
        internal DateTime lastUpdate;
        private Func<string, DownloadReqPackage, DownloadRequest, Task<List<DownloadReqDocument>>>? _packageProcessor;

        /// <summary>
        /// Optional hook that ProcessSingleXml calls, blocking, with the saved file path after each
        /// XML is written; when null, files are only saved and recorded.
        /// </summary>
        public Func<string, DownloadReqPackage, DownloadRequest, Task<List<DownloadReqDocument>>>? PackageProcessor
        {
            get { return _packageProcessor; }
            set { _packageProcessor = value; }
        }

        // Método principal para una ejecución en paralelo

        public async Task<StepResponse> ProcessDownload(DownloadReqPackage package)
        {
            // A null package returns Success false with no event raised and no retry count
            // touched.
            var response = new StepResponse();
            if (package != null)
            {
                // The started event fires before either request is sent, so subscribers see INICIO
                // even when both requests later fail.
                RaiseProcessStartedEvent(EDownloadProgress.INICIO, package);
                lastUpdate = DateTime.Now;

                // Ejecutar ambas solicitudes en paralelo
                var metadataTask = ExecuteRequestSafeAsync(new SatDownloadService(_cfdiDownloadParameter), package, DownloadTypeEnum.Metadata);
                // Each request gets its own SatDownloadService instance so the two concurrent
                // calls do not share a client.
                var cfdiTask = ExecuteRequestSafeAsync(new SatDownloadService(_cfdiDownloadParameter), package, DownloadTypeEnum.CFDI);

                // Esperar a que ambas terminen
                await Task.WhenAll(metadataTask, cfdiTask);

                // Procesar resultados
                var metadataResult = metadataTask.Result;
                // Reading Result here does not block, because WhenAll has already finished and
                // ExecuteRequestSafeAsync turns every exception into a failed result rather than a
                // faulted task.
                var cfdiResult = cfdiTask.Result;

                // Guardar RequestIds si tuvieron éxito
                if (metadataResult.Success)
                {
                    package.SATMetadataRequestId = metadataResult.RequestId; // metadata
                }
                // Ids are stored per type, so on a partial success the next call to
                // ProcessDownload reuses the stored id in ExecuteRequestAsync and only resends the
                // request that failed.
                if (cfdiResult.Success)
                {
                    package.SATCfdiDocumentId = cfdiResult.RequestId; // cfdi (aseguramos que quede en SATCfdiDocumentId)
                }

                // Determinar resultado final
                if (metadataResult.Success || cfdiResult.Success)
                {
                    // Any single success counts as a successful step; the message tells which half
                    // failed.
                    response.Success = true;
                    response.Message = BuildPartialMessage(metadataResult, cfdiResult);
                    lastUpdate = DateTime.Now;

                    // Iniciar workers solo para los que tuvieron éxito y se tienen habilitados
                    if (metadataResult.Success && !package.MetadataDescargada && package.SATMetadataCodigoSolicitud != 5004 && _parameters.SATCaptureMetadataResponse)
                    {
                        package.SATMetadataRequestId = metadataResult.RequestId;
                        // A worker starts only if the request succeeded, metadata is not yet
                        // downloaded, the last saved status code is not 5004, and capture is
                        // enabled in the global parameters.
                        StartDownloadWorker(package, DownloadTypeEnum.Metadata);
                    }
                    if (cfdiResult.Success && !package.CFDIDescargada && package.SATCfdiCodigoSolicitud != 5005 && _parameters.SATCaptureCfdiResponse)
                    {
                        package.SATCfdiDocumentId = cfdiResult.RequestId;
                        // Same rule for CFDI, with 5005 as the excluded code and the CFDI capture
                        // flag.
                        StartDownloadWorker(package, DownloadTypeEnum.CFDI);
                    }
                }
                else
                {
                    // Ambos fallaron
                    response.Success = false;
                    response.Message = "Metadata y CFDI fallaron";
                    package.MetadataRetryCount = Math.Min(255, package.MetadataRetryCount + 1);
                    RaiseErrorEvent(package, $"Metadata: {metadataResult.ErrorMessage} | CFDI: {cfdiResult.ErrorMessage}");
                }
            }
            else
            {
                response.Success = false;
                response.Message = "Paquete nulo";
            }

            return response;
        }

        /// <summary>
        /// Turns every exception from ExecuteRequestAsync into a failed result that keeps only the
        /// message, after logging it, so Task.WhenAll in ProcessDownload never throws.
        /// </summary>
        private async Task<RequestExecutionResult> ExecuteRequestSafeAsync(SatDownloadService cfdiService, DownloadReqPackage package, DownloadTypeEnum downloadType)
        {
            try
            {
                string requestId = await ExecuteRequestAsync(cfdiService, package, downloadType);
                return new RequestExecutionResult { Success = true, RequestId = requestId };
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"Error en solicitud {downloadType}");
                return new RequestExecutionResult { Success = false, ErrorMessage = ex.Message };
            }
        }

        private async Task<string> ExecuteRequestAsync(SatDownloadService cfdiService, DownloadReqPackage package, DownloadTypeEnum downloadType)
        {
            try
            {
                // Picks one of four request types from two inputs: the download type and whether
                // the package is Emitidos, e.g. CFDI with EsEmitidos false gives Recibidos_Cfdi.
                var requestType = downloadType == DownloadTypeEnum.Metadata
                    ? (package.EsEmitidos ? DocumentTypeEnum.Emitidos_Metadata : DocumentTypeEnum.Recibidos_Metadata)
                    : (package.EsEmitidos ? DocumentTypeEnum.Emitidos_Cfdi : DocumentTypeEnum.Recibidos_Cfdi);

                string documentId = downloadType == DownloadTypeEnum.Metadata ? package.SATMetadataRequestId : package.SATCfdiDocumentId;
                // An id already on the package is returned as is, with no new request sent to the
                // SAT.
                if (!string.IsNullOrEmpty(documentId))
                    return documentId;

                var cfdiDownloadManagerType = downloadType == DownloadTypeEnum.Metadata
                    ? CfdiDownloadManagerType.TODOS
                    : (_downloadRequest.SoloElementosCancelados == true
                        ? CfdiDownloadManagerType.CANCELADO
                        : CfdiDownloadManagerType.VIGENTES);

                var requestConfig = new CfdiRequestConfig
                {
                    StartDate = _downloadRequest.FechaInicial,
                    EndDate = _downloadRequest.FechaFinal,
                    TypeRequest = requestType,
                    DocumentStatus = cfdiDownloadManagerType
                };

                // The id returned here becomes SATMetadataRequestId or SATCfdiDocumentId in
                // ProcessDownload, and CheckDownload polls with it later.
                string result = await cfdiService.SendRequest(requestConfig);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Builds a cancellable worker, registers it in _downloadWorkers under a lock, and runs
        /// CheckDownload on a pool thread with the package, the request and the type. The update
        /// event is raised right after the start, on the caller's thread, not when the worker
        /// finishes.
        /// </summary>
        private void StartDownloadWorker(DownloadReqPackage package, DownloadTypeEnum type)
        {
            BackgroundWorker bw = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };
            lock (_downloadWorkers) _downloadWorkers.Add(bw);
            bw.DoWork += new DoWorkEventHandler(CheckDownloadWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            bw.RunWorkerAsync(new MetadataWorkerParameter
            {
                Package = package,
                Download = _downloadRequest,
                DownloadType = type
            });
            RaiseProcessUpdateEvent(package);
        }

        private static readonly object _logLock = new object();

        /// <summary>
        /// Runs on the worker thread. After CheckDownload returns, a pending cancel marks the run
        /// as cancelled, so RunWorkerCompleted skips the done event.
        /// </summary>
        private void CheckDownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            var param = (MetadataWorkerParameter)e.Argument;

            e.Result = CheckDownload(bw, param);

            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The done event is raised only when the worker produced a parameter. CheckDownload
            // returns one on every path; a cancelled worker (its service stopped) has no result to
            // read, and raises nothing.
            var parameter = e.Cancelled ? null : e.Result as MetadataWorkerParameter;
            if (parameter != null)
            {
                var estatus = parameter.DownloadType == DownloadTypeEnum.CFDI ? EDownloadProgress.CFDI : EDownloadProgress.METADATA;
                RaiseDoneEvent(estatus);
            }
        }

        /// <summary>
        /// Acts only on metadataWorker: cancels it when it is running, otherwise disposes it. The
        /// per-request workers started by StartDownloadWorker are not touched here.
        /// </summary>
        public void stopProcess()
        {
            if (metadataWorker.IsBusy)
            {

                metadataWorker.CancelAsync();
            }
            else
            {
                // Dispose when possible.
                metadataWorker.Dispose();
            }
        }

        /// <summary>
        /// Polls the SAT until it answers, gives up after metadataRetryMaxCount unanswered polls,
        /// or is cancelled; then routes the answer to the download step. It returns the same
        /// parameter object on every path, so RunWorkerCompleted can report which type finished.
        /// </summary>
        private MetadataWorkerParameter CheckDownload(BackgroundWorker bw, MetadataWorkerParameter requestConfig)
        {
            bool downloadDone = false;
            VerifySatResponse? satResponse = null;
            SatDownloadService cfdiService = new SatDownloadService(_cfdiDownloadParameter);
            int requestCount = 0;

            string failureMessage = "";

            try
            {
                do
                {
                    lastUpdate = DateTime.Now;
                    string documentId = requestConfig.DownloadType == DownloadTypeEnum.Metadata ? requestConfig.Package.SATMetadataRequestId : requestConfig.Package.SATCfdiDocumentId;
                    // Wait blocks this worker thread; a failure inside the task comes out as an
                    // AggregateException and lands in the catch below.
                    var checkResponse = cfdiService.GetRequestStatus(documentId);
                    checkResponse.Wait();
                    satResponse = checkResponse.Result;

                    if (requestConfig.DownloadType == DownloadTypeEnum.Metadata)
                    {
                        // The latest code is persisted on every poll, not only on the final one: SAT's
                        // CodigoEstadoSolicitud (5000, 5004, 5005, ...), which 028's reply names CodigoMensaje.
                        requestConfig.Package.SATMetadataCodigoSolicitud = (int)satResponse.CodigoMensaje;
                        UpdatePackage_SATMetadataCodigoSolicitud(requestConfig.Package);
                    }
                    else
                    {
                        // The CFDI code is saved on every poll, the same way as the metadata code
                        // above.
                        requestConfig.Package.SATCfdiCodigoSolicitud = (int)satResponse.CodigoMensaje;
                        UpdatePackage_SATCfdiCodigoSolicitud(requestConfig.Package);
                        // Detectar si NO hay CFDIs
                        if ((int)satResponse.CodigoMensaje == 5011 && satResponse.NumeroCFDIs == 0)
                        {
                            requestConfig.Package.EstatusDescarga = (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO;
                            requestConfig.Package.TotalDocumentos = 0;

                            RaiseMetadataExtractedEvent(
                                EDownloadProgress.COMPLETADO,
                                requestConfig.Package,
                                false,
                                null
                            );

                            // Setting downloadDone ends the loop after this pass even when
                            // responseReceived is false, and the answer then goes through the
                            // valid-response checks below.
                            downloadDone = true; // terminamos
                        }
                    }


                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSSAT] RFC:{requestConfig.Download.Rfc} - Solicitud: {requestConfig.Download.Id} {requestConfig.DownloadType} {(requestConfig.Package.EsEmitidos ? "Emitidos" : "Recibidos")} {documentId} Estado: {satResponse.CodigoSolicitud.ToString()}");
                    lastUpdate = DateTime.Now;

                    if (satResponse != null && satResponse.responseReceived)
                    {
                        downloadDone = true;
                    }
                    else
                    {
                        requestCount = requestCount + 1;
                        // With metadataRetryMaxCount 3 and no answer: poll 1 gives count 1 and a
                        // sleep, poll 2 gives count 2 and a sleep, and poll 3 gives count 3 and a
                        // stop. That is three polls and two sleeps.
                        if (requestCount >= metadataRetryMaxCount || bw.CancellationPending)
                        {
                            // Give up

                            failureMessage = "Máximo número de intentos de solicitud sin respuesta alcanzados";
                            break;
                        }

                        Thread.Sleep(WaitRequestTime);
                    }

                } while (!downloadDone);

            }
            catch (Exception ex)
            {
                // downloadDone keeps whatever value it had when the exception hit, so an exception
                // raised before any answer leads to the retry-count and error branch below.
                failureMessage = "Error al solicitar informacion al SAT";

                if (satResponse != null)
                    ExceptionManager.ManageException(ex, "Respuesta ApiSAT:" + satResponse.OriginalResponse);
                else
                    ExceptionManager.ManageException(ex, "Error Api SAT");
            }

            // Cancel?
            if (bw.CancellationPending)
            {
                // A cancelled worker returns without raising an error or completion event; DoWork
                // then marks the run as cancelled.
                return requestConfig;
            }
            lastUpdate = DateTime.Now;



            // Valid response?
            if (downloadDone)
            {
                // Valor carries the package id to fetch. For CFDI it can hold several ids joined
                // by commas, which DownloadCfdi splits.
                if (satResponse.IsOk() && !(String.IsNullOrEmpty(satResponse.Valor)))
                {
                    // Valid request ID // Download it.
                    if (requestConfig.DownloadType == DownloadTypeEnum.Metadata)
                    {
                        requestConfig.Package.SATMetadataPackageId = satResponse.Valor;
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSSAT] RFC:{requestConfig.Download.Rfc} - {requestConfig.DownloadType} {requestConfig.Package.SATMetadataPackageId} exitosa");
                        DownloadMetadata(requestConfig);
                    }
                    else
                    {
                        requestConfig.Package.SATCfdiPackageId = satResponse.Valor;
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSSAT] RFC:{requestConfig.Download.Rfc} - {requestConfig.DownloadType} {requestConfig.Package.SATCfdiPackageId} exitosa");
                        DownloadCfdi(requestConfig);
                    }

                }
                else
                {
                    // A rejected answer closes the package as completed with zero documents. An
                    // answer that is neither usable nor rejected raises no event here, though
                    // RunWorkerCompleted still raises the done event.
                    if (satResponse.isOkAndRejected())
                    {
                        requestConfig.Package.EstatusDescarga = (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO;
                        requestConfig.Package.TotalDocumentos = 0;
                        RaiseMetadataExtractedEvent(EDownloadProgress.COMPLETADO, requestConfig.Package, false);
                    }
                }
            }
            else
            {
                // The same MetadataRetryCount counter is raised for CFDI polling failures as for
                // metadata ones, with the same 255 cap.
                requestConfig.Package.MetadataRetryCount = Math.Min(255, requestConfig.Package.MetadataRetryCount + 1);
                RaiseErrorEvent(requestConfig.Package, failureMessage);
            }

            return requestConfig;
        }

        /// <summary>
        /// Fetches the metadata package by SATMetadataPackageId, turns it into document records
        /// through MetadataHandler, and marks the package completed. An empty reply raises an error
        /// instead. Every exception is reported with the same message, whatever its cause.
        /// </summary>
        public void DownloadMetadata(MetadataWorkerParameter requestConfig)
        {
            try
            {
                lastUpdate = DateTime.Now;
                SatDownloadService cfdiService = new SatDownloadService(_cfdiDownloadParameter);

                var response = cfdiService.GetMetadataPackages(requestConfig.Package.SATMetadataPackageId);
                response.Wait();
                string result = response.Result;
                lastUpdate = DateTime.Now;
                if (!String.IsNullOrEmpty(result))
                {
                    var _newMetadataDocuments = MetadataHandler.ProcessMetada(result, requestConfig.Package, requestConfig.Download);
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSSAT] RFC:{requestConfig.Download.Rfc} - {requestConfig.DownloadType} {requestConfig.Package.SATMetadataPackageId}  encontrado {_newMetadataDocuments.Count}");
                    lastUpdate = DateTime.Now;
                    requestConfig.Package.EstatusDescarga = (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO;

                    // The parsed document list goes to subscribers in a single event with METADATA
                    // progress.
                    RaiseMetadataExtractedEvent(EDownloadProgress.METADATA, requestConfig.Package, false, _newMetadataDocuments);
                }
                else
                {
                    ExceptionManager.ManageException(null, "Informacion de metadata vacia proveniente del sat");
                    RaiseErrorEvent(requestConfig.Package, "Informacion vacia proveniente del sat");
                }

            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "maximas descargas permitidas al sat");
                RaiseErrorEvent(requestConfig.Package, "maximas descargas permitidas al sat");
            }
        }

        /// <summary>
        /// Fetches each CFDI package named in SATCfdiPackageId, saves every comprobante found in
        /// the returned files, and updates the package's document records. New records are
        /// announced together at the end, and records that already existed are announced one by one
        /// from ProcessSingleXml. Any exception, including a missing base directory, becomes an
        /// error event with a fixed message.
        /// </summary>
        public void DownloadCfdi(MetadataWorkerParameter requestConfig)
        {
            try
            {
                lastUpdate = DateTime.Now;
                SatDownloadService cfdiService = new SatDownloadService(_cfdiDownloadParameter);

                _newCfdiDocuments = new List<DownloadReqDocument>();

                // A value like "A, B" yields two fetches, for "A" and "B", because each id is
                // trimmed before use.
                string[] packageIds = requestConfig.Package.SATCfdiPackageId.Split(',');


                foreach (var packageId in packageIds)
                {
                    var response = cfdiService.GetCFDIPackages(packageId.Trim());
                    response.Wait();
                    var files = response.Result;

                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSSAT] RFC:{requestConfig.Download.Rfc} - {requestConfig.DownloadType} {requestConfig.Package.SATCfdiPackageId}  encontrados {files.Count}");
                    // Obtener todos los documentos vinculados al paquete existente
                    var allDocuments = GetAllDocumentsByPackageId(requestConfig.Package.GuidCompany, requestConfig.Package.Id);

                    var safeEmpresa = requestConfig.Download.Directorio?.Trim();
                    if (string.IsNullOrWhiteSpace(safeEmpresa))
                    {
                        throw new InvalidOperationException("Directorio base no configurado.");
                    }

                    // Leading slashes are stripped so Path.Combine does not treat the subfolder as
                    // rooted and drop the base: "/Emitidos" under base "D:\Empresa" gives
                    // "D:\Empresa\Emitidos". A null subfolder path makes Path.Combine throw, which
                    // ends in the catch below.
                    string? folderBase = (requestConfig.Package.EsEmitidos
                        ? _parameters.EmitedCFDIFolderPath
                        : _parameters.ReceivedCFDIFolderPath)?.Trim().TrimStart('/', '\\');

                    var newFolder = Path.Combine(safeEmpresa, folderBase);
                    // CreateDirectory does nothing when the folder already exists.
                    Directory.CreateDirectory(newFolder);

                    var po = new ParallelOptions { MaxDegreeOfParallelism = 4 };


                    // Up to four files are processed at once, which is why ProcessSingleXml locks
                    // when it adds to _newCfdiDocuments.
                    Parallel.ForEach(files, po, file =>
                    {
                        ProcessFileContent(file, requestConfig, allDocuments, newFolder);
                    });
                }


                if (_newCfdiDocuments.Count > 0)
                {
                    lastUpdate = DateTime.Now;
                    requestConfig.Package.EstatusDescarga = (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO;
                    RaiseMetadataExtractedEvent(EDownloadProgress.CFDI, requestConfig.Package, false, _newCfdiDocuments);
                }
                // Once the loop ends without an exception, the package is marked downloaded and
                // completed and then saved, even when no new documents were found.
                requestConfig.Package.CFDIDescargada = true;
                requestConfig.Package.EstatusDescarga = (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO;
                UpdatePackage_CFDIDescargada(requestConfig.Package);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "maximas descargas permitidas al sat");
                RaiseErrorEvent(requestConfig.Package, "maximas descargas permitidas al sat");
            }
        }

        /// <summary>
        /// Cuts the file text into separate comprobantes by plain string search, case-insensitive,
        /// from each opening tag to the first closing tag after it. For example, "&lt;?xml
        /// ...?&gt;&lt;cfdi:Comprobante ...&gt;...&lt;/cfdi:Comprobante&gt;" yields one piece that
        /// starts at the tag, without the declaration.
        /// </summary>
        private void ProcessFileContent((string fileName, string fileContent) file, MetadataWorkerParameter requestConfig, List<DownloadReqDocument> allDocuments, string newFolder)
        {
            string fileContent = file.fileContent;
            int currentIndex = 0;

            while (true)
            {
                int startIndex = fileContent.IndexOf("<cfdi:Comprobante", currentIndex, StringComparison.OrdinalIgnoreCase);
                if (startIndex == -1) break;

                int endIndex = fileContent.IndexOf("</cfdi:Comprobante>", startIndex, StringComparison.OrdinalIgnoreCase);
                // An opening tag with no closing tag ends the scan, and the incomplete text after
                // it is dropped.
                if (endIndex == -1) break;

                endIndex += "</cfdi:Comprobante>".Length;

                string singleXml = fileContent.Substring(startIndex, endIndex - startIndex);

                ProcessSingleXml(singleXml, requestConfig, allDocuments, newFolder);

                // Scanning resumes just after the closing tag, so two comprobantes in one file
                // produce two calls to ProcessSingleXml.
                currentIndex = endIndex;
            }
        }

        /// <summary>
        /// Parses one comprobante, saves it as &lt;uuid&gt;.xml, then updates the matching document
        /// record or creates a new one and runs PackageProcessor. Any exception is logged and only
        /// this comprobante is skipped; the scan in ProcessFileContent continues with the next one.
        /// </summary>
        private void ProcessSingleXml(string singleXml, MetadataWorkerParameter requestConfig, List<DownloadReqDocument> allDocuments, string newFolder)
        {
            try
            {
                using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(singleXml)))
                {
                    var metadata = CfdiXmlReader.ReadFromStream(stream);
                    // A comprobante without a readable UUID is logged and skipped before any file
                    // is written.
                    if (metadata == null || metadata.Uuid == Guid.Empty)
                    {
                        ExceptionManager.ManageException(null, "XML sin UUID válido.");
                        return;
                    }

                    // The UUID is lowercased, so the same UUID always maps to the same file, and a
                    // repeat overwrites the earlier copy.
                    string fileName = $"{metadata.Uuid.ToString().ToLower()}.xml";
                    string fullPath = Path.Combine(newFolder, fileName);

                    SaveXmlToFile(singleXml, fullPath);

                    if (allDocuments != null)
                    {
                        // Documents are matched by UUID only. Two copies of a UUID that is not yet
                        // stored both become new records, because allDocuments is not updated
                        // here.
                        var existingDocument = allDocuments.Find(x => x.Uuid == metadata.Uuid);
                        var currentDocument = existingDocument ?? new DownloadReqDocument();

                        currentDocument.Uuid = metadata.Uuid;
                        currentDocument.RfcEmisor = metadata.RfcEmisor;
                        currentDocument.NombreEmisor = metadata.NombreEmisor;
                        currentDocument.RfcReceptor = metadata.RfcReceptor;
                        currentDocument.NombreReceptor = metadata.NombreReceptor;
                        currentDocument.RfcPac = metadata.RfcPac;
                        currentDocument.FechaEmision = metadata.FechaEmision;
                        currentDocument.FechaCertificacionSat = metadata.FechaCertificacionSat;
                        currentDocument.Monto = metadata.Monto?.ToString();
                        currentDocument.EfectoComprobante = metadata.EfectoComprobante;
                        currentDocument.Estatus = metadata.Estatus;
                        currentDocument.FechaCancelacion = metadata.FechaCancelacion;
                        currentDocument.EstadoCancelacion = metadata.EstadoCancelacion;
                        // Only PENDIENTE moves to DESCARGADO; any other status on an existing
                        // record is kept.
                        currentDocument.EstatusDescarga = currentDocument.EstatusDescarga == ECFDIDownloadStatus.PENDIENTE ? ECFDIDownloadStatus.DESCARGADO : currentDocument.EstatusDescarga;
                        currentDocument.EsEmitidos = requestConfig.Package.EsEmitidos;
                        currentDocument.EsRecibidos = requestConfig.Package.EsRecibidos;
                        currentDocument.DownloadGuid = requestConfig.Package.DownloadGuid;
                        currentDocument.PackageId = requestConfig.Package.Id;
                        currentDocument.GuidCompany = requestConfig.Package.GuidCompany;
                        currentDocument.DSLID = requestConfig.Download.DSLID;
                        currentDocument.DirectorioArchivo = fullPath;

                        if (existingDocument == null)
                        {
                            // The store gives the new row its id.
                            // ProcessSingleXml runs up to four at a time under Parallel.ForEach,
                            // and List<T> is not thread-safe, so adds to the shared list are
                            // serialized here.
                            lock (_newCfdiDocuments)
                            {
                                _newCfdiDocuments.Add(currentDocument);
                            }
                        }

                        if (existingDocument != null)
                        {
                            try
                            {
                                // Records that already existed are announced one at a time, and an
                                // IOException from a subscriber is ignored so the comprobante
                                // still counts as processed.
                                RaiseCfdiExtractedEvent(EDownloadProgress.CFDI, requestConfig.Package, currentDocument);
                            }
                            catch (IOException) { }
                        }
                    }

                    if (PackageProcessor != null)
                    {
                        // The hook runs after the record update, and Wait makes each parallel
                        // branch block until it finishes.
                        PackageProcessor.Invoke(fullPath, requestConfig.Package, requestConfig.Download).Wait();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "Error procesando XML individual");
            }
        }

        private void SaveXmlToFile(string xmlContent, string filePath)
        {
            try
            {
                // Encoding.UTF8.GetBytes writes no byte-order mark, so the file holds exactly the
                // bytes of the extracted comprobante.
                byte[] xmlBytes = System.Text.Encoding.UTF8.GetBytes(xmlContent);
                // FileMode.Create truncates any existing file. FileShare.None blocks other writers
                // while it is open. An IOException is rethrown below, so ProcessSingleXml logs it
                // and builds no document record pointing at this path.
                using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.SequentialScan))
                {
                    fileStream.Write(xmlBytes, 0, xmlBytes.Length);
                }
            }
            catch (IOException) { throw; }
        }

        // Helper class for request execution results
        private class RequestExecutionResult
        {
            /// <summary>
            /// Success true comes with RequestId; Success false comes with ErrorMessage taken from
            /// the exception.
            /// </summary>
            public bool Success { get; set; }
            public string? RequestId { get; set; }
            public string? ErrorMessage { get; set; }
        }

        /// <summary>
        /// Returns one of four messages, one per success combination. ProcessDownload calls it only
        /// when at least one request succeeded, so the last line is not reached from there.
        /// </summary>
        private string BuildPartialMessage(RequestExecutionResult metadata, RequestExecutionResult cfdi)
        {
            if (metadata.Success && cfdi.Success)
                return "Metadata y CFDI solicitados correctamente";
            if (metadata.Success && !cfdi.Success)
                return "Metadata solicitado correctamente. CFDI falló: " + cfdi.ErrorMessage;
            if (!metadata.Success && cfdi.Success)
                return "CFDI solicitado correctamente. Metadata falló: " + metadata.ErrorMessage;
            return "Metadata y CFDI fallaron";
        }



        /// <summary>
        /// Each Raise method checks for subscribers first and attaches _downloadRequest to the
        /// arguments, so handlers always receive the whole request along with the package.
        /// </summary>
        public void RaiseProcessStartedEvent(EDownloadProgress progress, DownloadReqPackage package)
        {
            if (OnProcessStarted != null)
            {
                // Multicasting.
                this.OnProcessStarted(this, new XmlProgressEventArgs(progress, package, _downloadRequest));
            }
        }

        /// <summary>
        /// Always reports INICIO, whatever stage the package is in.
        /// </summary>
        public void RaiseProcessUpdateEvent(DownloadReqPackage package)
        {
            if (this.OnProcessUpdate != null)
            {
                // Multicasting.
                this.OnProcessUpdate(this, new XmlProgressEventArgs(EDownloadProgress.INICIO, package, _downloadRequest));
            }
        }

        /// <summary>
        /// The optional list goes to subscribers unchanged. CheckDownload passes null or nothing
        /// for the zero-document completions, so handlers must accept a missing list.
        /// </summary>
        public void RaiseMetadataExtractedEvent(EDownloadProgress progress, DownloadReqPackage package, bool Creada, List<DownloadReqDocument>? metadaList = null)
        {
            if (OnMetadataExtracted != null)
            {
                // Multicasting.
                this.OnMetadataExtracted(this, new XmlMetadataProgressEventArgs(progress, _downloadRequest, package, metadaList), Creada);
            }
        }

        /// <summary>
        /// The progress argument is not passed on; the event arguments always carry CFDI.
        /// </summary>
        public void RaiseCfdiExtractedEvent(EDownloadProgress progress, DownloadReqPackage package, DownloadReqDocument? metadata = null)
        {
            if (this.OnCFDIDownloaded != null)
            {
                // Multicasting.
                this.OnCFDIDownloaded(this, new XmlQueueProgressEventArgs(_downloadRequest, package, metadata, EDownloadProgress.CFDI));
            }
        }

        /// <summary>
        /// No package is attached, so subscribers get only the stage (CFDI or METADATA) and the
        /// request.
        /// </summary>
        private void RaiseDoneEvent(EDownloadProgress estatus, string? message = null)
        {
            if (OnDone != null)
            {
                OnDone(this, new XmlProgressEventArgs(estatus, null, _downloadRequest, message));
            }
        }

        /// <summary>
        /// Always reports ERROR progress together with the package that failed and an optional
        /// message.
        /// </summary>
        private void RaiseErrorEvent(DownloadReqPackage package, string? message = null)
        {
            if (OnError != null)
            {
                OnError(this, new XmlProgressEventArgs(EDownloadProgress.ERROR, package, _downloadRequest, message));
            }
        }

        public class MetadataWorkerParameter
        {
            /// <summary>
            /// Holds the package, its request and the download type, so one worker handler can
            /// serve both metadata and CFDI polling.
            /// </summary>
            public DownloadRequest Download { get; set; }
            public DownloadReqPackage Package { get; set; }
            public DownloadTypeEnum DownloadType { get; set; }
        }
    }
}
