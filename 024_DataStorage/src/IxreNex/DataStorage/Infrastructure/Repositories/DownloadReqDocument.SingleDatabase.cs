// Infrastructure/Repositories/DownloadReqDocument.cs
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    public partial class DownloadReqDocument : IDownloadReqDocument
    {
        /// <summary>
        /// Inserts download-request document rows into the DownloadReqDocument table and updates
        /// chosen columns of existing rows by Id, running every statement through
        /// SQLiteHelper.WriteAsync. Both insert paths use INSERT OR IGNORE, so a row that breaks a
        /// table constraint is skipped silently instead of raising an error. Before binding, some
        /// fields pass through SQLiteHelper.ToSqlString, null text becomes an empty string,
        /// EstatusDescarga falls back to "0", and booleans become 1 or 0. The bulk insert packs
        /// many rows into each statement inside one transaction, while the update methods each
        /// issue an UPDATE keyed by Id.
        /// </summary>
        public Task<int> AddAsync(DownloadDocumentEntity downloadDocument, CancellationToken cancellationToken = default)
        {
            // OR IGNORE means a constraint conflict inserts nothing, so the affected-row count
            // returned by ExecuteAsync is 1 for a new row and 0 for a skipped one.
            const string sql = @"
            INSERT OR IGNORE INTO DownloadReqDocument 
            (Uuid, PackageId, DownloadGuid, GuidCompany, RfcEmisor, NombreEmisor, RfcReceptor, NombreReceptor,
             RfcPac, FechaEmision, FechaCertificacionSat, Monto, EfectoComprobante, Estatus, FechaCancelacion,
             EstadoCancelacion, EstatusDescarga, EsEmitidos, EsRecibidos, Error, DirectorioArchivo, Referencia,
             Observaciones, Proceso, Responsable, UrlDescarga, DSLID, FechaScrapLimite, ScrapWaitLink)
            VALUES
            (@Uuid, @PackageId, @DownloadGuid, @GuidCompany, @RfcEmisor, @NombreEmisor, @RfcReceptor, @NombreReceptor,
             @RfcPac, @FechaEmision, @FechaCertificacionSat, @Monto, @EfectoComprobante, @Estatus, @FechaCancelacion,
             @EstadoCancelacion, @EstatusDescarga, @EsEmitidos, @EsRecibidos, @Error, @DirectorioArchivo, @Referencia,
             @Observaciones, @Proceso, @Responsable, @UrlDescarga, @DSLID, @FechaScrapLimite, @ScrapWaitLink)";

            // Every name added here must match an @ placeholder in the SQL, and the 29 columns, 29
            // values and 29 parameters are kept in the same order.
            var parameters = new DynamicParameters();
            parameters.Add("Uuid", SQLiteHelper.ToSqlString(downloadDocument.Uuid));
            parameters.Add("PackageId", downloadDocument.PackageId);
            parameters.Add("DownloadGuid", SQLiteHelper.ToSqlString(downloadDocument.DownloadGuid));
            parameters.Add("GuidCompany", SQLiteHelper.ToSqlString(downloadDocument.GuidCompany));
            parameters.Add("RfcEmisor", downloadDocument.RfcEmisor ?? "");
            parameters.Add("NombreEmisor", downloadDocument.NombreEmisor ?? "");
            parameters.Add("RfcReceptor", downloadDocument.RfcReceptor ?? "");
            parameters.Add("NombreReceptor", downloadDocument.NombreReceptor ?? "");
            parameters.Add("RfcPac", downloadDocument.RfcPac ?? "");
            parameters.Add("FechaEmision", SQLiteHelper.ToSqlString(downloadDocument.FechaEmision));
            parameters.Add("FechaCertificacionSat", SQLiteHelper.ToSqlString(downloadDocument.FechaCertificacionSat));
            parameters.Add("Monto", downloadDocument.Monto ?? "");
            parameters.Add("EfectoComprobante", downloadDocument.EfectoComprobante ?? "");
            parameters.Add("Estatus", downloadDocument.Estatus ?? "");
            parameters.Add("FechaCancelacion", SQLiteHelper.ToSqlString(downloadDocument.FechaCancelacion));
            parameters.Add("EstadoCancelacion", downloadDocument.EstadoCancelacion ?? "");
            // Unlike the other text fields, which default to an empty string, a null download
            // status is stored as "0".
            parameters.Add("EstatusDescarga", downloadDocument.EstatusDescarga ?? "0");
            // SQLite has no boolean type, so flags are stored as the integers 1 and 0.
            parameters.Add("EsEmitidos", downloadDocument.EsEmitidos ? 1 : 0);
            parameters.Add("EsRecibidos", downloadDocument.EsRecibidos ? 1 : 0);
            parameters.Add("Error", downloadDocument.Error ?? "");
            parameters.Add("DirectorioArchivo", downloadDocument.DirectorioArchivo ?? "");
            parameters.Add("Referencia", downloadDocument.Referencia ?? "");
            parameters.Add("Observaciones", downloadDocument.Observaciones ?? "");
            parameters.Add("Proceso", downloadDocument.Proceso ?? "");
            parameters.Add("Responsable", downloadDocument.Responsable ?? "");
            parameters.Add("UrlDescarga", downloadDocument.UrlDescarga ?? "");
            parameters.Add("DSLID", SQLiteHelper.ToSqlString(downloadDocument.DSLID));
            parameters.Add("FechaScrapLimite", SQLiteHelper.ToSqlString(downloadDocument.FechaScrapLimite));
            parameters.Add("ScrapWaitLink", downloadDocument.ScrapWaitLink ? 1 : 0);

            // The task's result is the affected-row count from this single statement.
            return SQLiteHelper.WriteAsync(conn => conn.ExecuteAsync(sql, parameters, null, null, CommandType.Text));
        }

        public Task<int> AddRangeAsync(IEnumerable<DownloadDocumentEntity> downloadDocuments, CancellationToken cancellationToken = default)
        {
            // Materialising the sequence once gives Count and index access for the batching loop
            // and stops the source from being enumerated more than once.
            var lista = downloadDocuments.ToList();
            return SQLiteHelper.WriteAsync(async conn =>
            {
                // Desactivamos sync para máxima velocidad en inserciones masivas (solo batch)
                await conn.ExecuteAsync("PRAGMA synchronous = OFF");

                // All batches share one transaction, so an exception in any batch, cancellation
                // included, skips the commit and none of the rows are kept.
                var tran = conn.BeginTransaction();
                try
                {
                    // Each row binds 29 parameters, so a full batch binds 180 × 29 = 5220
                    // parameters in one statement.
                    int batchSize = 180;
                    for (int i = 0; i < lista.Count; i += batchSize)
                    {
                        // Cancellation is checked only between batches; a batch that has already
                        // started runs to the end.
                        cancellationToken.ThrowIfCancellationRequested();
                        // The last batch takes whatever is left; for 400 documents the batches
                        // hold 180, 180 and 40 rows.
                        int toTake = Math.Min(batchSize, lista.Count - i);
                        // A new builder per batch keeps each statement limited to its own rows.
                        var sql = new StringBuilder(@"INSERT OR IGNORE INTO DownloadReqDocument (Uuid, PackageId, DownloadGuid, GuidCompany, RfcEmisor, NombreEmisor, RfcReceptor, NombreReceptor, RfcPac, FechaEmision, FechaCertificacionSat, Monto, EfectoComprobante, Estatus, FechaCancelacion, EstadoCancelacion, EstatusDescarga, EsEmitidos, EsRecibidos, Error, DirectorioArchivo, Referencia, Observaciones, Proceso, Responsable, UrlDescarga, DSLID, FechaScrapLimite, ScrapWaitLink) VALUES ");
                        // Fresh parameters per batch let the placeholder suffixes restart at 0
                        // without colliding with the previous batch.
                        var parameters = new DynamicParameters();
                        for (int j = 0; j < toTake; j++)
                        {
                            var doc = lista[i + j];
                            // A comma goes before every value tuple except the first, giving
                            // "(...),(...),(...)".
                            if (j > 0) sql.Append(",");
                            // The suffix j keeps names unique within the batch, so row 0 binds
                            // @U0, @P0 and so on, and row 179 binds @U179; the short prefixes must
                            // stay in step with the parameters added below.
                            sql.Append($"(@U{j},@P{j},@DG{j},@GC{j},@RE{j},@NE{j},@RR{j},@NR{j},@RP{j},@FE{j},@FC{j},@MO{j},@EC{j},@ES{j},@FX{j},@EX{j},@ED{j},@EI{j},@ER{j},@EO{j},@DA{j},@RF{j},@OB{j},@PR{j},@RS{j},@UD{j},@DL{j},@FL{j},@SW{j})");

                            // These conversions mirror AddAsync, so a document is stored the same
                            // way whether it is inserted alone or in bulk.
                            parameters.Add($"U{j}", SQLiteHelper.ToSqlString(doc.Uuid));
                            parameters.Add($"P{j}", doc.PackageId);
                            parameters.Add($"DG{j}", SQLiteHelper.ToSqlString(doc.DownloadGuid));
                            parameters.Add($"GC{j}", SQLiteHelper.ToSqlString(doc.GuidCompany));
                            parameters.Add($"RE{j}", doc.RfcEmisor ?? "");
                            parameters.Add($"NE{j}", doc.NombreEmisor ?? "");
                            parameters.Add($"RR{j}", doc.RfcReceptor ?? "");
                            parameters.Add($"NR{j}", doc.NombreReceptor ?? "");
                            parameters.Add($"RP{j}", doc.RfcPac ?? "");
                            parameters.Add($"FE{j}", SQLiteHelper.ToSqlString(doc.FechaEmision));
                            parameters.Add($"FC{j}", SQLiteHelper.ToSqlString(doc.FechaCertificacionSat));
                            parameters.Add($"MO{j}", doc.Monto ?? "");
                            parameters.Add($"EC{j}", doc.EfectoComprobante ?? "");
                            parameters.Add($"ES{j}", doc.Estatus ?? "");
                            parameters.Add($"FX{j}", SQLiteHelper.ToSqlString(doc.FechaCancelacion));
                            parameters.Add($"EX{j}", doc.EstadoCancelacion ?? "");
                            parameters.Add($"ED{j}", doc.EstatusDescarga ?? "0");
                            parameters.Add($"EI{j}", doc.EsEmitidos ? 1 : 0);
                            parameters.Add($"ER{j}", doc.EsRecibidos ? 1 : 0);
                            parameters.Add($"EO{j}", doc.Error ?? "");
                            parameters.Add($"DA{j}", doc.DirectorioArchivo ?? "");
                            parameters.Add($"RF{j}", doc.Referencia ?? "");
                            parameters.Add($"OB{j}", doc.Observaciones ?? "");
                            parameters.Add($"PR{j}", doc.Proceso ?? "");
                            parameters.Add($"RS{j}", doc.Responsable ?? "");
                            parameters.Add($"UD{j}", doc.UrlDescarga ?? "");
                            parameters.Add($"DL{j}", SQLiteHelper.ToSqlString(doc.DSLID));
                            parameters.Add($"FL{j}", SQLiteHelper.ToSqlString(doc.FechaScrapLimite));
                            parameters.Add($"SW{j}", doc.ScrapWaitLink ? 1 : 0);
                        }
                        // The statement runs inside the shared transaction, and nothing is durable
                        // until the commit below.
                        await conn.ExecuteAsync(sql.ToString(), parameters, transaction: tran);
                    }
                    // The commit runs only after every batch has succeeded.
                    tran.Commit();
                    // This is the number of documents submitted, not the number inserted, because
                    // rows skipped by OR IGNORE are still counted; an empty input commits an empty
                    // transaction and returns 0.
                    return lista.Count;
                }
                finally
                {
                    // Disposing a transaction that was never committed rolls it back, which
                    // discards the earlier batches when a later one fails.
                    tran?.Dispose();
                }
            });
        }

        /// <summary>
        /// Sets the DSLID of one row; an Id that matches no row changes nothing and raises no
        /// error.
        /// </summary>
        public Task AddDSLIDAsync(int Id, Guid dslid, CancellationToken cancellationToken = default)
        {
            const string sql = @"  UPDATE DownloadReqDocument SET DSLID = @DSLID  WHERE Id = @Id";
            return SQLiteHelper.WriteAsync(conn => conn.ExecuteAsync(new CommandDefinition(sql,
                new { Id, DSLID = SQLiteHelper.ToSqlString(dslid) }, cancellationToken: cancellationToken)));
        }

        /// <summary>
        /// All four columns are overwritten together, and Dapper binds a null argument as SQL NULL,
        /// unlike the inserts, which store empty strings.
        /// </summary>
        public Task AddReferenciaAsync(int Id, string referencia, string responsable, string proceso, string observaciones, CancellationToken cancellationToken = default)
        {
            const string sql = @" 
        UPDATE DownloadReqDocument 
        SET Referencia = @referencia,
            Responsable = @responsable,
            Proceso = @proceso,
            Observaciones = @observaciones
        WHERE Id = @Id";
            return SQLiteHelper.WriteAsync(conn => conn.ExecuteAsync(new CommandDefinition(sql,
                new { Id, referencia, responsable, proceso, observaciones }, cancellationToken: cancellationToken)));
        }

        public Task UpdateEstatusDescargaAsync(int Id, string estatusDescarga, int ADD, CancellationToken cancellationToken = default)
        {
            // The column name is bracketed because ADD is an SQL keyword; SQLite accepts square
            // brackets as identifier quotes.
            const string sql = @"  UPDATE DownloadReqDocument 
                SET EstatusDescarga = @estatusDescarga,
                [ADD] = @ADD
                WHERE Id = @Id";
            return SQLiteHelper.WriteAsync(conn => conn.ExecuteAsync(new CommandDefinition(sql,
                new { Id, estatusDescarga, ADD }, cancellationToken: cancellationToken)));
        }

        /// <summary>
        /// Applies many status updates under a single WriteAsync call; an empty list runs no
        /// statements.
        /// </summary>
        public Task UpdateEstatusDescargaBatchAsync(List<(int Id, string EstatusDescarga, int ADD)> list, CancellationToken ct = default)
        {
            return SQLiteHelper.WriteAsync(async conn =>
            {
                string sql = "UPDATE DownloadReqDocument SET EstatusDescarga = @EstatusDescarga, [ADD] = @ADD WHERE Id = @Id";
                // With a sequence of parameter objects Dapper runs the UPDATE once per element,
                // and the projection gives property names that match @Id, @EstatusDescarga and
                // @ADD; no transaction is opened here, so each update stands on its own.
                await conn.ExecuteAsync(sql, list.Select(x => new { Id = x.Id, EstatusDescarga = x.EstatusDescarga, ADD = x.ADD }));
            });
        }
    }
}
