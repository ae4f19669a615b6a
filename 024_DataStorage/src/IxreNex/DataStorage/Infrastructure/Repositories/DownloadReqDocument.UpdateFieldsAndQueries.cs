/*
 * Reads and updates rows of the DownloadReqDocument table in the database that
 * _dbFactory.ExecuteWithCompanyAsync opens for a given rfc and companyGuid pair. The update and
 * the unpaged reads first validate their arguments, and then run their SQL inside that callback.
 * UpdateFieldsAsync builds an UPDATE from only the arguments that are not null. The query methods
 * fetch rows by download GUID or by package ID, ordered by FechaEmision, either in full, up to a
 * limit, or as one page plus the total count of matching rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class DownloadReqDocument : IDownloadReqDocument
    {
        #region Publicos

        /// <summary>
        /// Actualiza campos específicos de un DownloadReqDocument por ID
        /// IMPORTANTE: Solo incluye en el UPDATE los campos que tienen valor (no null)
        /// </summary>
        public async Task UpdateFieldsAsync(
            string rfc, 
            Guid companyGuid,
            int Id,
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
            CancellationToken cancellationToken = default)
        {
            // Validación de parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            // Guid.Empty is rejected with ArgumentException before any SQL is built, so an invalid
            // company never reaches _dbFactory.
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

            // Construir el SQL dinámicamente solo con los campos que tienen valor
            var sql = new StringBuilder("UPDATE DownloadReqDocument SET ");
            // setClauses and parameters grow in lockstep: every argument that is present adds one
            // "Column = @name" clause and one parameter with that same name.
            var parameters = new DynamicParameters();
            var setClauses = new List<string>();

            // Agregar cláusula WHERE
            parameters.Add("@Id", Id);

            // Agregar solo los campos que tienen valor
            if (estatusDescarga != null)
            {
                // Only null skips a column. An empty string is still written, so passing "" clears
                // the stored text instead of leaving it unchanged.
                setClauses.Add("EstatusDescarga = @estatusDescarga");
                parameters.Add("@estatusDescarga", estatusDescarga);
            }

            if (urlDescarga != null)
            {
                setClauses.Add("UrlDescarga = @urlDescarga");
                parameters.Add("@urlDescarga", urlDescarga);
            }

            if (referencia != null)
            {
                setClauses.Add("Referencia = @referencia");
                parameters.Add("@referencia", referencia);
            }

            if (responsable != null)
            {
                setClauses.Add("Responsable = @responsable");
                parameters.Add("@responsable", responsable);
            }

            if (proceso != null)
            {
                setClauses.Add("Proceso = @proceso");
                parameters.Add("@proceso", proceso);
            }

            if (observaciones != null)
            {
                setClauses.Add("Observaciones = @observaciones");
                parameters.Add("@observaciones", observaciones);
            }

            // Nullable bools and dates are tested with HasValue, so false or any date is written
            // and only null leaves the column alone.
            if (scrapWaitLink.HasValue)
            {
                setClauses.Add("ScrapWaitLink = @scrapWaitLink");
                parameters.Add("@scrapWaitLink", scrapWaitLink.Value);
            }

            if (error != null)
            {
                setClauses.Add("Error = @error");
                parameters.Add("@error", error);
            }

            if (fechaCancelacion.HasValue)
            {
                setClauses.Add("FechaCancelacion = @fechaCancelacion");
                parameters.Add("@fechaCancelacion", fechaCancelacion.Value);
            }

            if (scrapLimite.HasValue)
            {
                setClauses.Add("ScrapLimite = @scrapLimite");
                parameters.Add("@scrapLimite", scrapLimite.Value);
            }

            if (fechaScrapLimite.HasValue)
            {
                setClauses.Add("FechaScrapLimite = @fechaScrapLimite");
                parameters.Add("@fechaScrapLimite", fechaScrapLimite.Value);
            }

            if (directorioArchivo != null)
            {
                setClauses.Add("DirectorioArchivo = @directorioArchivo");
                parameters.Add("@directorioArchivo", directorioArchivo);
            }

            if (estatus != null)
            {
                setClauses.Add("Estatus = @estatus");
                parameters.Add("@estatus", estatus);
            }

            if (estadoCancelacion != null)
            {
                setClauses.Add("EstadoCancelacion = @estadoCancelacion");
                parameters.Add("@estadoCancelacion", estadoCancelacion);
            }


            // Si no hay campos que actualizar, salir
            if (setClauses.Count == 0)
                return;

            // Clauses appear in the order of the checks above. Example: proceso "X" and estatus
            // "2", all else null, gives "UPDATE DownloadReqDocument SET Proceso = @proceso,
            // Estatus = @estatus WHERE Id = @Id". The early return above keeps a call with no
            // fields from producing "SET  WHERE", which is not valid SQL.
            sql.Append(string.Join(", ", setClauses));
            sql.Append(" WHERE Id = @Id");

            // This guard is added only when estatusDescarga is being set. A row whose
            // EstatusDescarga is already '4' or '5' then matches nothing, so none of the requested
            // fields are changed for it, not only the status column.
            if (estatusDescarga != null) sql.Append(" AND EstatusDescarga NOT IN ('4', '5')");
            
            // Ejecutar UPDATE
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                // The affected-row count from ExecuteAsync is discarded, so an Id that does not
                // exist, or a row excluded by the guard, finishes without any error.
                await conn.ExecuteAsync(
                    new CommandDefinition(sql.ToString(), parameters, cancellationToken: cancellationToken));
            }, cancellationToken);

        }

        /// <summary>
        /// Obtiene todos los documentos de un DownloadReq por DownloadGuid
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetByDownloadGuidAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            // Validación de parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            // The same rfc and company checks as the update run first, each throwing
            // ArgumentException.
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

            // An empty downloadGuid is refused rather than queried, so it can never return an
            // empty list by accident.
            if (downloadGuid == Guid.Empty)
                throw new ArgumentException("DownloadGuid no puede estar vacío", nameof(downloadGuid));

            return await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @" SELECT * FROM DownloadReqDocument 
                                WHERE DownloadGuid = @downloadGuid 
                                ORDER BY FechaEmision";

                // The GUID is bound as the string from SQLiteHelper.ToSqlString rather than as a
                // Guid, so the comparison uses whatever text form that helper produces for stored
                // values.
                return await conn.QueryAsync<DownloadDocumentEntity>(
                    new CommandDefinition(sql, new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken: cancellationToken));
            }, cancellationToken);
        }

        /// <summary>
        /// Obtiene todos los documentos de un paquete SAT
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetByPackageIdAsync(
            string rfc,
            Guid companyGuid,
            int packageId,
            int? limite = null,
            CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

            // Zero and negative package IDs throw before a connection is requested.
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            return await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @" SELECT * FROM DownloadReqDocument 
                            WHERE PackageId = @packageId 
                            ORDER BY FechaEmision";

                // This overload places no LIMIT on the query and returns every row of the package
                // in FechaEmision order.
                return await conn.QueryAsync<DownloadDocumentEntity>(
                    new CommandDefinition(sql, new { packageId }, cancellationToken: cancellationToken));
            }, cancellationToken);
        }

        /// <summary>
        /// Obtiene todos los documentos de un paquete SAT
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetByPackageIdAsync(
            string rfc,
            Guid companyGuid,
            int packageId,
            int limite,
            CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));

            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            return await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"  SELECT * FROM DownloadReqDocument 
                                    WHERE PackageId = @packageId 
                                    ORDER BY FechaEmision
                                    LIMIT @limite";

                // The limit is bound as a parameter. A limite of 0 yields an empty result, and
                // SQLite treats a negative LIMIT as no limit.
                return await conn.QueryAsync<DownloadDocumentEntity>(
                    new CommandDefinition(sql, new { packageId, limite }, cancellationToken: cancellationToken));
            }, cancellationToken);
        }

        /// <summary>
        /// Obtiene los documentos de un paquete SAT con PAGINACIÓN
        /// OPTIMIZADO PARA UI - Evita memory overflow al cargar miles de registros
        /// </summary>
        public async Task<(IEnumerable<DownloadDocumentEntity> items, int totalCount)> GetByPackageIdPagedAsync(
            string rfc,
            Guid companyGuid,
            int packageId,
            int limite,
            int offset,
            bool isParentStatus,
            int? estatus = null,
            CancellationToken cancellationToken = default)
        {

            // One WHERE string is shared by the page query and the count query, so totalCount
            // always reflects the same filter as the items.
            var sbWhere = $" WHERE PackageId = @packageId";

            // When isParentStatus is true and a status is given, @estatus is referenced and the
            // parameter with that name is added below.
            if (isParentStatus && estatus.HasValue)
            {
                // With isParentStatus set, a row qualifies when any row in the whole table with
                // the same Uuid and TipoComprobante has the requested Estatus; the subquery is not
                // limited to this package. Example: rows A (Estatus 1) and B (Estatus 3) share
                // Uuid and TipoComprobante, and estatus = 3 returns both. The alias r names the
                // outer table, and both queries below declare it.
                sbWhere += $@" AND (EXISTS (SELECT 1 FROM DownloadReqDocument d2
                                                WHERE d2.Uuid = r.Uuid
                                                  AND d2.TipoComprobante = r.TipoComprobante
                                                  AND d2.Estatus = @estatus
                                                  LIMIT 1
                                            )
                                        )";
            }
            else
            {
                // Otherwise each row is filtered on its own Estatus. When estatus is null, no
                // status filter applies, whatever isParentStatus is.
                sbWhere += estatus.HasValue ? " AND Estatus = @estatus" : string.Empty;
            }

            // Uuid and TipoComprobante break ties within the same FechaEmision, giving OFFSET a
            // fixed order to skip through. Example: limite 50 and offset 100 return matching rows
            // 101 to 150.
            var dataSql = $@" SELECT * FROM DownloadReqDocument r
                                        {sbWhere}
                                        ORDER BY FechaEmision, Uuid, TipoComprobante
                                        LIMIT @limite OFFSET @offset";

            // No LIMIT or OFFSET is applied here, so the count covers every matching row and not
            // just the current page.
            var countSql = $@" SELECT COUNT(*) FROM DownloadReqDocument r {sbWhere} ";

            // One parameter set serves both statements, so the values bound to shared names cannot
            // drift apart between the page and the count.
            var parameters = new DynamicParameters();
            parameters.Add("@packageId", packageId);
            parameters.Add("@limite", limite);
            parameters.Add("@offset", offset);

            // @estatus is added only when a value exists, which matches the only branches above
            // where sbWhere refers to it.
            if (estatus.HasValue)
                parameters.Add("@estatus", estatus.Value);

            return await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var items = await conn.QueryAsync<DownloadDocumentEntity>(
                    new CommandDefinition(dataSql, parameters, cancellationToken: cancellationToken));

                // The count runs after the page query on the same connection, reading the single
                // COUNT(*) value as an int.
                var totalCount = await conn.ExecuteScalarAsync<int>(
                    new CommandDefinition(countSql, parameters, cancellationToken: cancellationToken));

                // The page and the total are returned together, so a caller can compute the number
                // of pages from totalCount and limite.
                return (items, totalCount);
            }, cancellationToken);
        }
        #endregion Publicos
    }

}
