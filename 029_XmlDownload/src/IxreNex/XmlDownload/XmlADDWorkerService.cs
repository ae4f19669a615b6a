using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Runtime.ExceptionServices;
using SW.Tools;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Storage.Data;
using IxreNex.DataStorage.Application;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.XmlDownload.Entities;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Servicio para procesar la descarga de documentos vía Web Service (ADD)
    /// </summary>
    class XmlADDWorkerService
    {
        #region Eventos
        internal delegate void ProcessStartedHandler(object sender);
        internal event ProcessStartedHandler OnProcessStarted;

        internal delegate void ErrorHandler(object sender);
        internal event ErrorHandler OnError;

        internal event EventHandler<ADDSyncCompletedEventArgs> OnADDSyncCompleted;
        #endregion

        #region Variables Locales
        internal string company;
        private CancellationTokenSource _cancellationTokenSource;
        private readonly IProcessManager _processManager;
        private readonly IStorageQueryFacade _query;
        #endregion

        #region Constructor
        public XmlADDWorkerService(string company, IProcessManager processManager, IStorageQueryFacade query)
        {
            this.company = company;
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
            _query = query ?? throw new ArgumentNullException(nameof(query));
        }
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Procesa documentos que deben ser descargados vía ADD (Web Service)
        /// </summary>
        /// <param name="documents">Lista de documentos a procesar</param>
        /// <returns>Respuesta del orquestador con resultados del proceso</returns>
        public async Task<StepResponse> ProcessStartAsync(List<DownloadReqDocument> documents, string SACIEndpoint)
        {
            var result = new StepResponse
            {
                Success = false,
                Message = string.Empty
            };
            // A null or empty list returns Success false without raising the start event or
            // running the sync.
            if (documents == null || documents.Count == 0)
            {
                result.Message = "Documentos nulos";
                return result;
            }
            // Success stays true even when the catch below runs. Per-document failures appear only
            // in each document's status and in Message.
            result.Success = true;
            RaiseProcessStartedEvent();
            _cancellationTokenSource = new CancellationTokenSource();
            try
            {
                // Aplicar límite de concurrencia
                int maxConcurrent = Constants.MaxConcurrentRequests;
                // The semaphore is disposed only after WhenAll has finished, so no task can
                // release it after disposal.
                using var semaphore = new SemaphoreSlim(maxConcurrent);
                var tasks = documents
                    .Select(doc => ProcessDocumentWithSemaphoreAsync(doc, semaphore, _cancellationTokenSource.Token,SACIEndpoint))
                    .ToArray();
                // Every per-document exception is caught inside the worker, so this await mostly
                // throws on cancellation raised from WaitAsync.
                await Task.WhenAll(tasks);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "ProcessStartAsync");
                result.Message = $"Algunos documentos presentaron errores.";
            }
            finally
            {
                // Sync de estado para paquetes afectados —
                // SIEMPRE corre aunque el procesamiento haya tenido errores
                // parciales.
                await SyncAffectedPackagesAsync(documents);
            }
            return result;
        }

        /// <summary>
        /// Tras procesar los documentos ADD, reporta su estado en ProcessManager
        /// por cada paquete afectado y lanza el evento de sync.
        /// </summary>
        private async Task SyncAffectedPackagesAsync(List<DownloadReqDocument> documents)
        {
            try
            {
                // Because && binds tighter than ||, a document whose status is
                // CANCELADO is selected even when its ADD flag is false; the status
                // mapping below then gives such a document DESCARGADO (rolled back).
                var addDocs = documents.Where(d =>
                    d.ADD && (int)d.EstatusDescarga == (int)ECFDIDownloadStatus.CARGADOADD ||
                    (int)d.EstatusDescarga == (int)ECFDIDownloadStatus.CANCELADO).ToList();
                // With no qualifying documents, nothing is reported and OnADDSyncCompleted is not
                // raised.
                if (!addDocs.Any()) return;

                var affected = new ADDSyncCompletedEventArgs();
                foreach (var group in addDocs.GroupBy(d => d.GuidCompany))
                {
                    CompaniesData? empresa = await _query.ObtenerEmpresaPorGuidAsync(group.Key);
                    // Documents whose company is not found are skipped. They are only written to
                    // the console, never reported.
                    if (empresa == null)
                    {
                        Console.WriteLine($"[ADD] Empresa no encontrada: {group.Key}");
                        continue;
                    }

                    foreach (var pkgGroup in group.GroupBy(d => d.PackageId))
                    {
                        // CARGADOADD and NO_DISPONIBLE need the ADD flag. Any other selected
                        // document is rolled back to DESCARGADO.
                        var updates = pkgGroup.ToList().Select(doc => new IxreNex.Models.ProcessManager.DocumentUpdate
                        {
                            DocumentId = doc.Id,
                            NuevoEstado = doc.ADD && (int)doc.EstatusDescarga == (int)ECFDIDownloadStatus.CARGADOADD
                                ? IxreNex.Models.ProcessManager.EstadoDocumento.CARGADOADD
                                : doc.ADD && (int)doc.EstatusDescarga == (int)ECFDIDownloadStatus.CANCELADO
                                    ? IxreNex.Models.ProcessManager.EstadoDocumento.NO_DISPONIBLE
                                    : IxreNex.Models.ProcessManager.EstadoDocumento.DESCARGADO
                        }).ToList();
                        // The report for each package is sent before its counts are logged. If it
                        // throws, the outer catch stops all remaining packages and companies, and
                        // no sync event is raised for packages already reported.
                        await _processManager.ReportDocumentsBulkAsync(
                            empresa.RFC, group.Key, pkgGroup.Key, updates);
                        int cargadosADD = updates.Count(u => u.NuevoEstado == IxreNex.Models.ProcessManager.EstadoDocumento.CARGADOADD);
                        int no_disponible = updates.Count(u => u.NuevoEstado == IxreNex.Models.ProcessManager.EstadoDocumento.NO_DISPONIBLE);
                        int rollback = updates.Count(u => u.NuevoEstado == IxreNex.Models.ProcessManager.EstadoDocumento.DESCARGADO);
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Bulk persistido PackageId={pkgGroup.Key} RFC={empresa.RFC}: " +
                            $"CARGADOADD={cargadosADD} NO_DISPONIBLE={no_disponible} Rollback={rollback}");

                        affected.AffectedPackages.Add(new AffectedPackageInfo
                        {
                            Rfc = empresa.RFC,
                            GuidCompany = group.Key,
                            DownloadGuid = pkgGroup.First().DownloadGuid,
                            PackageId = pkgGroup.Key,
                            CargadosADD = cargadosADD,
                            Rollback = rollback
                        });
                    }
                }

                // Subscribers are notified only when at least one package was reported.
                if (affected.AffectedPackages.Any())
                    OnADDSyncCompleted?.Invoke(this, affected);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "[ADD] SyncAffectedPackagesAsync");
            }
        }

        /// <summary>
        /// Procesa un documento usando semáforo para controlar concurrencia
        /// </summary>
        private async Task ProcessDocumentWithSemaphoreAsync(DownloadReqDocument document, SemaphoreSlim semaphore, CancellationToken cancellationToken, string SACIEndpoint)
        {
            // The wait sits outside the try, so cancellation while waiting throws without a
            // Release. This is correct because no slot was taken.
            await semaphore.WaitAsync(cancellationToken);
            try
            {
                if (cancellationToken.IsCancellationRequested) return;

                // Validar documento básico
                if (string.IsNullOrWhiteSpace(document.DirectorioArchivo))
                {
                    // ADD becomes true only when the value of EnumADD.ADDYes equals 1. The same
                    // expression is used in every exit path.
                    document.ADD = (int)EnumADD.ADDYes == 1;
                    document.EstatusDescarga = ECFDIDownloadStatus.ERROR;
                    return;
                }

                // Validar directorio destino (solo si se va a generar archivo)
                var directorioDestino = System.IO.Path.GetDirectoryName(document.DirectorioArchivo);
                // A bare file name gives an empty directory, so the existence check is skipped and
                // the file goes to the working directory.
                if (!string.IsNullOrEmpty(directorioDestino) && !System.IO.Directory.Exists(directorioDestino))
                {
                    document.ADD = (int)EnumADD.ADDYes == 1;
                    document.EstatusDescarga = ECFDIDownloadStatus.ERROR;
                    return;
                }

                // Verificar archivo ya existe (solo para estatus que generarían archivo)
                // (the file of a downloaded document, XML or acuse PDF, is DESCARGADO here)
                if (System.IO.File.Exists(document.DirectorioArchivo) &&
                    document.EstatusDescarga != ECFDIDownloadStatus.DESCARGADO)
                {
                    document.ADD = (int)EnumADD.ADDYes == 1;
                    document.EstatusDescarga = ECFDIDownloadStatus.CARGADOADD;
                    return;
                }

                await ProcessDocumentAsync(document, SACIEndpoint);
            }
            catch (Exception ex)
            {
                // Any failure while checking or downloading marks the document as Error, and the
                // slot is still released in finally.
                ExceptionManager.ManageException(ex, $"ProcessDocumentWithSemaphoreAsync UUID:{document.Uuid}");
                document.ADD = (int)EnumADD.ADDYes == 1;
                document.EstatusDescarga = ECFDIDownloadStatus.ERROR;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Procesa un documento individual
        /// </summary>
        private async Task ProcessDocumentAsync(DownloadReqDocument document, string SACIEndpoint)
        {
            // A new XmlQueueUpdateADD is created for each document, so concurrent workers share no
            // instance.
            var _SQLXMLQueueUpdateADD = new XmlQueueUpdateADD(company,SACIEndpoint,_processManager);
            await _SQLXMLQueueUpdateADD.AgregaDocADD(document);
        }

        /// <summary>
        /// Lanza el evento de inicio de proceso
        /// </summary>
        public void RaiseProcessStartedEvent()
        {
            OnProcessStarted?.Invoke(this);
        }

        /// <summary>
        /// Lanza el evento de error
        /// </summary>
        private void RaiseErrorEvent(string? message = null)
        {
            OnError?.Invoke(this);
        }
        #endregion
    }
}
