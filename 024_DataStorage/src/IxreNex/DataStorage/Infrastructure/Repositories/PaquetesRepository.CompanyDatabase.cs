using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Abstractions.Repositories;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;

namespace IxreNex.DataStorage.Infrastructure.Repositories
{
    /// <summary>
    /// IPaquetesRepository sobre la base de cada empresa (tabla DownloadReqPackage).
    /// </summary>
    public partial class PaquetesRepository : IPaquetesRepository
    {
        private readonly SqliteDbFactory _dbFactory;

        /// <summary>
        /// Dapper binds these @ names to the properties of the object built by ToParams, so adding
        /// a column means adding a matching property there. The same statement serves both the
        /// single insert and the bulk insert.
        /// </summary>
        private const string SqlInsertar = @"
            INSERT INTO DownloadReqPackage (
                DownloadGuid, GuidCompany,
                SATMetadataRequestId, SATMetadataPackageId, SATMetadataCodigoSolicitud,
                SATCfdiRequestId, SATCfdiPackageId, SATCfdiCodigoSolicitud,
                PlatformRequestId, PlatformCodigoSolicitud,
                EsEmitidos, EsRecibidos,
                EstatusDescarga, UltimoIntento,
                TotalDocumentos, DocumentosCompletados,
                MetadataRetryCount, MetadataScrappRetryCount,
                UsarScrapp, EsMetadataDescargada, EsCfdiDescargado,
                Prioridad, Mensaje, ErrorenFiel, ReintenarDespuesde, FechaSolicitud
            ) VALUES (
                @DownloadGuid, @GuidCompany,
                @SATMetadataRequestId, @SATMetadataPackageId, @SATMetadataCodigoSolicitud,
                @SATCfdiRequestId, @SATCfdiPackageId, @SATCfdiCodigoSolicitud,
                @PlatformRequestId, @PlatformCodigoSolicitud,
                @EsEmitidos, @EsRecibidos,
                @EstatusDescarga, @UltimoIntento,
                @TotalDocumentos, @DocumentosCompletados,
                @MetadataRetryCount, @MetadataScrappRetryCount,
                @UsarScrapp, @EsMetadataDescargada, @EsCfdiDescargado,
                @Prioridad, @Mensaje, @ErrorenFiel, @ReintenarDespuesde, @FechaSolicitud
            )";

        public PaquetesRepository(SqliteDbFactory dbFactory)
        {
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
        }

        /// <summary>
        /// Guids and dates are passed through ToSqlString and booleans through ToSqlInt, so every
        /// query that filters on DownloadGuid must convert its argument the same way or it will
        /// match no rows. GuidCompany is taken from the companyGuid argument, not from
        /// p.GuidCompany. An unset FechaSolicitud (DateTime.MinValue) is stored as the local time
        /// of the insert.
        /// </summary>
        private static object ToParams(PackageEntity p, Guid companyGuid) => new
        {
            DownloadGuid = SQLiteHelper.ToSqlString(p.DownloadGuid),
            GuidCompany = SQLiteHelper.ToSqlString(companyGuid),
            p.SATMetadataRequestId,
            p.SATMetadataPackageId,
            p.SATMetadataCodigoSolicitud,
            p.SATCfdiRequestId,
            p.SATCfdiPackageId,
            p.SATCfdiCodigoSolicitud,
            p.PlatformRequestId,
            p.PlatformCodigoSolicitud,
            EsEmitidos = SQLiteHelper.ToSqlInt(p.EsEmitidos),
            EsRecibidos = SQLiteHelper.ToSqlInt(p.EsRecibidos),
            p.EstatusDescarga,
            UltimoIntento = SQLiteHelper.ToSqlString(p.UltimoIntento),
            p.TotalDocumentos,
            p.DocumentosCompletados,
            p.MetadataRetryCount,
            p.MetadataScrappRetryCount,
            UsarScrapp = SQLiteHelper.ToSqlInt(p.UsarScrapp),
            EsMetadataDescargada = SQLiteHelper.ToSqlInt(p.EsMetadataDescargada),
            EsCfdiDescargado = SQLiteHelper.ToSqlInt(p.EsCfdiDescargado),
            p.Prioridad,
            p.Mensaje,
            ErrorenFiel = SQLiteHelper.ToSqlInt(p.ErrorenFiel),
            ReintenarDespuesde = SQLiteHelper.ToSqlString(p.ReintenarDespuesde),
            FechaSolicitud = SQLiteHelper.ToSqlString(p.FechaSolicitud == DateTime.MinValue ? DateTime.Now : p.FechaSolicitud)
        };

