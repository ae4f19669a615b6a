using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.ProcessManager;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Domain.Services;
using ExceptionManager = IxreNex.Common.ExceptionManager;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// Escribe en el almacén el avance de las solicitudes, paquetes y documentos que reportan los
    /// workers, calcula el estado de cada solicitud a partir de sus paquetes y avisa de cada
    /// cambio de solicitud (OnRequestStatusChanged).
    /// </summary>
    public class ProcessManager : IProcessManager
    {
        private readonly IStorageFacade _storage;
        private readonly IStorageQueryFacade _query;

        public event EventHandler<RequestStatusChangedEventArgs> OnRequestStatusChanged;

        public ProcessManager(IStorageFacade storage, IStorageQueryFacade query)
        {
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
            _query = query ?? throw new ArgumentNullException(nameof(query));
        }

        #region Solicitudes

        /// <summary>
        /// Estado de la solicitud según sus paquetes: completada si todos lo están, con error si
        /// ya no queda ninguno por trabajar y alguno falló, cancelada si todos se cancelaron. Al
        /// llegar a un estado final se descuenta de los pendientes de la empresa.
        /// </summary>
        public async Task UpdateRequestStatusAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken ct = default)
        {
            var request = await _query.ObtenerSolicitudPorGuidAsync(rfc, companyGuid, downloadGuid, ct);
            // With no request, or with a request that has no packages, nothing is written and no
            // change event is raised.
            if (request == null) return;
            var paquetes = (await _query.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid, ct)).ToList();
            if (!paquetes.Any()) return;

            // The store keeps the status as text. Empty or non-numeric text counts as 0.
            int actual = int.TryParse(request.EstatusDescarga, out var e) ? e : 0;
            int nuevo = actual;
            // A package is pending while it is in any state other than COMPLETADO, ERROR or
            // CANCELADO.
            bool pendientes = paquetes.Any(p => p.EstatusDescarga != (int)EstadoPaquete.COMPLETADO
                                             && p.EstatusDescarga != (int)EstadoPaquete.ERROR
                                             && p.EstatusDescarga != (int)EstadoPaquete.CANCELADO);
            // A request the user cancelled stays cancelled.
            if (actual == (int)EDownloadProgress.CANCELADO)
                nuevo = actual;
            else if (paquetes.All(p => p.EstatusDescarga == (int)EstadoPaquete.COMPLETADO))
                nuevo = (int)EDownloadProgress.COMPLETADO;
            else if (paquetes.All(p => p.EstatusDescarga == (int)EstadoPaquete.CANCELADO))
                nuevo = (int)EDownloadProgress.CANCELADO;
            else if (!pendientes && paquetes.Any(p => p.EstatusDescarga == (int)EstadoPaquete.ERROR))
                nuevo = (int)EDownloadProgress.ERROR;

            // The store is written only on a real change, so repeated calls do not rewrite the
            // status or decrement the pending count twice.
            if (nuevo != actual)
            {
                await _storage.ActualizarEstadoSolicitudAsync(rfc, companyGuid, downloadGuid, nuevo.ToString(), ct);
                // The evaluator decides from the old and new states whether this transition leaves
                // the company's pending count.
                if (RequestTerminalStateEvaluator.DebeDecrementarPendientes(actual, nuevo))
                    await _storage.DecrementarPendientesEmpresaAsync(companyGuid, ct);
            }
            // These run even when the status did not change, so listeners get a refresh after
            // every recompute.
            InvalidateRequestCache(downloadGuid);
            RaiseChanged(rfc, companyGuid, downloadGuid);
        }

        public async Task UpdateRequestErrorAsync(string rfc, Guid companyGuid, Guid downloadGuid, string error, DateTime? fechaError = null, CancellationToken ct = default)
        {
            // With no date given, local time is used. The error is stored before the status is
            // recomputed, so the recompute and the event see it.
            await _storage.ActualizarErrorSolicitudAsync(rfc, companyGuid, downloadGuid, error, fechaError ?? DateTime.Now, ct);
            await UpdateRequestStatusAsync(rfc, companyGuid, downloadGuid, ct);
        }

        /// <summary>
        /// El total de la solicitud, y sus emitidos y recibidos: los documentos resueltos de sus
        /// paquetes de cada lado.
        /// </summary>
        public async Task UpdateRequestTotalDocumentsAsync(string rfc, Guid companyGuid, Guid downloadGuid, int total, CancellationToken ct = default)
        {
            var paquetes = (await _query.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid, ct)).ToList();
            // The total is the caller's figure, while the emitted and received totals are sums of
            // DocumentosCompletados per side. For example, emitted packages with 40 and 10
            // completed give totalEmitidos 50. A package flagged neither way counts on neither
            // side.
            await _storage.ActualizarCamposSolicitudAsync(rfc, companyGuid, downloadGuid, totalDocumentos: total,
                totalEmitidos: paquetes.Where(p => p.EsEmitidos).Sum(p => p.DocumentosCompletados),
                totalRecibidos: paquetes.Where(p => p.EsRecibidos).Sum(p => p.DocumentosCompletados), cancellationToken: ct);
            RaiseChanged(rfc, companyGuid, downloadGuid);
        }

        public async Task UpdateRequestProgressAsync(string rfc, Guid companyGuid, Guid downloadGuid, string progressEmitidos = null, string progressRecibidos = null, CancellationToken ct = default)
        {
            // A null argument leaves that side untouched. The event is raised even when both are
            // null.
            if (progressEmitidos != null)
                await _storage.ActualizarProgressEmitidosSolicitudAsync(rfc, companyGuid, downloadGuid, progressEmitidos, ct);
            if (progressRecibidos != null)
                await _storage.ActualizarProgressRecibidosSolicitudAsync(rfc, companyGuid, downloadGuid, progressRecibidos, ct);
            RaiseChanged(rfc, companyGuid, downloadGuid);
        }

        /// <summary>
        /// Los paquetes de la solicitud que siguen en curso quedan cancelados.
        /// </summary>
        public async Task StopProcessAsync(Guid downloadGuid, Guid companyGuid, CancellationToken ct = default)
        {
            var empresa = await _query.ObtenerEmpresaPorGuidAsync(companyGuid, ct);
            // The company is read only to get its RFC. An unknown company means nothing is
            // cancelled.
            if (empresa == null) return;
            var paquetes = await _query.ObtenerPaquetesPorSolicitudAsync(empresa.RFC, companyGuid, downloadGuid, ct);
            // Only packages still in progress are cancelled. Finished ones keep their state. The
            // request's own status is not recomputed here and no event is raised.
            foreach (var p in paquetes.Where(p => p.EstatusDescarga != (int)EstadoPaquete.COMPLETADO
                                               && p.EstatusDescarga != (int)EstadoPaquete.ERROR
                                               && p.EstatusDescarga != (int)EstadoPaquete.CANCELADO))
            {
                await _storage.ActualizarEstatusDescargaPaqueteAsync(empresa.RFC, companyGuid, p.Id, (int)EstadoPaquete.CANCELADO, ct);
            }
            InvalidateRequestCache(downloadGuid);
        }

        public async Task<bool> TryUpdateRequestStatusAsync(DownloadRequest request, EDownloadProgress progress, CancellationToken ct = default)
        {
            // Every exception, cancellation included, is logged and turned into false. A null
            // request also ends as false, because the dereference throws inside the try.
            try
            {
                await _storage.ActualizarEstadoSolicitudAsync(request.Rfc, request.GuidCompany, request.DownloadGUID, ((int)progress).ToString(), ct);
                InvalidateRequestCache(request.DownloadGUID);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"TryUpdateRequestStatusAsync {request?.DownloadGUID}", "");
                return false;
            }
        }

        public Task NotifyCancellationToUIAsync(string rfc, Guid companyGuid, Guid downloadGuid)
        {
            // This only raises the change event. Nothing is written to the store.
            RaiseChanged(rfc, companyGuid, downloadGuid);
            return Task.CompletedTask;
        }

        #endregion

        #region Paquetes

        public async Task<int> ProcessBatchUpdateAsync(string rfc, Guid companyGuid, int packageId, List<DocumentUpdate> updates, CancellationToken ct = default)
        {
            // Null or empty input makes no storage call and returns 0.
            if (updates == null || updates.Count == 0) return 0;
            // The third value is 1 only for CARGADOADD, and 0 for every other state.
            await _storage.ActualizarEstatusDescargaBatchAsync(rfc, companyGuid,
                updates.Select(u => (u.DocumentId, ((int)u.NuevoEstado).ToString(), u.NuevoEstado == EstadoDocumento.CARGADOADD ? 1 : 0)), ct);
            // The returned count is the number of updates sent, not the number of rows the store
            // changed.
            return updates.Count;
        }

        /// <summary>
        /// Recalcula total y completados del paquete con sus documentos; con la metadata ya
        /// descargada y todos sus documentos resueltos, el paquete queda completado.
        /// </summary>
        public async Task<DownloadReqPackage> SyncPackageFullAsync(string rfc, Guid companyGuid, int packageId, CancellationToken ct = default)
        {
            var paquete = await _query.ObtenerPaquetePorIdAsync(rfc, companyGuid, packageId, ct);
            if (paquete == null) return null;
            var documentos = (await _query.ObtenerDocumentosPorPaqueteAsync(rfc, companyGuid, packageId, ct)).ToList();
            int total = documentos.Count;
            // Any state other than PENDIENTE counts as completed, error states included. For
            // example, 10 documents with 3 pending give completados 7.
            int completados = documentos.Count(d => d.EstatusDescarga != ECFDIDownloadStatus.PENDIENTE);
            int estatus = paquete.EstatusDescarga;
            // ERROR and CANCELADO are never overwritten here. A package with its metadata
            // downloaded and zero documents satisfies 0 == 0 and becomes COMPLETADO.
            if (paquete.MetadataDescargada && completados == total
                && estatus != (int)EstadoPaquete.ERROR && estatus != (int)EstadoPaquete.CANCELADO)
                estatus = (int)EstadoPaquete.COMPLETADO;
            await _storage.SincronizarEstadoPaqueteAsync(rfc, companyGuid, packageId, estatus, total, completados, paquete.MetadataDescargada, ct);
            // El avance del lado del paquete (emitidos o recibidos) sigue su paso.
            var paso = estatus == (int)EstadoPaquete.COMPLETADO ? EDownloadProgress.COMPLETADO
                : estatus == (int)EstadoPaquete.ERROR ? EDownloadProgress.ERROR
                : paquete.CFDIDescargada || completados > 0 ? EDownloadProgress.CFDI
                : paquete.MetadataDescargada ? EDownloadProgress.METADATA : EDownloadProgress.INICIO;
            // A package flagged both emitted and received updates both sides.
            await UpdateRequestProgressAsync(rfc, companyGuid, paquete.DownloadGuid,
                paquete.EsEmitidos ? paso.ToString() : null, paquete.EsRecibidos ? paso.ToString() : null, ct);
            // The package is read again so the caller gets the values just synchronised.
            return await _query.ObtenerPaquetePorIdAsync(rfc, companyGuid, packageId, ct);
        }

        public Task MarkMetadataDownloadedAsync(string rfc, Guid companyGuid, int packageId, CancellationToken ct = default)
            => _storage.ActualizarEsMetadataDescargadaPaqueteAsync(rfc, companyGuid, packageId, true, ct);

        public async Task UpdatePackageSATMetadataAsync(string rfc, Guid companyGuid, int packageId, string satRequestId, string satPackageId, int codigoSolicitud, CancellationToken ct = default)
        {
            // These are three separate writes. If one throws, the earlier ones stay stored. The
            // same holds for the other multi-field updates below.
            await _storage.ActualizarSATMetadataRequestIdPaqueteAsync(rfc, companyGuid, packageId, satRequestId, ct);
            await _storage.ActualizarSATMetadataPackageIdPaqueteAsync(rfc, companyGuid, packageId, satPackageId, ct);
            await _storage.ActualizarSATMetadataCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, codigoSolicitud, ct);
        }

        public async Task UpdatePackageSATCfdiAsync(string rfc, Guid companyGuid, int packageId, string satRequestId, string satPackageId, int codigoSolicitud, CancellationToken ct = default)
        {
            await _storage.ActualizarSATCfdiRequestIdPaqueteAsync(rfc, companyGuid, packageId, satRequestId, ct);
            await _storage.ActualizarSATCfdiPackageIdPaqueteAsync(rfc, companyGuid, packageId, satPackageId, ct);
            await _storage.ActualizarSATCfdiCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, codigoSolicitud, ct);
        }

        public async Task UpdatePackageRetryAsync(string rfc, Guid companyGuid, int packageId, int metadataRetry, int scrappRetry, CancellationToken ct = default)
        {
            await _storage.ActualizarMetadataRetryCountPaqueteAsync(rfc, companyGuid, packageId, metadataRetry, ct);
            await _storage.ActualizarMetadataScrappRetryCountPaqueteAsync(rfc, companyGuid, packageId, scrappRetry, ct);
        }

        public Task UpdatePackageLastAttemptAsync(string rfc, Guid companyGuid, int packageId, DateTime lastAttempt, CancellationToken ct = default)
            => _storage.ActualizarUltimoIntentoPaqueteAsync(rfc, companyGuid, packageId, lastAttempt, ct);

        public Task UpdatePackageUsarScrappAsync(string rfc, Guid companyGuid, int packageId, bool usarScrapp, CancellationToken ct = default)
            => _storage.ActualizarUsarScrappPaqueteAsync(rfc, companyGuid, packageId, usarScrapp, ct);

        public async Task UpdatePackagePlatformAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, int platformCodigoSolicitud, CancellationToken ct = default)
        {
            await _storage.ActualizarPlatformRequestIdPaqueteAsync(rfc, companyGuid, packageId, platformRequestId, ct);
            await _storage.ActualizarPlatformCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, platformCodigoSolicitud, ct);
        }

        public Task DeletePackagesByDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken ct = default)
            => _storage.EliminarPaquetesPorDownloadGuidAsync(rfc, companyGuid, downloadGuid, ct);

        #endregion

        #region Documentos

        public async Task<bool> ReportDocumentStatusAsync(string rfc, Guid companyGuid, int packageId, int documentId, EstadoDocumento nuevoEstado, CancellationToken ct = default)
        {
            // This always returns true, and storage errors propagate to the caller.
            await _storage.ActualizarEstatusDescargaDocumentoAsync(rfc, companyGuid, documentId, ((int)nuevoEstado).ToString(), nuevoEstado == EstadoDocumento.CARGADOADD ? 1 : 0, ct);
            return true;
        }

        public async Task ReportDocumentsBulkAsync(string rfc, Guid companyGuid, int packageId, List<DocumentUpdate> updates, CancellationToken ct = default)
        {
            // The batch is written before the sync, so the sync counts the new document states.
            await ProcessBatchUpdateAsync(rfc, companyGuid, packageId, updates, ct);
            await SyncPackageFullAsync(rfc, companyGuid, packageId, ct);
        }

        public Task SaveDocumentsAsync(string rfc, Guid companyGuid, Guid downloadGuid, List<DownloadReqDocument> documents, CancellationToken ct = default)
            => _storage.InsertarDocumentsBulkAsync(rfc, companyGuid, documents, ct);

        /// <summary>
        /// When add is true the document becomes CARGADOADD, otherwise DESCARGADO. No cancellation
        /// token is passed to the store.
        /// </summary>
        public Task UpdateDocumentFindInLocalOrADD(string rfc, Guid companyGuid, int documentId, string directorioArchivo, string urlDescarga, bool scrapWaitLink, bool add)
            => _storage.ActualizarCamposDocumentoAsync(rfc, companyGuid, documentId,
                estatusDescarga: ((int)(add ? EstadoDocumento.CARGADOADD : EstadoDocumento.DESCARGADO)).ToString(),
                urlDescarga: urlDescarga, scrapWaitLink: scrapWaitLink, directorioArchivo: directorioArchivo);

        public Task UpdateDocumentUrlAsync(string rfc, Guid companyGuid, int documentId, string url, CancellationToken ct = default)
            => _storage.ActualizarUrlDescargaDocumentoAsync(rfc, companyGuid, documentId, url, ct);

        public Task UpdateDocumentAddMetadataAsync(string rfc, Guid companyGuid, int documentId, string referencia, string responsable, string proceso, string observaciones, CancellationToken ct = default)
            => _storage.ActualizarDocumentoMetadataAsync(rfc, companyGuid, documentId, referencia, responsable, proceso, observaciones, ct);

        public Task UpdateDocumentScrapLinkAsync(string rfc, Guid companyGuid, int documentId, bool scrapWaitLink, CancellationToken ct = default)
            => _storage.ActualizarScrapWaitLinkDocumentoAsync(rfc, companyGuid, documentId, scrapWaitLink, ct);

        public Task DeleteDocumentsByDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken ct = default)
            => _storage.EliminarDocumentosPorDownloadGuidAsync(rfc, companyGuid, downloadGuid, ct);

        #endregion

        #region Cache

        // Every read goes to the store, so there is no cached request to clean up or invalidate.
        public void CleanupCache() { }

        public void InvalidateRequestCache(Guid downloadGuid) { }

        #endregion

        private void RaiseChanged(string rfc, Guid companyGuid, Guid downloadGuid)
        {
            // Handlers run synchronously on the caller's thread. A throwing handler surfaces to
            // the caller after the storage writes are already done.
            OnRequestStatusChanged?.Invoke(this, new RequestStatusChangedEventArgs(rfc, companyGuid, downloadGuid));
        }
    }
}
