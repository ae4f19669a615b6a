using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models.ProcessManager;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Centraliza todas las operaciones de escritura y lectura de estado de la solicitud.
    /// Único lugar que escribe a DownloadRequests y DownloadReqPackages.
    /// Nunca accede directamente a IDownloadRequestRepository desde otros servicios.
    /// </summary>
    public interface IProcessManager
    {
        /// <summary>
        /// Evento de cambio de estado — suscriptores no bloquean al caller.
        /// </summary>
        event EventHandler<RequestStatusChangedEventArgs> OnRequestStatusChanged;

        // ──────────────────── Request Status ────────────────────

        /// <summary>
        /// Recalcula el estado del request desde sus packages en BD y persiste el cambio.
        /// Patrón: semáforo → BD First → Update Cache.
        /// </summary>
        Task UpdateRequestStatusAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken ct = default);

        /// <summary>
        /// fechaError is optional; null leaves the error date to the implementation.
        /// </summary>
        Task UpdateRequestErrorAsync(string rfc, Guid companyGuid, Guid downloadGuid, string error, DateTime? fechaError = null, CancellationToken ct = default);

        /// <summary>
        /// Sets the document total that progress is measured against.
        /// </summary>
        Task UpdateRequestTotalDocumentsAsync(string rfc, Guid companyGuid, Guid downloadGuid, int total, CancellationToken ct = default);

        /// <summary>
        /// Null for either side leaves that side's progress unchanged.
        /// </summary>
        Task UpdateRequestProgressAsync(string rfc, Guid companyGuid, Guid downloadGuid, string progressEmitidos = null, string progressRecibidos = null, CancellationToken ct = default);

        // ──────────────────── Document Batch Updates ────────────────────

        /// <summary>
        /// Actualiza múltiples documentos en UN SOLO batch tras procesar chunk de 100.
        /// Ejemplo de uso:
        ///   results = batch de resultados del worker
        ///   updates = convertir a DocumentUpdate
        ///   count = await ProcessManager.ProcessBatchUpdateAsync(rfc, companyGuid, packageId, updates)
        ///   Log("Actualizados", $"{count} documentos")
        /// </summary>
        Task<int> ProcessBatchUpdateAsync(
            string rfc, Guid companyGuid, int packageId,
            List<DocumentUpdate> updates,
            CancellationToken ct = default);

        // ──────────────────── Package Status ────────────────────

        Task<DownloadReqPackage> SyncPackageFullAsync(string rfc, Guid companyGuid, int packageId, CancellationToken ct = default);

        /// <summary>
        /// Sets the package's metadata-downloaded flag that the ADD metadata pass checks.
        /// </summary>
        Task MarkMetadataDownloadedAsync(string rfc, Guid companyGuid, int packageId, CancellationToken ct = default);

        // ──────────────────── Package SAT Data ────────────────────

        Task UpdatePackageSATMetadataAsync(string rfc, Guid companyGuid, int packageId, string satRequestId, string satPackageId, int codigoSolicitud, CancellationToken ct = default);

        /// <summary>
        /// Same fields as UpdatePackageSATMetadataAsync, but for the CFDI stage of the package.
        /// </summary>
        Task UpdatePackageSATCfdiAsync(string rfc, Guid companyGuid, int packageId, string satRequestId, string satPackageId, int codigoSolicitud, CancellationToken ct = default);

        /// <summary>
        /// Writes both retry counters at once, so pass current values for the one not changing.
        /// </summary>
        Task UpdatePackageRetryAsync(string rfc, Guid companyGuid, int packageId, int metadataRetry, int scrappRetry, CancellationToken ct = default);

        /// <summary>
        /// Records the time of the last attempt, used to space out retries.
        /// </summary>
        Task UpdatePackageLastAttemptAsync(string rfc, Guid companyGuid, int packageId, DateTime lastAttempt, CancellationToken ct = default);

        /// <summary>
        /// Switches the package between the web service and scraping.
        /// </summary>
        Task UpdatePackageUsarScrappAsync(string rfc, Guid companyGuid, int packageId, bool usarScrapp, CancellationToken ct = default);

        /// <summary>
        /// Stores the platform's own request id and code, apart from the SAT ones.
        /// </summary>
        Task UpdatePackagePlatformAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, int platformCodigoSolicitud, CancellationToken ct = default);

        // ──────────────────── Package Management ────────────────────

        Task DeletePackagesByDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken ct = default);

        // ──────────────────── Document Status (Secuencial) ────────────────────
        // ⚠️ USAR ESTOS para marcar documentos INDIVIDUALMENTE.
        // ⚠️ Para lotes de documentos (100+), usar ProcessManager.ProcessBatchUpdateAsync().

        /// <summary>
        /// Retorna true si el estado cambió.
        /// Gestiona OnDocumentStatusChanged → refresca package en cache → invalida caches.
        /// </summary>
        Task<bool> ReportDocumentStatusAsync(string rfc, Guid companyGuid, int packageId, int documentId, EstadoDocumento nuevoEstado, CancellationToken ct = default);

        /// <summary>
        /// Unlike ReportDocumentStatusAsync, this reports many documents in one call and returns no
        /// changed flag.
        /// </summary>
        Task ReportDocumentsBulkAsync(string rfc, Guid companyGuid, int packageId, List<DocumentUpdate> updates, CancellationToken ct = default);

        // ──────────────────── Document Data ────────────────────

        Task SaveDocumentsAsync(string rfc, Guid companyGuid, Guid downloadGuid, List<DownloadReqDocument> documents, CancellationToken ct = default);

        /// <summary>
        /// ⚠️ SOLO para actualizaciones MASIVAS que no marcan estado (DESCARGADO, SKIPPED, etc.)
        /// Para cambios de estado → usa ProcessBatchUpdateAsync o ReportDocumentStatusAsync
        /// </summary>
        Task UpdateDocumentFindInLocalOrADD(string rfc, Guid companyGuid, int documentId, string directorioArchivo, string urlDescarga, bool scrapWaitLink, bool add);

        /// <summary>
        /// ⚠️ SOLO para actualizaciones MASIVAS que no marcan estado.
        /// Para cambios de estado → usa ProcessBatchUpdateAsync o ReportDocumentStatusAsync
        /// </summary>
        Task UpdateDocumentUrlAsync(string rfc, Guid companyGuid, int documentId, string url, CancellationToken ct = default);

        /// <summary>
        /// ⚠️ SOLO para actualizaciones MASIVAS que no marcan estado.
        /// Para cambios de estado → usa ProcessBatchUpdateAsync o ReportDocumentStatusAsync
        /// </summary>
        Task UpdateDocumentAddMetadataAsync(string rfc, Guid companyGuid, int documentId, string referencia, string responsable, string proceso, string observaciones, CancellationToken ct = default);

        /// <summary>
        /// ⚠️ SOLO para actualizaciones MASIVAS que no marcan estado.
        /// Para cambios de estado → usa ProcessBatchUpdateAsync o ReportDocumentStatusAsync
        /// </summary>
        Task UpdateDocumentScrapLinkAsync(string rfc, Guid companyGuid, int documentId, bool scrapWaitLink, CancellationToken ct = default);

        /// <summary>
        /// Removes all documents of one download; DeletePackagesByDownloadGuidAsync handles its
        /// packages.
        /// </summary>
        Task DeleteDocumentsByDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken ct = default);

        // ──────────────────── Cache Control ────────────────────

        void CleanupCache();

        /// <summary>
        /// Drops cached state for one download so the next read goes to the database.
        /// </summary>
        void InvalidateRequestCache(Guid downloadGuid);

        // ──────────────────── Request Control ────────────────────

        /// <summary>Stops the packages of a request that are still in progress (cancellation).</summary>
        Task StopProcessAsync(Guid downloadGuid, Guid companyGuid, CancellationToken ct = default);

        /// <summary>Sets the request's status; a failure is logged, not thrown.</summary>
        Task<bool> TryUpdateRequestStatusAsync(DownloadRequest request, IxreNex.Models.EDownloadProgress progress, CancellationToken ct = default);

        /// <summary>Tells the subscribers of OnRequestStatusChanged that the request changed.</summary>
        Task NotifyCancellationToUIAsync(string rfc, Guid companyGuid, Guid downloadGuid);
    }
}
