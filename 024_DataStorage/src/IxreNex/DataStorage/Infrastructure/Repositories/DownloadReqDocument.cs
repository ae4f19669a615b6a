/*
 * Reads and writes download-document rows in a SQLite database chosen per rfc and companyGuid,
 * using Dapper. Every public method asks SqliteDbFactory for a fresh connection, opens it, runs
 * its command and disposes the connection when it returns, so no connection, transaction or other
 * state is shared between calls. Most SQL text comes from QueriesNames constants; the paging
 * method fills {{...}} placeholders in two of them with fixed fragments from private helpers,
 * while user input always travels as parameters. The bulk inserts and the batch status update run
 * inside transactions that commit on success and roll back and rethrow on any exception.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;
using static IxreNex.Common.Constants.QueriesNames;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class DownloadReqDocument : IDownloadReqDocument
    {
        /// <summary>
        /// Only state the repository holds; every method gets its connections from this factory.
        /// </summary>
        private readonly SqliteDbFactory _dbFactory;

        public DownloadReqDocument(
                SqliteDbFactory dbFactory
            )
        {
            // A null factory fails here at construction instead of on the first query.
            _dbFactory = dbFactory ?? 
                throw new ArgumentNullException(nameof(dbFactory));
        }

        /// <summary>
        /// Runs _qObtenerDocumentosParaADD with no parameters; dslid and the two identifiers only
        /// reach the factory that picks the database, not the query.
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosParaADDAsync(string rfc, Guid companyGuid, Guid dslid, CancellationToken cancellationToken = default)
        {
            // Declared with using var, so the connection is disposed when the method returns,
            // after the awaited query has produced its rows.
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var rows = await conn.QueryAsync<DownloadDocumentEntity>(
                new CommandDefinition(
                    _qObtenerDocumentosParaADD,
                    cancellationToken: cancellationToken
                )
            );

            return rows;
        }

        /// <summary>
        /// Runs _qActualizarDocumentosEnviandoAddHuerfanos with an empty parameter object, so the
        /// command depends only on row state already in the table.
        /// </summary>
        public async Task RecuperarDocumentosEnviandoAddHuerfanosAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            await conn.ExecuteAsync(
                new CommandDefinition(
                    _qActualizarDocumentosEnviandoAddHuerfanos,
                    parameters: new { },
                    cancellationToken: cancellationToken
                )
            );
        }

        /// <summary>
        /// Dapper expands an enumerable parameter such as Ids into a list of values, so one command
        /// covers every id in documentIds.
        /// </summary>
        public async Task IncrementarADDRetryCountBatchAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<int> documentIds,
            CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            // No transaction is opened here; the statement runs once over all the ids.
            await conn.ExecuteAsync(
                new CommandDefinition(
                    _qActualizarFechaReintentoADDBatch,
                    new { Ids = documentIds },
                    cancellationToken: cancellationToken
                )
            );
        }

        /// <summary>
        /// Filters by DownloadGuid in its Guid.ToString() text form, so the stored value must use
        /// that same text for rows to match.
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosPorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var rows = await conn.QueryAsync<DownloadDocumentEntity>(
                new CommandDefinition(
                    _qObtenerDocumentosPorSolicitud,
                    parameters: new { DownloadGuid = downloadGuid.ToString() },
                    cancellationToken: cancellationToken
                )
            );

            return rows;
        }
        
        /// <summary>
        /// Obtiene los documentos de un paquete específico
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosPorPaqueteAsync(string rfc, Guid companyGuid, int packageId, CancellationToken cancellationToken = default)
        {
            // The connection is opened per call and disposed on return, like every other method
            // here.
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            // Binds PackageId as an int to _qObtenerDocumentosPorPaquete.
            var rows = await conn.QueryAsync<DownloadDocumentEntity>(
                new CommandDefinition(
                    _qObtenerDocumentosPorPaquete,
                    parameters: new { PackageId = packageId },
                    cancellationToken: cancellationToken
                )
            );

            return rows;
        }

        /// <summary>
        /// Obtiene documentos de un paquete con límite configurable
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> ObtenerDocumentosPorPaqueteConLimiteAsync(string rfc, Guid companyGuid, int packageId, int limite, CancellationToken cancellationToken = default)
        {
            // Same as the package lookup above but also binds Limite, which the query uses to cap
            // the row count.
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var rows = await conn.QueryAsync<DownloadDocumentEntity>(
                new CommandDefinition(
                    _qObtenerDocumentosPorPaqueteConLimite,
                    parameters: new { PackageId = packageId, Limite = limite },
                    cancellationToken: cancellationToken
                )
            );

            return rows;
        }

        /// <summary>
        /// Returns one page of rows for a download plus the count of all rows that match the same
        /// filters, from two queries on one connection. sortField is a grid column index and
        /// sortOrder is compared to "asc" ignoring case. A null or whitespace filterText, null
        /// dates or an unrecognised tipoDocumento each leave their filter out.
        /// </summary>
        public async Task<(IEnumerable<DownloadDocumentEntity> Data, int TotalCount)> ObtenerDocumentosPaginadosAsync(string rfc, Guid companyGuid, Guid downloadGuid, int pageNumber, int pageSize, DateTime? fechaInicio, DateTime? fechaFin, string? tipoDocumento, string? filterText, int sortField, string sortOrder, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            // Pages are 1-based: pageNumber 3 with pageSize 20 gives offset 40, so rows 41 to 60
            // are returned.
            int offset = (pageNumber - 1) * pageSize;
            // The ORDER BY text is chosen from a fixed switch, never taken from the caller, so it
            // can be spliced into the SQL.
            var orderByExpr = ResolveOrderBy(sortField, sortOrder);

            // Column indexes that also appear in ResolveOrderBy; the matching placeholder gets the
            // real column only when that column is the current sort, otherwise NULL.
            const int colRfcEmisor = 5;
            const int colRfcReceptor = 3;
            // A null or whitespace filterText turns the whole search clause off.
            bool consultaFiltrado = !string.IsNullOrWhiteSpace(filterText);
            // A second pattern without dashes is used for UUID and the status text, so "ab-12"
            // searches those as "%ab12%" while the other columns search "%ab-12%".
            string filterTextNoDash = (filterText ?? string.Empty).Replace("-", "");
            // Turns the combo text into a one-letter code, or null when it is not recognised,
            // which drops the type filter.
            string? tipoDocumentoCodigo = ResolveTipoDocumentoCodigo(tipoDocumento);

            // Each placeholder gets either a fixed SQL fragment or an empty string; the fragments
            // only name parameters, so the values still travel bound.
            var queryData = _qObtenerDocumentosPaginados
                .Replace("{{ORDER_BY}}", orderByExpr)
                .Replace("{{SORT_RFC_EMISOR}}", sortField == colRfcEmisor ? "pag.RfcEmisor" : "NULL")
                .Replace("{{SORT_RFC_RECEPTOR}}", sortField == colRfcReceptor ? "pag.RfcReceptor" : "NULL")
                .Replace("{{FECHA_INICIO_FILTRO}}", fechaInicio != null
                    ? "AND FechaEmision >= @FechaInicio"
                    : "")
                .Replace("{{FECHA_FIN_FILTRO}}", fechaFin != null
                    ? "AND FechaEmision <= @FechaFin"
                    : "")
                .Replace("{{TIPO_DOC_FILTRO}}", !string.IsNullOrWhiteSpace(tipoDocumentoCodigo)
                    ? "AND (TipoDeComprobante = @TipoDocumentoCodigo OR COALESCE(json_extract(ParsedData, '$.TipoDeComprobante'), '') = @TipoDocumentoCodigo)"
                    : "")
                .Replace("{{BUSQUEDA_FILTRO}}",
                    consultaFiltrado
                        ? $"AND (UUID LIKE @FilterText_noDash OR RfcEmisor LIKE @FilterText OR RfcReceptor LIKE @FilterText OR {EstatusVisualizadoCaseSql()} LIKE @FilterText_noDash OR DirectorioArchivo LIKE @FilterText OR NombreEmisor LIKE @FilterText OR NombreReceptor LIKE @FilterText)"
                        : "");

            // All parameters are bound even when their clause was removed; with filterText null
            // the patterns become "%%" but go unused.
            var commandData = new CommandDefinition(
                queryData,
                parameters: new
                {
                    DownloadGuid = downloadGuid.ToString(),
                    Offset = offset,
                    Limit = pageSize,
                    FechaInicio = fechaInicio,
                    FechaFin = fechaFin,
                    TipoDocumentoCodigo = tipoDocumentoCodigo,
                    FilterText = $"%{filterText}%",
                    FilterText_noDash = $"%{filterTextNoDash}%"
                },
                cancellationToken: cancellationToken
            );

            // Rows come back already sorted and sliced by the data query using Offset and Limit.
            var items = await conn.QueryAsync<DownloadDocumentEntity>(commandData);

            // The count template gets the same four filter substitutions but no ordering or
            // paging, so TotalCount is the total of all matching rows, not just this page.
            var countQuery = _qCantidadDocumentosPaginados
                .Replace("{{FECHA_INICIO_FILTRO}}", fechaInicio != null ? "AND FechaEmision >= @FechaInicio" : "")
                .Replace("{{FECHA_FIN_FILTRO}}", fechaFin != null ? "AND FechaEmision <= @FechaFin" : "")
                .Replace("{{TIPO_DOC_FILTRO}}", !string.IsNullOrWhiteSpace(tipoDocumentoCodigo)
                    ? "AND (TipoDeComprobante = @TipoDocumentoCodigo OR COALESCE(json_extract(ParsedData, '$.TipoDeComprobante'), '') = @TipoDocumentoCodigo)"
                    : "")
                .Replace("{{BUSQUEDA_FILTRO}}",
                    consultaFiltrado
                        ? $"AND (UUID LIKE @FilterText_noDash OR RfcEmisor LIKE @FilterText OR RfcReceptor LIKE @FilterText OR {EstatusVisualizadoCaseSql()} LIKE @FilterText_noDash OR DirectorioArchivo LIKE @FilterText OR NombreEmisor LIKE @FilterText OR NombreReceptor LIKE @FilterText)"
                        : "");

            // No Offset or Limit here; the remaining parameters must match the data query so both
            // see the same filtered set.
            var commandCount = new CommandDefinition(
                countQuery,
                parameters: new
                {
                    DownloadGuid = downloadGuid.ToString(),
                    FechaInicio = fechaInicio,
                    FechaFin = fechaFin,
                    TipoDocumentoCodigo = tipoDocumentoCodigo,
                    FilterText = $"%{filterText}%",
                    FilterText_noDash = $"%{filterTextNoDash}%"
                },
                cancellationToken: cancellationToken
            );

            // QuerySingleAsync expects exactly one row with the count.
            var total = await conn.QuerySingleAsync<int>(commandCount);

            return (items, total);
        }

        /// <summary>
        /// Maps a grid column index to an ORDER BY expression and appends Id DESC as a tie-breaker
        /// so rows with equal keys keep a stable order from page to page.
        /// </summary>
        private static string ResolveOrderBy(int sortField, string sortOrder)
        {
            // Anything other than "asc" in any case, null included, sorts descending.
            string dir = string.Equals(sortOrder, "asc", StringComparison.OrdinalIgnoreCase) ? "ASC" : "DESC";

            // Los índices deben corresponder al orden de las columnas en GridComprobantes:
            // 0: Fecha emision, 1: Status, 2: Fecha Cancelacion, 3: EsEmitidos, 4: Efecto del comprobante,
            // 5: RFC Emisor, 6: Monto, 7: UUID, 8: Estatus descarga
            string orderByExpr = sortField switch
            {
                0 => "FechaEmision",
                1 => "CASE WHEN FechaCancelacion IS NOT NULL AND LOWER(Estatus) = 'cancelado' THEN 'Cancelado' ELSE 'Vigente' END",
                2 => "FechaCancelacion",
                3 => "EsEmitidos",
                4 => "EfectoComprobante",
                5 => "RfcEmisor",
                6 => "CAST(REPLACE(REPLACE(Monto, '$', ''), ',', '') AS REAL)",
                7 => "Uuid",
                8 => EstatusVisualizadoCaseSql(),
                _ => "FechaEmision"
            };

            // An index outside 0 to 8 falls back to FechaEmision and is always sorted descending,
            // whatever sortOrder says.
            if (sortField < 0 || sortField > 8)
            {
                dir = "DESC";
            }

            // Example: sortField 6 with "asc" gives the Monto cast followed by " ASC, Id DESC", so
            // a stored "$1,234.50" sorts as 1234.5.
            return $"{orderByExpr} {dir}, Id DESC";
        }

        /// <summary>
        /// Fragmento SQL para el campo «Estatus visualizado» en la grilla (listado paginado).
        /// 5 = Cargado al ADD, 4 = DESCARGADO
        /// </summary>
        private static string EstatusVisualizadoCaseSql() =>
            @"CASE
                WHEN EstatusDescarga = 5 THEN 'Cargado al ADD'
                WHEN EstatusDescarga = 4 THEN 'DESCARGADO'
                WHEN EstatusDescarga = 1 AND FechaCancelacion IS NOT NULL AND LOWER(Estatus) = 'cancelado' AND LOWER(TRIM(DirectorioArchivo)) LIKE '%.pdf' THEN 'SOLO ACUSE'
                WHEN EstatusDescarga = 1 THEN 'DESCARGADO'
                WHEN EstatusDescarga = 2 THEN 'NO DISPONIBLE'
                WHEN EstatusDescarga = 0 THEN 'PENDIENTE'
                WHEN EstatusDescarga = 3 THEN 'ERROR'
                WHEN EstatusDescarga = 6 THEN 'INTERRUMPIDO'
                WHEN EstatusDescarga = 200 THEN 'CANCELADO'
                ELSE CAST(EstatusDescarga AS TEXT)
            END";

        /// <summary>Mapea el texto del combo a código SAT (I/E/P/T) si aplica.</summary>
        private static string? ResolveTipoDocumentoCodigo(string? tipoDocumento)
        {
            // Null, empty or whitespace input means no type filter.
            if (string.IsNullOrWhiteSpace(tipoDocumento))
                return null;

            // Trimming first lets " e " be treated as the single letter E.
            var t = tipoDocumento.Trim();
            // A single letter is accepted only if it is one of the five codes; any other single
            // character falls through to the word match below, which returns null for it.
            if (t.Length == 1)
            {
                var u = t.ToUpperInvariant();
                if (u == "I" || u == "E" || u == "P" || u == "T" || u == "N")
                    return u;
            }

            // Word names are matched case-insensitively with ToLowerInvariant, so "Ingreso" gives
            // "I" and both "Nómina" and "nomina" give "N"; anything else gives null.
            return t.ToLowerInvariant() switch
            {
                "ingreso" => "I",
                "egreso" => "E",
                "pago" => "P",
                "traslado" => "T",
                "nómina" or "nomina" => "N",
                _ => null
            };
        }

        /// <summary>
        /// Inserts documents in chunks of up to 500 rows, each chunk on its own connection and
        /// transaction, and returns the total of affected rows. Chunks already committed stay in
        /// the table if a later chunk fails. Progress is reported before each chunk is written, so
        /// the last report shows the state before the final chunk.
        /// </summary>
        public async Task<int> BulkInsertDocumentsAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            IEnumerable<DownloadDocumentEntity> documents,
            IProgress<IxreNex.DataStorage.Facade.DTOs.BatchProgress>? progress = null,
            CancellationToken ct = default)
        {
            // Running total of affected rows, used both for progress and as the return value.
            int insertados = 0;
            const int batchSize = 500; // Tamaño conservador: funciona en .NET Framework y .NET 10

            // El nombre del archivo contiene el plural completo del folder, ej: "significativas_del_2021_emitidas"
            var tipo = System.IO.Path.GetFileName(
                System.IO.Path.GetDirectoryName(
                    documents.FirstOrDefault()?.DirectorioArchivo ?? string.Empty))
                ?? string.Empty;

            // Reuses the sequence when it is already an IList, otherwise copies it once so Count
            // and Skip work on a fixed list.
            var lista = (documents as IList<DownloadDocumentEntity>) ?? new List<DownloadDocumentEntity>(documents);

            // Example: 1200 documents give chunks starting at 0, 500 and 1000, of sizes 500, 500
            // and 200.
            for (var i = 0; i < lista.Count; i += batchSize)
            {
                // Cancellation is checked before each chunk, so a cancel stops before the next
                // chunk and leaves earlier chunks committed.
                ct.ThrowIfCancellationRequested();
                
                // Skip and Take on the list copy the current slice into its own List for
                // InsertBatchAsync.
                var batch = lista.Skip(i).Take(batchSize).ToList();

                // A new connection per chunk, disposed at the end of each loop pass.
                using var conn = _dbFactory.Create(rfc, companyGuid);
                await conn.OpenAsync(ct);

                // With 1200 documents the reports read Page 1 at 0%, Page 2 at about 41.7% and
                // Page 3 at about 83.3%, using the rows inserted so far; the Math.Min keeps the
                // percentage at or below 100.
                progress?.Report(new IxreNex.DataStorage.Facade.DTOs.BatchProgress
                {
                    Mensaje = "DataStorage",
                    Tipo = tipo,
                    Tamaño = lista.Count,
                    Page = (i / batchSize) + 1,
                    Insertados = insertados,
                    Progreso = lista.Count > 0 ? (double)Math.Min(insertados, lista.Count) / lista.Count * 100.0 : 0.0
                });

                // Dapper runs the insert once per row in the chunk and returns the summed row
                // count, which is added to the running total.
                insertados += await InsertBatchAsync(conn, batch, downloadGuid, companyGuid, ct);
            }

            // Zero when documents is empty, because the loop body never runs.
            return insertados;
        }

        /// <summary>
        /// Writes one chunk inside a transaction on the caller's open connection; the caller owns
        /// and disposes the connection.
        /// </summary>
        private async Task<int> InsertBatchAsync(
            SQLiteConnection conn,
            List<DownloadDocumentEntity> batch,
            Guid downloadGuid,
            Guid companyGuid,
            CancellationToken ct)
        {
            // Disposed at method end; the catch rolls back explicitly before rethrowing.
            using var trans = conn.BeginTransaction();
            try
            {
                // Every row gets the downloadGuid and companyGuid passed in, not the ones on the
                // entity. Booleans go in as 1 or 0 and a null EstatusDescarga becomes "0", which
                // the status CASE below shows as PENDIENTE.
                var cmd = new CommandDefinition(
                    _qInsertarDocumentosRecibidos,
                    parameters: batch.Select(doc => new 
                    {  
                        Uuid = SQLiteHelper.ToSqlString(doc.Uuid),
                        doc.RfcEmisor,
                        doc.NombreEmisor,
                        doc.RfcReceptor,
                        doc.NombreReceptor,
                        doc.RfcPac,
                        doc.FechaEmision,
                        doc.FechaCertificacionSat,
                        doc.Monto,
                        doc.EfectoComprobante,
                        doc.Estatus,
                        doc.FechaCancelacion,
                        doc.EstadoCancelacion,
                        DownloadGuid = SQLiteHelper.ToSqlString(downloadGuid),
                        doc.PackageId,
                        EstatusDescarga = doc.EstatusDescarga ?? "0",
                        EsEmitidos = doc.EsEmitidos ? 1 : 0,
                        EsRecibidos = doc.EsRecibidos ? 1 : 0,
                        doc.Error,
                        doc.DirectorioArchivo,
                        doc.Referencia,
                        doc.Observaciones,
                        doc.Proceso,
                        doc.Responsable,
                        doc.UrlDescarga,
                        DSLID = SQLiteHelper.ToSqlString(doc.DSLID),
                        doc.FechaScrapLimite,
                        CompanyGuid = SQLiteHelper.ToSqlString(companyGuid),
                        ScrapWaitLink = doc.ScrapWaitLink ? 1 : 0
                    }).ToList(),          
                    transaction: trans
                );

                // Dapper runs the command once per parameter object and returns the total of
                // affected rows.
                var resultado = await conn.ExecuteAsync(cmd);
                trans.Commit();
                return resultado;
            }
            catch
            {
                // Any failure undoes the whole chunk, then the exception goes up to
                // BulkInsertDocumentsAsync, which stops its loop.
                trans.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Inserts every document with one command on one connection in a single transaction, so
        /// either all rows are stored or none. Unlike the chunked insert, it keeps each entity's
        /// own DownloadGuid and passes EstatusDescarga and the booleans through as they are.
        /// </summary>
        public async Task InsertarDocumentsBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadDocumentEntity> documents, CancellationToken cancellationToken = default)
        {
            // Usar una sola conexión para todos los inserts
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);
            // One transaction covers all rows.
            using var trans = conn.BeginTransaction();

            try
            {
                // The parameter sequence is lazy; Dapper enumerates it while executing, once per
                // document.
                var cmd = new CommandDefinition(_qInsertarDocumentosRecibidos,
                    parameters: documents.Select(doc => new
                    {
                        Uuid = SQLiteHelper.ToSqlString(doc.Uuid),
                        doc.RfcEmisor,
                        doc.NombreEmisor,
                        doc.RfcReceptor,
                        doc.NombreReceptor,
                        doc.RfcPac,
                        doc.FechaEmision,
                        doc.FechaCertificacionSat,
                        doc.Monto,
                        doc.EfectoComprobante,
                        doc.Estatus,
                        doc.FechaCancelacion,
                        doc.EstadoCancelacion,
                        DownloadGuid = doc.DownloadGuid.ToString(),
                        doc.PackageId,
                        doc.EstatusDescarga,
                        doc.EsEmitidos,
                        doc.EsRecibidos,
                        doc.Error,
                        doc.DirectorioArchivo,
                        doc.Referencia,
                        doc.Observaciones,
                        doc.Proceso,
                        doc.Responsable,
                        doc.UrlDescarga,
                        DSLID = SQLiteHelper.ToSqlString(doc.DSLID),
                        doc.FechaScrapLimite,
                        CompanyGuid = companyGuid.ToString(),
                        doc.ScrapWaitLink
                    }),
                    transaction: trans,
                    cancellationToken: cancellationToken);

                // The result count is not used; the method only reports failure by throwing.
                await conn.ExecuteAsync(cmd);
                trans.Commit();
            }
            catch
            {
                // Rolls back every row inserted so far before rethrowing.
                trans.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Updates one row by Id with mixed rules. EstatusDescarga, UrlDescarga, Referencia,
        /// Responsable, Proceso, Observaciones, ScrapWaitLink and Error are always overwritten, so
        /// passing null clears them. FechaCancelacion is set only while the column is still NULL.
        /// ScrapLimite, FechaScrapLimite, DirectorioArchivo, Estatus and EstadoCancelacion change
        /// only when a non-null value is passed.
        /// </summary>
        public async Task ActualizarCamposDocumentoAsync(string rfc, Guid companyGuid, int Id, string? estatusDescarga = null, string? urlDescarga = null, string? referencia = null,
                                   string? responsable = null, string? proceso = null, string? observaciones = null, bool? scrapWaitLink = null, string? error = null,
                                   DateTime? fechaCancelacion = null, bool? scrapLimite = null, DateTime? fechaScrapLimite = null, string? directorioArchivo = null, 
                                   string? estatus = null, string? estadoCancelacion = null, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            // COALESCE(FechaCancelacion, @FechaCancelacion) keeps an existing cancellation date: a
            // row with one set keeps it even when a newer date is passed.
            const string sqlQuery = @"UPDATE DocumentosRecibidos                            
                            SET 
                                EstatusDescarga = @EstatusDescarga,
                                UrlDescarga = @UrlDescarga,
                                Referencia = @Referencia,
                                ColorSemaforo = @ColorSemaforo,
                                EstatusSemaforo = @EstatusSemaforo,
                                Responsable = @Responsable,
                                Proceso = @Proceso,
                                Observaciones = @Observaciones,
                                ScrapWaitLink = @ScrapWaitLink,
                                Error = @Error,
                                FechaCancelacion = COALESCE(FechaCancelacion, @FechaCancelacion),
                                ScrapLimite = COALESCE(@ScrapLimite, ScrapLimite),
                                FechaScrapLimite = COALESCE(@FechaScrapLimite, FechaScrapLimite),
                                DirectorioArchivo = COALESCE(@DirectorioArchivo, DirectorioArchivo),
                                Estatus = COALESCE(@Estatus, Estatus),
                                EstadoCancelacion = COALESCE(@EstadoCancelacion, EstadoCancelacion)
                            WHERE Id = @Id";


            // A null estatusDescarga does not keep the current value; it writes the text of
            // EstatusDescargaDocumento.Pendiente.
            var commandDefinition = new CommandDefinition(
                commandText: sqlQuery,
                parameters: new
                {
                    Id,
                    EstatusDescarga = (estatusDescarga ?? EstatusDescargaDocumento.Pendiente.ToString()), //valor: valor
                    UrlDescarga = urlDescarga,                          // NULL + valor: valor | valor + NULL: valor
                    Referencia = referencia,                            // NULL + valor: valor | valor + NULL: valor
                    ColorSemaforo = (string)null,                       // La sentencia los nombra y ningún parámetro los trae:
                    EstatusSemaforo = (string)null,                     // sin ellos SQLite rechaza el comando; quedan en NULL
                    Responsable = responsable,                          // NULL + valor: valor | valor + NULL: valor
                    Proceso = proceso,                                  // NULL + valor: valor | valor + NULL: valor
                    Observaciones = observaciones,                      // NULL + valor: valor | valor + NULL: valor
                    ScrapWaitLink = scrapWaitLink,                      // NULL + valor: valor | valor + NULL: valor
                    Error = error,                                      // NULL + valor: valor | valor + NULL: valor
                    FechaCancelacion = fechaCancelacion,               // NULL + valor: valor | Ya existe: se mantiene
                    ScrapLimite = scrapLimite,                          // NULL + valor: valor | Ya existe: se mantiene
                    FechaScrapLimite = fechaScrapLimite,               // NULL + valor: valor | Ya existe: se mantiene
                    DirectorioArchivo = directorioArchivo,             // NULL + valor: valor | Ya existe: se mantiene
                    Estatus = estatus,                                 // NULL + valor: valor | Ya existe: se mantiene
                    EstadoCancelacion = estadoCancelacion              // NULL + valor: valor | Ya existe: se mantiene
                },
                cancellationToken: cancellationToken
            );

            // An Id that matches no row updates nothing and raises no error.
            await conn.ExecuteAsync(commandDefinition);
        }
        /// <summary>
        /// Overwrites only DSLID for one row, storing the Guid in its ToString() text form.
        /// </summary>
        public async Task ActualizarDSLIDDocumentoAsync(string rfc, Guid companyGuid, int Id, Guid DSLID, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            // Only the DSLID column is written.
            const string sqlQuery = @"UPDATE DocumentosRecibidos                            
                        SET DSLID = @DSLID
                        WHERE Id = @Id";

            // An Id with no matching row is ignored by the UPDATE.
            var commandDefinition = new CommandDefinition(
                commandText: sqlQuery,
                parameters: new
                {
                    Id,
                    DSLID = DSLID.ToString(),
                },
                cancellationToken: cancellationToken
            );

            await conn.ExecuteAsync(commandDefinition);
        }

        /// <summary>
        /// Sends the four text values and Id to _qActualizarDocumentoRespaldo; how nulls are
        /// treated depends on that query.
        /// </summary>
        public async Task ActualizarDocumentoMetadataAsync(string rfc, Guid companyGuid, int Id, string referencia, string responsable,
                            string proceso, string observaciones, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var parameters = new 
            { 
                Id,
                Referencia = referencia,
                Responsable = responsable,
                Proceso = proceso,
                Observaciones = observaciones,
            };

            // One command, no transaction.
            await conn.ExecuteAsync(new CommandDefinition(_qActualizarDocumentoRespaldo, parameters, cancellationToken: cancellationToken));
        }
        
        /// <summary>
        /// Single-row version of the batch status update, with no guard for rows whose status is
        /// "4" or "5"; it binds Id, EstatusDescarga and ADD to the shared status query.
        /// </summary>
        public async Task ActualizarEstatusDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string estatusDescarga, int ADD, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var parameters = new 
            { 
                Id,
                EstatusDescarga = estatusDescarga,
                ADD = ADD
            };

            // The same query text the batch method starts from, used here without its replacement.
            await conn.ExecuteAsync(new CommandDefinition(_qActualizarEstatusDescargaDocumentoRecibido, parameters, cancellationToken: cancellationToken));
        }

        /// <summary>
        /// Actualiza en batch el estatus de descarga de múltiples documentos (optimizado, mucho más rápido)
        /// </summary>
        public async Task ActualizarEstatusDescargaBatchAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<(int Id, string EstatusDescarga, int ADD)> updates,
            CancellationToken ct = default)
        {
            // One connection and one transaction for all updates, so a failure on any item leaves
            // every row unchanged.
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(ct);

            // Begun on the connection opened above.
            using var trans = conn.BeginTransaction();

            // The guard depends on the shared query containing exactly "COALESCE(@EstatusDescarga,
            // EstatusDescarga)"; string.Replace leaves the text unchanged if it does not match.
            // Example: a row at "4" updated with "8" stays "4", and a row at "1" with a null
            // status stays "1".
            try
            {
                // El CommandDefinition se ejecuta una sola vez pero itera por cada item de la lista.
                // "4" = pendiente de ADD | "5" = en proceso de envío — nunca se reemplazan por "8"
                var cmd = new CommandDefinition(_qActualizarEstatusDescargaDocumentoRecibido.Replace(
                    "COALESCE(@EstatusDescarga, EstatusDescarga)",
                    "CASE WHEN COALESCE(EstatusDescarga, '') IN ('4', '5') THEN EstatusDescarga ELSE COALESCE(@EstatusDescarga, EstatusDescarga) END"), 
                    
                    parameters: updates.Select(u => new { Id = u.Id, EstatusDescarga = u.EstatusDescarga, ADD = u.ADD }),
                    transaction: trans,
                    cancellationToken: ct);
                
                // Dapper runs the statement once per item in updates, all inside the transaction.
                await conn.ExecuteAsync(cmd);
                trans.Commit();
            }
            catch
            {
                // Undoes every item already applied before rethrowing.
                trans.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Binds Id and UrlDescarga to _qActualizarUrldescargaDocumentoRecibido for one row.
        /// </summary>
        public async Task ActualizarUrlDescargaDocumentoAsync(string rfc, Guid companyGuid, int Id, string urlDescarga, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var parameters = new 
            { 
                Id,
                UrlDescarga = urlDescarga,
            };

            // One command, no transaction.
            await conn.ExecuteAsync(new CommandDefinition(_qActualizarUrldescargaDocumentoRecibido, parameters, cancellationToken: cancellationToken));
        }

        /// <summary>
        /// Binds the bool as given; Dapper passes it as a boolean parameter and the SQLite provider
        /// stores it as an integer.
        /// </summary>
        public async Task ActualizarScrapWaitLinkDocumentoAsync(string rfc, Guid companyGuid, int Id, bool scrapWaitLink, CancellationToken cancellationToken = default)
        {
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            var parameters = new 
            { 
                Id,
                ScrapWaitLink = scrapWaitLink,
            };

            // One command, no transaction.
            await conn.ExecuteAsync(new CommandDefinition(_qActualizarScrapWaitLinkDocumentoRecibido, parameters, cancellationToken: cancellationToken));
        }

        /// <summary>
        /// ✅ Elimina todos los documentos asociados a un downloadGuid específico
        /// Usado cuando se solicita regenerar una solicitud para facturación de respaldo
        /// </summary>
        public async Task EliminarDocumentosPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            // Deletes every row whose DownloadGuid equals the Guid.ToString() text, with no
            // transaction and no count returned.
            using var conn = _dbFactory.Create(rfc, companyGuid);
            await conn.OpenAsync(cancellationToken);

            // A guid with no rows deletes nothing and raises no error.
            var commandDefinition = new CommandDefinition(
                commandText: @"DELETE FROM DocumentosRecibidos 
                              WHERE DownloadGuid = @DownloadGuid",
                parameters: new { DownloadGuid = downloadGuid.ToString() },
                cancellationToken: cancellationToken
            );

            // Runs the DELETE once with the bound DownloadGuid.
            await conn.ExecuteAsync(commandDefinition);
        }
    }
}
