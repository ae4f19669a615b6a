/*
 * Declares the per-company contract for downloaded document rows. Each method takes the RFC and
 * company GUID to reach that company's data, then reads, updates, inserts or deletes documents by
 * Id, package, download request GUID or DSLID. Besides plain reads it has a retry counter for
 * failed ADD sends, a wide optional-field update and status updates one at a time or in batch. Two
 * bulk insert paths exist, one of which reports progress.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Facade.DTOs;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    public interface IDownloadReqDocument
    {
        /// <summary>
        /// Obtiene documentos para enviar al ADD.
        /// </summary>
        /// <param name="rfc">RFC de la empresa.</param>
        /// <param name="companyGuid">GUID de la empresa.</param>
        /// <param name="dslid">DSLID para asociar con ADD.</param>
        Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosParaADDAsync(string rfc, Guid companyGuid, Guid dslid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes no document ids or DSLID, so it acts on the company as a whole rather than on a
        /// given set of documents.
        /// </summary>
        Task RecuperarDocumentosEnviandoAddHuerfanosAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Incrementa el ADD retry count en SQLite del ADD destino.
        /// </summary>
        /// <param name="rfc">RFC de la compañía</param>
        /// <param name="companyGuid">GUID de la compañía</param>
        /// <param name="documentIds">IDs de documentos que fallaron</param>
        /// <param name="cancellationToken">Token de cancelación</param>
        Task IncrementarADDRetryCountBatchAsync(string rfc, Guid companyGuid, IEnumerable<int> documentIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Every field parameter defaults to null, so a caller names only the fields it passes. An
        /// explicit null and an omitted argument arrive identically, so the implementation cannot
        /// tell them apart.
        /// </summary>
        Task ActualizarCamposDocumentoAsync(string rfc, Guid companyGuid, int Id, string? estatusDescarga = null, string? urlDescarga = null, string? referencia = null,   string? responsable = null, string? proceso = null, string? observaciones = null, bool? scrapWaitLink = null, string? error = null, DateTime? fechaCancelacion = null, bool? scrapLimite = null, DateTime? fechaScrapLimite = null, string? directorioArchivo = null, string? estatus = null, string? estadoCancelacion = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the DSLID of one document, the same Guid type that ObtenerDocumentosParaADDAsync
        /// filters by.
        /// </summary>
        Task ActualizarDSLIDDocumentoAsync(string rfc, Guid companyGuid, int Id, Guid DSLID, CancellationToken cancellationToken = default);

        Task ActualizarDocumentoMetadataAsync(string rfc, Guid companyGuid, int Id, string referencia, string responsable, string proceso, string observaciones, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets the download status string together with an integer ADD value;
        /// ActualizarEstatusDescargaBatchAsync takes the same pair per Id.
        /// </summary>
        Task ActualizarEstatusDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string estatusDescarga, int ADD, CancellationToken cancellationToken = default);

        Task ActualizarUrlDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string urlDescarga, CancellationToken cancellationToken = default);

        Task ActualizarScrapWaitLinkDocumentoAsync(string rfc, Guid companyGuid, int Id, bool scrapWaitLink, CancellationToken cancellationToken = default);

        Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosPorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);

        Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosPorPaqueteAsync(string rfc, Guid companyGuid, int packageId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Same query as the previous method with an extra limite argument.
        /// </summary>
        Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosPorPaqueteConLimiteAsync(string rfc, Guid companyGuid, int packageId, int limite, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns one page in Data plus TotalCount, with the same optional date, type and text
        /// filters and sort arguments as the query facade's paginated method.
        /// </summary>
        Task<(IEnumerable<DownloadDocumentEntity> Data, int TotalCount)> ObtenerDocumentosPaginadosAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            int pageNumber,
            int pageSize,
            DateTime? fechaInicio,
            DateTime? fechaFin,
            string? tipoDocumento,
            string? filterText,
            int sortField,
            string sortOrder,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Removes documents by download request GUID within one company.
        /// </summary>
        Task EliminarDocumentosPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Ties the documents to one download GUID, returns an int and can report BatchProgress
        /// through an optional IProgress. InsertarDocumentsBulkAsync below takes no request GUID
        /// and returns nothing.
        /// </summary>
        Task<int> BulkInsertDocumentsAsync(string rfc, Guid companyGuid, Guid downloadGuid, IEnumerable<DownloadDocumentEntity> documents, IProgress<BatchProgress>? progress = null, CancellationToken ct = default);

        Task InsertarDocumentsBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadDocumentEntity> documents, CancellationToken cancellationToken = default);

        /// <summary>
        /// Each tuple holds one document Id with its new status string and ADD value.
        /// </summary>
        Task ActualizarEstatusDescargaBatchAsync(string rfc, Guid companyGuid, IEnumerable<(int Id, string EstatusDescarga, int ADD)> updates, CancellationToken ct = default);
    }
}
