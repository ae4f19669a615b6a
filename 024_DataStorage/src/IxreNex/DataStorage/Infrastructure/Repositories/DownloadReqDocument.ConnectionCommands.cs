/*
 * Runs Dapper queries and updates against the DownloadReqDocument table in SQLite, on a connection
 * the caller opens and keeps open. The methods select documents waiting on the [ADD] step, count
 * retries, write download statuses in one transaction, store the download link and scrap flag,
 * return rows stuck at status '4' to '1', and delete rows by DownloadGuid. None of them opens or
 * closes the connection, and only SetDownloadStatusAsync starts its own transaction.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;
using IxreNex.DataStorage.Infrastructure.Data.SqlConfig;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class DownloadReqDocument : IDownloadReqDocument
    {
        public async Task<IEnumerable<DownloadDocumentEntity>> GetDownloadDocumentsAsync(SQLiteConnection conn, CancellationToken cancellationToken)
        {
            // Picks rows with [ADD] = 0 that are either at status '1' with a non-empty
            // DirectorioArchivo or at status '2'. Least-retried rows come first, with FechaEmision
            // breaking ties. ADD is bracketed because it is an SQL keyword.
            var sql = $" SELECT * FROM DownloadReqDocument " + Environment.NewLine +
                      $"WHERE [ADD] = 0" + Environment.NewLine +
                      $"  AND (" + Environment.NewLine +
                      $"        (EstatusDescarga = '1' AND DirectorioArchivo IS NOT NULL AND DirectorioArchivo != '')" + Environment.NewLine +
                      $"        OR" + Environment.NewLine +
                      $"        EstatusDescarga = '2'" + Environment.NewLine +
                      $"      )" + Environment.NewLine +
                      $"ORDER BY ADDRetryCount ASC, FechaEmision";

            return await conn.QueryAsync<DownloadDocumentEntity>(new CommandDefinition(sql, cancellationToken: cancellationToken));
        }

        public async Task UpdateAddRetryCountAsync(SQLiteConnection conn, List<int> ids, CancellationToken cancellationToken)
        {
            // Dapper expands "IN @Ids" into one parameter per list element, so ids [3, 7] become
            // two bound values. Each matching row's count goes up by exactly one.
            string sql = $"UPDATE DownloadReqDocument SET ADDRetryCount = ADDRetryCount + 1 WHERE Id IN @Ids";

            await conn.ExecuteAsync(new CommandDefinition(sql, new { Ids = ids }, cancellationToken: cancellationToken));
        }
        public async Task SetDownloadStatusAsync(SQLiteConnection conn, List<(int id, string newStatus, int add)> list, CancellationToken ct)
        {
            // The two filters split the input completely, so each item lands in exactly one batch:
            // Exitosa and Cancelada go to the guarded update and every other status goes to the
            // unguarded one.
            var successfulItems = list.Where(u => u.newStatus == SATDownloadStatus.Exitosa || u.newStatus == SATDownloadStatus.Cancelada).ToList();
            var nonSuccessfulItems = list.Where(u => u.newStatus != SATDownloadStatus.Exitosa && u.newStatus != SATDownloadStatus.Cancelada).ToList();

            // Both batches share this transaction. If either ExecuteAsync throws, Commit is never
            // reached and disposing the uncommitted transaction rolls back the batch that had
            // already run.
            var tx = conn.BeginTransaction();

            try
            {
                if (successfulItems.Any())
                {
                    // The NOT IN guard leaves rows already at '4' or '5' untouched. For example,
                    // an Exitosa item for a row at '4' affects zero rows, and neither its status
                    // nor its [ADD] changes.
                    var sqlUpdate = $@"UPDATE DownloadReqDocument
                                 SET EstatusDescarga = @EstatusDescarga, [ADD] = @ADD
                                 WHERE Id = @Id
                                   AND EstatusDescarga NOT IN ('4', '5')";

                    // Passing an enumerable of parameter objects makes Dapper run the statement
                    // once per item, all inside tx.
                    await conn.ExecuteAsync(
                        new CommandDefinition(
                            sqlUpdate,
                            successfulItems.Select(u => new { Id = u.id, EstatusDescarga = u.newStatus, ADD = u.add }),
                            tx, // 👈 Se usa la transacción
                            cancellationToken: ct
                        )
                    );
                }

                if (nonSuccessfulItems.Any())
                {
                    // This statement has no status guard, so these items overwrite any current
                    // status, including '4' and '5'.
                    var sqlUpdate = $@"UPDATE DownloadReqDocument
                                 SET EstatusDescarga = @EstatusDescarga, [ADD] = @ADD
                                 WHERE Id = @Id";

                    await conn.ExecuteAsync(
                        new CommandDefinition(
                            sqlUpdate,
                            nonSuccessfulItems.Select(u => new { Id = u.id, EstatusDescarga = u.newStatus, ADD = u.add }),
                            tx, // 👈 Se usa la transacción
                            cancellationToken: ct
                        )
                    );
                }

                tx.Commit();
            }
            finally
            {
                tx?.Dispose();
            }
        }


        public async Task UpdateLinkAsync(SQLiteConnection conn, int Id, string urlDescarga, CancellationToken cancellationToken)
        {
            // An Id with no matching row updates nothing and raises no error; the same holds for
            // UpdateScrapAsync.
            var sql = $" " + Environment.NewLine +
                      $"UPDATE DownloadReqDocument " + Environment.NewLine +
                      $"SET UrlDescarga = @urlDescarga" + Environment.NewLine +
                      $"WHERE Id = @Id";

            await conn.ExecuteAsync(new CommandDefinition(sql, new { Id = Id, urlDescarga = urlDescarga }, cancellationToken: cancellationToken));
        }

        public async Task UpdateScrapAsync(SQLiteConnection conn, int Id, bool scrapWaitLink, CancellationToken cancellationToken)
        {
            var sql = $" " + Environment.NewLine +
                      $"UPDATE DownloadReqDocument " + Environment.NewLine +
                      $"SET ScrapWaitLink = @scrapWaitLink" + Environment.NewLine +
                      $"WHERE Id = @Id";

            await conn.ExecuteAsync(new CommandDefinition(sql, new { Id = Id, scrapWaitLink = scrapWaitLink }, cancellationToken: cancellationToken));
        }

        // ── ADD: recuperación de inconsistencias ────────────────────────────────
        // Documentos en ENVIANDO_ADD ('4') con [ADD] = 0 se devuelven a DESCARGADO ('1').
        public async Task RecoverStaleADDAsync(SQLiteConnection conn, string rfc, CancellationToken ct)
        {
            // The filter does not use rfc, so every row in the table at status '4' with [ADD] = 0
            // is reset. The rfc value appears only in the log line.
            var sql = $"UPDATE DownloadReqDocument " + Environment.NewLine +
                      $"SET EstatusDescarga = '1' " + Environment.NewLine +
                      $"WHERE EstatusDescarga = '4' AND [ADD] = 0";

            // ExecuteAsync returns the number of affected rows, and a message is written only when
            // at least one row was reset.
            var affected = await conn.ExecuteAsync(new CommandDefinition(sql, cancellationToken: ct));
            if (affected > 0)
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [ADD] Recovery: {affected} documentos huérfanos en ENVIANDO_ADD devueltos a DESCARGADO para RFC={rfc}");
        }

        public async Task DeleteDocumentAsync(SQLiteConnection conn, Guid downloadGuid, CancellationToken cancellationToken)
        {
            var sql = $"DELETE FROM DownloadReqDocument WHERE DownloadGuid = @downloadGuid";

            // The Guid goes through SQLiteHelper.ToSqlString before binding. Every row carrying
            // that DownloadGuid is deleted, not only the first.
            await conn.ExecuteAsync(new CommandDefinition(sql, new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken: cancellationToken));
        }
    }
}
