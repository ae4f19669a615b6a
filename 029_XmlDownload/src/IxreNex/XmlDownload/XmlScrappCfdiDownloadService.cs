/*
 * Downloads the CFDI XML files for one package on a background worker and reports progress through
 * events. ProcessQueue or StartCFDIWorker starts the worker. CheckStatus then sends each distinct
 * pending document to the injected scraping service, at most three at a time, and afterwards
 * checks the platform request. When that request is ready, DownloadAndUnzip fetches its zip files
 * into a temporary folder. ProcessDownloadedZips, ProcessZipFile and ProcessValidMetadata then
 * save each XML and merge its metadata into the package's stored documents. Every step refreshes
 * lastUpdate and checks the worker's CancellationPending flag, which Stop sets. urlApi and
 * urlCripto must be assigned before the platform check runs.
 */
using ADD.Models;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.XmlDownload.Application.Services.Downloads;
using IxreNex.XmlDownload.PlatformCFDI.Services;
using IxreNex.XmlDownload.SAT.Services;
using IxreNex.XmlDownload.Utilities;
using IxreNex.ADD.Client.Services;
using IxreNex.Abstractions.Orchestrator;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Storage.Platformas;
using SyvaTec.Utils;
using SyvaTec.Storage;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;

namespace IxreNex.XmlDownload
{
    internal class XmlScrappCfdiDownloadService
    {
        internal int CfdiDownloadWaitTime { get; set; } = 10;

        internal bool stopProcess = false;

        /// <summary>
        /// Raised once per package run, and only when the zip processing created at least one
        /// document that was not already stored.
        /// </summary>
        internal event XmlMetadataDownloadService.MetadataExtractedHandler OnMetadataExtracted;
        /// <summary>
        /// Raised for every processed XML entry, whether its document is new or already stored,
        /// unless cancellation is pending.
        /// </summary>
        internal event CFDIDownloadedHandler OnCFDIDownloaded;
        internal event DownloadEventHandler OnDownloadRequest;
        internal event ProcessStartedHandler OnProcessStarted;
        /// <summary>
        /// Raised after each platform status query, carrying only the package with its refreshed
        /// UltimoIntento.
        /// </summary>
        internal event CFDIDownloadedHandler OnDownloadUpdate;
        internal event ErrorHandler OnError;
        /// <summary>
        /// Raised when the worker completes, or straight away when StartCFDIWorker has nothing to
        /// work on.
        /// </summary>
        internal event ServiceDoneHandler OnDone;

        internal int ScrappRetryMaxCount;
        /// <summary>
        /// A new worker replaces this one on each StartCFDIWorker call, so Stop cancels only the
        /// most recent run.
        /// </summary>
        internal BackgroundWorker downloadWorker;
        /// <summary>
        /// Passed to PlatformConfiguration each time GetCFDIService builds a platform service, so
        /// it must be set before the worker reaches the platform check.
        /// </summary>
        internal string urlApi;
        internal string urlCripto;
        /// <summary>
        /// Supplies the emitted and received subfolder paths under the request directory.
        /// </summary>
        private readonly GlobalParameters _parameters;

        // Para el watchdog (perro guardián)
        internal DateTime lastUpdate;

        public Func<string, DownloadReqPackage, DownloadRequest, Task<List<DownloadReqDocument>>> PackageProcessor { get; set; }
        /// <summary>
        /// The raise methods use this field for their event args and log lines, and a copy also
        /// travels to the worker inside QueueWorkerParameter.
        /// </summary>
        internal DownloadRequest downloadRequest;
        internal ServiceKey serviceKey;
        /// <summary>
        /// The parameter that ProcessQueue passes to StartCFDIWorker.
        /// </summary>
        internal CfdiDownloadParameter downloadParameter;

        /// <summary>
        /// Called once for each distinct pending UUID when the package has documents to scrape.
        /// </summary>
        private readonly IDownloadByScrappingService _downloadByScrappingService;

