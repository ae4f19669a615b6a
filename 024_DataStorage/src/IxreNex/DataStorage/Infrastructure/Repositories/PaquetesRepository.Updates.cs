/*
 * Sets one column at a time on a DownloadReqPackage row, found by its Id, in the database picked
 * by rfc and companyGuid. Every method hands a callback to _dbFactory.ExecuteWithCompanyAsync,
 * which supplies the connection. The callback runs a one-column UPDATE through Dapper, with the
 * values bound from an anonymous object. The methods share nothing but that factory, so callers
 * may use them in any order. Every value is written as given, so counters and flags must be worked
 * out by the caller first.
 */
using Dapper;
using System;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class PaquetesRepository : IPaquetesRepository
    {
        /// <summary>
        /// Has no argument checks, so a blank rfc, an empty companyGuid or an Id of zero goes
        /// straight to the factory. The token reaches only the command, not
        /// ExecuteWithCompanyAsync.
        /// </summary>
        public async Task UpdateUsarScrappAsync(int packageId, bool usarScrapp, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET UsarScrapp = @usarScrapp
            WHERE Id = @packageId";

                // Dapper binds @packageId and @usarScrapp by the anonymous object's property
                // names, which come from the variable names. Renaming a parameter without changing
                // the SQL leaves it unbound. NoCache keeps Dapper from storing this command in its
                // query cache.
                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, usarScrapp }, flags: CommandFlags.NoCache, cancellationToken: cancellationToken));
            });
        }

        /// <summary>
        /// Stores the metadataRequestId string as given. No check is made for a missing package: an
        /// Id with no row updates zero rows, and the discarded count from ExecuteAsync hides that.
        /// </summary>
        public async Task UpdateMetadataRequestId(int packageId, string metadataRequestId, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET SATMetadataRequestId = @metadataRequestId
            WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, metadataRequestId }, flags: CommandFlags.NoCache, cancellationToken: cancellationToken));
            });
        }

        /// <summary>
        /// Follows the same unchecked pattern as UpdateMetadataRequestId, but sets
        /// SATMetadataPackageId instead.
        /// </summary>
        public async Task UpdateMetadataPackageId(int packageId, string metadataPackageId, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET SATMetadataPackageId = @metadataPackageId
            WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, metadataPackageId }, flags: CommandFlags.NoCache, cancellationToken: cancellationToken));
            });
        }

        /// <summary>
        /// Sets TotalDocCompletados to an absolute value and does not add to it. Passing 7 stores 7
        /// whatever the column held before, so the caller keeps the running total.
        /// </summary>
        public async Task UpdateTotalCompletado(int Id, int documentosCompletados, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            // The checks run in a fixed order, so a call with both a blank rfc and Id 0 reports
            // rfc. Null, empty and whitespace-only rfc values are all rejected before any
            // connection is requested.
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            // Zero and negative Ids throw here and never reach SQL. Positive Ids with no matching
            // row still pass and change nothing.
            if (Id <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(Id));

            // Unlike the first three methods, this one also gives cancellationToken to the
            // factory, not only to the command.
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET TotalDocCompletados = @documentosCompletados
            WHERE Id = @Id";

                // Leaves out CommandFlags.NoCache, so Dapper may cache this query's metadata. The
                // number of affected rows is thrown away.
                await conn.ExecuteAsync(new CommandDefinition(sql, new { Id, documentosCompletados }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }

        /// <summary>
        /// Guards in the same way as UpdateTotalCompletado, then writes the bool into
        /// IsCFDIDescargado. Passing false sets the column to false rather than skipping the write.
        /// </summary>
        public async Task UpdateIsCFDIDescargado(int packageId, bool cfdiDescargado, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET IsCFDIDescargado = @cfdiDescargado
            WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, cfdiDescargado }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }

        public async Task UpdateIsMetadataDescargado(int packageId, bool EsMetadataDescargada, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET IsMetadataDescargada = @EsMetadataDescargada
            WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, EsMetadataDescargada }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }

        /// <summary>
        /// Despite the method name, this writes estatusDescarga into CodigoEstatus on the row whose
        /// Id matches. Its guard message names Id, not PackageId.
        /// </summary>
        public async Task UpdateIdSolicitudDownload(int Id, int estatusDescarga, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (Id <= 0)
                throw new ArgumentException("Id debe ser mayor a 0", nameof(Id));

            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET CodigoEstatus = @estatusDescarga
            WHERE Id = @Id";

                await conn.ExecuteAsync(new CommandDefinition(sql, new { Id, estatusDescarga }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }

        /// <summary>
        /// Overwrites MetadataRetryCount with the given count. To go from 2 to 3 the caller must
        /// read 2 and pass 3; passing 1 after 2 moves the count backwards.
        /// </summary>
        public async Task UpdateMetadataRetryCount(int packageId, int metadataRetryCount, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET MetadataRetryCount = @metadataRetryCount
            WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, metadataRetryCount }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }

        /// <summary>
        /// Writes the absolute scraping retry count, kept apart from MetadataRetryCount.
        /// </summary>
        public async Task UpdateMetadataScrappRetryCount(int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            // Uses the same guard sequence as the other checked methods, so a malformed call fails
            // before the factory runs.
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            // Writes only MetadataScrappRetryCount. MetadataRetryCount on the same row stays as it
            // is.
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET MetadataScrappRetryCount = @metadataScrappRetryCount
            WHERE Id = @packageId";

                // The @metadataScrappRetryCount placeholder is bound from the same-named anonymous
                // property.
                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, metadataScrappRetryCount }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }

        /// <summary>
        /// Stores cfdiCodigo in CodigoEstatusCFDI, a column separate from the CodigoEstatus written
        /// by UpdateIdSolicitudDownload.
        /// </summary>
        public async Task UpdateCodigoEstatusCFDI(int packageId, int cfdiCodigo, CancellationToken cancellationToken, string rfc, Guid companyGuid)
        {
            // Validar parámetros
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));
            if (companyGuid == Guid.Empty)
                throw new ArgumentException("CompanyGuid no puede estar vacío", nameof(companyGuid));
            if (packageId <= 0)
                throw new ArgumentException("PackageId debe ser mayor a 0", nameof(packageId));

            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                var sql = @"
            UPDATE DownloadReqPackage 
            SET CodigoEstatusCFDI = @cfdiCodigo
            WHERE Id = @packageId";

                // Like the other checked methods, it passes the token both here and to the
                // factory, and ignores how many rows changed.
                await conn.ExecuteAsync(new CommandDefinition(sql, new { packageId, cfdiCodigo }, cancellationToken: cancellationToken));

                await Task.CompletedTask;
            }, cancellationToken);
        }
    }
}