        /// <summary>
        /// The column name is spliced into the SQL text and cannot be a parameter. Only pass the
        /// fixed column names used in this class. An Id that does not exist updates zero rows and
        /// raises no error.
        /// </summary>
        private Task ActualizarColumnaAsync(string rfc, Guid companyGuid, int packageId, string columna, object valor, CancellationToken cancellationToken)
            => _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid,
                conn => conn.ExecuteAsync(new CommandDefinition(
                    $"UPDATE DownloadReqPackage SET {columna} = @Valor WHERE Id = @PackageId",
                    new { Valor = valor, PackageId = packageId }, cancellationToken: cancellationToken)),
                cancellationToken);

        private Task<IEnumerable<PackageEntity>> ConsultarAsync(string rfc, Guid companyGuid, string sql, object parametros, CancellationToken cancellationToken)
            => _dbFactory.QueryWithCompanyAsync(rfc, companyGuid,
                conn => conn.QueryAsync<PackageEntity>(new CommandDefinition(sql, parametros, cancellationToken: cancellationToken)),
                cancellationToken);

        /// <summary>
        /// The Id is read from LastInsertRowId inside the same delegate and on the same connection
        /// as the insert; any other insert on that connection in between would change the value
        /// returned.
        /// </summary>
        public async Task<PackageEntity> InsertarPaqueteAsync(string rfc, Guid companyGuid, PackageEntity paquete, CancellationToken cancellationToken = default)
        {
            if (paquete == null) throw new ArgumentNullException(nameof(paquete));

            paquete.Id = await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                await conn.ExecuteAsync(new CommandDefinition(SqlInsertar, ToParams(paquete, companyGuid), cancellationToken: cancellationToken));
                return (int)conn.LastInsertRowId;
            }, cancellationToken);

            // This sets the entity to the company value that ToParams actually stored, whatever
            // GuidCompany held before.
            paquete.GuidCompany = companyGuid;
            return paquete;
        }

        /// <summary>
        /// Inserta todos en una transacción; cada paquete necesita su solicitud ya guardada.
        /// </summary>
        public async Task InsertarPackagesBulkAsync(string rfc, Guid companyGuid, IEnumerable<PackageEntity> packages, CancellationToken cancellationToken = default)
        {
            // Null elements are dropped. If none remain, the method returns without opening the
            // company database.
            if (packages == null) throw new ArgumentNullException(nameof(packages));
            var lista = packages.Where(p => p != null).ToList();
            if (lista.Count == 0) return;

            // Dapper runs the statement once for each element of the list. If any row fails, the
            // exception skips Commit and disposing the transaction rolls back every row, so the
            // batch is all or nothing. Ids of the inserted packages are not read back.
            await _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
            {
                using var transaction = conn.BeginTransaction();
                // The transaction must be handed to the command, otherwise the inserts would run
                // outside it.
                await conn.ExecuteAsync(new CommandDefinition(SqlInsertar,
                    lista.Select(p => ToParams(p, companyGuid)).ToList(), transaction, cancellationToken: cancellationToken));
                transaction.Commit();
            }, cancellationToken);
        }

        public Task ActualizarEstatusDescargaPaqueteAsync(string rfc, Guid companyGuid, int Id, int estatusDescarga, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, Id, "EstatusDescarga", estatusDescarga, cancellationToken);

        public Task ActualizarDocumentosCompletadosPaqueteAsync(string rfc, Guid companyGuid, int Id, int documentosCompletados, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, Id, "DocumentosCompletados", documentosCompletados, cancellationToken);

        public Task ActualizarTotalDocumentosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int totalDocumentos, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "TotalDocumentos", totalDocumentos, cancellationToken);

        public Task ActualizarUsarScrappPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool usarScrapp, CancellationToken cancellationToken = default)
            => UpdateUsarScrappAsync(packageId, usarScrapp, cancellationToken, rfc, companyGuid);

        public Task ActualizarSATMetadataRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataRequestId, CancellationToken cancellationToken = default)
            => UpdateMetadataRequestId(packageId, metadataRequestId, cancellationToken, rfc, companyGuid);

        public Task ActualizarSATMetadataPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataPackageId, CancellationToken cancellationToken = default)
            => UpdateMetadataPackageId(packageId, metadataPackageId, cancellationToken, rfc, companyGuid);

        public Task ActualizarSATMetadataCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataCodigo, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "SATMetadataCodigoSolicitud", metadataCodigo, cancellationToken);

        public Task ActualizarSATCfdiRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiRequestId, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "SATCfdiRequestId", cfdiRequestId, cancellationToken);

        public Task ActualizarSATCfdiPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiPackageId, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "SATCfdiPackageId", cfdiPackageId, cancellationToken);

        public Task ActualizarSATCfdiCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "SATCfdiCodigoSolicitud", cfdiCodigo, cancellationToken);

        public Task ActualizarPlatformRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "PlatformRequestId", platformRequestId, cancellationToken);

        public Task ActualizarPlatformCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "PlatformCodigoSolicitud", cfdiCodigo, cancellationToken);

        /// <summary>
        /// The flag is converted with ToSqlInt, so the column keeps the same representation the
        /// insert used.
        /// </summary>
        public Task ActualizarEsCfdiDescargadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool cfdiDescargado, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "EsCfdiDescargado", SQLiteHelper.ToSqlInt(cfdiDescargado), cancellationToken);

        public Task ActualizarEsMetadataDescargadaPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool EsMetadataDescargada, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "EsMetadataDescargada", SQLiteHelper.ToSqlInt(EsMetadataDescargada), cancellationToken);

        public Task ActualizarUltimoIntentoPaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime ultimoIntento, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "UltimoIntento", SQLiteHelper.ToSqlString(ultimoIntento), cancellationToken);

        public Task ActualizarMetadataRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataRetryCount, CancellationToken cancellationToken = default)
            => UpdateMetadataRetryCount(packageId, metadataRetryCount, cancellationToken, rfc, companyGuid);

        public Task ActualizarMetadataScrappRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken = default)
            => UpdateMetadataScrappRetryCount(packageId, metadataScrappRetryCount, cancellationToken, rfc, companyGuid);

        public Task ActualizarReintenarDespuesdePaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime? reintenarDespuesde, CancellationToken cancellationToken = default)
            => ActualizarColumnaAsync(rfc, companyGuid, packageId, "ReintenarDespuesde", SQLiteHelper.ToSqlString(reintenarDespuesde), cancellationToken);

        /// <summary>
        /// Status, both counters, the metadata flag and UltimoIntento are written in one statement,
        /// so they never disagree with each other. UltimoIntento is always the local time of this
        /// call.
        /// </summary>
        public Task SincronizarEstadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, int total, int completados, bool metadataOk, CancellationToken cancellationToken = default)
            => _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid,
                conn => conn.ExecuteAsync(new CommandDefinition(@"
                    UPDATE DownloadReqPackage
                    SET EstatusDescarga = @estatus,
                        TotalDocumentos = @total,
                        DocumentosCompletados = @completados,
                        EsMetadataDescargada = @metadataOk,
                        UltimoIntento = @now
                    WHERE Id = @packageId",
                    new
                    {
                        packageId,
                        estatus,
                        total,
                        completados,
                        metadataOk = SQLiteHelper.ToSqlInt(metadataOk),
                        now = SQLiteHelper.ToSqlString(DateTime.Now)
                    }, cancellationToken: cancellationToken)),
                cancellationToken);

        /// <summary>
        /// This deletes every package of the request in one statement. A request with no packages
        /// affects zero rows.
        /// </summary>
        public Task EliminarPaquetesPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
            => _dbFactory.ExecuteWithCompanyAsync(rfc, companyGuid,
                conn => conn.ExecuteAsync(new CommandDefinition(
                    "DELETE FROM DownloadReqPackage WHERE DownloadGuid = @downloadGuid",
                    new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken: cancellationToken)),
                cancellationToken);

        /// <summary>
        /// Returns null when no package has this Id.
        /// </summary>
        public async Task<PackageEntity?> ObtenerPaquetePorIdAsync(string rfc, Guid companyGuid, int packageId, CancellationToken cancellationToken = default)
            => (await ConsultarAsync(rfc, companyGuid, "SELECT * FROM DownloadReqPackage WHERE Id = @packageId",
                new { packageId }, cancellationToken)).FirstOrDefault();

        /// <summary>
        /// Ordered by Id, so packages come back in insertion order.
        /// </summary>
        public Task<IEnumerable<PackageEntity>> ObtenerPaquetesPorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
            => ConsultarAsync(rfc, companyGuid, "SELECT * FROM DownloadReqPackage WHERE DownloadGuid = @downloadGuid ORDER BY Id",
                new { downloadGuid = SQLiteHelper.ToSqlString(downloadGuid) }, cancellationToken);

        /// <summary>
        /// Ordered newest first by Id.
        /// </summary>
        public Task<IEnumerable<PackageEntity>> ObtenerTodosPaquetesPorEmpresaAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
            => ConsultarAsync(rfc, companyGuid, "SELECT * FROM DownloadReqPackage ORDER BY Id DESC", null, cancellationToken);
    }
}