        /// <summary>
        /// Only stores the arguments. A null request or parameter is detected later by
        /// StartCFDIWorker, which then raises the done event instead of starting work.
        /// </summary>
        public XmlScrappCfdiDownloadService(ServiceKey key, DownloadRequest request, CfdiDownloadParameter Cfdiparameters, IDownloadByScrappingService downloadByScrappingService, GlobalParameters parameters)
        {
            _downloadByScrappingService = downloadByScrappingService;
            downloadRequest = request;
            serviceKey = key;
            downloadParameter = Cfdiparameters;
            _parameters = parameters;
        }

        /// <summary>
        /// Builds a fresh platform service on each call. If construction or configuration throws,
        /// the error is logged and null is returned, and every caller treats null as a reason to
        /// stop without downloading.
        /// </summary>
        private PlatformDownloadService GetCFDIService(CfdiDownloadParameter cfdiDownloadParameter)
        {
            try
            {
                var platformService = new PlatformDownloadService(cfdiDownloadParameter);
                platformService.PlatformConfiguration(urlApi, urlCripto);
                return platformService;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "GetCFDIService", "");
                return null;
            }
        }

        /// <summary>
        /// A null package is ignored without raising the done event, whereas StartCFDIWorker
        /// reports a null package through OnDone.
        /// </summary>
        public void ProcessQueue(DownloadReqPackage package, List<DownloadReqDocument> downloadDocuments)
        {
            if (package != null) StartCFDIWorker(package, downloadDocuments, downloadParameter);
        }

        /// <summary>
        /// Either raises OnDone at once or starts a worker whose completion raises OnDone. The
        /// guard passes the package through even when it is the null value.
        /// </summary>
        public void StartCFDIWorker(DownloadReqPackage package, List<DownloadReqDocument> downloadDocuments, CfdiDownloadParameter cfdiDownloadParameter)
        {
            if (package == null || downloadRequest == null || cfdiDownloadParameter == null)
            {
                RaiseDoneEvent(package, "nothing to download");
                return;
            }

            // Inicializamos nuestro watchdog de tiempo
            lastUpdate = DateTime.Now;

            // Only cancellation is enabled, so the worker reports progress through this class's
            // events rather than ReportProgress.
            downloadWorker = new BackgroundWorker()
            {
                WorkerSupportsCancellation = true,
            };

            // CheckStatus_DoWork runs on a thread-pool thread, and Worker_RunWorkerCompleted
            // raises the final done event.
            downloadWorker.DoWork += new DoWorkEventHandler(CheckStatus_DoWork);
            downloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            // Worker is left null in the argument because CheckStatus receives the worker through
            // the sender parameter.
            downloadWorker.RunWorkerAsync(new QueueWorkerParameter()
            {
                DownloadDocs = downloadDocuments,
                Worker = null,
                Package = package,
                DownloadRequest = downloadRequest,
                CfdiDownloadParameter = cfdiDownloadParameter
            });
        }

        /// <summary>
        /// Blocks the worker thread on the async CheckStatus until it finishes. CheckStatus catches
        /// its own exceptions, so a result is normally set. Marking e.Cancel afterwards makes the
        /// completion handler discard that result.
        /// </summary>
        private void CheckStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            var workerParameter = e.Argument as QueueWorkerParameter;

