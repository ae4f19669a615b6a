/*
 * Reads and updates rows of the DownloadReqDocument table in one company's own SQLite database, as
 * one part of this partial repository. Each method first asks _dbFactory for that company's
 * database path, and if the file does not exist it returns an empty sequence or returns without
 * doing anything, so a company with no database counts as having no documents. Argument checks run
 * only after that file check passes, so bad arguments throw only when the file exists. The queries
 * and the update run inside the factory's QueryWithCompanyAsync and ExecuteWithCompanyAsync, which
 * supply the connection and get the cancellation token. Dapper matches columns to entity
 * properties by name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// Repositorio para la tabla DOWNLOADREQDOCUMENT en bases de datos de compañía
    /// </summary>
    public partial class DownloadReqDocument : IDownloadReqDocument
    {
        /// <summary>
        /// Returns every document row of one package, newest CreatedAt first, whatever its status
        /// or attempt count; an unknown packageId gives an empty sequence, not an error.
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetByPackageIdAsync(string rfc, Guid companyGuid, int packageId,
            CancellationToken cancellationToken = default)
        {
            // Verificar si la base de datos existe antes de intentar consultarla
            if (!System.IO.File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
            {
                return Enumerable.Empty<DownloadDocumentEntity>();
            }
            // Validar parámetros de entrada
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            // The SELECT list leaves out PackageId and DownloadGuid, so entities built from it do
            // not get those values from the row.
            return await _dbFactory.QueryWithCompanyAsync(rfc, companyGuid, async con => { 
                var lsql = @"SELECT DocumentId, Status, MediaType, RateLimite, RateLimiteRemaining,
                         RateLimiteReset, ErrorCode, ErrorMessage, CreatedAt, FechaRequest, Intentos, DescargasExitosas, TamanioTotalBytes  
                         FROM DownloadReqDocument 
                         WHERE PackageId = @PackageId 
                         ORDER BY CreatedAt DESC";
                return await con.QueryAsync<DownloadDocumentEntity>(lsql, new { PackageId = packageId });
            }, cancellationToken);
        }

        /// <summary>
        /// Returns at most limite documents of one package that are still worth retrying, newest
        /// first; limite must be at least 1.
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetPendingDownloadDocumentAsync(string rfc, Guid companyGuid, int packageId, int limite = 50,
            CancellationToken cancellationToken = default)
        {
            // Verificar si la base de datos existe antes de intentar consultarla
            if (!System.IO.File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
            {
                return Enumerable.Empty<DownloadDocumentEntity>();
            }
            // Validar parámetros de entrada
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));
            if (limite <= 0)
                throw new ArgumentException("Límite debe ser mayor a 0", nameof(limite));

            // A row qualifies when Intentos is below 3 and DescargasExitosas is not 1. For
            // example, Intentos 2 with DescargasExitosas 0 is returned, while Intentos 3 or
            // DescargasExitosas 1 is skipped. A NULL in either column also drops the row, because
            // SQL comparisons with NULL are never true.
            return await _dbFactory.QueryWithCompanyAsync(rfc, companyGuid, async con => {
                var lsql = @"SELECT DocumentId, Status, MediaType, RateLimite, RateLimiteRemaining,
                         RateLimiteReset, ErrorCode, ErrorMessage, CreatedAt, FechaRequest, Intentos, DescargasExitosas, TamanioTotalBytes  
                         FROM DownloadReqDocument 
                         WHERE PackageId = @PackageId
                         AND Intentos < 3 and descargasexitosas <>1
                         ORDER BY CreatedAt DESC 
                         LIMIT @Limite";
                // LIMIT is applied after ORDER BY, so when more rows qualify, the oldest ones are
                // left out.
                return await con.QueryAsync<DownloadDocumentEntity>(lsql, new { PackageId = packageId, Limite = limite });
            }, cancellationToken);
        }

        /// <summary>
        /// Returns every row carrying the given DownloadGuid, newest first, as a sequence even when
        /// at most one row is expected.
        /// </summary>
        public async Task<IEnumerable<DownloadDocumentEntity>> GetDownloadDocumentByGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid,
           CancellationToken cancellationToken = default)
        {
            // Verificar si la base de datos existe antes de intentar consultarla
            if (!System.IO.File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
            {
                return Enumerable.Empty<DownloadDocumentEntity>();
            }
            // Validar parámetros de entrada
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (downloadGuid == Guid.Empty)
                throw new ArgumentException("DownloadGuid no puede estar vacío", nameof(downloadGuid));

            return await _dbFactory.QueryWithCompanyAsync(rfc, companyGuid, async con => { 
                var lsql = @"SELECT DocumentId, Status, MediaType, RateLimite, RateLimiteRemaining,
                         RateLimiteReset, ErrorCode, ErrorMessage, CreatedAt, FechaRequest, Intentos, DescargasExitosas, TamanioTotalBytes  
                         FROM DownloadReqDocument 
                         WHERE DownloadGuid = @DownloadGuid
                         ORDER BY CreatedAt DESC";
                return await con.QueryAsync<DownloadDocumentEntity>(lsql, new { DownloadGuid = downloadGuid });
            }, cancellationToken);
        }

        /// <summary>
        /// Overwrites every listed column of one row, including CreatedAt, with the entity's
        /// values, so a partly filled entity writes its defaults over the stored data. It does not
        /// validate rfc, companyGuid or the entity.
        /// </summary>
        public async Task UpdateAsync(string rfc, Guid companyGuid, DownloadDocumentEntity downloadDocument,CancellationToken cancellationToken = default)
        {
            // Verificar si la base de datos existe antes de intentar consultarla
            if (!System.IO.File.Exists(_dbFactory.GetCompanyDbPath(rfc, companyGuid)))
            {
                return;
            }

            // The row is found by both DocumentId and PackageId, so the entity must carry the
            // row's PackageId, which the SELECTs above do not fill in. If no row matches, nothing
            // changes and no error is raised, because the affected-row count from ExecuteAsync is
            // discarded.
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async con => { 
                var lsql = @"
                    UPDATE DownloadReqDocument 
                    SET Status = @Status,
                        MediaType = @MediaType,
                        RateLimite = @RateLimite,
                        RateLimiteRemaining = @RateLimiteRemaining,
                        RateLimiteReset = @RateLimiteReset,
                        ErrorCode = @ErrorCode,
                        ErrorMessage = @ErrorMessage,
                        CreatedAt = @CreatedAt,
                        FechaRequest = @FechaRequest,
                        Intentos = @Intentos,
                        DescargasExitosas = @DescargasExitosas,
                        TamanioTotalBytes = @TamanioTotalBytes
                    WHERE DocumentId = @DocumentId and PackageId = @PackageId";
                // Dapper binds each @name in the statement to the entity property of the same
                // name.
                await con.ExecuteAsync(lsql, downloadDocument);
            }, cancellationToken);
        }
    }
}
