/*
 * Stores and reads download packages in the DownloadReqPackage table of a SQLite database through
 * Dapper. Each method hands its SQL to SQLiteHelper as a lambda that receives a connection, and
 * the result of the lambda becomes the method's result. A package is first inserted in a batch
 * with zeroed counters. It is later updated with progress, given a retry time, queried by
 * download, by id or by company, and finally deleted by download. Guids and dates pass through
 * SQLiteHelper.ToSqlString on both writes and reads, so the stored text and the filter values are
 * formatted the same way.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;


namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class PaquetesRepository : IPaquetesRepository
    {
        public async Task<int> guardarPaquetesBatchAsync(
           List<PackageEntity> lista,
           CancellationToken cancellationToken = default)
        {
            // A null or empty list returns 0 before any connection is requested, so no empty
            // transaction is opened.
            if (lista == null || lista.Count == 0)
                return 0;

            return await SQLiteHelper.ExecuteSqlGenericAsync_(async conn =>
            {
                int count = 0;

                // Commit is reached only after every insert in the loop has completed; an
                // exception from any insert skips it.
                using var tx = conn.BeginTransaction();

                foreach (var paquete in lista)
                {
                    // New rows start with zero totals, zero completed documents, metadata not
                    // downloaded and no retry time; actualizarEstadoPaqueteAsync and
                    // reintentarDespuesAsync fill these in later.
                    string insert = @"
                INSERT INTO DownloadReqPackage 
                (DownloadGuid, NumeroPaquete, EstatusDescarga, TotalDocumentos,
                 DocumentosCompletados, EsMetadataDescargada, ReintenarDespuesde,
                 CreadoEl, UltimoIntento, UrlsJson)
                VALUES
                (@downloadGuid, @numeroPaquete, @estatus, 0,
                 0, 0, NULL, @creado, @ahora, @urlsJson);
            ";

                    await conn.ExecuteAsync(new CommandDefinition(insert, new
                    {
                        downloadGuid = SQLiteHelper.ToSqlString(paquete.DwonloadGUID),
                        numeroPaquete = paquete.NumeroPaquete,
                        estatus = paquete.EstatusDescarga,
                        creado = SQLiteHelper.ToSqlString(paquete.CreadoEl),
                        ahora = SQLiteHelper.ToSqlString(DateTime.Now),
                        urlsJson = SQLiteHelper.ToSqlString(paquete.UrlsJson)
                    }, cancellationToken: cancellationToken));

                    // The count grows once per inserted row, so a list of 3 packages returns 3
                    // when the loop completes.
                    count++;
                }

                tx.Commit();

                return count;
            });
        }

        public async Task<IEnumerable<PackageEntity>> getPaquetesPorGuidAsync(
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            return await SQLiteHelper.ExecuteSqlGenericAsync_(async conn =>
            {
                // The Guid is converted with the same ToSqlString used in the batch insert, so the
                // text compared here matches the text stored there.
                string sql = @"SELECT * FROM DownloadReqPackage WHERE DownloadGuid = @downloadGuid";

                return await conn.QueryAsync<PackageEntity>(
                    new CommandDefinition(
                        sql,
                        new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) },
                        cancellationToken: cancellationToken));
            });
        }

        public async Task<PackageEntity?> getPaquetePorIdAsync(
            int packageId,
            CancellationToken cancellationToken = default)
        {
            return await SQLiteHelper.ExecuteSqlGenericAsync_(async conn =>
            {
                string sql = "SELECT * FROM DownloadReqPackage WHERE Id = @packageId";

                // When no row has this Id, QueryFirstOrDefaultAsync yields null, which the
                // nullable return type passes on to the caller.
                return await conn.QueryFirstOrDefaultAsync<PackageEntity>(
                    new CommandDefinition(
                        sql,
                        new { packageId },
                        cancellationToken: cancellationToken));
            });
        }

        public async Task actualizarEstadoPaqueteAsync(
            int packageId,
            int estatus,
            int total,
            int completados,
            bool metadataOk,
            CancellationToken ct = default)
        {
            await SQLiteHelper.ExecuteSqlAsync(async conn =>
            {
                var parametros = new
                {
                    packageId = packageId,
                    estatus = estatus,
                    total = total,
                    completados = completados,
                    metadataOk = SQLiteHelper.ToSqlInt(metadataOk),
                    now = SQLiteHelper.ToSqlString(DateTime.Now)
                };

                // UltimoIntento is refreshed on every update, while ReintenarDespuesde and
                // CreadoEl are left unchanged. An Id that matches no row updates nothing and
                // raises no error, because the affected count is discarded.
                string sql = $@" UPDATE DownloadReqPackage 
                                    SET EstatusDescarga = @estatus,
                                        TotalDocumentos = @total,
                                        DocumentosCompletados = @completados,
                                        EsMetadataDescargada = @metadataOk,
                                        UltimoIntento = @now
                                    WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(sql, parametros, cancellationToken: ct));
            });
        }

        public async Task reintentarDespuesAsync(
            int packageId,
            DateTime? reintenarDespuesde,
            CancellationToken cancellationToken = default)
        {
            await SQLiteHelper.ExecuteSqlAsync(async conn =>
            {
                // Only the retry column changes, so the progress counters and status stay as the
                // last update left them.
                string sql = "UPDATE DownloadReqPackage SET ReintenarDespuesde = @reintenar WHERE Id = @packageId";

                await conn.ExecuteAsync(new CommandDefinition(
                    sql,
                    new
                    {
                        packageId,
                        reintenar = SQLiteHelper.ToSqlString(reintenarDespuesde)
                    },
                    cancellationToken: cancellationToken));
            });
        }

        public async Task eliminarPackagesPorDownloadGuidAsync(
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            await SQLiteHelper.ExecuteSqlAsync(async conn =>
            {
                // Every package of the download is removed in one statement. A Guid with no
                // packages deletes zero rows without error.
                string sql = "DELETE FROM DownloadReqPackage WHERE DownloadGuid = @downloadGuid";

                await conn.ExecuteAsync(new CommandDefinition(
                    sql,
                    new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) },
                    cancellationToken: cancellationToken));
            });
        }

        public async Task<IEnumerable<PackageEntity>?> getPaquetesPorEmpresaAsync(
            Guid companyGuid,
            CancellationToken cancellationToken = default)
        {
            return await SQLiteHelper.ExecuteSqlGenericAsync_(async conn =>
            {
                // Packages have no company column, so the join through DownloadRequest on the
                // download Guid filters by company. Ordering by Id descending puts the most
                // recently inserted packages first.
                string sql = $@" SELECT p.* FROM DownloadReqPackage p
                            INNER JOIN DownloadRequest s ON p.DownloadGuid = s.DownloadGUID
                            WHERE s.GuidCompany = @companyGuid
                            ORDER BY p.Id DESC";

                return await conn.QueryAsync<PackageEntity>(
                    new CommandDefinition(
                        sql,
                        new { companyGuid = SQLiteHelper.ToSqlString(companyGuid) },
                        cancellationToken: cancellationToken));
            });
        }
    }
}
