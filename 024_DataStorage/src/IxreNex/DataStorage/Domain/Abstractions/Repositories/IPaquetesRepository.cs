/*
 * Declares the per-company contract for download packages. Each method takes the RFC and company
 * GUID to reach that company's data, then inserts packages, sets one package column at a time by
 * id, or sets status and counts together in one call. Packages can be deleted by download request
 * GUID and read by id, by request or for the whole company. Single insert returns a PackageEntity,
 * while bulk insert returns nothing.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using IxreNex.DataStorage.Domain.Entites;

namespace IxreNex.DataStorage.Domain.Abstractions.Repositories
{
    public interface IPaquetesRepository
    {
        Task<PackageEntity> InsertarPaqueteAsync(string rfc, System.Guid companyGuid, PackageEntity paquete, CancellationToken cancellationToken = default);

        Task InsertarPackagesBulkAsync(string rfc, System.Guid companyGuid, IEnumerable<PackageEntity> packages, CancellationToken cancellationToken = default);

        /// <summary>
        /// Package status is an int here, whereas document download status in IDownloadReqDocument
        /// is a string.
        /// </summary>
        Task ActualizarEstatusDescargaPaqueteAsync(string rfc, System.Guid companyGuid, int Id, int estatusDescarga, CancellationToken cancellationToken = default);

        /// <summary>
        /// Completed and total document counts have separate setters; SincronizarEstadoPaqueteAsync
        /// sets both together with status and the metadata flag.
        /// </summary>
        Task ActualizarDocumentosCompletadosPaqueteAsync(string rfc, System.Guid companyGuid, int Id, int documentosCompletados, CancellationToken cancellationToken = default);

        Task ActualizarTotalDocumentosPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int totalDocumentos, CancellationToken cancellationToken = default);

        Task ActualizarUsarScrappPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, bool usarScrapp, CancellationToken cancellationToken = default);

        /// <summary>
        /// SAT metadata and CFDI each have a request id, a package id and an integer request code,
        /// written through these six separate setters.
        /// </summary>
        Task ActualizarSATMetadataRequestIdPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, string metadataRequestId, CancellationToken cancellationToken = default);
        Task ActualizarSATMetadataPackageIdPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, string metadataPackageId, CancellationToken cancellationToken = default);
        Task ActualizarSATMetadataCodigoSolicitudPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int metadataCodigo, CancellationToken cancellationToken = default);
        Task ActualizarSATCfdiRequestIdPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, string cfdiRequestId, CancellationToken cancellationToken = default);
        Task ActualizarSATCfdiPackageIdPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, string cfdiPackageId, CancellationToken cancellationToken = default);
        Task ActualizarSATCfdiCodigoSolicitudPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default);

        // Métodos para Platform
        Task ActualizarPlatformRequestIdPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, string platformRequestId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Platform has a request id and a request code setter but no package id setter, unlike the
        /// SAT pairs above.
        /// </summary>
        Task ActualizarPlatformCodigoSolicitudPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default);

        /// <summary>
        /// Two independent flags, one for CFDI and one for metadata, so a package can have one
        /// downloaded without the other.
        /// </summary>
        Task ActualizarEsCfdiDescargadoPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, bool cfdiDescargado, CancellationToken cancellationToken = default);       
        Task ActualizarEsMetadataDescargadaPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, bool EsMetadataDescargada, CancellationToken cancellationToken = default);        
        Task ActualizarUltimoIntentoPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, System.DateTime ultimoIntento, CancellationToken cancellationToken = default);
                  
        /// <summary>
        /// Retry counts are passed in as values, so the caller supplies the new count, for example
        /// 3 after a third failure.
        /// </summary>
        Task ActualizarMetadataRetryCountPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int metadataRetryCount, CancellationToken cancellationToken = default);        
        Task ActualizarMetadataScrappRetryCountPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken = default);
        /// <summary>
        /// The retry-after time is a nullable DateTime, so null is accepted as well as a time.
        /// </summary>
        Task ActualizarReintenarDespuesdePaqueteAsync(string rfc, System.Guid companyGuid, int packageId, System.DateTime? reintenarDespuesde, CancellationToken cancellationToken = default); 
        /// <summary>
        /// Writes status, total, completed count and the metadata flag in one call instead of four
        /// separate setters.
        /// </summary>
        Task SincronizarEstadoPaqueteAsync(string rfc, System.Guid companyGuid, int packageId, int estatus, int total, int completados, bool metadataOk, CancellationToken cancellationToken = default);
        
        Task EliminarPaquetesPorDownloadGuidAsync(string rfc, System.Guid companyGuid, System.Guid downloadGuid, CancellationToken cancellationToken = default);

        /// <summary>
        /// Nullable result for a package id that has no row; the two list queries below return
        /// sequences instead.
        /// </summary>
        Task<PackageEntity?> ObtenerPaquetePorIdAsync(string rfc, System.Guid companyGuid, int packageId, CancellationToken cancellationToken = default);

        Task<IEnumerable<PackageEntity>> ObtenerPaquetesPorSolicitudAsync(string rfc, System.Guid companyGuid, System.Guid downloadGuid, CancellationToken cancellationToken = default);

        Task<IEnumerable<PackageEntity>> ObtenerTodosPaquetesPorEmpresaAsync(string rfc, System.Guid companyGuid, CancellationToken cancellationToken = default);
    }
}
