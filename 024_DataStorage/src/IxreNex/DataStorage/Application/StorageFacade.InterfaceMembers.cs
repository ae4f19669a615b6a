using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Miembros de IStorageFacade que los demás archivos de la fachada no declaran: los públicos
    /// de los métodos Core de StorageFacade.CoreUpdates, los que sólo tenían las otras versiones
    /// (StorageFacade.2 y .5, fuera de la compilación) y los que no tenía ninguna.
    /// </summary>
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        #region Públicos de los métodos Core

        /// <summary>
        /// Every member in this region forwards its arguments unchanged to the matching Core
        /// method. Behaviour changes belong in those methods.
        /// </summary>
        public Task ActualizarEstadoSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken = default)
            => ActualizarEstadoSolicitudCoreAsync(rfc, companyGuid, downloadGuid, estatus, cancellationToken);

        public Task ActualizarEstatusDescargaBatchAsync(string rfc, Guid companyGuid, IEnumerable<(int Id, string EstatusDescarga, int ADD)> updates, CancellationToken cancellationToken = default)
            => ActualizarEstatusDescargaBatchCoreAsync(rfc, companyGuid, updates, cancellationToken);

        public Task ActualizarEstatusDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string estatusDescarga, int ADD, CancellationToken cancellationToken = default)
            => ActualizarEstatusDescargaDocumentoCoreAsync(rfc, companyGuid, Id, estatusDescarga, ADD, cancellationToken);

        public Task ActualizarEstatusDescargaPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, CancellationToken cancellationToken = default)
            => ActualizarEstatusDescargaPaqueteCoreAsync(rfc, companyGuid, packageId, estatus, cancellationToken);

        public Task ActualizarMetadataRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataRetryCount, CancellationToken cancellationToken = default)
            => ActualizarMetadataRetryCountPaqueteCoreAsync(rfc, companyGuid, packageId, metadataRetryCount, cancellationToken);

        public Task ActualizarMetadataScrappRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken = default)
            => ActualizarMetadataScrappRetryCountPaqueteCoreAsync(rfc, companyGuid, packageId, metadataScrappRetryCount, cancellationToken);

        public Task ActualizarPlatformCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default)
            => ActualizarPlatformCodigoSolicitudPaqueteCoreAsync(rfc, companyGuid, packageId, cfdiCodigo, cancellationToken);

        public Task ActualizarPlatformRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, CancellationToken cancellationToken = default)
            => ActualizarPlatformRequestIdPaqueteCoreAsync(rfc, companyGuid, packageId, platformRequestId, cancellationToken);

        public Task ActualizarProgressEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken = default)
            => ActualizarProgressEmitidosSolicitudCoreAsync(rfc, companyGuid, downloadGuid, estatus, cancellationToken);

        public Task ActualizarProgressRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken = default)
            => ActualizarProgressRecibidosSolicitudCoreAsync(rfc, companyGuid, downloadGuid, estatus, cancellationToken);

        public Task ActualizarEstatusFielBulkAsync(List<(Guid companyGuid, string estatusHtml)> actualizaciones, CancellationToken cancellationToken = default)
            => ActualizarEstatusFielBulkCoreAsync(actualizaciones, cancellationToken);

        public Task ActualizarEstatusFielEmpresaAsync(Guid companyGuid, string estatusHtml, CancellationToken cancellationToken = default)
            => ActualizarEstatusFielCoreAsync(companyGuid, estatusHtml, cancellationToken);

        public Task ActualizarFielAsync(FielRow oldFiel, CancellationToken cancellationToken = default)
            => ActualizarFielCoreAsync(oldFiel, cancellationToken);

        #endregion

        #region Empresas

        /// <summary>
        /// The stopwatch starts before the repository call. LogTrace runs only if the call
        /// completes, so a failed or cancelled call leaves no trace entry. The same holds for the
        /// similar methods below.
        /// </summary>
        public async Task ActualizarTieneFIELAsync(Guid companyGuid, bool esActiva, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _companies.ActualizarTieneFIELAsync(companyGuid, esActiva, cancellationToken);
            LogTrace("ActualizarTieneFIELAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSchemaVersionAsync(Guid companyGuid, string addSchemaVersion, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _companies.ActualizarSchemaVersionAsync(companyGuid, addSchemaVersion, cancellationToken);
            LogTrace("ActualizarSchemaVersionAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        public async Task ResetSchemaValidationAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _companies.ResetSchemaValidationAsync(companyGuid, cancellationToken);
            LogTrace("ResetSchemaValidationAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        public async Task ResetPendientesEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _companies.ResetPendientesEmpresaAsync(companyGuid, cancellationToken);
            LogTrace("ResetPendientesEmpresaAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Deja el contador de pendientes de cada empresa activa igual al número de sus
        /// solicitudes no terminales; una empresa sin base de empresa queda en cero.
        /// </summary>
        public async Task ReconciliarPendientesAsync(CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // Only active companies are reconciled. Inactive ones keep whatever counter they
            // already have.
            var empresas = await _companies.ObtenerTodasActivasAsync(cancellationToken);

            foreach (var empresa in empresas)
            {
                // Cancellation is checked between companies. Companies already updated keep their
                // new counter, and running again finishes the rest.
                cancellationToken.ThrowIfCancellationRequested();

                // A company without its own database gets 0 instead of a query. This avoids
                // opening or creating that database.
                int pendientes = TieneBaseDeEmpresa(empresa.RFC, empresa.CompanyGuid)
                    ? await _solicitudes.ContarSolicitudesNoTerminalesAsync(empresa.RFC, empresa.CompanyGuid, cancellationToken)
                    : 0;

                // Each company is written separately, with no transaction around the loop.
                await _companies.ActualizarPendientesEmpresaAsync(empresa.CompanyGuid, pendientes, cancellationToken);
            }

            // "MASTER" is used as the trace key because this run is not tied to a single RFC.
            LogTrace("ReconciliarPendientesAsync", "MASTER", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// La reconciliación reescribe cada contador desde las solicitudes, así que repetirla
        /// sobre los mismos datos deja el mismo resultado.
        /// </summary>
        public Task ReconciliacionPeriodicaAsync(CancellationToken cancellationToken = default)
            => ReconciliarPendientesAsync(cancellationToken);

        /// <summary>
        /// Empresa a la que pertenece una solicitud de descarga; null si ninguna la tiene.
        /// </summary>
        public async Task<Guid?> GetCompanyGuidByDownloadGUIDAsync(Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            // Unlike the reconciliation, this includes inactive companies. Each company database
            // is queried in turn, and the first company that has the request is returned.
            var empresas = await _companies.ObtenerTodasAsync(cancellationToken);

            foreach (var empresa in empresas)
            {
                if (!TieneBaseDeEmpresa(empresa.RFC, empresa.CompanyGuid))
                    continue;

                var solicitud = await _solicitudes.ObtenerSolicitudPorGuidAsync(empresa.RFC, empresa.CompanyGuid, downloadGuid, cancellationToken);
                if (solicitud != null)
                    return empresa.CompanyGuid;
            }

            return null;
        }

        /// <summary>
        /// Sólo se consultan bases que ya existen; una consulta no debe crear la base de una
        /// empresa.
        /// </summary>
        private bool TieneBaseDeEmpresa(string rfc, Guid companyGuid)
            => !string.IsNullOrWhiteSpace(rfc) && File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid));

        #endregion

        #region Scrapp

        public async Task ActualizarScrappRequestAsync(DownloadScrappRequest oldRequest, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // A null request throws before anything is mapped or written.
            if (oldRequest is null)
                throw new ArgumentNullException(nameof(oldRequest));

            var entity = MigrationMapper.ToNewModel(oldRequest);
            await _scrappRequests.ActualizarAsync(entity, cancellationToken);
            // The trace key is a fixed literal, so these entries cannot be told apart by request.
            LogTrace("ActualizarScrappRequestAsync", "--:)--", sw.ElapsedMilliseconds);
        }

        #endregion

        #region Paquetes

        public async Task ActualizarTotalDocumentosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int totalDocumentos, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarTotalDocumentosPaqueteAsync(rfc, companyGuid, packageId, totalDocumentos, cancellationToken);
            LogTrace("ActualizarTotalDocumentosPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarReintenarDespuesdePaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime? reintenarDespuesde, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarReintenarDespuesdePaqueteAsync(rfc, companyGuid, packageId, reintenarDespuesde, cancellationToken);
            LogTrace("ActualizarReintenarDespuesdePaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSATMetadataRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataRequestId, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarSATMetadataRequestIdPaqueteAsync(rfc, companyGuid, packageId, metadataRequestId, cancellationToken);
            LogTrace("ActualizarSATMetadataRequestIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSATMetadataPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataPackageId, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarSATMetadataPackageIdPaqueteAsync(rfc, companyGuid, packageId, metadataPackageId, cancellationToken);
            LogTrace("ActualizarSATMetadataPackageIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSATMetadataCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataCodigo, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarSATMetadataCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, metadataCodigo, cancellationToken);
            LogTrace("ActualizarSATMetadataCodigoSolicitudPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSATCfdiRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiRequestId, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarSATCfdiRequestIdPaqueteAsync(rfc, companyGuid, packageId, cfdiRequestId, cancellationToken);
            LogTrace("ActualizarSATCfdiRequestIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSATCfdiPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiPackageId, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarSATCfdiPackageIdPaqueteAsync(rfc, companyGuid, packageId, cfdiPackageId, cancellationToken);
            LogTrace("ActualizarSATCfdiPackageIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task ActualizarSATCfdiCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarSATCfdiCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, cfdiCodigo, cancellationToken);
            LogTrace("ActualizarSATCfdiCodigoSolicitudPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// All values are handed to the repository unchanged, in one call.
        /// </summary>
        public async Task SincronizarEstadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, int total, int completados, bool metadataOk, CancellationToken ct = default)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.SincronizarEstadoPaqueteAsync(rfc, companyGuid, packageId, estatus, total, completados, metadataOk, ct);
            LogTrace("SincronizarEstadoPaqueteAsync", rfc, sw.ElapsedMilliseconds);
        }

        #endregion

        #region Documentos

        public async Task ActualizarScrapWaitLinkDocumentoAsync(string rfc, Guid companyGuid, int Id, bool scrapWaitLink, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _downloads.ActualizarScrapWaitLinkDocumentoAsync(rfc, companyGuid, Id, scrapWaitLink, cancellationToken);
            LogTrace("ActualizarScrapWaitLinkDocumentoAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task RecuperarDocumentosEnviandoAddHuerfanosAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _downloads.RecuperarDocumentosEnviandoAddHuerfanosAsync(rfc, companyGuid, cancellationToken);
            LogTrace("RecuperarDocumentosEnviandoAddHuerfanosAsync", rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Documentos listos para enviar al ADD de todas las empresas activas que ya tienen base.
        /// </summary>
        public async Task<List<DownloadReqDocument>> ObtenerDocumentosParaEnvioADDAsync(CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            var documentos = new List<DownloadReqDocument>();
            // Only active companies are included. A cancellation between companies throws and
            // discards the documents gathered so far.
            var empresas = await _companies.ObtenerTodasActivasAsync(cancellationToken);

            foreach (var empresa in empresas)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!TieneBaseDeEmpresa(empresa.RFC, empresa.CompanyGuid))
                    continue;

                // Each company's DSLID goes with its query. The entities are converted to the old
                // model before they are merged into one list.
                var entities = await _downloads.ObtenerDocumentosParaADDAsync(empresa.RFC, empresa.CompanyGuid, empresa.DSLID, cancellationToken);
                documentos.AddRange(MigrationMapper.ToOldModel(entities));
            }

            // The trace key carries the total count, for example "Count=42".
            LogTrace("ObtenerDocumentosParaEnvioADDAsync", $"Count={documentos.Count}", sw.ElapsedMilliseconds);
            return documentos;
        }

        #endregion

        /// <summary>
        /// Cancela el token propio de la fachada. El factory y los repositorios se reciben de fuera
        /// y aquí no se liberan.
        /// </summary>
        public void Dispose()
        {
            // _disposed keeps a second Dispose from calling Cancel on a source that is already
            // disposed, which would throw ObjectDisposedException.
            if (_disposed) return;
            // Cancel must come before Dispose. Code listening on the token is signalled first, and
            // the source is released only after that.
            _cts.Cancel();
            _cts.Dispose();
            _disposed = true;
        }
    }
}
