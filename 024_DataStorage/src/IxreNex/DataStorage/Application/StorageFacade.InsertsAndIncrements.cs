using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Facade.DTOs;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Facade principal del subsistema DataStorage con separación empresarial.
    /// Flujo: Empresa → Solicitud Notificación (DownloadGuid) → Batch Documentos.
    /// </summary>
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        /// <summary>
        /// Incrementa el contador de intentos de actualización de schema.
        /// </summary>
        public async Task IncrementarSchemaUpdateAttemptsAsync(
            Guid companyGuid,
            CancellationToken cancellationToken = default)
        {
            // The stopwatch starts before the call, so the traced time includes the whole
            // repository round trip; if the call throws, no trace is written.
            var watch = Stopwatch.StartNew();

            await _companies.IncrementarSchemaUpdateAttemptsAsync(companyGuid, cancellationToken);
            LogTrace("IncrementarSchemaUpdateAttemptsAsync", companyGuid.ToString(), watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Incrementa el contador de descargas pendientes de una empresa y registra la fecha de solicitud.
        /// </summary>
        /// <param name="companyGuid">GUID de la empresa</param>
        /// <param name="downloadGuid">GUID de la descarga</param>
        /// <param name="fechaSolicitud">Fecha de solicitud de descarga al SAT</param>
        public async Task IncrementarPendientesEmpresaAsync(
            Guid companyGuid,
            Guid downloadGuid,
            DateTime fechaSolicitud,
            CancellationToken cancellationToken = default)
        {
            // The download GUID and request date go to the repository together with the counter
            // increment; this method adds nothing to them.
            var watch = Stopwatch.StartNew();

            await _companies.IncrementarPendientesEmpresaAsync(companyGuid, downloadGuid, fechaSolicitud, cancellationToken);
            LogTrace("IncrementarPendientesEmpresaAsync", companyGuid.ToString(), watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Increments the retry count of the given document IDs in the company's database in one
        /// batch; the RFC is also used as the trace key.
        /// </summary>
        public async Task IncrementarADDRetryCountBatchAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<int> documentIds,
            CancellationToken cancellationToken = default)
        {
            var watch = Stopwatch.StartNew();

            await _downloads.IncrementarADDRetryCountBatchAsync(rfc, companyGuid, documentIds, cancellationToken);
            LogTrace("IncrementarADDRetryCountBatchAsync", rfc, watch.ElapsedMilliseconds);
        }

        public async Task InsertarFielesBulkAsync(
             IEnumerable<FielRow> fieles,
             CancellationToken cancellationToken = default)
        {
            if (fieles == null) throw new ArgumentNullException(nameof(fieles));

            // Materialized so the emptiness check and the insert share one enumeration; an empty
            // input skips the repository call entirely.
            var nuevas = fieles.Select(MigrationMapper.ToNewModel).ToList();

            // No timing trace is written for this method, whether or not rows were inserted.
            if (nuevas.Any())
                await _fiel.InsertarFielesBulkAsync(nuevas, cancellationToken);
        }

        /// <summary>
        /// Returns companies as GUID and FIEL vote pairs; only the count is traced, never the list
        /// itself.
        /// </summary>
        public async Task<List<(Guid CompanyGuid, string VotoFiel)>> ObtenerEmpresasConVotoFielAsync(
        CancellationToken cancellationToken = default)
        {
            var watch = Stopwatch.StartNew();

            var resultado = await _companies.ObtenerEmpresasConVotoFielAsync(cancellationToken);

            LogTrace(
                nameof(ObtenerEmpresasConVotoFielAsync),
                $"Count={resultado.Count}",
                watch.ElapsedMilliseconds);

            return resultado;
        }


        /// <summary>
        /// Inserta múltiples paquetes de una sola vez en la Base de Datos.
        /// </summary>
        public async Task InsertarPackagesBulkAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<DownloadReqPackage> packages,
            CancellationToken cancellationToken = default)
        {
            // Mapping is deferred: nothing is filtered or converted until the repository
            // enumerates the sequence, so mapping errors surface inside the insert, and a null
            // packages argument fails there rather than here.
            var newPackages = packages
                .Where(r => r != null)
                .Select(r => MigrationMapper.ToNewModel(r));

            await _paquetes.InsertarPackagesBulkAsync(rfc, companyGuid, newPackages, cancellationToken);
        }

        /// <summary>
        /// Inserta solicitudes del SAT por lote en la base de datos transaccional de la empresa.
        /// </summary>
        public async Task InsertarRequestsBulkAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<DownloadRequest> requests,
            CancellationToken cancellationToken = default)
        {
            // Deferred like the package insert; a null requests argument is not checked and fails
            // only when the sequence is enumerated.
            var nuevas = requests
                .Where(r => r != null)
                .Select(r => MigrationMapper.ToNewModel(r));

            await _solicitudes.InsertarRequestsBulkAsync(rfc, companyGuid, nuevas, cancellationToken);
        }

        /// <summary>
        /// Inserta múltiples documents de una sola vez en la Base de Datos de la empresa.
        /// </summary>
        public async Task InsertarDocumentsBulkAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<DownloadReqDocument> documents,
            CancellationToken cancellationToken = default)
        {
            // Checked before the documents argument, so a blank RFC is reported even when
            // documents is also null.
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            if (documents == null)
                throw new ArgumentNullException(nameof(documents));

            // Null entries are skipped silently; an empty result is still passed on to the
            // repository.
            var newDocuments = documents
                .Where(r => r != null)
                .Select(r => MigrationMapper.ToNewModel(r));

            await _downloads.InsertarDocumentsBulkAsync(rfc, companyGuid, newDocuments, cancellationToken);
        }


        /// <summary>
        /// Inserta documentos en batches con tracking de progreso.
        /// Retorna el número de documentos recibidos.
        /// </summary>
        public async Task<int> InsertarDocumentosEnBatchesAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            IEnumerable<DownloadReqDocument> documentos,
            int batchSize = 1000,
            IProgress<BatchProgress>? progress = null,
            CancellationToken cancellationToken = default)
        {
            var watch = Stopwatch.StartNew();

            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            if (documentos == null)
                throw new ArgumentNullException(nameof(documentos));

            // Convertir a lista para evitar múltiples enumeraciones
            var documentosList = documentos
                .Where(d => d != null)
                .Select(d => MigrationMapper.ToNewModel(d))
                .ToList();

            await _downloads.BulkInsertDocumentsAsync(
                rfc,
                companyGuid,
                downloadGuid,
                documentosList,
                progress,
                cancellationToken);

            LogTrace("InsertarDocumentosEnBatchesAsync", rfc, watch.ElapsedMilliseconds);
            // The count is taken from the caller's original sequence, so null entries dropped
            // before the insert are still counted; a lazy source is enumerated again here, once
            // more than the insert needed.
            return documentos?.Count() ?? 0;
        }

        /// <summary>
        /// Obtiene todos los paquetes de una empresa registrado en la base de datos,
        /// mapeados al modelo de comunicación clásico.
        /// </summary>
        public async Task<IEnumerable<DownloadReqPackage>> ObtenerTodosPaquetesPorEmpresaAsync(
            string rfc,
            Guid companyGuid,
            CancellationToken cancellationToken = default)
        {
            // Mapping back to the older model is deferred, so it runs each time the caller
            // enumerates the result.
            var items = await _paquetes.ObtenerTodosPaquetesPorEmpresaAsync(rfc, companyGuid, cancellationToken);

            // Mapeo de PackageEntity (Nuevo) a DownloadReqPackage (Viejo)
            return items.Select(MigrationMapper.ToOldModel);
        }
    }
}
