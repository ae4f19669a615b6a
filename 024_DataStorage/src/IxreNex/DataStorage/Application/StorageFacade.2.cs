/*
 * Reads and writes download requests, their packages and their documents in a per-company SQLite
 * store, as one part of the partial StorageFacade class. Every method looks up its store with
 * MultiTenantSQLite.GetOrCreate, opens a new connection inside a retry wrapper, and runs Dapper
 * SQL. Company and download GUIDs are bound as strings. Most single-row updates throw when no row
 * matched, so the wrapper and the caller see the miss. ActualizarCamposDocumentoAsync is the heavy
 * path: it reads the current row and the IDownLoadManager's cached copy, derives timing columns
 * and Estatus, builds a dynamic UPDATE and then reloads the manager's list. Only
 * InsertarPackagesBulkAsync groups its statements in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using IxreNex.DataStorage.Infrastructure;
using IxreNex.DataStorage.Infrastructure.Core;
using Common.Core.Interfaces.Orchestrator;
using Common.Tickets;
using IxreNex.Common;
using IxreNex.Common.Settings;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Storage.Tickets;
using XmlDocument = IxreNex.Models.Storage.XmlDocument;

namespace IxreNex.DataStorage.Application
{
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        #region Actualizaciones de Solicitudes

        /// <summary>
        /// Actualiza el campo TotalEmitidos de DownloadRequest
        /// </summary>
        public async Task ActualizarTotalEmitidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalEmitidos, CancellationToken cancellationToken = default)
        {
            // The store is resolved from the RFC and company GUID before any SQL runs, and the
            // company GUID is repeated in the WHERE clause. A request of another company that
            // shares this DownloadGuid is therefore never matched.
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            // The whole body, including opening the connection, is the lambda handed to
            // ExecuteWithRetryAsync. If the wrapper runs it again, each attempt opens its own
            // connection and rebuilds the parameters, including a fresh DateTime.Now.
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadRequests")} SET TotalEmitidos = @TotalEmitidos, FechaUltimaActualizacion = @FechaUltimaActualizacion WHERE DownloadGuid = @DownloadGuid AND CompanyGuid = @CompanyGuid";
                // GUIDs are bound in their default string form, so the stored DownloadGuid and
                // CompanyGuid text must use the same format to match. FechaUltimaActualizacion is
                // local time, not UTC.
                var rows = await conn.ExecuteAsync(sql, new { TotalEmitidos, DownloadGuid = downloadGuid.ToString(), CompanyGuid = companyGuid.ToString(), FechaUltimaActualizacion = DateTime.Now });
                // Zero affected rows means no request with this DownloadGuid exists for the
                // company. The exception is thrown inside the lambda, so it reaches the retry
                // wrapper and then the caller instead of passing as a silent no-op.
                if (rows == 0)
                    throw new Exception($"No se actualizo TotalEmitidos de la solicitud con DownloadGuid: {downloadGuid}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza el campo TotalRecibidos de DownloadRequest
        /// </summary>
        public async Task ActualizarTotalRecibidosSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, int TotalRecibidos, CancellationToken cancellationToken = default)
        {
            // Mirrors ActualizarTotalEmitidosSolicitudAsync for the received count; only the
            // column and the message differ, so a change to one usually belongs in both.
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadRequests")} SET TotalRecibidos = @TotalRecibidos, FechaUltimaActualizacion = @FechaUltimaActualizacion WHERE DownloadGuid = @DownloadGuid AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { TotalRecibidos, DownloadGuid = downloadGuid.ToString(), CompanyGuid = companyGuid.ToString(), FechaUltimaActualizacion = DateTime.Now });
                // Writing the value that is already stored still counts as a matched row in
                // SQLite, and FechaUltimaActualizacion changes anyway, so re-sending the same
                // total does not trip this check.
                if (rows == 0)
                    throw new Exception($"No se actualizo TotalRecibidos de la solicitud con DownloadGuid: {downloadGuid}");
            }, cancellationToken: cancellationToken);
        }

        #endregion

        #region Actualizaciones de Paquetes

        /// <summary>
        /// Actualiza el campo EstatusDescarga de un DownloadReqPackage
        /// </summary>
        public async Task ActualizarEstatusDescargaPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, CancellationToken cancellationToken = default)
        {
            // Packages are addressed by their integer PackageId plus CompanyGuid instead of by
            // DownloadGuid.
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET EstatusDescarga = @EstatusDescarga WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // estatus is stored as a raw int, so the caller owns the meaning of each code;
                // nothing here checks the range.
                var rows = await conn.ExecuteAsync(sql, new { EstatusDescarga = estatus, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo EstatusDescarga del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza el estatus y los mensajes de un DownloadRequest
        /// </summary>
        public async Task ActualizarDownloadRequestStatusAsync(DownloadRequest request, CancellationToken cancellationToken = default)
        {
            // The store is picked from request.RFCSolicitante and request.CompanyGuid. The request
            // object must carry the same pair that was used when its row was written, or the
            // lookup finds nothing and the update throws.
            var storage = MultiTenantSQLite.GetOrCreate(request.RFCSolicitante, request.CompanyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadRequests")} SET
                    Status = @Status,
                    MensajeTicket = @MensajeTicket,
                    EstatusTicket = @EstatusTicket,
                    DescargaIniciada = @DescargaIniciada,
                    MensajeLogs = @MensajeLogs,
                    MensajeTotalEmitidos = @MensajeTotalEmitidos,
                    MensajeTotalRecibidos = @MensajeTotalRecibidos,
                    FechaUltimaActualizacion = @FechaUltimaActualizacion
                    WHERE DownloadGuid = @DownloadGuid AND CompanyGuid = @CompanyGuid";
                // All seven status and message fields are overwritten from the request object. A
                // null message on the request therefore clears the stored column, so a caller that
                // only wants to change Status should start from a fully loaded request.
                var param = new
                {
                    Status = request.Status,
                    MensajeTicket = request.MensajeTicket,
                    EstatusTicket = request.EstatusTicket,
                    DescargaIniciada = request.DescargaIniciada,
                    MensajeLogs = request.MensajeLogs,
                    MensajeTotalEmitidos = request.MensajeTotalEmitidos,
                    MensajeTotalRecibidos = request.MensajeTotalRecibidos,
                    FechaUltimaActualizacion = DateTime.Now,
                    DownloadGuid = request.DownloadGuid.ToString(),
                    CompanyGuid = request.CompanyGuid.ToString()
                };
                var rows = await conn.ExecuteAsync(sql, param);
                // The zero-row check covers an unknown DownloadGuid and also a mismatch between
                // the request's RFC or company and the store that was opened.
                if (rows == 0)
                    throw new Exception($"No se actualizo Status del request con DownloadGuid: {request.DownloadGuid}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Elimina una solicitud por su GUID
        /// </summary>
        public async Task EliminarSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                // Both DELETEs share this connection but no transaction. If the request delete
                // fails, the packages removed just before it stay removed when the exception
                // reaches the wrapper.
                using var conn = storage.OpenConnection();
                
                // Eliminar paquetes asociados
                var sqlDeletePackages = $@"DELETE FROM {storage.T("DownloadReqPackages")} WHERE DownloadGuid = @DownloadGuid AND CompanyGuid = @CompanyGuid";
                // Child packages go first, and their count is not checked because a request may
                // have no packages at all.
                await conn.ExecuteAsync(sqlDeletePackages, new { DownloadGuid = downloadGuid.ToString(), CompanyGuid = companyGuid.ToString() });
                
                // Eliminar solicitud
                var sqlDeleteRequest = $@"DELETE FROM {storage.T("DownloadRequests")} WHERE DownloadGuid = @DownloadGuid AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sqlDeleteRequest, new { DownloadGuid = downloadGuid.ToString(), CompanyGuid = companyGuid.ToString() });
                // Only the request delete must hit a row. Calling this for an unknown DownloadGuid
                // throws, even though the package delete above already ran with zero rows.
                if (rows == 0)
                    throw new Exception($"No se pudo eliminar el request con DownloadGuid: {downloadGuid}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Cuenta solicitudes no terminales (EnProceso o Acuse)
        /// </summary>
        public async Task<int> ContarSolicitudesNoTerminalesAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            return await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // Non-terminal means Status equals RequestStatus.EnProceso or RequestStatus.Acuse.
                // Both are bound as parameters, so the stored Status must use the representation
                // Dapper produces for those values.
                var sql = $@"SELECT COUNT(1) FROM {storage.T("DownloadRequests")} WHERE CompanyGuid = @CompanyGuid AND (Status = @EnProceso OR Status = @Acuse)";
                // COUNT(1) returns exactly one row, which QuerySingleAsync requires. A company
                // with no matching requests yields 0.
                return await conn.QuerySingleAsync<int>(sql, new { CompanyGuid = companyGuid.ToString(), EnProceso = RequestStatus.EnProceso, Acuse = RequestStatus.Acuse });
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Inserta múltiples paquetes en la base de datos
        /// </summary>
        public async Task InsertarPackagesBulkAsync(string rfc, Guid companyGuid, IEnumerable<DownloadReqPackage> packages, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // One transaction wraps every INSERT, so a batch lands all-or-nothing. Each
                // ExecuteAsync below passes tx so its command runs inside that transaction.
                using var tx = conn.BeginTransaction();
                try
                {
                    // The column list, the VALUES list and the anonymous object below are kept in
                    // step by name, so adding a column means touching all three. PackageId is not
                    // listed; the database assigns it.
                    var sql = $@"INSERT INTO {storage.T("DownloadReqPackages")} (PackageName, PackageStatus, Typo, EstatusDescarga, CompanyGuid, DownloadGuid, SolicitanteRFC, fechaCreacion, fechaActualizacion, Total, Completados, Errores, documentos, documentosCompletados, EmitidosPagina, RecibidosPagina, IdInterno, MetadataRequestId, MetadataPackageId, CfdiRequestId, CfdiPackageId, EsCfdiDescargado, MetadataDescargada, PlatformRequestId, UltimoIntento, MetadataRetryCount, UsarScrapp, ReintenarDespuesde, MetadataScrappRetryCount, MetadataCodigoSolicitud, CfdiCodigoSolicitud, PlatformCodigoSolicitud, tipoComprobante, tipoProceso)
                                VALUES (@PackageName, @PackageStatus, @Typo, @EstatusDescarga, @CompanyGuid, @DownloadGuid, @SolicitanteRFC, @fechaCreacion, @fechaActualizacion, @Total, @Completados, @Errores, @documentos, @documentosCompletados, @EmitidosPagina, @RecibidosPagina, @IdInterno, @MetadataRequestId, @MetadataPackageId, @CfdiRequestId, @CfdiPackageId, @EsCfdiDescargado, @MetadataDescargada, @PlatformRequestId, @UltimoIntento, @MetadataRetryCount, @UsarScrapp, @ReintenarDespuesde, @MetadataScrappRetryCount, @MetadataCodigoSolicitud, @CfdiCodigoSolicitud, @PlatformCodigoSolicitud, @tipoComprobante, @tipoProceso)";

                    // An empty packages sequence commits an empty transaction and completes
                    // without error. The sequence is enumerated inside the lambda, so a lazy
                    // sequence is enumerated again on every attempt.
                    foreach (var package in packages)
                    {
                        // Several properties are cast to int so their numeric value is stored. A
                        // default fechaCreacion becomes the insert time, and a default
                        // fechaActualizacion is written as NULL, so an unset DateTime never
                        // reaches the table as its minimum value.
                        await conn.ExecuteAsync(sql, new
                        {
                            package.PackageName,
                            PackageStatus = (int)package.PackageStatus,
                            package.Typo,
                            package.EstatusDescarga,
                            CompanyGuid = companyGuid.ToString(),
                            DownloadGuid = package.DownloadGuid.ToString(),
                            package.SolicitanteRFC,
                            fechaCreacion = package.fechaCreacion == default ? DateTime.Now : package.fechaCreacion,
                            fechaActualizacion = package.fechaActualizacion == default ? null : (DateTime?)package.fechaActualizacion,
                            package.Total,
                            package.Completados,
                            package.Errores,
                            package.documentos,
                            package.documentosCompletados,
                            EmitidosPagina = (int)package.EmitidosPagina,
                            RecibidosPagina = (int)package.RecibidosPagina,
                            IdInterno = (int)package.IdInterno,
                            package.MetadataRequestId,
                            package.MetadataPackageId,
                            package.CfdiRequestId,
                            package.CfdiPackageId,
                            package.EsCfdiDescargado,
                            package.MetadataDescargada,
                            package.PlatformRequestId,
                            package.UltimoIntento,
                            package.MetadataRetryCount,
                            package.UsarScrapp,
                            package.ReintenarDespuesde,
                            package.MetadataScrappRetryCount,
                            package.MetadataCodigoSolicitud,
                            package.CfdiCodigoSolicitud,
                            package.PlatformCodigoSolicitud,
                            package.tipoComprobante,
                            tipoProceso = (int)package.tipoProceso
                        }, tx);
                    }

                    // Reached only when every row inserted; the commit makes the whole batch
                    // visible at once.
                    tx.Commit();
                }
                catch
                {
                    // A failing Rollback is logged and swallowed, so the bare throw below rethrows
                    // the original insert error with its stack trace intact for the retry wrapper.
                    try { tx.Rollback(); } catch (Exception ex) { AppLogger.LogError($"Error al hacer rollback InsertarPackagesBulkAsync para RFC {rfc}", ex); }
                    throw;
                }
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Obtiene todos los paquetes de una empresa
        /// </summary>
        public async Task<IEnumerable<DownloadReqPackage>> ObtenerTodosPaquetesPorEmpresaAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            return await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // The explicit column list feeds Dapper's by-name mapping onto DownloadReqPackage.
                // A column whose name has no matching property is ignored, and that property keeps
                // its default value.
                var sql = $@"SELECT PackageId, PackageName, SolicitanteRFC, PackageStatus, Typo, EstatusDescarga,
                            CompanyGuid, DownloadGuid, fechaCreacion, fechaActualizacion, Total, Completados, Errores,
                            documentos, documentosCompletados, EmitidosPagina, RecibidosPagina, IdInterno,
                            MetadataRequestId, MetadataPackageId, CfdiRequestId, CfdiPackageId,
                            EsCfdiDescargado, MetadataDescargada, PlatformRequestId, UltimoIntento,
                            MetadataRetryCount, UsarScrapp, ReintenarDespuesde, MetadataScrappRetryCount,
                            MetadataCodigoSolicitud, CfdiCodigoSolicitud, PlatformCodigoSolicitud,
                            tipoComprobante, tipoProceso
                            FROM {storage.T("DownloadReqPackages")} DRP
                            WHERE DRP.CompanyGuid = @CompanyGuid
                            ORDER BY RowId DESC";
                // Rows come back ordered by RowId descending, so the most recently inserted
                // packages appear first as long as rowids grow with inserts.
                var result = await conn.QueryAsync<DownloadReqPackage>(sql, new { CompanyGuid = companyGuid.ToString() });
                // The null guard hands callers an empty sequence instead of null; a company with
                // no packages also gets an empty sequence.
                return result ?? Enumerable.Empty<DownloadReqPackage>();
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza documentosCompletados de un paquete
        /// </summary>
        public async Task ActualizarDocumentosCompletadosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int documentosCompletados, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // The completed count is set directly; nothing here compares it with documentos,
                // so keeping it within the total is up to the caller.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET documentosCompletados = @documentosCompletados WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { documentosCompletados, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo documentosCompletados del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza documentos (total) de un paquete
        /// </summary>
        public async Task ActualizarTotalDocumentosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int totalDocumentos, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // Stores the package's total document count in the documentos column, the
                // counterpart of documentosCompletados above.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET documentos = @documentos WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { documentos = totalDocumentos, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo documentos del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza SATMetadataRequestId de un paquete
        /// </summary>
        public async Task ActualizarSATMetadataRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataRequestId, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // The identifier is stored as given; a null argument writes NULL and clears the
                // column.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET MetadataRequestId = @MetadataRequestId WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { MetadataRequestId = metadataRequestId, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo SATMetadataRequestId del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza SATMetadataPackageId de un paquete
        /// </summary>
        public async Task ActualizarSATMetadataPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataPackageId, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // Same single-column pattern for the metadata package identifier; null clears it.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET MetadataPackageId = @MetadataPackageId WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { MetadataPackageId = metadataPackageId, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo SATMetadataPackageId del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza SATMetadataCodigoSolicitud de un paquete
        /// </summary>
        public async Task ActualizarSATMetadataCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataCodigo, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // The code is stored as a plain integer with no validation; the zero-row check is
                // the only guard.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET MetadataCodigoSolicitud = @MetadataCodigoSolicitud WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { MetadataCodigoSolicitud = metadataCodigo, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo SATMetadataCodigoSolicitud del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza SATCfdiRequestId de un paquete
        /// </summary>
        public async Task ActualizarSATCfdiRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiRequestId, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // The CFDI request identifier is written as given; null clears it.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET CfdiRequestId = @CfdiRequestId WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { CfdiRequestId = cfdiRequestId, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo SATCfdiRequestId del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza SATCfdiPackageId de un paquete
        /// </summary>
        public async Task ActualizarSATCfdiPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiPackageId, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // Same pattern for the CFDI package identifier.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET CfdiPackageId = @CfdiPackageId WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { CfdiPackageId = cfdiPackageId, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo SATCfdiPackageId del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza SATCfdiCodigoSolicitud de un paquete
        /// </summary>
        public async Task ActualizarSATCfdiCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // Stores the CFDI request code as an integer, with the same no-row-throws rule.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET CfdiCodigoSolicitud = @CfdiCodigoSolicitud WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { CfdiCodigoSolicitud = cfdiCodigo, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo SATCfdiCodigoSolicitud del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza EsCfdiDescargado de un paquete
        /// </summary>
        public async Task ActualizarEsCfdiDescargadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool cfdiDescargado, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET EsCfdiDescargado = @EsCfdiDescargado WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // The bool is converted to 1 or 0 before binding, so the column holds an integer
                // flag regardless of how the provider would map a bool.
                var rows = await conn.ExecuteAsync(sql, new { EsCfdiDescargado = cfdiDescargado ? 1 : 0, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo EsCfdiDescargado del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza EsMetadataDescargada de un paquete
        /// </summary>
        public async Task ActualizarEsMetadataDescargadaPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool EsMetadataDescargada, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET MetadataDescargada = @MetadataDescargada WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // The argument EsMetadataDescargada feeds the MetadataDescargada column, again as
                // 1 or 0.
                var rows = await conn.ExecuteAsync(sql, new { MetadataDescargada = EsMetadataDescargada ? 1 : 0, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo EsMetadataDescargada del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza PlatformRequestId de un paquete
        /// </summary>
        public async Task ActualizarPlatformRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string platformRequestId, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET PlatformRequestId = @PlatformRequestId WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // The platform request identifier is stored as given; null clears it.
                var rows = await conn.ExecuteAsync(sql, new { PlatformRequestId = platformRequestId, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo PlatformRequestId del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza PlatformCodigoSolicitud de un paquete
        /// </summary>
        public async Task ActualizarPlatformCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET PlatformCodigoSolicitud = @PlatformCodigoSolicitud WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // PlatformCodigoSolicitud receives the argument named cfdiCodigo; only the column
                // differs from the CFDI code method above.
                var rows = await conn.ExecuteAsync(sql, new { PlatformCodigoSolicitud = cfdiCodigo, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo PlatformCodigoSolicitud del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza UltimoIntento de un paquete
        /// </summary>
        public async Task ActualizarUltimoIntentoPaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime ultimoIntento, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET UltimoIntento = @UltimoIntento WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // UltimoIntento is bound as a DateTime, while the document methods further down
                // convert their dates with ConvertToDB first.
                var rows = await conn.ExecuteAsync(sql, new { UltimoIntento = ultimoIntento, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo UltimoIntento del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza MetadataRetryCount de un paquete
        /// </summary>
        public async Task ActualizarMetadataRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataRetryCount, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET MetadataRetryCount = @MetadataRetryCount WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // The retry count is written as an absolute value and not incremented here, so the
                // caller computes the new count.
                var rows = await conn.ExecuteAsync(sql, new { MetadataRetryCount = metadataRetryCount, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo MetadataRetryCount del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza MetadataScrappRetryCount de un paquete
        /// </summary>
        public async Task ActualizarMetadataScrappRetryCountPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataScrappRetryCount, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET MetadataScrappRetryCount = @MetadataScrappRetryCount WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // Same absolute write for the scrap retry counter.
                var rows = await conn.ExecuteAsync(sql, new { MetadataScrappRetryCount = metadataScrappRetryCount, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo MetadataScrappRetryCount del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza ReintenarDespuesde de un paquete
        /// </summary>
        public async Task ActualizarReintenarDespuesdePaqueteAsync(string rfc, Guid companyGuid, int packageId, DateTime? reintenarDespuesde, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET ReintenarDespuesde = @ReintenarDespuesde WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // A null reintenarDespuesde writes NULL, which is how a caller clears the
                // retry-after moment.
                var rows = await conn.ExecuteAsync(sql, new { ReintenarDespuesde = reintenarDespuesde, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo ReintenarDespuesde del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza UsarScrapp de un paquete
        /// </summary>
        public async Task ActualizarUsarScrappPaqueteAsync(string rfc, Guid companyGuid, int packageId, bool usarScrapp, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET UsarScrapp = @UsarScrapp WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // UsarScrapp is stored as 1 or 0, like the other bool flags in this region.
                var rows = await conn.ExecuteAsync(sql, new { UsarScrapp = usarScrapp ? 1 : 0, PackageId = packageId, CompanyGuid = companyGuid.ToString() });
                if (rows == 0)
                    throw new Exception($"No se actualizo UsarScrapp del paquete con PackageId: {packageId}");
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza estatus, totales y metadata de un DownloadReqPackage por su PackageId
        /// </summary>
        public async Task SincronizarEstadoPaqueteAsync(string rfc, Guid companyGuid, int packageId, int estatus, int total, int completados, bool metadataOk, CancellationToken ct = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                // Five columns change in one statement, so status, totals, metadata flag and
                // timestamp always move together for this package.
                var sql = $@"UPDATE {storage.T("DownloadReqPackages")} SET EstatusDescarga = @EstatusDescarga, Total = @Total, Completados = @Completados, MetadataDescargada = @MetadataDescargada, fechaActualizacion = @fechaActualizacion WHERE PackageId = @PackageId AND CompanyGuid = @CompanyGuid";
                // Unlike the single-field updates, the affected row count is not checked, so an
                // unknown PackageId completes without error. fechaActualizacion is stamped with
                // DateTime.UtcNow here, while the request methods above use local DateTime.Now.
                await conn.ExecuteAsync(sql, new
                {
                    EstatusDescarga = estatus,
                    Total = total,
                    Completados = completados,
                    MetadataDescargada = metadataOk,
                    fechaActualizacion = DateTime.UtcNow,
                    PackageId = packageId,
                    CompanyGuid = companyGuid.ToString()
                });
            }, cancellationToken: ct);
        }

        /// <summary>
        /// Elimina los paquetes de una solicitud por su DownloadGuid
        /// </summary>
        public async Task EliminarPaquetesPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
            await storage.ExecuteWithRetryAsync(async () =>
            {
                using var conn = storage.OpenConnection();
                var sql = $@"DELETE FROM {storage.T("DownloadReqPackages")} WHERE DownloadGuid = @DownloadGuid AND CompanyGuid = @CompanyGuid";
                var rows = await conn.ExecuteAsync(sql, new { DownloadGuid = downloadGuid.ToString(), CompanyGuid = companyGuid.ToString() });
                // Zero deleted rows throws, so calling this for a request with no packages fails.
                // EliminarSolicitudAsync, by contrast, accepts that case.
                if (rows == 0)
                    throw new Exception($"No se pudieron eliminar paquetes para DownloadGuid: {downloadGuid}");
            }, cancellationToken: cancellationToken);
        }
        #endregion

        #region Actualizaciones de Documentos

        /// <summary>
        /// Actualiza campos específicos de un documento
        /// </summary>
        public async Task ActualizarCamposDocumentoAsync(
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
            // Capturar timestamps separados: APP para el cálculo de tiempos, CC para la detección del lado del cliente.
            // FechaDificultadTecnica: solo la escribe DSL vía ActualizarCamposDocumentoAsync; nunca la escribe la app.
            if (estatusDescarga == "5")
            {
                // The logging context is held by a using declaration scoped to this if block, so
                // it is disposed as soon as the block ends and only tags the log line right below.
                using var ctx = BaseLogger.SetContext(callerName: "ActualizarCamposDocumentoAsync ADD5CA", companyRfc: rfc);
                BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - **ADD:5CA** - Captura desde ActualizarCamposDocumentoAsync");
            }

            // Se mantiene timestamp único y solo para quema (fuera de retry) para preservarlo en reintentos.
            DateTime? fechaQuema = null;
            // estatus is compared with the enum name, so only the exact string
            // DocumentStatus.Quemado.ToString() sets fechaQuema and enters the quema block further
            // down.
            if (estatus == DocumentStatus.Quemado.ToString())
            {
                fechaQuema = DateTime.Now;
            }

            // Obtiene DownloadManager para recargar lista después de actualizar
            var downloadManager = IxreNex.Common.DIContainer.Instance.Get<IDownLoadManager>();

            // This is the class's own ExecuteWithRetryAsync, and the lambda returns true. Values
            // computed before it, such as fechaQuema and downloadManager, stay fixed across
            // attempts, while everything inside is recomputed.
            await ExecuteWithRetryAsync(async () =>
            {
                BaseLogger.Log("ActualizarCamposDocumentoAsync", () => $"Inicia ID {Id}");
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                // conn stays open for the whole attempt and runs the final UPDATE; readConn, conn2
                // and conn3 below are extra connections to the same store used only for reads.
                using var conn = storage.OpenConnection();

                // Construir dinámicamente el SQL y parámetros
                var setClauses = new List<string>();
                // Every SET clause added to setClauses has a matching named value in parameters.
                // When several blocks add the same name, Dapper's DynamicParameters keeps the last
                // value added, so the order of the blocks below decides what is finally written.
                var parameters = new DynamicParameters();
                // Id and CompanyGuid are always bound because the final WHERE uses both.
                parameters.Add("Id", Id);
                parameters.Add("CompanyGuid", companyGuid.ToString());

                // timestamps locales para DesBoveda/CalculateTimes (no se escriben en la BD compartida)
                DateTime? vaultFechaDesBoveda = null;
                // These vault locals start null, and each block sets only the ones it needs. The
                // local-date-mode writes near the end emit a column only when its local has a
                // value.
                DateTime? vaultFechaVentanaInicio = null;
                DateTime? vaultFechaVentanaTermino = null;
                DateTime? vaultFechaCalla = null;

                // Fetch settings ANTES de abrir conn2 por la misma razón que downloadManager.FindBy.
                var settings = await SettingsRepository.Instance.GetSettingsAsync();

                // preValidacion stays null unless estatusDescarga is 4, 5, 6 or 7 and the read
                // succeeds. Later code only tests it against "1", so null behaves like no
                // pre-validation.
                string preValidacion = null;

                // readConn is opened while conn is still open. It serves the existing-row reads
                // for both the 5CA and quema blocks and is disposed when this block closes, before
                // the UPDATE runs on conn.
                using (var readConn = storage.OpenConnection())
                {
                    // Only five columns are selected, so every other XmlDocument property on
                    // existingDoc stays at its default. A missing row gives null, and all later
                    // uses go through null-conditional access with 0 or empty fallbacks.
                    var existingDoc = await readConn.QueryFirstOrDefaultAsync<XmlDocument>(
                        $@"SELECT EjecutivoCuenta, ADD, CarpetaOrigen, FechaCalla, FechaVentanaInicio FROM {storage.T("Documents")} WHERE Id = @Id AND CompanyGuid = @CompanyGuid",
                        new { Id, CompanyGuid = companyGuid.ToString() });

                    BaseLogger.DevelopLog(() =>
                        $"EjecutivoCuenta={existingDoc?.EjecutivoCuenta}, ADD={existingDoc?.ADD}, CarpetaOrigen={existingDoc?.CarpetaOrigen}");

                    // Pre-invocar downloadManager.FindBy ANTES de abrir conn2 para evitar deadlock
                    // (FindBy abre su propia conexión; si se llama dentro del using conn2, lock de escritura
                    // vs lectura produce SQLITE_BUSY porque SQLite no permite lectura concurrente + escritura
                    // sincronizadas con WAL cuando una conexión escribe DENTRO del scope de otra lectura).
                    IxreNex.Models.Storage.XmlDocument preFetchedDoc = null;
                    // The cached document is fetched once here and reused later through
                    // preFetchedDoc ?? FindBy. A failed lookup is logged and leaves preFetchedDoc
                    // null, so those later branches call FindBy again.
                    if (downloadManager != null)
                    {
                        try
                        {
                            preFetchedDoc = downloadManager.FindBy(companyGuid, Id);
                        }
                        catch (Exception ex)
                        {
                            BaseLogger.Log("[ADD/CC/QUEMA] WARN: No se pudo cargar documento previo del caché para calcular tiempos: " + ex.Message);
                        }
                    }

                    // Abrir segunda conexión para preValidacion Y el UPDATE — mantener ambos dentro del mismo scope
                    using var conn2 = storage.OpenConnection();

                    // preValidacion: fuente de verdad en el propio DB, no en caché ni en App.Settings.
                    // Solo lee la columna existente (sin migración). Falla segura: si el query falla, preValidacion=null.
                    if (estatusDescarga == "5" || estatusDescarga == "6" || estatusDescarga == "4" || estatusDescarga == "7")
                    {
                        try
                        {
                            // conn2 is opened right before this read. ExecuteScalarAsync<string>
                            // returns the first column of the first row, or null when no row
                            // matches Id and CompanyGuid.
                            preValidacion = await conn2.ExecuteScalarAsync<string>(
                                $@"SELECT PreValidacion FROM {storage.T("Documents")} WHERE Id = @Id AND CompanyGuid = @CompanyGuid",
                                new { Id, CompanyGuid = companyGuid.ToString() });
                        }
                        catch (Exception ex)
                        {
                            BaseLogger.Log($"[ADD/CC/QUEMA] WARN: No se pudo leer preValidacion DocID {Id}, se asume no-preValidacion — {ex.Message}");
                            preValidacion = null;
                        }
                        BaseLogger.Log("ActualizarCamposDocumentoAsync #3", () => $"DocID {Id} - preValidacion='{preValidacion}' estatusDescarga={estatusDescarga}");
                    }

                    //  ─── A) CA – El Cliente Ya Sabe De Que La XML Se Existe En Boveda ───
                    bool isVaultTimeTransition = estatusDescarga == "5" && existingDoc?.ADD != "5CA";

                    // For example, estatusDescarga "5" with stored ADD "5" enters this block. The
                    // same call once ADD is already "5CA" skips it, so repeated 5 updates do not
                    // capture the window again.
                    if (isVaultTimeTransition)
                    {
                        BaseLogger.Log("ActualizarCamposDocumentoAsync #4", () => $"DocID {Id} - \u2192 captura FechaDesBoveda/FechaVentanaInicio/FechaVentanaTermino (transici\u00f3n 5CA)");

                        // Capturar FechaDesBoveda y FechaVentanaInicio si aún están en 0
                        int vaultStart = existingDoc?.FechaVentanaInicio ?? 0;
                        // A zero FechaVentanaInicio in the row counts as not yet captured, so the
                        // cached document's value is tried next; if both are 0, the reset branch
                        // below runs.
                        if (vaultStart == 0 && downloadManager != null)
                        {
                            try
                            {
                                // preFetchedDoc is reused when present; FindBy runs again only if
                                // the earlier fetch failed or found nothing.
                                var dm2 = preFetchedDoc ?? downloadManager.FindBy(companyGuid, Id);
                                vaultStart = dm2?.FechaVentanaInicio ?? 0;
                                BaseLogger.Log("ActualizarCamposDocumentoAsync #5", () => $"DocID {Id} - vaultStart leído de downloadManager = {vaultStart}");
                            }
                            catch (Exception ex) { BaseLogger.Log("[ADD/CC/QUEMA] WARN: No se pudo leer vaultStart del caché: " + ex.Message); }
                        }

                        // DESd: vaultStart==0 → resetea todo a 0
                        if (vaultStart == 0)
                        {
                            // Here the in-memory vault times all become now. The four columns get
                            // fechaCalla0, which is (Now - Now) truncated to int and so 0 in
                            // practice. The FechaCalla bound here is replaced later, because the
                            // FechaCalla step after this if/else adds the same name again.
                            vaultFechaDesBoveda = DateTime.Now;
                            vaultFechaVentanaInicio = DateTime.Now;
                            vaultFechaVentanaTermino = DateTime.Now;
                            int fechaCalla0 = (int)(DateTime.Now - DateTime.Now).TotalSeconds;
                            setClauses.Add("FechaDesBoveda = @FechaDesBoveda");
                            setClauses.Add("FechaVentanaInicio = @FechaVentanaInicio");
                            setClauses.Add("FechaVentanaTermino = @FechaVentanaTermino");
                            setClauses.Add("FechaCalla = @FechaCalla");
                            parameters.Add("FechaDesBoveda", fechaCalla0);
                            parameters.Add("FechaVentanaInicio", fechaCalla0);
                            parameters.Add("FechaVentanaTermino", fechaCalla0);
                            parameters.Add("FechaCalla", fechaCalla0);
                            BaseLogger.Log("ActualizarCamposDocumentoAsync #6", () => $"DocID {Id} - vaultStart==0: DesBoveda=VentanaInicio=VentanaTermino={fechaCalla0}, FechaCalla=0");
                        }
                        else
                        {
                            // fechaCalla is computed the same way and is 0 in practice, so the
                            // formulas below reduce to offsets from vaultStart or from 0.
                            int fechaCalla = (int)(DateTime.Now - DateTime.Now).TotalSeconds;

                            // _useLocalFechasOnUpdate solo aplica cuando el update es ejecutado por la propia app (no por DSL).
                            // En modo DSL los campos temporales deben escribirse tal como los manda el servidor.
                            // Condición 1: Modo local (todos los campos app-local, incluyendo Estatus)
                            bool condicion1_LocalMode = App._useLocalFechasOnUpdate;
                            // Condición 2: Carpeta Origen = N/A (Pendientes_Design) — caso en que no vienen de DSL
                            bool condicion2_StatusN = existingDoc?.CarpetaOrigen == IxreNex.Common.DocumentStatus.LaTabla.Pendientes;

                            if (!condicion1_LocalMode && !condicion2_StatusN)
                            {
                                // Modo DSL (Real Mode): Re-bridge totalSegundos del last-known App DB y recalcula
                                // el Estatus desde el delta Real-App, replicando lo que hace GetFilteredDocumentsAsync
                                // en la lectura. Esto se materializa en la DB para que persista entre reinicios.
                                if (downloadManager != null)
                                {
                                    try
                                    {
                                        // The document returned by FindBy is modified directly
                                        // rather than copied: FechaDesBoveda is forced to
                                        // vaultStart and totalSegundos may be replaced before the
                                        // recalculation.
                                        var serverDoc = preFetchedDoc ?? downloadManager.FindBy(companyGuid, Id);
                                        if (serverDoc != null)
                                        {
                                            serverDoc.FechaDesBoveda = vaultStart;
                                            // FechaLocalActualizacion is read as text with only Id
                                            // in the WHERE and parsed with DateTime.TryParse under
                                            // the current culture. An empty or unparsable value
                                            // leaves totalSegundos as the cache had it.
                                            var fechaLocAct = await readConn.QuerySingleOrDefaultAsync<string>(
                                                $@"SELECT FechaLocalActualizacion FROM {storage.T("Documents")} WHERE Id = @DocId",
                                                new { DocId = Id });
                                            if (!string.IsNullOrEmpty(fechaLocAct) && DateTime.TryParse(fechaLocAct, out var appLastRef))
                                            {
                                                // For example, a last local update 300 seconds ago
                                                // with vaultStart 120 gives totalEnDbApp 300 and
                                                // totalSegundos 180. With vaultStart 400 the test
                                                // fails and totalSegundos is left alone.
                                                int totalEnDbApp = (int)(DateTime.Now - appLastRef).TotalSeconds;
                                                if (totalEnDbApp > vaultStart)
                                                    serverDoc.totalSegundos = totalEnDbApp - vaultStart;
                                            }
                                            // reg5ca is 1 only when preValidacion is exactly "1".
                                            // RecalculateCalla then sets Estatus on serverDoc, and
                                            // a null Estatus is written as "Unknown".
                                            var reg5ca = Convert.ToInt32(preValidacion == "1");
                                            XmlDocument.RecalculateCalla(serverDoc, autorizacion: reg5ca);
                                            parameters.Add("Estatus", serverDoc.Estatus ?? "Unknown");
                                            setClauses.Add("Estatus = @Estatus");
                                            BaseLogger.DevelopLog("ActualizarCamposDocumentoAsync CA", () =>
                                                $"DocID {Id} - DSL bridge: Estatus={serverDoc.Estatus} totalSegundos={serverDoc.totalSegundos}");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        BaseLogger.Log("[ADD/CC/QUEMA] WARN: No se pudo recalcular Estatus en modo DSL: " + ex.Message);
                                    }
                                }
                            }

                            // In local-date mode the windows are offsets around a reference value,
                            // clamped at 0. With RequierePreValidacion true and vaultStart 100,
                            // DesBoveda is 44, VentanaInicio 80 and VentanaTermino 120. With it
                            // false, the reference is fechaCalla, 0, giving 0, 0 and 20.
                            if (App._useLocalFechasOnUpdate)
                            {
                                int referenciaBase = RequierePreValidacion ? vaultStart : fechaCalla;
                                int fechaDesBoveda = Math.Max(0, referenciaBase - 56);
                                int fechaVentanaInicio = Math.Max(0, referenciaBase - 20);
                                int fechaVentanaTermino = Math.Max(0, referenciaBase + 20);
                                // With fechaCalla at 0, each local time becomes now plus the
                                // column value in seconds; for example, DesBoveda 44 maps to 44
                                // seconds from now. The window locals later replace the integer
                                // VentanaInicio and VentanaTermino parameters added just below.
                                vaultFechaDesBoveda = DateTime.Now.AddSeconds(-(fechaCalla - fechaDesBoveda));
                                vaultFechaVentanaInicio = DateTime.Now.AddSeconds(-(fechaCalla - fechaVentanaInicio));
                                vaultFechaVentanaTermino = DateTime.Now.AddSeconds(-(fechaCalla - fechaVentanaTermino));
                                setClauses.Add("FechaDesBoveda = @FechaDesBoveda");
                                setClauses.Add("FechaVentanaInicio = @FechaVentanaInicio");
                                setClauses.Add("FechaVentanaTermino = @FechaVentanaTermino");
                                parameters.Add("FechaDesBoveda", fechaDesBoveda);
                                parameters.Add("FechaVentanaInicio", fechaVentanaInicio);
                                parameters.Add("FechaVentanaTermino", fechaVentanaTermino);
                                BaseLogger.Log("ActualizarCamposDocumentoAsync #7", () => $"DocID {Id} - DesBoveda={fechaDesBoveda}, VentanaInicio={fechaVentanaInicio}, VentanaTermino={fechaVentanaTermino}, FechaCalla={fechaCalla}");
                            }
                            else if (RequierePreValidacion)
                            {
                                // tiempos en modo servidor (bridge CC→CA)
                                int fechaCallaBridge = (int)(DateTime.Now - DateTime.Now).TotalSeconds;
                                // In server mode with pre-validation, only the in-memory times are
                                // computed, using the same offsets from vaultStart. Nothing is
                                // added to setClauses, so these columns keep what the row already
                                // holds.
                                vaultFechaDesBoveda = DateTime.Now.AddSeconds(-(fechaCallaBridge - Math.Max(0, vaultStart - 56)));
                                vaultFechaVentanaInicio = DateTime.Now.AddSeconds(-(fechaCallaBridge - Math.Max(0, vaultStart - 20)));
                                vaultFechaVentanaTermino = DateTime.Now.AddSeconds(-(fechaCallaBridge - Math.Max(0, vaultStart + 20)));
                            }
                            else
                            {
                                // In server mode without pre-validation, the locals simply become
                                // now. With local-date mode off, the final block never writes the
                                // window columns.
                                vaultFechaDesBoveda = DateTime.Now;
                                vaultFechaVentanaInicio = DateTime.Now;
                                vaultFechaVentanaTermino = DateTime.Now;
                            }
                        }

                        // FechaCalla: preservar INMAE — actual>0 → preservar; actual==0 && RequierePreValidacion → bridge (réplica del SP)
                        int actualFechaCallaCA = existingDoc?.FechaCalla ?? 0;
                        // Detallado mode with a positive FechaCallaDetallado yields that setting;
                        // every other case, including a null settings object, yields 0.
                        int detalladoFechaCallaCA = settings?.ModoOperacion == (int)ModoOperacion.Detallado ? (settings.FechaCallaDetallado > 0 ? settings.FechaCallaDetallado : 0) : 0;
                        
                        // A stored FechaCalla above 0 is kept as it is. Otherwise the
                        // RequierePreValidacion step assigns (Now - Now), which is 0 in practice,
                        // so the Detallado value can still apply. For example, stored 0 with a
                        // Detallado setting of 90 gives callaCFCA 90.
                        int callaCFCA = actualFechaCallaCA;
                        if (callaCFCA == 0 && RequierePreValidacion)
                            callaCFCA = (int)(DateTime.Now - DateTime.Now).TotalSeconds;
                        if (callaCFCA == 0 && detalladoFechaCallaCA > 0)
                        {
                            using var ctxSP = BaseLogger.SetContext(metodoOrigen: "ActualizarCamposDocumentoAsync CA", callerName: "Calla-Detallado", companyRfc: rfc);
                            BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - [PRE-CAPTURA(Calla)] 5CA con modo DETALLADO: estableciendo FechaCalla = {detalladoFechaCallaCA} antes de capturar ClientFlow");
                            callaCFCA = detalladoFechaCallaCA;
                        }
                        // vaultFechaCalla is now minus callaCFCA seconds. Because it is set on
                        // this path, the block near the end rebinds FechaCalla to its ConvertToDB
                        // form, replacing the integer added just below.
                        vaultFechaCalla = DateTime.Now.AddSeconds(-(callaCFCA));
                        setClauses.Add("FechaCalla = @FechaCalla");
                        parameters.Add("FechaCalla", callaCFCA);
                        BaseLogger.Log("ActualizarCamposDocumentoAsync #8", () => $"DocID {Id} - FechaCalla={callaCFCA} (actual={actualFechaCallaCA}, preVal={preValidacion})");
                    }

                    //  ─── B) EsperandoQuema – final, audit desde DB ───
                    bool isQuemaTransition = estatus == DocumentStatus.Quemado.ToString();
                    // This uses the same test as fechaQuema above, so the block runs only for the
                    // Quemado name. preValidandoToQuemado feeds only the QUEMA-FINAL log line.
                    bool preValidandoToQuemado = false;

                    if (isQuemaTransition)
                    {
                        // Leer estatusActual y preValidacion desde DB en una sola query
                        string estatusActual = "";
                        try
                        {
                            // This audit read filters by Id only and returns a dynamic row. If it
                            // throws, estatusActual stays empty and the rest of the block
                            // continues with defaults.
                            var quemaAudit = await readConn.QuerySingleOrDefaultAsync<dynamic>(
                                $@"SELECT Estatus, PreValidacion FROM {storage.T("Documents")} WHERE Id = @Id",
                                new { Id });
                            estatusActual = quemaAudit?.Estatus ?? "";
                            // A missing or null PreValidacion counts as "0". preValidandoToQuemado
                            // is true only when the current status is EsperandoQuema and
                            // PreValidacion is "1".
                            string preValQuemaDB = quemaAudit?.PreValidacion ?? "0";
                            preValidandoToQuemado = estatusActual == DocumentStatus.EsperandoQuema.ToString() && preValQuemaDB == "1";
                            if (App._useLocalFechasOnUpdate)
                            {
                                BaseLogger.DevelopLog(() => $"DocID {Id} estatuActual={estatusActual}, preValidando={preValQuemaDB}");
                            }
                        }
                        catch (Exception ex)
                        {
                            BaseLogger.Log($"[ADD/CC/QUEMA] WARN: No se pudo leer estatus/preValidacion actual DocID {Id}: " + ex.Message);
                        }

                        // Both outcomes give 0 in practice, since the EjecutandoQuema and
                        // AccesoDirecto case evaluates (Now - Now) truncated to int. This integer
                        // stays bound to FechaCalla unless the 5CA block also ran in the same call
                        // and set vaultFechaCalla.
                        int fechaCallaQuema = estatusActual == DocumentStatus.EjecutandoQuema.ToString() || estatusActual == DocumentStatus.AccesoDirecto.ToString()
                            ? (int)(DateTime.Now - DateTime.Now).TotalSeconds
                            : 0;
                        setClauses.Add("FechaCalla = @FechaCalla");
                        parameters.Add("FechaCalla", fechaCallaQuema);

                        // Captura FechaDesBoveda — replica exacta del SP
                        // CASE
                        //     WHEN estatus = 'TareaConError'          THEN NULL
                        //     WHEN estatus = 'EsperandoQuema' AND preValidacion = '1' THEN FechaDesBoveda
                        //     WHEN estatus = 'EsperandoQuema' AND preValidacion = '0' THEN NULL
                        //     WHEN estatus = 'EjecutandoQuema'        THEN VentanaTermino
                        //     WHEN estatus = 'AccesoDirecto'          THEN VentanaTermino
                        //     ELSE FechaDesBoveda
                        // END
                        int? finalFechaDesBovedaQ = null;
                        // preFetchedQuemaDoc keeps the cached document for the real-mode
                        // recalculation below; it stays null whenever the cache lookup misses or
                        // fails.
                        XmlDocument preFetchedQuemaDoc = null;
                        if (downloadManager != null)
                        {
                            try
                            {
                                // If FindBy returns null, finalFechaDesBovedaQ stays null, so
                                // FechaDesBoveda is written as NULL and vaultFechaDesBoveda
                                // becomes now.
                                var doc = preFetchedDoc ?? downloadManager.FindBy(companyGuid, Id);
                                if (doc == null)
                                {
                                    BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - ⚠️ downloadManager.FindBy retornó null (caché no contiene este Id), tiempos quedarán en 0");
                                }
                                else
                                {
                                    preFetchedQuemaDoc = doc;
                                    BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - doc desde cache: estatus={doc.Estatus}, fechaDesBoveda={doc.FechaDesBoveda}, fechaActualizacion={doc.fechaActualizacion}");

                                    // The parsed value is compared with true and false explicitly,
                                    // so a null result matches neither EsperandoQuema branch and
                                    // falls through to the later checks.
                                    var preVal = doc.ParsePreValidacion();

                                    // VentanaTermino desde DB
                                    int? ventanaTerminoQ;
                                    // conn3 is another short-lived connection, opened only to read
                                    // FechaVentanaTermino by Id and disposed right away.
                                    using (var conn3 = storage.OpenConnection())
                                    {
                                        ventanaTerminoQ = await conn3.QuerySingleOrDefaultAsync<int?>(
                                            $@"SELECT FechaVentanaTermino FROM {storage.T("Documents")} WHERE Id = @Id",
                                            new { Id = Id });
                                    }

                                    // In local-date mode the CASE replica is skipped entirely, and
                                    // finalFechaDesBovedaQ stays null.
                                    if (App._useLocalFechasOnUpdate)
                                    {
                                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - usando campos locales");
                                    }
                                    else if (estatus == DocumentStatus.TareaConError.ToString())
                                    {
                                        finalFechaDesBovedaQ = null;
                                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - → NULL (TareaConError)");
                                    }
                                    else if (estatusActual == DocumentStatus.EsperandoQuema.ToString() && preVal == true)
                                    {
                                        // EsperandoQuema with pre-validation keeps the cached
                                        // FechaDesBoveda; the next branch covers the same status
                                        // without pre-validation and clears the column.
                                        finalFechaDesBovedaQ = doc.FechaDesBoveda;
                                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - → FechaDesBoveda = {finalFechaDesBovedaQ} (EsperandoQuema + preValidacion)");
                                    }
                                    else if (estatusActual == DocumentStatus.EsperandoQuema.ToString() && preVal == false)
                                    {
                                        finalFechaDesBovedaQ = null;
                                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - → NULL (EsperandoQuema sin preValidacion)");
                                    }
                                    else if (estatusActual == DocumentStatus.EjecutandoQuema.ToString() || estatusActual == DocumentStatus.AccesoDirecto.ToString())
                                    {
                                        // For EjecutandoQuema or AccesoDirecto, the window end
                                        // read from the row becomes FechaDesBoveda; if that column
                                        // is NULL, the result is NULL as well.
                                        finalFechaDesBovedaQ = ventanaTerminoQ;
                                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - → FechaDesBoveda = {finalFechaDesBovedaQ} (EjecutandoQuema/AccesoDirecto)");
                                    }
                                    else
                                    {
                                        // Any other current status, including an empty one after a
                                        // failed audit read, keeps the cached FechaDesBoveda.
                                        finalFechaDesBovedaQ = doc.FechaDesBoveda;
                                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - → FechaDesBoveda = {finalFechaDesBovedaQ} (default)");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is logged with its stack trace. finalFechaDesBovedaQ
                                // keeps whatever it held when the exception occurred, which is
                                // null if the failure came before a branch was chosen.
                                BaseLogger.Log($"[ADD/CC/QUEMA] WARN: Error calculando tiempos para DocID {Id} (estatus={estatus}): " + ex.Message + " - Stack: " + ex.StackTrace);
                            }
                        }

                        // Modo Real (_useLocalFechasOnUpdate=false): re-bridge totalSegundos y recalcular desde
                        // el valor del último QuerySrv (DB local contiene el último snapshot bridged desde la DB compartida).
                        if (!App._useLocalFechasOnUpdate && preFetchedQuemaDoc != null && downloadManager != null)
                        {
                            // This runs only in real mode and only when the cached document was
                            // loaded above. Otherwise Estatus is not recalculated for the quema
                            // path.
                            try
                            {
                                // The cached document takes the FechaCalla chosen above, then
                                // FechaDesBoveda from the local row when that column is not NULL,
                                // so RecalculateCalla works from database values rather than the
                                // cache's.
                                preFetchedQuemaDoc.FechaCalla = fechaCallaQuema;
                                // Bridgear FechaDesBoveda desde la DB local (QuerySrv ya materializó el del servidor)
                                var fechaDesLocal = await readConn.QuerySingleOrDefaultAsync<int?>(
                                    $@"SELECT FechaDesBoveda FROM {storage.T("Documents")} WHERE Id = @DocId",
                                    new { DocId = Id });
                                if (fechaDesLocal.HasValue)
                                    preFetchedQuemaDoc.FechaDesBoveda = fechaDesLocal.Value;
                                var fechaLocActQ = await readConn.QuerySingleOrDefaultAsync<string>(
                                    $@"SELECT FechaLocalActualizacion FROM {storage.T("Documents")} WHERE Id = @DocId",
                                    new { DocId = Id });
                                if (!string.IsNullOrEmpty(fechaLocActQ) && DateTime.TryParse(fechaLocActQ, out var appLastRefQ))
                                {
                                    // For example, a last local update 45 seconds ago gives
                                    // totalSegundos 45; a timestamp in the future gives a negative
                                    // delta, which is clamped to 0.
                                    int totalEnDbApp = (int)(DateTime.Now - appLastRefQ).TotalSeconds;
                                    // Bridgear SIEMPRE para evitar que notifyXmlDocChanged use el totalSegundos
                                    // congelado del DTO cuando la BD local tiene el valor del último QuerySrv
                                    preFetchedQuemaDoc.totalSegundos = Math.Max(0, totalEnDbApp);
                                }
                                // Boolean bridge server→App
                                var serverDocQ = downloadManager.FindBy(companyGuid, Id);
                                // A fresh FindBy result is used here rather than preFetchedDoc,
                                // and only ManualRequest and ManualCancelRequest are copied from
                                // it.
                                if (serverDocQ != null)
                                {
                                    preFetchedQuemaDoc.ManualRequest = serverDocQ.ManualRequest;
                                    preFetchedQuemaDoc.ManualCancelRequest = serverDocQ.ManualCancelRequest;
                                }
                                // Leer Registrado y ClienteMX directo del DB (pueden ser modificados por el cliente local)
                                var bridgeBoolsQ = await readConn.QuerySingleOrDefaultAsync<dynamic>(
                                    $@"SELECT Registrado, ClienteMX FROM {storage.T("Documents")} WHERE Id = @DocId",
                                    new { DocId = Id });
                                if (bridgeBoolsQ != null)
                                {
                                    // Any non-zero stored flag becomes -1 and zero becomes 0, the
                                    // convention this document object uses for true; a NULL column
                                    // converts to 0.
                                    preFetchedQuemaDoc.Registrado = Convert.ToInt32(bridgeBoolsQ.Registrado) != 0 ? -1 : 0;
                                    preFetchedQuemaDoc.ClienteMX = Convert.ToInt32(bridgeBoolsQ.ClienteMX) != 0 ? -1 : 0;
                                }
                                XmlDocument.RecalculateCalla(
                                    preFetchedQuemaDoc,
                                    autorizacion: Convert.ToInt32(preValidacion == "1"));
                                // The recalculated Estatus is written, with "Unknown" for null. If
                                // the 5CA block also added Estatus in this call, this later value
                                // wins.
                                parameters.Add("Estatus", preFetchedQuemaDoc.Estatus ?? "Unknown");
                                setClauses.Add("Estatus = @Estatus");
                                BaseLogger.DevelopLog("ActualizarCamposDocumentoAsync Q", () =>
                                    $"DocID {Id} - Real bridge: Estatus={preFetchedQuemaDoc.Estatus} totalSegundos={preFetchedQuemaDoc.totalSegundos}");
                            }
                            catch (Exception ex)
                            {
                                BaseLogger.Log("[ADD/CC/QUEMA] WARN: No se pudo recalcular Estatus en quema DSL: " + ex.Message);
                            }
                        }

                        // For example, finalFechaDesBovedaQ 120 with fechaCallaQuema 0 gives now
                        // plus 120 seconds, and a null value gives now. The bound parameter itself
                        // may be null, which writes NULL to FechaDesBoveda.
                        vaultFechaDesBoveda = finalFechaDesBovedaQ.HasValue
                            ? DateTime.Now.AddSeconds(-(fechaCallaQuema - finalFechaDesBovedaQ.Value))
                            : DateTime.Now;
                        setClauses.Add("FechaDesBoveda = @FechaDesBoveda");
                        parameters.Add("FechaDesBoveda", finalFechaDesBovedaQ);
                        
                        // Capturar si es manual o automático (replica del SP)
                        if (!App._useLocalFechasOnUpdate)
                        {
                            // En modo Real, ManualRequest viene del servidor y la app no debe
                            // recalcularlo por requierePreValidacion vs aplicacionMultipleDocumento.
                            // En Local no enviar ManualRequest: el valor preexistente en DB se conserva.
                            bool manualRequest = preFetchedQuemaDoc?.ManualRequest == -1;
                            // A ManualRequest of -1 on the cached document is stored as 1. Any
                            // other value, or no cached document, stores 0.
                            setClauses.Add("ManualRequest = @ManualRequest");
                            parameters.Add("ManualRequest", manualRequest ? 1 : 0);
                        }
                        // parameters.Get reads back the values bound so far, so this line shows
                        // what the UPDATE will use unless a later block replaces them.
                        BaseLogger.Log($"ActualizarCamposDocumentoAsync DocID {Id} - [QUEMA-FINAL] estatus={estatus}, fechaDesBoveda={parameters.Get<int?>("FechaDesBoveda")}, fechaCalla={parameters.Get<int>("FechaCalla")}, scrapFechaAlta={existingDoc?.FechaScrappAlta}, scrapFechaUltimo={existingDoc?.FechaScrappUltimoAcceso}, scrapFecha={existingDoc?.FechaScrapp}, scrapFallas={existingDoc?.ScrappFallas}, preValidacion(preValidandoToQuemado)={preValidandoToQuemado}");
                    }
                }

                // ─── C) Recalcula Estatus para estatusDescarga 4 (por consulta, nunca se guarda), 6 y 7 ───
                if (estatusDescarga == "4")
                {
                    // For example, Detallado mode with FechaCallaDetallado 30 uses 30. Detallado
                    // with 0, or any other mode, uses Version.FechaCallaPorConsulta.
                    var fechaCalculadaPorConsulta = settings.ModoOperacion == (int)ModoOperacion.Detallado ? (settings.FechaCallaDetallado > 0 ? settings.FechaCallaDetallado : IxreNex.Common.Version.FechaCallaPorConsulta) : IxreNex.Common.Version.FechaCallaPorConsulta;
                    BaseLogger.Log("ActualizarCamposDocumentoAsync #9", () => $"DocID {Id} - estatusDescarga=4 → fechaCalla calculada ={fechaCalculadaPorConsulta}");
                    var docConsulta = downloadManager?.FindBy(companyGuid, Id);
                    XmlDocument.RecalculateCalla(
                        new XmlDocument { FechaCalla = fechaCalculadaPorConsulta, FechaDesBoveda = App._useLocalFechasOnUpdate ? null : docConsulta?.FechaDesBoveda },
                        autorizacion: Convert.ToInt32(preValidacion == "1"));
                    // The Estatus bound here is docConsulta.Estatus as the cache holds it. Without
                    // a cached document, Estatus is left unchanged in the row.
                    if (docConsulta != null)
                    {
                        parameters.Add("Estatus", docConsulta.Estatus);
                        setClauses.Add("Estatus = @Estatus");
                    }
                }
                else if (estatusDescarga == "6")
                {
                    BaseLogger.Log("ActualizarCamposDocumentoAsync #10", () => $"DocID {Id} - estatusDescarga=6");
                    // State 6 recalculates on the cached document itself with the default
                    // authorization and writes its new Estatus. A cache miss writes nothing for
                    // Estatus.
                    var docRecalculo6 = downloadManager?.FindBy(companyGuid, Id);
                    if (docRecalculo6 != null)
                    {
                        XmlDocument.RecalculateCalla(docRecalculo6);
                        parameters.Add("Estatus", docRecalculo6.Estatus);
                        setClauses.Add("Estatus = @Estatus");
                    }
                }
                else if (estatusDescarga == "7")
                {
                    BaseLogger.Log("ActualizarCamposDocumentoAsync #11", () => $"DocID {Id} - estatusDescarga=7");
                    // State 7 follows the same steps as state 6.
                    var docRecalculo7 = downloadManager?.FindBy(companyGuid, Id);
                    if (docRecalculo7 != null)
                    {
                        XmlDocument.RecalculateCalla(docRecalculo7);
                        parameters.Add("Estatus", docRecalculo7.Estatus);
                        setClauses.Add("Estatus = @Estatus");
                    }
                }

                // Any non-null estatusDescarga is written verbatim, including values other than 4
                // to 7; null leaves the column untouched.
                if (estatusDescarga != null)
                {
                    BaseLogger.Log("ActualizarCamposDocumentoAsync #12", () => $"DocID {Id} - INFORCION: estatusDescarga=>>>{estatusDescarga}<<<");
                    setClauses.Add("estatusDescarga = @estatusDescarga");
                    parameters.Add("estatusDescarga", estatusDescarga);
                }

                // Solo aplicar timestamps app-calculados cuando _useLocalFechasOnUpdate==true.
                // En modo real FechaVentanaInicio/FechaVentanaTermino vienen del servidor vía CampaniaBridge.
                if (App._useLocalFechasOnUpdate)
                {
                    // Only in local-date mode, and only for locals set above, the window columns
                    // are bound as ConvertToDB values. These replace any integers an earlier block
                    // bound under the same names.
                    if (vaultFechaVentanaInicio.HasValue)
                    {
                        setClauses.Add("FechaVentanaInicio = @FechaVentanaInicio");
                        parameters.Add("FechaVentanaInicio", vaultFechaVentanaInicio.Value.ConvertToDB());
                    }
                    if (vaultFechaVentanaTermino.HasValue)
                    {
                        setClauses.Add("FechaVentanaTermino = @FechaVentanaTermino");
                        parameters.Add("FechaVentanaTermino", vaultFechaVentanaTermino.Value.ConvertToDB());
                    }
                }
                // vaultFechaCalla is set only by the 5CA block. When present, it replaces the
                // integer FechaCalla with its ConvertToDB form in both modes.
                if (vaultFechaCalla.HasValue)
                {
                    setClauses.Add("FechaCalla = @FechaCalla");
                    parameters.Add("FechaCalla", vaultFechaCalla.Value.ConvertToDB());
                }
                // FechaLocalActualizacion solo se escribe en modo _useLocalFechasOnUpdate.
                // En modo Real el DSL puede haber actualizado el row después del query, y sobreescribirlo
                // a "ahora" congelaría los chips de tiempo de los siguientes QuerySrv (delta=0).
                if (App._useLocalFechasOnUpdate)
                {
                    setClauses.Add("FechaLocalActualizacion = @FechaLocalActualizacion");
                    parameters.Add("FechaLocalActualizacion", DateTime.Now.ConvertToDB());
                }

                // urlDescarga is written whenever it is non-null, so an empty string clears it,
                // whereas estadoCancelacion below is skipped when empty.
                if (urlDescarga != null)
                {
                    setClauses.Add("urlDescarga = @urlDescarga");
                    parameters.Add("urlDescarga", urlDescarga);
                }

                if (scrapWaitLink != null)
                {
                    setClauses.Add("ScrapWaitLink = @ScrapWaitLink");
                    parameters.Add("ScrapWaitLink", scrapWaitLink.Value ? 1 : 0);
                }

                if (!string.IsNullOrEmpty(estadoCancelacion))
                {
                    setClauses.Add("EstadoCancelacion = @EstadoCancelacion");
                    parameters.Add("EstadoCancelacion", estadoCancelacion);
                }

                // fechaQuema was captured once outside the retry lambda, so every attempt writes
                // the same moment.
                if (fechaQuema.HasValue)
                {
                    setClauses.Add("fechaQuema = @fechaQuema");
                    parameters.Add("fechaQuema", fechaQuema.Value.ConvertToDB());
                }

                // Solo actualizar si hay campos para modificar
                if (setClauses.Count > 0)
                {
                    // storageInner comes from the same RFC and company GUID as storage, so the
                    // UPDATE targets the table that was read above.
                    var storageInner = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                    var sql = $@"UPDATE {storageInner.T("Documents")} SET {string.Join(", ", setClauses)} WHERE Id = @Id AND CompanyGuid = @CompanyGuid";
                    BaseLogger.Log("ActualizarCamposDocumentoAsync #14", () => $"DocID {Id} - UPDATE ejecutado con {setClauses.Count} campos\nSQL: {sql}");
                    // The UPDATE runs synchronously on conn, and exactly one row must change. Zero
                    // means the Id is absent for this company, and more than one means duplicates;
                    // either way the exception goes to the retry wrapper and the reload below is
                    // skipped.
                    int rows = conn.Execute(sql, parameters);
                    BaseLogger.Log("ActualizarCamposDocumentoAsync #15", () => $"DocID {Id} - UPDATE terminado con {rows} registros");
                    if (rows != 1)
                    {
                        BaseLogger.Log("ActualizarCamposDocumentoAsync #16", () => $"ERROR: No se actualizaron o se actualizaron varios registros durante UPDATE. Registros actualizados en tabla ({rows})");
                        throw new Exception($"No se actualizo el registro durante UPDATE. Registros actualizados en tabla ({rows})");
                    }

                    // Recargar lista en memoria después de actualizar
                    if (downloadManager != null)
                    {
                        // Recargar desde BD local
                        var currentRfc = MultiTenantSQLite.DefaultCompanyRfc;
                        // The in-memory list is reloaded from the local database only after a
                        // successful write. The manager's selection is compared with
                        // MultiTenantSQLite's default RFC and GUID, not with the rfc and
                        // companyGuid of this call.
                        var currentGuid = MultiTenantSQLite.DefaultCompanyGuid;
                        if (downloadManager.RfcSelected == currentRfc && downloadManager.CompanyGuid == currentGuid)
                        {
                            downloadManager.LoadListDocuments(currentGuid, currentRfc, "LocalDB");
                        }
                        else
                        {
                            // When the selection differs from the defaults, the first active
                            // download for the selected RFC supplies the company GUID. With no
                            // active download, the manager's own CompanyGuid is used.
                            var activeDescarga = downloadManager.GetActiveDownloads()
                                .FirstOrDefault(d => d.RfcSolicitante == downloadManager.RfcSelected);

                            if (activeDescarga != null)
                            {
                                downloadManager.LoadListDocuments(activeDescarga.CompanyGuid, downloadManager.RfcSelected, "LocalDB");
                            }
                            else
                            {
                                downloadManager.LoadListDocuments(downloadManager.CompanyGuid, downloadManager.RfcSelected, "LocalDB");
                            }
                        }
                    }
                }

                // When every optional argument is null, no clause is added, so no UPDATE runs and
                // the list is not reloaded.
                return true;
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza el DSLID de un documento (clave en caché DSLService
        /// para el enlace de descarga). No toca fechas de vigencia.
        /// </summary>
        public async Task ActualizarDSLIDDocumentoAsync(
            string rfc,
            Guid companyGuid,
            int Id,
            Guid DSLID)
        {
            // No cancellation token is passed to the wrapper here.
            await ExecuteWithRetryAsync(async () =>
            {
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                // The WHERE uses Id alone, without CompanyGuid.
                var sql = $@"UPDATE {storage.T("Documents")} SET DSLID = @DSLID WHERE Id = @Id";
                var parameters = new DynamicParameters();
                parameters.Add("Id", Id);
                parameters.Add("DSLID", DSLID);

                // The affected row count is ignored, so an unknown Id completes without error.
                // DSLID is bound as a Guid, unlike the company GUIDs elsewhere, which are bound as
                // strings.
                await conn.ExecuteAsync(sql, parameters);
                return true;
            });
        }


        /// <summary>
        /// Actualiza solo los campos de metadata (referencia, responsable, proceso, observaciones) de un documento
        /// </summary>
        public async Task ActualizarDocumentoMetadataAsync(
            string rfc,
            Guid companyGuid,
            int Id,
            string referencia,
            string responsable,
            string proceso,
            string observaciones,
            CancellationToken cancellationToken = default)
        {
            await ExecuteWithRetryAsync(async () =>
            {
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                // All four metadata columns are always written, so a null argument clears that
                // column. The WHERE uses Id alone and the row count is not checked.
                var sql = $@"UPDATE {storage.T("Documents")}
                             SET referencia = @referencia,
                                 responsable = @responsable,
                                 proceso = @proceso,
                                 observaciones = @observaciones,
                                 fechaActualizacion = @fechaActualizacion
                             WHERE Id = @Id";

                // fechaActualizacion goes through ConvertToDB, the same form the other document
                // writes in this region use.
                await conn.ExecuteAsync(sql, new
                {
                    Id,
                    referencia,
                    responsable,
                    proceso,
                    observaciones,
                    fechaActualizacion = DateTime.Now.ConvertToDB()
                });

                return true;
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza estatus, fechas y ADD de un documento en una sola operación
        /// </summary>
        public async Task ActualizarEstatusDescargaDocumentoAsync(
            string rfc,
            Guid companyGuid,
            int Id,
            string estatusDescarga,
            int ADD,
            CancellationToken cancellationToken = default)
        {
            await ExecuteWithRetryAsync
                (async () =>
            {
                BaseLogger.Log("ActualizarEstatusDescargaDocumentoAsync", () => $"Inicia ID {Id}");

                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                // Actualizar campos de estatus, fechas y ADD en un solo UPDATE
                var sql = $@"UPDATE {storage.T("Documents")}
                             SET estatusDescarga = @estatusDescarga,
                                 ADD = @ADD,
                                 fechaActualizacion = @fechaActualizacion
                             WHERE Id = @Id AND CompanyGuid = @CompanyGuid";

                // estatusDescarga and ADD are overwritten together with a new fechaActualizacion.
                // ADD is bound as the int argument.
                var rows = await conn.ExecuteAsync(sql, new {
                    Id,
                    estatusDescarga,
                    ADD,
                    fechaActualizacion = DateTime.Now.ConvertToDB(),
                    CompanyGuid = companyGuid.ToString()
                });

                BaseLogger.Log("ActualizarEstatusDescargaDocumentoAsync", () => $"DocID {Id} - UPDATE terminado con {rows} registros");

                // Exactly one row must change; zero or several rows are logged and then thrown to
                // the retry wrapper.
                if (rows != 1)
                {
                    BaseLogger.Log("ActualizarEstatusDescargaDocumentoAsync", () => $"ERROR: No se actualizó el estatus ID {Id} - Registros afectados: {rows}");
                    throw new Exception($"No se actualizó el registro durante actualización de estatus. Registros afectados: ({rows})");
                }
                return true;
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza estatusDescarga + ADD al valor enviado, sin el guard de "nunca retroceder" del SP.
        /// Usado cuando el código previamente puso el doc en None (estatusActual=4, ADD=0) y necesita setear "4" directamente.
        /// </summary>
        public async Task ActualizarEstatusDescargaBatchAsync(
            string rfc,
            Guid companyGuid,
            IEnumerable<(int Id, string EstatusDescarga, int Add)> updates,
            CancellationToken cancellationToken = default)
        {
            await ExecuteWithRetryAsync(async () =>
            {
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                // The statement sets estatusDescarga and ADD straight to the given values without
                // reading the current row first.
                var sql = $@"UPDATE {storage.T("Documents")} SET estatusDescarga = @Status, ADD = @Add, fechaActualizacion = @FechaActualizacion WHERE Id = @Id AND CompanyGuid = @CompanyGuid";
                string fecha = DateTime.Now.ConvertToDB();
                // Dapper runs the statement once per element of updates, all sharing one
                // timestamp. No transaction wraps them, so a failure part-way leaves earlier rows
                // already updated; an empty sequence updates nothing.
                await conn.ExecuteAsync(sql, updates.Select(u => new { Id = u.Id, Status = u.EstatusDescarga, Add = u.Add, FechaActualizacion = fecha, CompanyGuid = companyGuid.ToString() }));
                // Count enumerates updates a second time, only for this log line.
                BaseLogger.Log("ActualizarEstatusDescargaDocumentoAsync", () => $"Batch forced: {System.Linq.Enumerable.Count(updates)} docs actualizados");
                return true;
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Marca documentos huerfanos (ADD='5', FechaCalla=NULL, PreValidacion='1', antiguedad>5min) a ADD='5CA'
        /// Guard crítico: si la transición ya fue completada por un CA anterior suyo, no hace nada para no stompear
        /// una transición legítima EnviandoAdd5CA→EnviandoAdd3 hecha por la app
        /// </summary>
        public async Task RecuperarDocumentosEnviandoAddHuerfanosAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            await ExecuteWithRetryAsync(async () =>
            {
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                // SQLite's datetime('now') is in UTC, so it is converted to local time before the
                // five-minute age test compares against the stored fechaLocalActualizacion text.
                var sql = $@"UPDATE {storage.T("Documents")}
                             SET ADD = '5CA', fechaActualizacion = @FechaActualizacion
                             WHERE CompanyGuid = @CompanyGuid
                               AND ADD = '5'
                               AND FechaCalla IS NULL
                               AND PreValidacion = '1'
                               AND datetime(fechaLocalActualizacion) <= datetime('now', 'localtime', '-5 minute')
                               AND id NOT IN (SELECT id FROM {storage.T("Documents")} WHERE CompanyGuid = @CompanyGuid AND ADD = '5CA' AND FechaCalla > 0)";
                // For example, a document with ADD "5", FechaCalla NULL, PreValidacion "1" and a
                // last local update six minutes ago moves to "5CA", while one updated four minutes
                // ago stays at "5". The NOT IN subquery leaves out ids this company already has
                // recorded as 5CA with FechaCalla above 0.
                int rows = await conn.ExecuteAsync(sql, new { FechaActualizacion = DateTime.Now.ConvertToDB(), CompanyGuid = companyGuid.ToString() });
                // This count comes from the in-memory ListaDocumentosOrig in App.Settings, not
                // from the table just updated, so it reflects the list as last loaded.
                BaseLogger.Log("RecuperarDocumentosEnviandoAddHuerfanosAsync", () => $"Total documentos en estatus 5CA al finalizar: {App.Settings.CollectionInfoPersist.ListaDocumentosOrig.Where(d => d.ADD == "5CA").Count()}",
                    $"IsConfigurationReady={App._isConfigurationReady}");

                BaseLogger.Log("RecuperarDocumentosEnviandoAddHuerfanosAsync", () => $"{rows} documentos actualizados a ADD='5CA'");
                return true;
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Incrementa retry_add_count de los documentos en ADD='5CA' con la antigüedad suficiente
        /// para que el watchdog CA pueda reintentar enviar la señal ADD5CA al servidor
        /// </summary>
        public async Task IncrementarADDRetryCountBatchAsync(string rfc, Guid companyGuid, IEnumerable<int> documentIds, CancellationToken cancellationToken = default)
        {
            await ExecuteWithRetryAsync(async () =>
            {
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                // Escribir en App.db Y en DBSRV: el CA (QuerizadorADD5CA) lee y escribe DBSRV directamente,
                // si el UPDATE sólo va a App.db el contador de reintentos siempre lee el valor anterior del server.
                var appSql = $@"UPDATE {storage.T("Documents")} SET retry_add_count = retry_add_count + 1, FechaActualizacion = @FechaActualizacion WHERE Id = @Id AND CompanyGuid = @CompanyGuid";
                string fecha = DateTime.Now.ConvertToDB();
                // Dapper executes the local increment once per id, all with one shared timestamp;
                // an empty documentIds runs nothing.
                await conn.ExecuteAsync(appSql, documentIds.Select(id => new { Id = id, FechaActualizacion = fecha, CompanyGuid = companyGuid.ToString() }));

                // Every document of the company is loaded from the provider that
                // DbStorageProviderFactory returns and filtered in memory against documentIds.
                // Each new count is that provider's retry_add_count plus 1, computed independently
                // of the local increment above.
                var docs = DbStorageProviderFactory.GetStorageProvider().GetFilteredDocuments(StorageFilterCriteria.ByCompanyGuid(companyGuid));
                foreach (var doc in docs.Where(d => documentIds.Contains(d.Id)))
                {
                    // The provider tasks are discarded instead of awaited, so this method can
                    // return before they finish, and their exceptions do not reach
                    // ExecuteWithRetryAsync.
                    _ = DbStorageProviderFactory.GetStorageProvider().UpdateDocumentRetryCountAsync(doc.Id, doc.retry_add_count + 1);
                }

                // documentIds is enumerated again here; it is also enumerated once per document in
                // the Contains filter above.
                BaseLogger.Log("IncrementarADDRetryCountBatchAsync", () => $"{documentIds.Count()} documentos incrementados en retry_add_count");
                return true;
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Actualiza la URL de descarga e indica origen DownloadManager
        /// </summary>
        public async Task ActualizarUrlDescargaDocumentoAsync(
            string rfc,
            Guid companyGuid,
            int Id,
            string urlDescarga,
            CancellationToken cancellationToken = default)
        {
            await ExecuteWithRetryAsync(async () =>
            {
                var storage = MultiTenantSQLite.GetOrCreate(rfc, companyGuid);
                using var conn = storage.OpenConnection();

                var sql = $@"UPDATE {storage.T("Documents")}
                             SET urlDescarga = @urlDescarga,
                                 fechaActualizacion = @fechaActualizacion
                             WHERE Id = @Id AND CompanyGuid = @CompanyGuid";
                // Both Id and CompanyGuid must match, but the affected row count is not checked,
                // so an unknown Id completes without error.
                await conn.ExecuteAsync(sql, new { Id, urlDescarga, fechaActualizacion = DateTime.Now.ConvertToDB(), CompanyGuid = companyGuid.ToString() });
                return true;
            }, cancellationToken: cancellationToken);
        }
        #endregion
    }
}
