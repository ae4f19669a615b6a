/*
 * Stores download-package records in the SQLite table DownloadReqPackage and updates single fields
 * of stored rows. Every method runs its work inside a callback passed to
 * SQLiteHelper.ExecuteWithConnectionAsync, which supplies the connection. The bulk insert builds
 * multi-row INSERT statements with Dapper's DynamicParameters and sends them in chunks inside one
 * transaction. The update methods each change one or two columns of the row whose Id matches.
 * Booleans are written as 1/0 integers throughout, so inserted and updated rows store flags the
 * same way.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class PaquetesRepository : IPaquetesRepository
    {
        /// <summary>
        /// Returns lista.Count, the number of items passed in, not the number of rows stored. Rows
        /// skipped by INSERT OR IGNORE are still counted. An empty list runs no INSERT, commits an
        /// empty transaction and returns 0.
        /// </summary>
        public async Task<int> AddRangeAsync(List<PackageEntity> lista, CancellationToken cancellationToken = default)
        {
            // Checked before a connection is requested, so a token that is already cancelled
            // throws without touching the database.
            cancellationToken.ThrowIfCancellationRequested();

            return await SQLiteHelper.ExecuteWithConnectionAsync(async conn =>
            {
                // Each row binds 26 parameters, so a chunk of 100 rows binds 2600 parameters in
                // one statement.
                int batchSize = 100;

                // Deshabilitar foreign keys temporalmente para mejorar rendimiento
                await conn.ExecuteAsync("PRAGMA foreign_keys = OFF;");

                // All chunks share this transaction, so they are committed together at the end. An
                // exception, including cancellation, leaves the using block before Commit, and
                // none of the chunks is committed.
                using (var transaction = conn.BeginTransaction())
                {
                    // Example: 250 items give offsets 0, 100 and 200, which produce chunks of 100,
                    // 100 and 50 rows.
                    for (int offset = 0; offset < lista.Count; offset += batchSize)
                    {
                        // Cancellation is checked again before each chunk, so a long list can stop
                        // between statements.
                        cancellationToken.ThrowIfCancellationRequested();

                        // Skip and Take walk the list from the start for every chunk, and the last
                        // chunk holds whatever remains.
                        var subBatch = lista.Skip(offset).Take(batchSize).ToList();

                        // Usar StringBuilder para construir el INSERT batch
                        var sqlBuilder = new StringBuilder();
                        // OR IGNORE makes SQLite skip a row that would break a uniqueness
                        // constraint instead of failing the whole statement.
                        sqlBuilder.AppendLine("INSERT OR IGNORE INTO DownloadReqPackage (");
                        sqlBuilder.AppendLine("    DownloadGuid, GuidCompany,");
                        sqlBuilder.AppendLine("    SATMetadataRequestId, SATMetadataPackageId, SATMetadataCodigoSolicitud,");
                        sqlBuilder.AppendLine("    SATCfdiRequestId, SATCfdiPackageId, SATCfdiCodigoSolicitud,");
                        sqlBuilder.AppendLine("    PlatformRequestId, PlatformCodigoSolicitud,");
                        sqlBuilder.AppendLine("    EsEmitidos, EsRecibidos,");
                        sqlBuilder.AppendLine("    EstatusDescarga, UltimoIntento,");
                        sqlBuilder.AppendLine("    TotalDocumentos, DocumentosCompletados,");
                        sqlBuilder.AppendLine("    MetadataRetryCount, MetadataScrappRetryCount,");
                        sqlBuilder.AppendLine("    UsarScrapp, EsMetadataDescargada, EsCfdiDescargado,");
                        sqlBuilder.AppendLine("    Prioridad, Mensaje, ErrorenFiel, ReintenarDespuesde, FechaSolicitud");
                        sqlBuilder.AppendLine(") VALUES ");

                        // A new parameter set is created for each chunk, so suffix i starts at 0
                        // again in every statement.
                        var parameters = new DynamicParameters();
                        // Each row adds one parenthesised tuple whose placeholders end in the
                        // row's position i. The column order here must match the column list
                        // above.
                        for (int i = 0; i < subBatch.Count; i++)
                        {
                            var item = subBatch[i];

                            sqlBuilder.Append($"(@DownloadGuid_{i}, @GuidCompany_{i}, ");
                            sqlBuilder.Append($"@SATMetadataRequestId_{i}, @SATMetadataPackageId_{i}, @SATMetadataCodigoSolicitud_{i}, ");
                            sqlBuilder.Append($"@SATCfdiRequestId_{i}, @SATCfdiPackageId_{i}, @SATCfdiCodigoSolicitud_{i}, ");
                            sqlBuilder.Append($"@PlatformRequestId_{i}, @PlatformCodigoSolicitud_{i}, ");
                            sqlBuilder.Append($"@EsEmitidos_{i}, @EsRecibidos_{i}, ");
                            sqlBuilder.Append($"@EstatusDescarga_{i}, @UltimoIntento_{i}, ");
                            sqlBuilder.Append($"@TotalDocumentos_{i}, @DocumentosCompletados_{i}, ");
                            sqlBuilder.Append($"@MetadataRetryCount_{i}, @MetadataScrappRetryCount_{i}, ");
                            sqlBuilder.Append($"@UsarScrapp_{i}, @EsMetadataDescargada_{i}, @EsCfdiDescargado_{i}, ");
                            sqlBuilder.Append($"@Prioridad_{i}, @Mensaje_{i}, @ErrorenFiel_{i}, @ReintenarDespuesde_{i}, @FechaSolicitud_{i})");

                            // A comma goes between tuples but not after the last one, so a chunk
                            // of n rows produces n tuples separated by n minus 1 commas.
                            if (i < subBatch.Count - 1)
                                sqlBuilder.Append(", ");

                            // The GUID columns and the date columns are converted with
                            // SQLiteHelper.ToSqlString before binding.
                            parameters.Add($"DownloadGuid_{i}", SQLiteHelper.ToSqlString(item.DownloadGuid));
                            parameters.Add($"GuidCompany_{i}", SQLiteHelper.ToSqlString(item.GuidCompany));

                            // Valores de metadata SAT
                            parameters.Add($"SATMetadataRequestId_{i}", item.SATMetadataRequestId ?? "");
                            parameters.Add($"SATMetadataPackageId_{i}", item.SATMetadataPackageId ?? "");
                            parameters.Add($"SATMetadataCodigoSolicitud_{i}", item.SATMetadataCodigoSolicitud);

                            // Valores de CFDI SAT
                            parameters.Add($"SATCfdiRequestId_{i}", item.SATCfdiRequestId ?? "");
                            parameters.Add($"SATCfdiPackageId_{i}", item.SATCfdiPackageId ?? "");
                            parameters.Add($"SATCfdiCodigoSolicitud_{i}", item.SATCfdiCodigoSolicitud);

                            // Valores de Platform
                            parameters.Add($"PlatformRequestId_{i}", item.PlatformRequestId ?? "");
                            parameters.Add($"PlatformCodigoSolicitud_{i}", item.PlatformCodigoSolicitud);

                            // Tipos de documento
                            parameters.Add($"EsEmitidos_{i}", item.EsEmitidos ? 1 : 0);
                            parameters.Add($"EsRecibidos_{i}", item.EsRecibidos ? 1 : 0);

                            // Estado y control de descarga
                            parameters.Add($"EstatusDescarga_{i}", item.EstatusDescarga);
                            parameters.Add($"UltimoIntento_{i}", SQLiteHelper.ToSqlString(item.UltimoIntento));

                            // Contadores de documentos
                            parameters.Add($"TotalDocumentos_{i}", item.TotalDocumentos);
                            parameters.Add($"DocumentosCompletados_{i}", item.DocumentosCompletados);

                            // Contadores de reintentos
                            parameters.Add($"MetadataRetryCount_{i}", item.MetadataRetryCount);
                            parameters.Add($"MetadataScrappRetryCount_{i}", item.MetadataScrappRetryCount);

                            // Flags de control
                            parameters.Add($"UsarScrapp_{i}", item.UsarScrapp ? 1 : 0);
                            parameters.Add($"EsMetadataDescargada_{i}", item.EsMetadataDescargada ? 1 : 0);
                            parameters.Add($"EsCfdiDescargado_{i}", item.EsCfdiDescargado ? 1 : 0);

                            // Prioridad y mensajes
                            parameters.Add($"Prioridad_{i}", item.Prioridad);
                            // A null message is stored as an empty string.
                            parameters.Add($"Mensaje_{i}", item.Mensaje ?? "");
                            parameters.Add($"ErrorenFiel_{i}", item.ErrorenFiel ? 1 : 0);
                            parameters.Add($"ReintenarDespuesde_{i}", SQLiteHelper.ToSqlString(item.ReintenarDespuesde));
                            parameters.Add($"FechaSolicitud_{i}", SQLiteHelper.ToSqlString(item.FechaSolicitud));
                        }

                        // The whole chunk is sent as one statement inside the shared transaction.
                        await conn.ExecuteAsync(sqlBuilder.ToString(), parameters, transaction: transaction);
                    }

                    // Commit runs only after every chunk has executed.
                    transaction.Commit();
                }

                // Rehabilitar foreign keys
                await conn.ExecuteAsync("PRAGMA foreign_keys = ON;");

                return lista.Count;
            });
        }

        /// <summary>
        /// Sets the download status of the row whose Id matches and stamps UltimoIntento with the
        /// local current time. If no row matches, nothing changes and no error is raised, because
        /// the affected-row count is discarded.
        /// </summary>
        public async Task ActualizarEstatusPackageAsync(int Id, int estatusDescarga, CancellationToken cancellationToken = default)
        {
            await SQLiteHelper.ExecuteWithConnectionAsync(async conn =>
            {
                // The date is taken from DateTime.Now and handed to Dapper directly, without the
                // ToSqlString conversion that AddRangeAsync applies to UltimoIntento.
                await conn.ExecuteAsync(new CommandDefinition(@"
            UPDATE DownloadReqPackage 
            SET EstatusDescarga = @estatusDescarga,
                UltimoIntento = @ultimoIntento
            WHERE Id = @Id",
                new
                {
                    Id,
                    estatusDescarga,
                    ultimoIntento = DateTime.Now
                },
                cancellationToken: cancellationToken));
            });
        }

        /// <summary>
        /// Overwrites the DocumentosCompletados count with the given value rather than adding to
        /// it. A missing Id changes nothing.
        /// </summary>
        public async Task ActualizarDocumentosCompletadosAsync(int Id, int documentosCompletados, CancellationToken cancellationToken = default)
        {
            await SQLiteHelper.ExecuteWithConnectionAsync(async conn =>
            {
                await conn.ExecuteAsync(new CommandDefinition(@"
            UPDATE DownloadReqPackage 
            SET DocumentosCompletados = @documentosCompletados
            WHERE Id = @Id",
                new
                {
                    Id,
                    documentosCompletados
                },
                cancellationToken: cancellationToken));
            });
        }

        /// <summary>
        /// Writes the total document count for the row whose Id equals packageId. The value is
        /// replaced, and a missing row is ignored.
        /// </summary>
        public async Task ActualizarTotalDocumentosAsync(int packageId, int totalDocumentos, CancellationToken cancellationToken = default)
        {
            await SQLiteHelper.ExecuteWithConnectionAsync(async conn =>
            {
                await conn.ExecuteAsync(new CommandDefinition(@"
            UPDATE DownloadReqPackage 
            SET TotalDocumentos = @totalDocumentos
            WHERE Id = @packageId",
                new
                {
                    packageId,
                    totalDocumentos
                },
                cancellationToken: cancellationToken));
            });
        }

        /// <summary>
        /// Turns the UsarScrapp flag on or off for one package.
        /// </summary>
        public async Task ActualizarUsarScrappAsync(int packageId, bool usarScrapp, CancellationToken cancellationToken = default)
        {
            await SQLiteHelper.ExecuteWithConnectionAsync(async conn =>
            {
                // The flag is converted to 1 or 0, matching the way AddRangeAsync stores booleans.
                await conn.ExecuteAsync(new CommandDefinition(@"
            UPDATE DownloadReqPackage 
            SET UsarScrapp = @usarScrapp
            WHERE Id = @packageId",
                new
                {
                    packageId,
                    usarScrapp = usarScrapp ? 1 : 0
                },
                cancellationToken: cancellationToken));
            });
        }
    }
}
