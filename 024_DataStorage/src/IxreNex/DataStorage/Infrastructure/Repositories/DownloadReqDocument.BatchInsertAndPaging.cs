/*
 * Stores, resets, pages and reads rows of the per-company DownloadReqDocument SQLite table, going
 * through _dbFactory to find each company's database file and run work on its connection. Inserts
 * and upserts share one path: BatchInsertDocumentsAsync checks the list and hands it to
 * InsertBatchAsync, which runs every row inside one transaction. The read methods, and the
 * tracking reset, first check that the company database file exists and return an empty result
 * when it does not. The filtered query builds one WHERE clause that its page query and its count
 * query share, so the total always counts the same rows the pages draw from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// Implementación del repositorio para DownloadReqDocument
    /// </summary>
    public partial class DownloadReqDocument : IDownloadReqDocument
    {
        /// <summary>
        /// Limpia los parámetros de descarga de los documentos
        /// antes de reiniciar una descarga de metadatos.
        /// </summary>
        public async Task ClearDownloadTrackingAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<int>? documentIds = null,
            CancellationToken cancellationToken = default)
        {
            // When the company database file does not exist there is nothing to reset, so the
            // method returns without opening a connection.
            if (!File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid))) return;

            // The ids are copied to a list once, so a lazy sequence is not enumerated more than
            // once; a null or empty list resets nothing rather than every row.
            var ids = documentIds?.ToList();
            if (ids == null || ids.Count == 0) return;

            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                // Clears the download link, directory, error and download Guid and sets
                // EstatusDescarga back to 0, so the row looks as if its download had not started
                // yet.
                const string sql = @"
            UPDATE DownloadReqDocument
            SET DownloadGuid = NULL,
                EstatusDescarga = 0,
                Error = NULL,
                DirectorioArchivo = NULL,
                UrlDescarga = NULL
            WHERE Id = @Id";

                // Runs one UPDATE per id; an id with no matching row simply updates zero rows and
                // raises no error.
                foreach (var id in ids)
                {
                    await conn.ExecuteAsync(sql, new { Id = id });
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Inserta un lote de documentos en una transacción
        /// </summary>
        private static async Task<int> InsertBatchAsync(
            SQLiteConnection conn,
            List<DownloadDocumentEntity> batch,
            Guid downloadGuid,
            Guid companyGuid,
            bool actualizarExistentes = false)
        {
            // INSERT OR IGNORE skips rows that violate a constraint instead of failing, so the
            // returned row count can be lower than the batch size. With actualizarExistentes a
            // row already stored under the same (Uuid, PackageId) takes the batch's values instead.
            var sql = @"
                INSERT " + (actualizarExistentes ? "" : "OR IGNORE ") + @"INTO DownloadReqDocument (
                    Uuid, PackageId, DownloadGuid, GuidCompany,
                    RfcEmisor, NombreEmisor, RfcReceptor, NombreReceptor,
                    RfcPac, FechaEmision, FechaCertificacionSat, Monto, EfectoComprobante,
                    Estatus, FechaCancelacion, EstadoCancelacion,
                    EstatusDescarga, EsEmitidos, EsRecibidos, Error,
                    DirectorioArchivo, Referencia, Observaciones, Proceso, Responsable,
                    UrlDescarga, DSLID, FechaScrapLimite, ScrapWaitLink
                ) VALUES (
                    @Uuid, @PackageId, @DownloadGuid, @GuidCompany,
                    @RfcEmisor, @NombreEmisor, @RfcReceptor, @NombreReceptor,
                    @RfcPac, @FechaEmision, @FechaCertificacionSat, @Monto, @EfectoComprobante,
                    @Estatus, @FechaCancelacion, @EstadoCancelacion,
                    @EstatusDescarga, @EsEmitidos, @EsRecibidos, @Error,
                    @DirectorioArchivo, @Referencia, @Observaciones, @Proceso, @Responsable,
                    @UrlDescarga, @DSLID, @FechaScrapLimite, @ScrapWaitLink
                )" + (actualizarExistentes ? @"
                ON CONFLICT(Uuid, PackageId) DO UPDATE SET
                    DownloadGuid = excluded.DownloadGuid, GuidCompany = excluded.GuidCompany,
                    RfcEmisor = excluded.RfcEmisor, NombreEmisor = excluded.NombreEmisor,
                    RfcReceptor = excluded.RfcReceptor, NombreReceptor = excluded.NombreReceptor,
                    RfcPac = excluded.RfcPac, FechaEmision = excluded.FechaEmision,
                    FechaCertificacionSat = excluded.FechaCertificacionSat, Monto = excluded.Monto,
                    EfectoComprobante = excluded.EfectoComprobante, Estatus = excluded.Estatus,
                    FechaCancelacion = excluded.FechaCancelacion, EstadoCancelacion = excluded.EstadoCancelacion,
                    EstatusDescarga = excluded.EstatusDescarga, EsEmitidos = excluded.EsEmitidos,
                    EsRecibidos = excluded.EsRecibidos, Error = excluded.Error,
                    DirectorioArchivo = excluded.DirectorioArchivo, Referencia = excluded.Referencia,
                    Observaciones = excluded.Observaciones, Proceso = excluded.Proceso,
                    Responsable = excluded.Responsable, UrlDescarga = excluded.UrlDescarga,
                    DSLID = excluded.DSLID, FechaScrapLimite = excluded.FechaScrapLimite,
                    ScrapWaitLink = excluded.ScrapWaitLink" : "") + ";";

            // Dapper runs the statement once for each item in this list and returns the sum of
            // affected rows. The downloadGuid and companyGuid arguments replace each document's
            // own values, so every row in the batch gets the same pair.
            var parameters = batch.Select(d => new
            {
                Uuid = SQLiteHelper.ToSqlString(d.Uuid),
                d.PackageId,
                DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid),
                GuidCompany = SQLiteHelper.ToSqlString(companyGuid),
                d.RfcEmisor,
                d.NombreEmisor,
                d.RfcReceptor,
                d.NombreReceptor,
                d.RfcPac,
                d.FechaEmision,
                d.FechaCertificacionSat,
                d.Monto,
                d.EfectoComprobante,
                d.Estatus,
                d.FechaCancelacion,
                d.EstadoCancelacion,
                d.EstatusDescarga,
                d.EsEmitidos,
                d.EsRecibidos,
                d.Error,
                d.DirectorioArchivo,
                d.Referencia,
                d.Observaciones,
                d.Proceso,
                d.Responsable,
                d.UrlDescarga,
                d.DSLID,
                FechaScrapLimite = SQLiteHelper.ToSqlString(d.FechaScrapLimite),
                d.ScrapWaitLink
            }).ToList();

            // All rows of the batch commit together, so a failure partway through leaves none of
            // them stored.
            using var tx = conn.BeginTransaction();
            try
            {
                // With OR IGNORE a skipped row adds 0 to this count; for example, 100 documents of
                // which 3 are already stored return 97.
                var rows = await conn.ExecuteAsync(sql, parameters, transaction: tx);
                tx.Commit();
                return rows;
            }
            catch
            {
                // The transaction is undone before the exception is rethrown, so the caller still
                // sees the original error.
                tx.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Inserta documentos en lote en una transacción
        /// </summary>
        public async Task BatchInsertDocumentsAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<DownloadDocumentEntity> documents,
            CancellationToken cancellationToken = default,
            bool actualizarExistentes = false)
        {
            // A null sequence is an argument error, while an empty one is a quiet no-op below.
            if (documents == null)
                throw new ArgumentNullException(nameof(documents));

            // The documents are enumerated once here; the rest of the method works on this list.
            var lista = documents.ToList();
            if (!lista.Any())
                return;

            // Validar datos requeridos del lote
            if (lista[0].Uuid == Guid.Empty)
                throw new ArgumentException("Uuid es requerido");

            // Only the first document's Uuid and PackageId are checked; later items are passed
            // through as they are.
            if (lista[0].PackageId <= 0)
                throw new ArgumentException("PackageId es requerido");

            // Ejecutar inserción en lote usando la conexión de forma atómica
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid,
                conn => InsertBatchAsync(conn, lista, lista[0].DownloadGuid, lista[0].GuidCompany, actualizarExistentes),
                cancellationToken);
        }

        /// <summary>
        /// Obtiene documentos filtrados por descarga con paginación
        /// </summary>
        public async Task<(IEnumerable<DownloadDocumentEntity> Documents, int TotalCount)>
            GetDocumentsByDownloadFilteredAsync(
                string rfc,
                Guid companyGuid,
                Guid downloadGuid,
                int pageSize,
                int pageNumber,
                string? tipoDocumento = null,
                string? filterText = null,
                int sortField = 0,
                string sortOrder = "asc",
                DateTime? fechaInicio = null,
                DateTime? fechaFin = null,
                CancellationToken cancellationToken = default)
        {
            // A missing company database gives an empty page with a total of 0 instead of creating
            // the file.
            if (!File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
                return (Enumerable.Empty<DownloadDocumentEntity>(), 0); // Solo verificar archivo existe

            // Validar parámetros de entrada para evitar errores de SQL
            if (pageSize <= 0) pageSize = 20;
            // Non-positive paging values fall back to page 1 of 20 rows; the offset is then
            // (pageNumber - 1) * pageSize, so page 3 of 20 skips 40 rows and returns rows 41 to
            // 60.
            if (pageNumber <= 0) pageNumber = 1;

            // The condition on document type below is added only when this resolved code is not
            // blank; the raw tipoDocumento text is used alongside it.
            var tipoDocumentoCodigo = ResolveTipoDocumentoCodigo(tipoDocumento);

            // Both patterns stay null when the filter text is blank, and then no text condition or
            // text parameters are added.
            string? filterPattern = null;
            string? montoFilterPattern = null;
            if (!string.IsNullOrWhiteSpace(filterText))
            {
                // The text is wrapped in % on both sides so any column that contains it somewhere
                // matches.
                var sanitized = filterText.Replace("%", "[%]").Replace("_", "[_]");
                filterPattern = $"%{sanitized}%";

                // Patrón extra sólo para normalizar monto sin $ ni comas
                var montoSanitized = filterText
                    .Replace("$", "")
                    .Replace(",", "")
                    .Replace("%", "[%]")
                    .Replace("_", "[_]");
                // A second pattern drops $ and commas, so typing "$1,500" gives "%1500%", which is
                // compared with Monto after the same characters are stripped from it.
                montoFilterPattern = $"%{montoSanitized}%";
            }

            // Mapear campos de ordenamiento
            var orderBy = ResolveOrderBy(sortField, sortOrder);

            // Calcular offset
            var offset = (pageNumber - 1) * pageSize;

            // Construir consulta SQL y conteo dinámicamente para evitar inconsistencias
            var whereConditions = new List<string>();
            // Every query is limited to one download; the date, type and text conditions are ANDed
            // onto this.
            whereConditions.Add("DownloadGuid = @downloadGuid");
            // Both date bounds are inclusive and are sent as "yyyy-MM-dd HH:mm:ss" text, so they
            // are compared with the stored FechaEmision values as strings.
            if (fechaInicio.HasValue)
                whereConditions.Add("FechaEmision >= @fechaInicio");
            if (fechaFin.HasValue)
                whereConditions.Add("FechaEmision <= @fechaFin");
            // A type matches on its code or on the name as typed. For a name with an accent, such
            // as "Nómina", a third alternative "Nomina" is added. This test must agree with the
            // one that adds the tipoDocumentoSinAcento parameter further down, or the SQL would
            // name a parameter that was never supplied.
            if (!string.IsNullOrWhiteSpace(tipoDocumentoCodigo))
            {
                var tipoDocumentoSinAcento = tipoDocumento!.Trim().Replace("ó", "o").Replace("Ó", "O");
                if (tipoDocumento!.Trim() == tipoDocumentoSinAcento)
                    whereConditions.Add("(EfectoComprobante = @tipoDocumento OR EfectoComprobante = @tipoDocumentoNombre)");
                else
                    whereConditions.Add("(EfectoComprobante = @tipoDocumento OR EfectoComprobante = @tipoDocumentoNombre OR EfectoComprobante = @tipoDocumentoSinAcento)");
            }

            // Filtrado opcional en SQL usando el texto que ve el usuario en pantalla.
            // Se comparan las fechas ya formateadas como el usuario las ve (dd/MM/yyyy HH:mm).
            if (filterPattern != null)
            {
                // A row matches when any column matches the pattern as the user sees it on screen:
                // RFCs, Uuid, amount, stored status, cancellation date in dd/MM/yyyy HH:mm, the
                // Cancelado/Vigente label, Emitido/Recibido, and the full name for the type codes
                // I, E, P, N and T.
                whereConditions.Add(
                    "(RfcEmisor LIKE @filterPattern\n" +
                    "                    OR RfcReceptor LIKE @filterPattern\n" +
                    "                    OR CAST(Uuid AS TEXT) LIKE @filterPattern\n" +
                    "                    OR Monto LIKE @filterPattern\n" +
                    "                    OR REPLACE(REPLACE(Monto, ',', ''), '$', '') LIKE @montoFilterPattern\n" +
                    "                    OR Estatus LIKE @filterPattern\n" +
                    "                    OR strftime('%d/%m/%Y %H:%M', FechaCancelacion) LIKE @filterPattern\n" +
                    "                    OR CASE WHEN FechaCancelacion IS NOT NULL AND LOWER(Estatus) = 'cancelado' THEN 'Cancelado' ELSE 'Vigente' END LIKE @filterPattern\n" +
                    "                    OR CASE WHEN EsEmitidos = 1 THEN 'Emitido' ELSE 'Recibido' END LIKE @filterPattern\n" +
                    "                    OR CASE EfectoComprobante WHEN 'I' THEN 'Ingreso' WHEN 'E' THEN 'Egreso' WHEN 'P' THEN 'Pago' WHEN 'N' THEN 'Nomina' WHEN 'T' THEN 'Traslado' WHEN 'Nómina' THEN 'Nomina' WHEN 'Nomina' THEN 'Nomina' WHEN 'Ingreso' THEN 'Ingreso' WHEN 'Egreso' THEN 'Egreso' WHEN 'Pago' THEN 'Pago' WHEN 'Traslado' THEN 'Traslado' ELSE EfectoComprobante END LIKE @filterPattern\n" +
                    "                    OR " + EstatusVisualizadoCaseSql() + " LIKE @filterPattern)");
            }

            // Joining with AND means every added condition must hold; the DownloadGuid condition
            // alone is the base case.
            var whereSql = string.Join(" AND ", whereConditions);

            // The ORDER BY text comes from ResolveOrderBy and is joined into the SQL directly,
            // while all values go in as parameters.
            var dataSql = @"SELECT * FROM DownloadReqDocument
                WHERE " + whereSql + @"
                ORDER BY " + orderBy + @"
                LIMIT @pageSize OFFSET @offset";

            // The count has no LIMIT or OFFSET, so TotalCount is the number of matching rows
            // across all pages, not on this page.
            var countSql = @"SELECT COUNT(*) FROM DownloadReqDocument
                WHERE " + whereSql;

            // Crear parámetros
            var parameters = new DynamicParameters();
            // The Guid is passed through the same SQLiteHelper.ToSqlString conversion used when
            // rows are inserted, so the text form matches what is stored.
            parameters.Add("downloadGuid", SQLiteHelper.ToSqlString(downloadGuid));
            parameters.Add("pageSize", pageSize);
            parameters.Add("offset", offset);
            if (fechaInicio.HasValue)
                parameters.Add("fechaInicio", fechaInicio.Value.ToString("yyyy-MM-dd HH:mm:ss"));
            if (fechaFin.HasValue)
                parameters.Add("fechaFin", fechaFin.Value.ToString("yyyy-MM-dd HH:mm:ss"));
            if (!string.IsNullOrWhiteSpace(tipoDocumentoCodigo))
            {
                // The code and the trimmed name as typed are both offered, since EfectoComprobante
                // may hold either form.
                parameters.Add("tipoDocumento", tipoDocumentoCodigo);
                parameters.Add("tipoDocumentoNombre", tipoDocumento!.Trim());
                var tipoDocumentoSinAcento = tipoDocumento!.Trim().Replace("ó", "o").Replace("Ó", "O");
                // Same test as in the WHERE clause: the extra parameter is supplied only when
                // removing the accent changed the text.
                if (tipoDocumentoSinAcento != tipoDocumento!.Trim())
                    parameters.Add("tipoDocumentoSinAcento", tipoDocumentoSinAcento);
            }
            // Both patterns are added together, since the text condition uses both names.
            if (filterPattern != null)
            {
                parameters.Add("filterPattern", filterPattern);
                parameters.Add("montoFilterPattern", montoFilterPattern);
            }

            return await _dbFactory.QueryWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                // Both queries are started on the same connection with the same parameter object
                // and then awaited together.
                var documentsTask = conn.QueryAsync<DownloadDocumentEntity>(dataSql, parameters);
                var countTask = conn.QueryFirstOrDefaultAsync<int>(countSql, parameters);

                await Task.WhenAll(documentsTask, countTask);

                // The page of documents and the total are returned as one tuple; an empty page
                // still carries the total.
                return (await documentsTask, (await countTask));
            }, cancellationToken);
        }

        /// <summary>
        /// Obtiene todos los documentos de un DownloadGuid específico
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetDocumentsByDownloadAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            // A missing company database gives an empty sequence and no file is created.
            if (!File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
                return Enumerable.Empty<DownloadDocumentEntity>();

            // Returns every row of the download with no paging, newest FechaEmision first.
            const string sql = @"
                SELECT * FROM DownloadReqDocument
                WHERE DownloadGuid = @downloadGuid
                ORDER BY FechaEmision DESC";

            // The Guid is converted the same way as on insert so the equality test finds the
            // stored rows.
            var parameters = new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) };

            return await _dbFactory.QueryWithCompanyAsync(
                rfc, companyGuid,
                conn => conn.QueryAsync<DownloadDocumentEntity>(sql, parameters),
                cancellationToken);
        }

        /// <summary>
        /// Actualiza o inserta documentos en base de datos
        /// </summary>
        public Task UpsertDocumentsAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<DownloadDocumentEntity> documents,
            CancellationToken cancellationToken = default)
        {
            // BatchInsertDocumentsAsync con actualizarExistentes: los documentos ya guardados toman los valores nuevos
            return BatchInsertDocumentsAsync(rfc, companyGuid, documents, cancellationToken, actualizarExistentes: true);
        }

        /// <summary>
        /// Yields 'Cancelado' only when a cancellation date is present and Estatus is 'cancelado'
        /// in any letter case; every other row, including one with a date but a different status,
        /// reads 'Vigente'.
        /// </summary>
        private static string EstatusVisualizadoSql() =>
            "CASE WHEN FechaCancelacion IS NOT NULL AND LOWER(Estatus) = 'cancelado' THEN 'Cancelado' ELSE 'Vigente' END";

        /// <summary>
        /// Obtiene documentos que están en proceso de descarga (EstatusDescarga = 1 o 2)
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetDocumentsInDownloadProcessAsync(
            string rfc,
            Guid companyGuid,
            int packageId,
            CancellationToken cancellationToken = default)
        {
            // A missing company database gives an empty sequence.
            if (!File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
                return Enumerable.Empty<DownloadDocumentEntity>();

            // Only EstatusDescarga values 1 and 2 count as in progress; rows at 0 after a tracking
            // reset are left out. Rows come back in Id order.
            const string sql = @"
        SELECT * FROM DownloadReqDocument 
        WHERE PackageId = @packageId 
        AND (EstatusDescarga = 2 OR EstatusDescarga = 1)
        ORDER BY Id";

            // The filter is by package alone; the method takes no download Guid and applies none.
            var parameters = new { packageId };

            return await _dbFactory.QueryWithCompanyAsync(
                rfc, companyGuid,
                conn => conn.QueryAsync<DownloadDocumentEntity>(sql, parameters),
                cancellationToken);
        }
    }
}
