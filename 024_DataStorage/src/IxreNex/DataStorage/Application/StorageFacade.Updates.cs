/*
 * Forwards update operations for companies, migration checkpoints, list items, documents, download
 * requests and packages to the matching repository (_companies, _addList, _downloads,
 * _solicitudes, _paquetes). Most methods start a Stopwatch, await the repository call and then
 * pass the method name, the RFC and the elapsed milliseconds to LogTrace. The company update and
 * the download-request status update first convert their input through MigrationMapper.ToNewModel.
 * The facade does no other validation or transformation, and it passes arguments straight through.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Repositories;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.DataStorage.Application
{
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        // ─────────────────────────────────────────────
        // Integridad
        // ─────────────────────────────────────────────

        public async Task ActualizarEmpresaAsync(CompaniesData oldEmpresa, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();

            if (oldEmpresa == null) throw new ArgumentNullException(nameof(oldEmpresa));

            // The incoming CompaniesData is converted to the entity shape the companies repository
            // takes. The RFC for the log entry is still read from the original object.
            var entity = MigrationMapper.ToNewModel(oldEmpresa);

            await _companies.ActualizarAsync(entity, cancellationToken);
            // LogTrace is reached only when the awaited update completes. If the repository
            // throws, nothing is logged and the exception reaches the caller. The stopwatch was
            // started before the null check, so the logged time covers both the mapping and the
            // repository call.
            LogTrace("ActualizarEmpresaAsync", oldEmpresa.RFC, sw.ElapsedMilliseconds);
        }

        // ─────────────────────────────────────────────
        // Checkpoints de migración
        // ─────────────────────────────────────────────

        public async Task ActualizarCheckpointMigracionAsync(Guid companyGuid, int documentosMigrados,
            int migracionIntentos, CancellationToken cancellationToken = default)
        {
            // Unlike the other updates here, this one is neither timed nor logged. The token
            // defaults, so callers may omit it.
            await _companies.ActualizarCheckpointMigracionAsync(
                companyGuid, documentosMigrados, migracionIntentos, cancellationToken);
        }

        public async Task ActualizarADDListItemsAsync(Guid DSLID, string RFC, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // The item is identified by DSLID, and the RFC is forwarded along with it. The same
            // RFC also tags the trace entry.
            await _addList.ActualizarAsync(DSLID, RFC, cancellationToken);
            LogTrace("ActualizarADDListItemsAsync", RFC, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarDSLIDDocumentoAsync(string rfc, Guid companyGuid, int Id, Guid DSLID)
        {
            var sw = Stopwatch.StartNew();
            // This method takes no token, so default(CancellationToken) is passed. A caller cannot
            // cancel this update once it has started.
            await _downloads.ActualizarDSLIDDocumentoAsync(rfc, companyGuid, Id, DSLID, default(CancellationToken));
            LogTrace("ActualizarDSLIDDocumentoAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarDocumentoMetadataAsync(string rfc, Guid companyGuid, int Id, string? referencia, string? responsable, string? proceso, string? observaciones, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // The nullable metadata values are forwarded exactly as received. The facade applies
            // no defaults here.
            await _downloads.ActualizarDocumentoMetadataAsync(rfc, companyGuid, Id, referencia, responsable, proceso, observaciones, cancellationToken);
            LogTrace("ActualizarDocumentoMetadataAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarCamposDocumentoAsync(string rfc, Guid companyGuid, int Id,
            string? estatusDescarga, string? urlDescarga, string? referencia, string? responsable, string? proceso, string? observaciones,
            bool? scrapWaitLink, string? error, DateTime? fechaCancelacion, bool? scrapLimite, DateTime? fechaScrapLimite,
            string? directorioArchivo, string? estatus, string? estadoCancelacion, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Many of these parameters share the types string?, bool? or DateTime?, and they are
            // passed by position. Reordering them here or in the repository would still compile
            // but would write values to the wrong fields.
            await _downloads.ActualizarCamposDocumentoAsync(rfc, companyGuid, Id,
                estatusDescarga, urlDescarga, referencia, responsable, proceso, observaciones,
                scrapWaitLink, error, fechaCancelacion, scrapLimite, fechaScrapLimite, directorioArchivo,
                estatus, estadoCancelacion, cancellationToken);
            LogTrace("ActualizarCamposDocumentoAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarDownloadRequestStatusAsync(DownloadRequest request,
            CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // The request is mapped to the entity type before the status update. request.Rfc is
            // then read from the original object for the log entry.
            var entity = MigrationMapper.ToNewModel(request);

            await _solicitudes.ActualizarDownloadRequestStatusAsync(entity, cancellationToken);
            LogTrace("ActualizarEstatusDescargaPaqueteAsync", request.Rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarCamposSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid,
            string? estatusDescarga, string? progress, int? totalDocumentos, int? totalRecibidos, int? totalEmitidos,
            string? error, DateTime? fechaError, string? progressRecibidos, string? progressEmitidos, string? estatus, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // The same positional-ordering rule applies here. Several adjacent string? and int?
            // parameters would silently swap if their order changed.
            await _solicitudes.ActualizarCamposSolicitudAsync(rfc, companyGuid, downloadGuid,
                estatusDescarga, progress, totalDocumentos, totalRecibidos, totalEmitidos,
                error, fechaError, progressRecibidos, progressEmitidos, 
                estatus, cancellationToken);
            LogTrace("ActualizarCamposSolicitudAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarErrorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string? error, DateTime? fechaError, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Only the error text and its date are forwarded, keyed by rfc, companyGuid and
            // downloadGuid. This is narrower than ActualizarCamposSolicitudAsync.
            await _solicitudes.ActualizarErrorSolicitudAsync(rfc, companyGuid, downloadGuid, error, fechaError, cancellationToken);
            LogTrace("ActualizarErrorSolicitudAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarEsMetadataDescargadaPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool EsMetadataDescargada, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();

            // Packages are addressed by rfc, companyGuid and the integer packageId. The flag value
            // is passed through as given.
            await _paquetes.ActualizarEsMetadataDescargadaPaqueteAsync(rfc, companyGuid, packageId, EsMetadataDescargada, cancellationToken);
            LogTrace("ActualizarEsMetadataDescargadaPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarEsCfdiDescargadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool cfdiDescargado, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarEsCfdiDescargadoPaqueteAsync(rfc, companyGuid, packageId, cfdiDescargado, cancellationToken);
            LogTrace("ActualizarEsCfdiDescargadoPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarDocumentosCompletadosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int documentosCompletados, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();

            // The completed-document count is forwarded as given. The facade does no range check
            // on it.
            await _paquetes.ActualizarDocumentosCompletadosPaqueteAsync(rfc, companyGuid, packageId, documentosCompletados, cancellationToken);
            LogTrace("ActualizarDocumentosCompletadosPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }
    }
}
