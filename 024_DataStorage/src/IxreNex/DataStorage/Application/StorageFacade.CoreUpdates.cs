/*
 * Private core update routines of the storage facade, each forwarding one write to a repository:
 * _solicitudes for requests, _downloads for document download status, _paquetes for package fields
 * and _companies or _fiel for FIEL data. Apart from the bulk FIEL update, each one starts a
 * Stopwatch, awaits the repository call, then passes the elapsed milliseconds to LogTrace. The
 * trace is tagged with the rfc, or the company Guid as a string, and with the name of the matching
 * public method rather than the core one. No state is shared between these methods beyond the
 * injected repositories.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Fachada de almacenamiento usando Dapper con SQLite
    /// </summary>
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        /// <summary>
        /// The trace label is nameof(ActualizarEstadoSolicitudAsync), so log entries carry the
        /// public method's name even though the timing is measured here.
        /// </summary>
        private async Task ActualizarEstadoSolicitudCoreAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken)
        {
            // Starting the watch before the await makes the logged time cover the whole repository
            // round trip, including any wait for the database.
            var sw = Stopwatch.StartNew();
            await _solicitudes.ActualizarEstatusSolicitudAsync(rfc, companyGuid, downloadGuid, estatus, cancellationToken);
            // Runs only after the await completes, so a repository exception or a cancellation
            // skips the trace entirely.
            LogTrace(nameof(ActualizarEstadoSolicitudAsync), rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// The updates sequence is handed over without being enumerated here, so any enumeration
        /// and validation happen inside the repository.
        /// </summary>
        private async Task ActualizarEstatusDescargaBatchCoreAsync(string rfc, Guid companyGuid, IEnumerable<(int Id, string EstatusDescarga, int ADD)> updates, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // A single repository call covers the whole batch, and the trace records one elapsed
            // time for all rows rather than one per row.
            await _downloads.ActualizarEstatusDescargaBatchAsync(rfc, companyGuid, updates, cancellationToken);
            LogTrace(nameof(ActualizarEstatusDescargaBatchAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarEstatusDescargaDocumentoCoreAsync(string rfc, Guid companyGuid, int Id, string estatusDescarga, int ADD, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Id and ADD are forwarded exactly as received; nothing in this method checks them.
            await _downloads.ActualizarEstatusDescargaDocumentoAsync(rfc, companyGuid, Id, estatusDescarga, ADD, cancellationToken);
            LogTrace(nameof(ActualizarEstatusDescargaDocumentoAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarEstatusDescargaPaqueteCoreAsync(string rfc, Guid companyGuid, int packageId, int estatus, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Package status is an int here, whereas document and request status are passed as
            // strings.
            await _paquetes.ActualizarEstatusDescargaPaqueteAsync(rfc, companyGuid, packageId, estatus, cancellationToken);
            LogTrace(nameof(ActualizarEstatusDescargaPaqueteAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarMetadataRetryCountPaqueteCoreAsync(string rfc, Guid companyGuid, int packageId, int metadataRetryCount, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // The retry count is written as the absolute value supplied by the caller; no
            // increment is computed in this method.
            await _paquetes.ActualizarMetadataRetryCountPaqueteAsync(rfc, companyGuid, packageId, metadataRetryCount, cancellationToken);
            LogTrace(nameof(ActualizarMetadataRetryCountPaqueteAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarMetadataScrappRetryCountPaqueteCoreAsync(string rfc, Guid companyGuid, int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Same pattern as the metadata retry count, but targets the separate scrapping retry
            // counter.
            await _paquetes.ActualizarMetadataScrappRetryCountPaqueteAsync(rfc, companyGuid, packageId, metadataScrappRetryCount, cancellationToken);
            LogTrace(nameof(ActualizarMetadataScrappRetryCountPaqueteAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarPlatformCodigoSolicitudPaqueteCoreAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // The cfdiCodigo argument is forwarded under the repository's PlatformCodigoSolicitud
            // name.
            await _paquetes.ActualizarPlatformCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, cfdiCodigo, cancellationToken);
            LogTrace(nameof(ActualizarPlatformCodigoSolicitudPaqueteAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarPlatformRequestIdPaqueteCoreAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            await _paquetes.ActualizarPlatformRequestIdPaqueteAsync(rfc, companyGuid, packageId, platformRequestId, cancellationToken);
            LogTrace(nameof(ActualizarPlatformRequestIdPaqueteAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarProgressEmitidosSolicitudCoreAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Emitidos and recibidos progress go through separate repository calls that take the
            // same arguments.
            await _solicitudes.ActualizarProgressEmitidosSolicitudAsync(rfc, companyGuid, downloadGuid, estatus, cancellationToken);
            LogTrace(nameof(ActualizarProgressEmitidosSolicitudAsync), rfc, sw.ElapsedMilliseconds);
        }

        private async Task ActualizarProgressRecibidosSolicitudCoreAsync(string rfc, Guid companyGuid, Guid downloadGuid, string estatus, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            await _solicitudes.ActualizarProgressRecibidosSolicitudAsync(rfc, companyGuid, downloadGuid, estatus, cancellationToken);
            LogTrace(nameof(ActualizarProgressRecibidosSolicitudAsync), rfc, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Actualiza multiples registros de empresas FIEL en una sola operación
        /// </summary>
        /// <param name="actualizaciones">Lista de tuplas con IdEmpresa y RFC</param>
        /// <param name="cancellationToken">Token de cancelación</param>
        /// <returns>Tarea completada</returns>
        private async Task ActualizarEstatusFielBulkCoreAsync(
            List<(Guid IdEmpresa, string Rfc)> actualizaciones,
            CancellationToken cancellationToken = default)
        {
            // This is the only routine in the file with no stopwatch and no LogTrace, so bulk FIEL
            // updates leave no timing entry.
            await _companies.ActualizarEstatusFielBulkAsync(actualizaciones, cancellationToken);
        }

        private async Task ActualizarEstatusFielCoreAsync(Guid companyGuid, string estatusHtml, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            await _companies.ActualizarEstatusFielAsync(companyGuid, estatusHtml, cancellationToken);
            // The log key is the company Guid as text, because this method receives no rfc.
            LogTrace(nameof(ActualizarEstatusFielEmpresaAsync), companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        private async Task ActualizarFielCoreAsync(FielRow oldFiel, CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // The null check comes before mapping, so a null row throws ArgumentNullException
            // without calling MigrationMapper or the repository.
            if (oldFiel is null) throw new ArgumentNullException(nameof(oldFiel));
            // The old FielRow is converted to the new model before saving, and the traced RFC is
            // read from the old row.
            var newFiel = MigrationMapper.ToNewModel(oldFiel);
            await _fiel.ActualizarAsync(newFiel, cancellationToken);
            LogTrace(nameof(ActualizarFielAsync), oldFiel.RFC, sw.ElapsedMilliseconds);
        }
    }
}