            e.Result = CheckStatus(bw, workerParameter).GetAwaiter().GetResult();

            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only requests cancellation. Scraping calls, platform queries and file writes already in
        /// progress run to their end, and the loops stop at their next CancellationPending check.
        /// </summary>
        public void Stop()
        {
            if (downloadWorker != null && downloadWorker.IsBusy)
            {
                downloadWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Identical to Stop: there is no harder way to end the worker.
        /// </summary>
        public void Kill() => Stop();

        /// <summary>
        /// Returns the parameter it received unchanged, which becomes the worker's result. It
        /// always calls the platform check unless an exception escapes to the outer catch.
        /// </summary>
        private async Task<QueueWorkerParameter> CheckStatus(BackgroundWorker bw, QueueWorkerParameter workerParameter)
        {
            // At most three scraping calls run at the same time, because each task must take a
            // semaphore slot first.
            const int maxConcurrency = 3;
            // Local to this run. It is cancelled only from inside a task that sees worker
            // cancellation, which makes tasks still waiting at WaitAsync throw.
            var cts = new CancellationTokenSource();
            var token = cts.Token;

            var semaphore = new SemaphoreSlim(maxConcurrency);
            // Marcar tiempo de inicio
            lastUpdate = DateTime.Now;
            try
            {
                // With no documents to scrape, the run goes straight to the platform request
                // check.
                if (workerParameter.DownloadDocs.Count == 0)
                {
                    CheckCFDIPlatformStatus(bw, workerParameter);
                }
                else
                {

                    // Only PENDIENTE documents are scraped, one per UUID, keeping the latest
                    // FechaEmision. For example, two pending rows that share a UUID, with emission
                    // days 1 and 5, lead to one scrape of the day-5 row.
                    var tasks = workerParameter.DownloadDocs
                        .Where(d => d.EstatusDescarga == ECFDIDownloadStatus.PENDIENTE)
                        .GroupBy(d => d.Uuid)
                        .Select(g => g.OrderByDescending(d => d.FechaEmision).First())
                        .Select(async downloadItem =>
                        {
                            // This wait sits outside the try, so a cancellation raised here ends
                            // the task with an exception. Task.WhenAll then throws into the outer
                            // catch, and the platform check is skipped.
                            await semaphore.WaitAsync(token);
                            try
                            {
                                // A task that got a slot after another task cancelled the token
                                // throws here. The inner catch logs it, and the finally still
                                // frees the slot.
                                token.ThrowIfCancellationRequested();

                                // Cancelling the shared token keeps the tasks still queued at
                                // WaitAsync from starting new scrapes.
                                if (bw.CancellationPending)
                                {
                                    cts.Cancel();
                                    return;
                                }
                                // Tiempo por iteración
                                lastUpdate = DateTime.Now;
                                // Files are written under the request's Directorio.
                                await _downloadByScrappingService.DownloadByScrapping(downloadItem, workerParameter.Package, workerParameter.DownloadRequest, workerParameter.DownloadRequest.Directorio);
                            }
                            catch (Exception ex)
                            {
                                // One failed document is logged and does not stop the others.
                                ExceptionManager.ManageException(ex, "CheckStatus", "");
                            }
                            finally
                            {
                                semaphore.Release();
                            }
                        });

                    // The platform check runs only after every scraping task has finished.
                    await Task.WhenAll(tasks);
                    CheckCFDIPlatformStatus(bw, workerParameter);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "Error en el proceso de descarga (XmlScrappCfdiDownloadService.CheckStatus)", "");
            }

            return workerParameter;
        }

        /// <summary>
        /// Returns false when there is no request id, when the id is not a GUID, or after a normal
        /// pass. Returns true when the platform service could not be built, or when cancellation is
        /// seen just before downloading.
        /// </summary>
        private bool CheckCFDIPlatformStatus(BackgroundWorker bw, QueueWorkerParameter workerParameter)
        {
            if (string.IsNullOrEmpty(workerParameter.Package.CfdiRequestId))
                return false;

            PlatformDownloadService platformDownloadService = GetCFDIService(workerParameter.CfdiDownloadParameter);
            if (platformDownloadService == null) return true;

            RequestStatusResult requestStatus = null;

            // An id that is not a GUID skips the query, so requestStatus stays null and nothing is
            // downloaded. This also means DownloadAndUnzip only ever receives ids that parse.
            if (Guid.TryParse(workerParameter.Package.CfdiRequestId, out Guid CfdiRequestId))
            {
                // Actualizar watchdog antes de cada consulta
                lastUpdate = DateTime.Now;
                // Blocks the worker thread until the platform answers.
                requestStatus = platformDownloadService.GetRequestStatus(CfdiRequestId).ConfigureAwait(false).GetAwaiter().GetResult();

                // Actualizamos watchdog después de llamada (aunque sea exitosa o no procesada completa)
                lastUpdate = DateTime.Now;

                // The attempt time is stamped on the package before OnDownloadUpdate is raised, so
                // subscribers see the new UltimoIntento.
                workerParameter.Package.UltimoIntento = DateTime.Now;
                RaiseProcessUpdateEvent(null, workerParameter.Package, null);
                
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSPLAT] RFC:{downloadRequest.Rfc} - Solicitud: {downloadRequest.Id} CFDI {(workerParameter.Package.EsEmitidos ? "Emitidos" : "Recibidos")} {workerParameter.Package.CfdiRequestId} Estado: {requestStatus.Status}");
            }

            if (requestStatus != null)
            {
                // Only these two exact, case-sensitive status texts lead to a download. Any other
                // status returns false and leaves the package for a later check.
                if (requestStatus.Status == "En proceso" || requestStatus.Status =="Terminado")
                {
                    if (bw.CancellationPending) return true;
                    DownloadAndUnzip(requestStatus, workerParameter, bw);
                }
            }
            return false;
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On a cancelled run, reading e.Result throws, so it is not read and qwp stays null.
            // A null result still raises the done event, with a null package.
            var qwp = e.Cancelled ? null : e.Result as QueueWorkerParameter;
            RaiseDoneEvent(qwp?.Package);
        }

        // =========================================================================
        // CORE: PROCESO DE DESCARGA, UNZIP Y GUARDADO CON CONTEO FORZADO
        // =========================================================================
        private void DownloadAndUnzip(RequestStatusResult requestStatus, QueueWorkerParameter workerParameter, BackgroundWorker bw)
        {
            // Builds a second, separate platform service instance for fetching the URLs.
            var platformDownloadService = GetCFDIService(workerParameter.CfdiDownloadParameter);
            if (platformDownloadService == null) return;

            // Cannot throw here, because CheckCFDIPlatformStatus already checked this id with
            // Guid.TryParse.
            var requestGuid = new Guid(workerParameter.Package.CfdiRequestId);

            // --- INICIO vigilante_params ---
            // Registrar actividad antes de descargar archivos, para detectar si se cuelga la descarga del blob.
            lastUpdate = DateTime.Now;
            // --- FIN vigilante_params ---

            List<string> downloadUrls = platformDownloadService.GetRequestUrl(requestGuid).ConfigureAwait(false).GetAwaiter().GetResult();

            // With no URLs, or with cancellation pending, nothing is created on disk and no event
            // is raised.
            if (downloadUrls == null || downloadUrls.Count == 0 || bw.CancellationPending)
                return;

            // --- INICIO vigilante_params ---
            // Registrar actividad después de obtener la URL, antes de descargar los archivos reales.
            lastUpdate = DateTime.Now;
            // --- FIN vigilante_params ---

            string tempPath = workerParameter.DownloadRequest.Directorio + "\\" + workerParameter.Package.Id + "-" + workerParameter.Package.DownloadGuid + "\\";
            // Any cancellation, timeout or exception while downloading sets this flag to false.
            // Later URLs are still fetched, but the whole batch is then discarded.
            bool success = true;

            // --- Directorio Temporal Exclusivo ---
            try
            {
                // Clears a folder left behind by an earlier run with the same package Id and
                // DownloadGuid, so its old zips are not processed again.
                if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true);
                Directory.CreateDirectory(tempPath);
            }
            catch (Exception ex)
            {
                // If the folder cannot be prepared, the method returns before downloading
                // anything.
                ExceptionManager.ManageException(ex, "Error al preparar carpeta temporal", "");
                return;
            }
            // -------------------------------------

            int fileCounter = 0;
            // Holds the expected path of each zip in URL order, which is also the order in which
            // they are processed.
            List<string> zipsFiles = new List<string>();

            // Matches ".zip" anywhere in the URL, case-sensitively, so a URL with .zip in its
            // query string also counts.
            foreach (var urlFile in downloadUrls.Where(x => x.Contains(".zip")))
            {
                if (bw.CancellationPending) break;

                // Names the files documents_0, documents_1 and so on, following the order of the
                // matching URLs.
                string fileName = "documents_" + (fileCounter++).ToString();
                string fileOutPath = Path.Combine(tempPath, fileName + ".zip");
                zipsFiles.Add(fileOutPath);

                try
                {
                    FileDownloader downloader = new FileDownloader();
                    // This call returns without waiting, and the loop below polls DownloadedFile
                    // to learn when the file is ready.
                    downloader.DownloadFileAsync(urlFile, "zip", fileName, tempPath);

                    // Sets 1200 polls of one second each, so a zip may take about 20 minutes. The
                    // timeout fires on poll 1201.
                    int LocalControlTimeout = 60 * 20;
                    int TimeOutCounter = 0;
                    while (!downloader.DownloadedFile)
                    {
                        if (bw.CancellationPending)
                        {
                            success = false;
                            break;
                        }
                        // Blocks the worker thread for one second between polls.
                        Task.Delay(1000).Wait();

                        TimeOutCounter = TimeOutCounter + 1;
                        if (TimeOutCounter > LocalControlTimeout)
                        {
                            success = false;
                            ExceptionManager.ManageException(null, "Timeout descargando zip " + fileName, "");
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    ExceptionManager.ManageException(ex, "Error descargando zip", "");
                }
            }

            // A failed batch deletes the temporary folder and returns without processing any zip
            // or raising any event.
            if (!success)
            {
                try { if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true); } catch { }
                return;
            }

            ProcessDownloadedZips(zipsFiles, workerParameter, bw, tempPath);
        }

        /// <summary>
        /// Merges every downloaded zip into the package's stored documents. The temporary folder is
        /// removed at the end even if processing stops early.
        /// </summary>
        private void ProcessDownloadedZips(List<string> zipsFiles, QueueWorkerParameter workerParameter, BackgroundWorker bw, string tempPath)
        {
            // 1. Obtener TODOS los documentos previos (pendientes y descargados)
            // Esto es vital para poder actualizar lo que estaba pendiente y no duplicar
            var allDocuments = XmlRepositoryManager.Instance.GetAllDocumentsByPackageId(
                workerParameter.Package.GuidCompany, workerParameter.Package.Id);

            // Lista esenciales: Aquí guardaremos lo que SÍ descargamos en esta vuelta (para actualizar la UI)
            List<DownloadReqDocument> newCfdiDocuments = new List<DownloadReqDocument>();

            // Counts every XML entry with a UUID that was processed. Entries whose documents
            // already existed, and repeats across zips, are counted too.
            int processedUuidsCount = 0;

            try
            {
                foreach (var zipPath in zipsFiles)
                {
                    if (bw.CancellationPending) break;

                    try
                    {
                        processedUuidsCount += ProcessZipFile(zipPath, workerParameter, allDocuments, newCfdiDocuments, bw);
                        // A zip is deleted once it has been read. A zip that throws is moved to an
                        // error folder instead.
                        try { File.Delete(zipPath); } catch { }
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, "Error procesando ZIP", "");
                        MoveZipToErrorFolder(zipPath, tempPath);
                    }
                }

                // Reportar lo nuevo (newCfdiDocuments)
                if (newCfdiDocuments.Count > 0)
                {
                    // The package is marked FINALIZADA only when new documents appeared. If every
                    // entry matched a stored document, the status stays as it was and no metadata
                    // event is raised.
                    workerParameter.Package.EstatusDescarga = EDownloadStatus.FINALIZADA;

                    // Enviamos 'newCfdiDocuments' a los suscriptores,
                    // que verán que son nuevos y actualizarán los que estaban como 'Pendiente'.
                    RaiseMetadataExtractedEvent(EDownloadProgress.DownloadCfdi, workerParameter.Package, false, newCfdiDocuments);
                }

                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSPLAT] RFC:{workerParameter.DownloadRequest.Rfc} - CFDI {workerParameter.Package.CfdiRequestId} procesados: {processedUuidsCount}");
            }
            finally
            {
                // Runs after a normal finish, after cancellation and after an exception, and any
                // failure to delete is ignored.
                try { if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true); } catch { }
            }
        }

        // Recibe y llena la lista 'newCfdiDocuments'
        private int ProcessZipFile(string zipPath, QueueWorkerParameter workerParameter, List<DownloadReqDocument> allDocuments, List<DownloadReqDocument> newCfdiDocuments, BackgroundWorker bw)
        {
            // Starts at zero for each zip and is increased through ProcessValidMetadata's ref
            // parameter.
            int countProcessed = 0;
            // The destination folders are the request directory combined with the configured
            // subpaths, and they are created if missing.
            string emittedFolder = Path.Combine(workerParameter.DownloadRequest.Directorio, _parameters.EmitedCFDIFolderPath);
            string receivedFolder = Path.Combine(workerParameter.DownloadRequest.Directorio, _parameters.ReceivedCFDIFolderPath);

            if (!Directory.Exists(emittedFolder)) Directory.CreateDirectory(emittedFolder);
            if (!Directory.Exists(receivedFolder)) Directory.CreateDirectory(receivedFolder);

            // Bloqueo de archivo para leer el ZIP completo antes de soltarlo
            using (var zipStream = new FileStream(zipPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var zipArchive = new System.IO.Compression.ZipArchive(zipStream, System.IO.Compression.ZipArchiveMode.Read))
            {
                // Only entries whose names end in .xml, in any letter case, are read. Other
                // entries are skipped.
                foreach (var entry in zipArchive.Entries)
                {
                    if (bw.CancellationPending) break;

                    if (entry.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            // LECTURA EN MEMORIA RÁPIDA (Sin IOException por OpenCFDIFile)
                            using (var entryStream = entry.Open())
                            using (var memStream = new MemoryStream())
                            {
                                // The entry is copied into memory so it can be read twice: once
                                // for parsing and again for writing it to disk.
                                entryStream.CopyTo(memStream);
                                memStream.Position = 0;

                                // Parseamos desde la memoria
                                var metadata = CfdiXmlReader.ReadFromStream(memStream);

                                // An entry that cannot be parsed or has no UUID is skipped and not
                                // counted.
                                if (metadata == null || metadata.Uuid == Guid.Empty) continue;

                                ProcessValidMetadata(metadata, memStream, entry.Name, workerParameter, allDocuments, newCfdiDocuments, emittedFolder, receivedFolder, ref countProcessed, bw);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while opening or parsing one entry is logged, and the
                            // remaining entries still run.
                            ExceptionManager.ManageException(ex, $"Error procesando {entry.Name}", "");
                        }
                    }
                }
            }
            return countProcessed;
        }

        /// <summary>
        /// Writes the XML file, then merges the parsed metadata into either the matching stored
        /// document or a new one, and reports it. Any exception is logged and the entry is not
        /// counted.
        /// </summary>
        private void ProcessValidMetadata(DownloadReqDocument metadata, MemoryStream xmlStream, string entryName, QueueWorkerParameter workerParameter, List<DownloadReqDocument> allDocuments, List<DownloadReqDocument> newCfdiDocuments, string emittedFolder, string receivedFolder, ref int processedCount, BackgroundWorker bw)
        {
            try
            {
                DownloadReqDocument existingDoc = null;
                // Buscamos si este CFDI ya existe en la lista de documentos (para no duplicar registros)
                if (allDocuments != null)
                {
                    // The list is locked while it is searched and again when it is extended, so
                    // these reads and writes do not overlap with any other code that locks the
                    // same list.
                    lock (allDocuments)
                    {
                        // Matches by UUID only, and the first match wins.
                        existingDoc = allDocuments.FirstOrDefault(x => x.Uuid == metadata.Uuid);
                    }
                }

                // ACTUALIZACIÓN FÍSICA
                // Guardamos el archivo en el disco solo si aún no existe
                string fullFileName = Path.Combine(workerParameter.Package.EsEmitidos ? emittedFolder : receivedFolder, metadata.Uuid.ToString().ToLower() + ".xml");
                // An existing file is never overwritten. A later copy of the same UUID updates the
                // metadata, but the file on disk stays as it is.
                if (!File.Exists(fullFileName))
                {
                    xmlStream.Position = 0;
                    using (var fileStream = new FileStream(fullFileName, FileMode.Create, FileAccess.Write))
                        xmlStream.CopyTo(fileStream);
                }

                // Si no existía, lo creamos nuevo. Si existía, usamos el existente para actualizarlo.
                var documentToReport = existingDoc ?? new DownloadReqDocument();

                // The stored document is changed in place, so the list the repository returned
                // holds the new values.
                UpdateMetadata(documentToReport, metadata, workerParameter, fullFileName);

                // Si es NUEVO, lo agregamos a AMBAS listas.
                // GARANTIZA: Repositorio Nube (allDocuments), Tarea Scrapping (newCfdiDocuments) y Sistema (Evento)
                if (existingDoc == null)
                {
                    // Adding the new document to allDocuments means a repeat of the same UUID, in
                    // this zip or a later one, is found as existing. For example, a UUID present
                    // in two zips gives one new document, two downloaded events and a count of 2.
                    if (allDocuments != null) lock (allDocuments) allDocuments.Add(documentToReport);
                    newCfdiDocuments.Add(documentToReport);
                }

                // REPORTE
                if (!bw.CancellationPending)
                {
                    // Raised for new and existing documents alike, but not once cancellation is
                    // pending.
                    RaiseCFDIDownloadedEvent(documentToReport, workerParameter.Package, workerParameter.DownloadRequest);
                }

                // Counted even when the event was skipped because of cancellation.
                processedCount++;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"Error en procesamiento de metadata para {entryName}", "");
            }
        }

        private void UpdateMetadata(DownloadReqDocument target, DownloadReqDocument source, QueueWorkerParameter workerParameter, string filePath)
        {
            // The fields below replace the target's values with those parsed from the XML, even
            // where the target already held values.
            target.Uuid = source.Uuid;
            target.RfcEmisor = source.RfcEmisor;
            target.NombreEmisor = source.NombreEmisor;
            target.RfcReceptor = source.RfcReceptor;
            target.NombreReceptor = source.NombreReceptor;
            target.RfcPac = source.RfcPac;
            target.FechaEmision = source.FechaEmision;
            target.FechaCertificacionSat = source.FechaCertificacionSat;
            target.Monto = source.Monto;
            target.EfectoComprobante = source.EfectoComprobante;
            target.Estatus = source.Estatus;
            target.FechaCancelacion = source.FechaCancelacion;
            target.EstadoCancelacion = source.EstadoCancelacion;
            target.Observaciones = source.Observaciones;
            // Uses the target's own status, not the parsed one. A raw value of 3 becomes PENDIENTE
            // and any other value is kept, so a new document keeps the enum's default.
            target.EstatusDescarga = (int)target.EstatusDescarga == 3 ? ECFDIDownloadStatus.PENDIENTE : target.EstatusDescarga;
            // The document takes its emitted and received flags from the package, not from the
            // parsed XML.
            target.EsEmitidos = workerParameter.Package.EsEmitidos;
            target.EsRecibidos = workerParameter.Package.EsRecibidos;
            target.DownloadGuid = workerParameter.Package.DownloadGuid;
            target.PackageId = workerParameter.Package.Id;
            target.GuidCompany = workerParameter.Package.GuidCompany;
            // Directorio ends up holding the full path of the saved XML file, not a folder.
            target.Directorio = filePath;
            // A document that already exists keeps its Id. Only a new one gets a fresh GUID.
            if (target.Id == Guid.Empty) target.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Replaces a file of the same name already in the error folder. A failure to move is
        /// logged and not rethrown.
        /// </summary>
        private void MoveZipToErrorFolder(string zipPath, string tempPath)
        {
            try
            {
                var errorFolder = Path.Combine(tempPath, "ZIPs_Con_Error");
                if (!Directory.Exists(errorFolder)) Directory.CreateDirectory(errorFolder);

                var destPath = Path.Combine(errorFolder, Path.GetFileName(zipPath));
                if (File.Exists(destPath)) File.Delete(destPath);
                File.Move(zipPath, destPath);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "Error moviendo ZIP corrupto", "");
            }
        }

        /// <summary>
        /// Uses the service's downloadRequest field, not the worker's copy. Creada is passed to
        /// subscribers unchanged, and without subscribers nothing happens.
        /// </summary>
        public void RaiseMetadataExtractedEvent(EDownloadProgress progress, DownloadReqPackage package, bool Creada, List<DownloadReqDocument> metadaList = null)
        {
            if (OnMetadataExtracted != null)
            {
                XmlMetadataProgressEventArgs xmlFilesProgressEventArgs = new XmlMetadataProgressEventArgs(progress, downloadRequest, package, metadaList, "", null);
                OnMetadataExtracted(this, xmlFilesProgressEventArgs, Creada);
            }
        }

        /// <summary>
        /// Reports the Working progress. Here it is called with a null document and request, so
        /// only the package carries data.
        /// </summary>
        public void RaiseProcessUpdateEvent(DownloadReqDocument document, DownloadReqPackage package, DownloadRequest request)
        {
            if (OnDownloadUpdate != null)
            {
                XmlQueueProgressEventArgs xmlFilesProgressEventArgs = new XmlQueueProgressEventArgs(request, package, document, EDownloadProgress.Working);
                OnDownloadUpdate(this, xmlFilesProgressEventArgs);
            }
        }

        /// <summary>
        /// Reports CompleteCFDI for a single document together with the package and request it
        /// belongs to.
        /// </summary>
        public void RaiseCFDIDownloadedEvent(DownloadReqDocument document, DownloadReqPackage package, DownloadRequest request)
        {
            if (OnCFDIDownloaded != null)
            {
                XmlQueueProgressEventArgs xmlFilesProgressEventArgs = new XmlQueueProgressEventArgs(request, package, document, EDownloadProgress.CompleteCFDI);
                OnCFDIDownloaded(this, xmlFilesProgressEventArgs);
            }
        }

        /// <summary>
        /// Uses the service's downloadRequest field. The message is empty unless the caller
        /// supplies one, as the StartCFDIWorker guard does.
        /// </summary>
        private void RaiseDoneEvent(DownloadReqPackage package, string message = "")
        {
            if (OnDone != null)
            {
                XmlProgressEventArgs xmlFilesProgressEventArgs = new XmlProgressEventArgs(
                    EDownloadProgress.OperationDone, package, downloadRequest, message);
                OnDone(this, xmlFilesProgressEventArgs);
            }
        }

        /// <summary>
        /// The signatures of OnError and OnDone. Both receive XmlProgressEventArgs.
        /// </summary>
        internal delegate void ErrorHandler(object sender, XmlProgressEventArgs args);
        internal delegate void ServiceDoneHandler(object sender, XmlProgressEventArgs args);
    }
}
