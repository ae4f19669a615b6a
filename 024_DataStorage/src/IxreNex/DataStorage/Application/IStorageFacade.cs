/*
 * Declares the asynchronous storage contract for companies, their FIEL rows, ADD list items,
 * scrape requests, and the chain of download requests, packages and documents that belong to a
 * company. Company-level members are keyed by a company Guid alone. Request, package and document
 * members also take the company's RFC and then narrow further, by downloadGuid for a request, by
 * an int packageId for a package, or by an int Id for a document. Most members accept an optional
 * CancellationToken, and several appear as a single-item form beside a bulk or batch form that
 * takes a collection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Facade.DTOs;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Extends IDisposable, so whoever owns an implementation must dispose it when finished.
    /// </summary>
    public interface IStorageFacade : IDisposable
    {
        /// <summary>
        /// Takes no company key, unlike the company-scoped members that follow.
        /// </summary>
        Task EnsureMasterDatabaseAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Writes one company row; the parameter is named oldEmpresa but it is the record being
        /// stored.
        /// </summary>
        Task GuardarEmpresaAsync(CompaniesData oldEmpresa, CancellationToken cancellationToken = default);
        /// <summary>
        /// Bulk form of GuardarEmpresaAsync; it takes any IEnumerable of companies in one call.
        /// </summary>
        Task GuardarEmpresasMasivoAsync(IEnumerable<CompaniesData> empresas, CancellationToken cancellationToken = default);
        /// <summary>
        /// Rewrites an existing company from the CompaniesData passed in, rather than from a key
        /// and a field list.
        /// </summary>
        Task ActualizarEmpresaAsync(CompaniesData oldEmpresa, CancellationToken cancellationToken = default);
        /// <summary>
        /// Sets a single boolean flag on the company identified by companyGuid.
        /// </summary>
        Task ActualizarTieneFIELAsync(Guid companyGuid, bool esActiva, CancellationToken cancellationToken = default);
        /// <summary>
        /// Deletes by company Guid only, so the caller needs no CompaniesData instance.
        /// </summary>
        Task EliminarEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Stores the FIEL status as an HTML string for one company.
        /// </summary>
        Task ActualizarEstatusFielEmpresaAsync(Guid companyGuid, string estatusHtml, CancellationToken cancellationToken = default);
        /// <summary>
        /// Bulk form of ActualizarEstatusFielEmpresaAsync: each tuple pairs a company Guid with its
        /// status HTML.
        /// </summary>
        Task ActualizarEstatusFielBulkAsync(List<(Guid companyGuid, string estatusHtml)> actualizaciones, CancellationToken cancellationToken = default);
        /// <summary>
        /// Records migration progress as two counters, documents migrated and attempts made, in a
        /// single call.
        /// </summary>
        Task ActualizarCheckpointMigracionAsync(Guid companyGuid, int documentosMigrados, int migracionIntentos, CancellationToken cancellationToken = default);
        /// <summary>
        /// Stores the company's FIEL vote as a string; ObtenerEmpresasConVotoFielAsync reads these
        /// values back.
        /// </summary>
        Task ActualizarVotoFielAsync(Guid companyGuid, string votoFiel, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns (CompanyGuid, VotoFiel) pairs, matching the values written by
        /// ActualizarVotoFielAsync.
        /// </summary>
        Task<List<(Guid CompanyGuid, string VotoFiel)>> ObtenerEmpresasConVotoFielAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Stores the company's ADD schema version string, which the IsUpToDate checks below
        /// compare against.
        /// </summary>
        Task ActualizarSchemaVersionAsync(Guid companyGuid, string addSchemaVersion, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes only a company Guid, so the implementation decides the size of the increment.
        /// </summary>
        Task IncrementarSchemaUpdateAttemptsAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes only a company Guid, with no value to reset to.
        /// </summary>
        Task ResetSchemaValidationAsync(Guid companyGuid, CancellationToken cancellationToken = default);

        /// <summary>The company's ADD schema version is the given one.</summary>
        Task<bool> IsUpToDateSchemaCFDIVersion(Guid companyGuid, string version);
        /// <summary>The company's ADD schema version (one for CFDI and retenciones) is the given one.</summary>
        Task<bool> IsUpToDateSchemaReceptionVersion(Guid companyGuid, string version);
        /// <summary>Sends the company back to the ADD schema validation, which updates its schemas.</summary>
        Task UpdateSchemaFiles(IxreNex.Models.FiscalDocumentType type, Guid companyGuid, System.Net.ICredentials credentials);
        /// <summary>The same, for the company's indices catalogue (part of its ADD schema).</summary>
        Task TryUpdatingIndicesCatalog(Guid companyGuid);

        /// <summary>
        /// Stores one FielRow; like the company members, the parameter is named oldFiel.
        /// </summary>
        Task GuardarFielAsync(FielRow oldFiel, CancellationToken cancellationToken = default);
        /// <summary>
        /// Bulk form of GuardarFielAsync for any number of FielRow records.
        /// </summary>
        Task InsertarFielesBulkAsync(IEnumerable<FielRow> fieles, CancellationToken cancellationToken = default);
        Task ActualizarFielAsync(FielRow oldFiel, CancellationToken cancellationToken = default);
        /// <summary>
        /// Deletes FIEL data by company Guid rather than by a FielRow.
        /// </summary>
        Task EliminarFielAsync(Guid companyGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Stores one ADDList item; the parameter is named oldItem.
        /// </summary>
        Task GuardarADDListItemAsync(ADDList oldItem, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes a DSLID and an RFC but no company Guid, unlike the other company-scoped setters.
        /// </summary>
        Task ActualizarADDListItemsAsync(Guid DSLID, string RFC, CancellationToken cancellationToken = default);

        /// <summary>
        /// Stores a DownloadScrappRequest; update takes the same type, and delete takes only its
        /// int id.
        /// </summary>
        Task GuardarScrappRequestAsync(DownloadScrappRequest oldRequest, CancellationToken cancellationToken = default);
        Task ActualizarScrappRequestAsync(DownloadScrappRequest oldRequest, CancellationToken cancellationToken = default);
        Task EliminarScrappRequestAsync(int id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Inserts many requests for one company, identified by both its RFC and its Guid.
        /// </summary>
        Task InsertarRequestsBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadRequest> requests, CancellationToken cancellationToken = default);
        /// <summary>
        /// Creates a request and returns it together with two packages, one for issued and one for
        /// received documents, as a single tuple.
        /// </summary>
        Task<(DownloadRequest Request, DownloadReqPackage IssuedPackage, DownloadReqPackage ReceivedPackage)> CrearSolicitudConPaquetesAsync(DownloadRequest request, CancellationToken cancellationToken = default);
        /// <summary>
        /// Every field after downloadGuid is optional and defaults to null, so a caller can pass
        /// only the fields it names as named arguments.
        /// </summary>
        Task ActualizarCamposSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatusDescarga = null, string progress = null, int? totalDocumentos = null, int? totalRecibidos = null, int? totalEmitidos = null, string error = null, DateTime? fechaError = null, string progressRecibidos = null, string progressEmitidos = null, string estatus = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Single-purpose setters follow: each changes one field of the request identified by rfc,
        /// companyGuid and downloadGuid.
        /// </summary>
        Task ActualizarErrorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string error, DateTime? fechaError, CancellationToken cancellationToken = default);
        Task ActualizarEstadoSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken = default);
        Task ActualizarProgressEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken = default);
        Task ActualizarProgressRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken = default);
        Task ActualizarTotalDocumentosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int totalDocumentos, CancellationToken cancellationToken = default);
        Task ActualizarTotalEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalEmitidos, CancellationToken cancellationToken = default);
        Task ActualizarTotalRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalRecibidos, CancellationToken cancellationToken = default);
        /// <summary>
        /// Package status is an int here, while request status members take strings.
        /// </summary>
        Task ActualizarEstatusDescargaPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes a whole DownloadRequest rather than the rfc, companyGuid and downloadGuid triple.
        /// </summary>
        Task ActualizarDownloadRequestStatusAsync(DownloadRequest request, CancellationToken cancellationToken = default);
        /// <summary>
        /// Removes one request by downloadGuid; the package and document members below have their
        /// own removals by the same key.
        /// </summary>
        Task EliminarSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a count of requests that are not yet in a terminal state for one company.
        /// </summary>
        Task<int> ContarSolicitudesNoTerminalesAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes the downloadGuid and request date along with the company, while the decrement
        /// takes the company only.
        /// </summary>
        Task IncrementarPendientesEmpresaAsync(Guid companyGuid, Guid downloadGuid, DateTime fechaSolicitud, CancellationToken cancellationToken = default);
        Task DecrementarPendientesEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        Task ResetPendientesEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes no company key, unlike the per-company counter members above it.
        /// </summary>
        Task ReconciliarPendientesAsync(CancellationToken cancellationToken = default);
        Task ReconciliacionPeriodicaAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// The company whose database holds the request with this downloadGuid, or null when none
        /// does.
        /// </summary>
        Task<Guid?> GetCompanyGuidByDownloadGUIDAsync(Guid downloadGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Package members address a package by the int packageId within the company named by rfc
        /// and companyGuid.
        /// </summary>
        Task InsertarPackagesBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadReqPackage> packages, CancellationToken cancellationToken = default);
        Task<IEnumerable<DownloadReqPackage>> ObtenerTodosPaquetesPorEmpresaAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);
        Task ActualizarDocumentosCompletadosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int documentosCompletados, CancellationToken cancellationToken = default);
        Task ActualizarUsarScrappPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool usarScrapp, CancellationToken cancellationToken = default);

        /// <summary>
        /// Each SAT metadata and CFDI member writes one field: request and package ids are strings,
        /// and solicitation codes are ints.
        /// </summary>
        Task ActualizarSATMetadataRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataRequestId, CancellationToken cancellationToken = default);
        Task ActualizarSATMetadataPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataPackageId, CancellationToken cancellationToken = default);
        Task ActualizarSATMetadataCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataCodigo, CancellationToken cancellationToken = default);
        Task ActualizarSATCfdiRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiRequestId, CancellationToken cancellationToken = default);
        Task ActualizarSATCfdiPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiPackageId, CancellationToken cancellationToken = default);
        Task ActualizarSATCfdiCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default);
        /// <summary>
        /// Separate booleans record whether the CFDI and the metadata of a package have been
        /// downloaded.
        /// </summary>
        Task ActualizarEsCfdiDescargadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool cfdiDescargado, CancellationToken cancellationToken = default);
        Task ActualizarEsMetadataDescargadaPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool EsMetadataDescargada, CancellationToken cancellationToken = default);
        /// <summary>
        /// Platform request id and code mirror the SAT setters; the code parameter is named
        /// cfdiCodigo as it stands.
        /// </summary>
        Task ActualizarPlatformRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, CancellationToken cancellationToken = default);
        Task ActualizarPlatformCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default);
        /// <summary>
        /// Retry bookkeeping: the last attempt time, two retry counters and a retry-after time.
        /// </summary>
        Task ActualizarUltimoIntentoPaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime ultimoIntento, CancellationToken cancellationToken = default);
        Task ActualizarMetadataRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataRetryCount, CancellationToken cancellationToken = default);
        Task ActualizarMetadataScrappRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken = default);
        /// <summary>
        /// The DateTime is nullable, so null is a valid argument here.
        /// </summary>
        Task ActualizarReintenarDespuesdePaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime? reintenarDespuesde, CancellationToken cancellationToken = default);
        Task ActualizarTotalDocumentosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int totalDocumentos, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets status, total, completed count and the metadata flag of a package in one call; its
        /// token is named ct.
        /// </summary>
        Task SincronizarEstadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, int total, int completados, bool metadataOk, CancellationToken ct = default);
        /// <summary>
        /// Removes packages by the downloadGuid of their request.
        /// </summary>
        Task EliminarPaquetesPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a Task of int; batchSize defaults to 1000 and progress to null, so progress
        /// reporting is optional.
        /// </summary>
        Task<int> InsertarDocumentosEnBatchesAsync(string rfc, Guid companyGuid, Guid downloadGuid, IEnumerable<DownloadReqDocument> documentos, int batchSize = 1000, IProgress<BatchProgress> progress = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Bulk insert with no batch size, progress reporter or return value.
        /// </summary>
        Task InsertarDocumentsBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadReqDocument> documents, CancellationToken cancellationToken = default);

        /// <summary>
        /// All fields after Id are optional and default to null, so a caller can pass only the
        /// fields it names as named arguments.
        /// </summary>
        Task ActualizarCamposDocumentoAsync(
            string rfc, Guid companyGuid, int Id,
            string estatusDescarga = null,
            string urlDescarga = null,
            string referencia = null,
            string responsable = null,
            string proceso = null,
            string observaciones = null,
            bool? scrapWaitLink = null,
            string error = null,
            DateTime? fechaCancelacion = null,
            bool? scrapLimite = null,
            DateTime? fechaScrapLimite = null,
            string directorioArchivo = null,
            string estatus = null,
            string estadoCancelacion = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes no CancellationToken, unlike the document members around it.
        /// </summary>
        Task ActualizarDSLIDDocumentoAsync(string rfc, Guid companyGuid, int Id, Guid DSLID);
        Task ActualizarDocumentoMetadataAsync(string rfc, Guid companyGuid, int Id, string referencia, string responsable, string proceso, string observaciones, CancellationToken cancellationToken = default);
        /// <summary>
        /// Carries an int ADD alongside the status string; the batch form below takes the same
        /// three values per tuple.
        /// </summary>
        Task ActualizarEstatusDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string estatusDescarga, int ADD, CancellationToken cancellationToken = default);
        Task ActualizarEstatusDescargaBatchAsync(string rfc, Guid companyGuid, IEnumerable<(int Id, string EstatusDescarga, int ADD)> updates, CancellationToken cancellationToken = default);
        /// <summary>
        /// Operates on every matching document of the company, so it takes no document Id.
        /// </summary>
        Task RecuperarDocumentosEnviandoAddHuerfanosAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes document Ids only; the amount of the increment is not a parameter.
        /// </summary>
        Task IncrementarADDRetryCountBatchAsync(string rfc, Guid companyGuid, IEnumerable<int> documentIds, CancellationToken cancellationToken = default);
        /// <summary>
        /// Documents ready to be sent to the archive, from every active company.
        /// </summary>
        Task<List<DownloadReqDocument>> ObtenerDocumentosParaEnvioADDAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Single-field setters for a document's download URL and its scrape wait-link flag.
        /// </summary>
        Task ActualizarUrlDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string urlDescarga, CancellationToken cancellationToken = default);
        Task ActualizarScrapWaitLinkDocumentoAsync(string rfc, Guid companyGuid, int Id, bool scrapWaitLink, CancellationToken cancellationToken = default);
        /// <summary>
        /// Removes documents by the downloadGuid of their request.
        /// </summary>
        Task EliminarDocumentosPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);
    }
}
