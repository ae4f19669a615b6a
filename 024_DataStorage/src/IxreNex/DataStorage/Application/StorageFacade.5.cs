/*
 * Gathers the storage operations the client needs behind one facade. Each call is forwarded to an
 * injected repository, and MigrationMapper translates between the client's older models and the
 * newer entities wherever they differ. Most public methods follow the same pattern: open a
 * CancelScope for the caller's token inside a using block, start a Stopwatch, await the
 * repository, and write one trace line through LogTrace with a stage name, a context string and
 * the elapsed milliseconds. Every field is readonly and set in the constructor, so calls share
 * only the injected collaborators. Three package update methods skip the scope and timing and
 * return the repository task directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Domain.Repositories;
using IxreNex.DataStorage.Infrastructure.Connection;
using IxreNex.DataStorage.Infrastructure.DbInitializer;
using IxreNex.DataStorage.Infrastructure.Repositories.Connection;
using IxreNex.DataStorage.Infrastructure.Repositories.V2;
using IxreNex.Models.Storage.Common;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// FAÇADE único: resuelve lo que exigen los archivos del cliente WinForms.
    ///
    /// En lugar de exponer los repositorios uno por uno, exponemos una interfaz
    /// semántica que agrupa intención, no tablas.
    ///
    /// Cada método:
    ///  - Toma un CancellationToken (obligatorio)
    ///  - Loggea un resumen al final con timing
    /// </summary>
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        /// <summary>
        /// Connection factory kept alongside the repositories; like the eight repository fields
        /// below it, it is guaranteed non-null once the constructor returns.
        /// </summary>
        private readonly DataBaseConnectionFactory _connFactory;
        private readonly IDownloadRepository _downloads;
        private readonly IDownloadResultRepository _results;
        private readonly IDownloadPackageRepository _paquetes;
        private readonly IDownloadScrappRequestRepository _scrappRequests;
        private readonly ICompanyRepository _companies;
        private readonly IRequestTypeRepository _requestTypes;
        private readonly IDocumentExportRepository _exports;
        private readonly IStatusRepository _status;
        /// <summary>
        /// The locator and the initializer are optional constructor arguments and may be null, so
        /// any code that reads these two fields must handle the null case.
        /// </summary>
        private readonly IStorageDbLocator _dbLocator;
        private readonly DatabaseInitializer _dbInitializer;

        /// <summary>
        /// Rejects a null for any of the nine required collaborators with ArgumentNullException
        /// naming that parameter, so a half-built facade never exists; the last two parameters
        /// default to null and are stored without checks.
        /// </summary>
        public StorageFacade(
            DataBaseConnectionFactory connFactory,
            IDownloadRepository downloads,
            IDownloadResultRepository results,
            IDownloadPackageRepository paquetes,
            IDownloadScrappRequestRepository scrappRequests,
            ICompanyRepository companies,
            IRequestTypeRepository requestTypes,
            IDocumentExportRepository exports,
            IStatusRepository status,
            IStorageDbLocator dbLocator = null,
            DatabaseInitializer dbInitializer = null)
        {
            _connFactory = connFactory ?? throw new ArgumentNullException(nameof(connFactory));
            _downloads = downloads ?? throw new ArgumentNullException(nameof(downloads));
            _results = results ?? throw new ArgumentNullException(nameof(results));
            _paquetes = paquetes ?? throw new ArgumentNullException(nameof(paquetes));
            _scrappRequests = scrappRequests ?? throw new ArgumentNullException(nameof(scrappRequests));
            _companies = companies ?? throw new ArgumentNullException(nameof(companies));
            _requestTypes = requestTypes ?? throw new ArgumentNullException(nameof(requestTypes));
            _exports = exports ?? throw new ArgumentNullException(nameof(exports));
            _status = status ?? throw new ArgumentNullException(nameof(status));
            _dbLocator = dbLocator;
            _dbInitializer = dbInitializer;
        }

        // ========================================
        // DOWNLOADS
        // ========================================

        public async Task<int> PersistirSolicitudRealizadaAsync(
            DownloadRequest request, CancellationToken cancellationToken)
        {
            // The using block disposes the scope on every exit path, including an exception thrown
            // by the repository.
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The client's DownloadRequest is mapped to the new entity before persisting, and
                // the id the repository returns is passed back unchanged to the caller.
                var entity = MigrationMapper.ToNewModel(request);
                var id = await _downloads.PersistirAsync(entity, cancellationToken);
                // The trace is written only after the await succeeds; if the repository throws, no
                // trace line appears for this call.
                LogTrace("PersistirAsync", request.RFC, sw.ElapsedMilliseconds);
                return id;
            }
        }

        public async Task<DownloadRequest> ObtenerSolicitudPorGuidAsync(
            Guid downloadGuid, Guid companyGuid, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                JavaLog.Info("[DataStorage]", $"ObtenerDownloadModelPorGuidAsync → Request GUID: {downloadGuid}");
                // The lookup is keyed by both the download GUID and the company GUID, so a
                // matching download GUID under another company is treated as not found.
                var entity = await _downloads.ObtenerPorGuidAsync(downloadGuid, companyGuid, cancellationToken);
                // A missing row returns null instead of throwing, and a trace is still written so
                // the time spent on misses is recorded.
                if (entity is null)
                {
                    JavaLog.Info("[DataStorage]", $"Fin buscar: ObtenerDownloadModelPorGuidAsync → Request GUID: {downloadGuid}");
                    LogTrace("ObtenerPorGuidAsync", downloadGuid.ToString(), sw.ElapsedMilliseconds);
                    return null;
                }
                JavaLog.Info("[DataStorage]", $"Existe registro -> Id: {entity.Id}, Request GUID: {entity.GuidSolicitud}");
                // Only a found entity is mapped back to the client's older model.
                var result = MigrationMapper.ToOldModel(entity);
                LogTrace("ObtenerPorGuidAsync", downloadGuid.ToString(), sw.ElapsedMilliseconds);
                return result;
            }
        }

        public async Task<DownloadRequest[]> ObtenerSolicitudesAsync(CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Caps how many finished-but-in-progress requests are fetched; the same constant
                // decides whether pending requests are queried at all.
                const int maxEnProgreso = 5;

                // A null result from the repository is replaced by an empty array, so the length
                // check and Concat below never see null.
                var enProgreso = await _downloads.ObtenerFinalizadasEnProgresoAsync(maxEnProgreso, cancellationToken)
                                 ?? Array.Empty<DownloadRequestEntity>();

                // With 5 or more in-progress rows, only those are returned and the pending query
                // is skipped, so in-progress work is drained before new work is picked up.
                if (enProgreso.Length >= maxEnProgreso)
                {
                    LogTrace("ObtenerFinalizadasEnProgresoAsync", $"max={maxEnProgreso}", sw.ElapsedMilliseconds);
                    return enProgreso.Select(MigrationMapper.ToOldModel).ToArray();
                }

                var pendientes = await _downloads.ObtenerPendientesAsync(cancellationToken)
                                 ?? Array.Empty<DownloadRequestEntity>();

                // In-progress rows come first and pending rows follow, and the pending list is not
                // capped. For example, 3 in-progress and 10 pending rows return 13 requests with
                // the 3 in-progress ones at the front.
                var combined = enProgreso.Concat(pendientes).ToArray();
                LogTrace("ObtenerSolicitudesAsync", $"count={combined.Length}", sw.ElapsedMilliseconds);
                return combined.Select(MigrationMapper.ToOldModel).ToArray();
            }
        }

        public async Task ActualizarScrapWaitLinkDocumentoAsync(
            string rfc, Guid companyGuid, int Id, bool scrapWaitLink, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Pure pass-through: the rfc, company GUID, id and flag go to the repository as
                // given, and rfc is also used as the trace context.
                await _downloads.ActualizarScrapWaitLinkDocumentoAsync(rfc, companyGuid, Id, scrapWaitLink, cancellationToken);
                LogTrace("ActualizarScrapWaitLinkDocumentoAsync", rfc, sw.ElapsedMilliseconds);
            }
        }
        // ========================================
        // SCRAPP
        // ========================================

        public async Task<int> PersistirSolicitudScrappAsync(
            JavaStorageScrapp request, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The null check runs inside the scope and after the stopwatch starts, so a null
                // request throws ArgumentNullException before any mapping or insert.
                if (request is null)
                    throw new ArgumentNullException(nameof(request));

                var entity = MigrationMapper.JavaStorageScrappToEntity(request);
                var id = await _scrappRequests.InsertarAsync(entity, cancellationToken);
                // The generated id is written back into the caller's object, both as Id and as
                // request_local_id, so after this call the same instance can be used for later
                // lookups such as ObtenerSolicitudScrappPorIdAsync.
                request.Id = id;
                request.request_local_id = id;
                LogTrace("InsertarAsync-Scrapp", request.RFC, sw.ElapsedMilliseconds);
                return id;
            }
        }

        public async Task<int> PersistirEnvioScrappAsync(
            JavaStorageScrapp request, CancellationToken cancellationToken)
        {
            // Delegates to PersistirSolicitudScrappAsync, so it has the same null check, insert
            // and id write-back, and its trace uses that method's stage name.
            return await PersistirSolicitudScrappAsync(request, cancellationToken);
        }

        public async Task<JavaStorageScrapp> ObtenerSolicitudScrappPorIdAsync(
            int requestLocalId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                var entity = await _scrappRequests.ObtenerPorIdAsync(requestLocalId, cancellationToken);
                // An unknown id returns null rather than throwing; the trace is written on both
                // paths.
                if (entity is null)
                {
                    LogTrace("ObtenerPorIdAsync-Scrapp", requestLocalId.ToString(), sw.ElapsedMilliseconds);
                    return null;
                }

                var result = MigrationMapper.EntityToJavaStorageScrapp(entity);
                LogTrace("ObtenerPorIdAsync-Scrapp", requestLocalId.ToString(), sw.ElapsedMilliseconds);
                return result;
            }
        }

        public async Task ActualizarScrappRequestAsync(
            IxreNex.Models.Storage.Data.DownloadScrappRequest oldRequest, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                if (oldRequest is null)
                    throw new ArgumentNullException(nameof(oldRequest));

                // The older DownloadScrappRequest is mapped to the new entity, and the update uses
                // whatever key that mapping carries.
                var entity = MigrationMapper.ToNewModel(oldRequest);
                await _scrappRequests.ActualizarAsync(entity, cancellationToken);
                // The trace context is a fixed literal, so these lines cannot be told apart by
                // request.
                LogTrace("ActualizarScrappRequestAsync", "--:)--", sw.ElapsedMilliseconds);
            }
        }

        // ========================================
        // TRACKING AVANCE (navegador embebido)
        // ========================================

        public async Task AdvanceToRequestAsync(string rfc, Guid companyGuid, int downloadId, Guid currentRequestGuid, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The repository call receives only the company GUID and the download id. The rfc
                // and currentRequestGuid appear only in the trace line, and the step the
                // repository returns is logged but not returned to the caller.
                var step = await _downloads.MoverPasoSolicitudAsync(companyGuid, downloadId);
                LogTrace("MoverPasoSolicitudAsync", $"{rfc}:{downloadId}:{currentRequestGuid}:{step}", sw.ElapsedMilliseconds);
            }
        }

        public async Task AdvanceToVerificationAsync(string rfc, Guid companyGuid, int downloadId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // As with the request step, the returned step value goes only into the trace
                // context.
                var step = await _downloads.MoverPasoVerificacionAsync(companyGuid, downloadId);
                LogTrace("MoverPasoVerificacionAsync", $"{rfc}:{downloadId}:{step}", sw.ElapsedMilliseconds);
            }
        }

        public async Task AdvanceToDownloadAsync(string rfc, Guid companyGuid, int downloadId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Moves the download to its download step. The rfc is used only for the trace, and
                // the returned step is not exposed to the caller.
                var step = await _downloads.MoverPasoDescargaAsync(companyGuid, downloadId);
                LogTrace("MoverPasoDescargaAsync", $"{rfc}:{downloadId}:{step}", sw.ElapsedMilliseconds);
            }
        }

        public async Task SaveProcessFormProcessAsync(string rfc, Guid companyGuid, int downloadId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Unlike the Advance methods, this repository call returns nothing, so the trace
                // holds only rfc and download id.
                await _downloads.ActualizarProcesoSolicitudAsync(companyGuid, downloadId);
                LogTrace("ActualizarProcesoSolicitudAsync", $"{rfc}:{downloadId}", sw.ElapsedMilliseconds);
            }
        }

        public async Task AdvanceToProcessingAsync(string rfc, Guid companyGuid, int downloadId, string downloadStep, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The caller-supplied downloadStep is passed to the repository, and both it and
                // the step the repository returns are logged together.
                var step = await _downloads.MoverPasoProcesamientoAsync(companyGuid, downloadId, downloadStep);
                LogTrace("MoverPasoProcesamientoAsync", $"{rfc}:{downloadId}:{downloadStep}:{step}", sw.ElapsedMilliseconds);
            }
        }

        public async Task<IEnumerable<int>> ObtenerIdsSolicitudesScrapEsperandoLinkAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Filters by company GUID only, with null passed as the second argument; the rfc
                // parameter is used just for the trace.
                var queryResults = await _scrappRequests.ObtenerPendientesPorProcesarAsync(companyGuid, null, cancellationToken);
                // Projects the rows to their Id values and materialises them into a List, so the
                // count in the trace and the returned sequence come from the same single pass.
                var ids = queryResults.Select(s => s.Id).ToList();
                LogTrace("ObtenerPendientesPorProcesarAsync", $"{rfc}:NOT_NULL:count={ids.Count}", sw.ElapsedMilliseconds);
                return ids;
            }
        }

        public async Task<IEnumerable<DownloadRequest>> ObtenerIdsSolicitudesScrapSinEnvioAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                var queryResults = await _downloads.ObtenerSolicitudesScrappSinEnvioAsync(companyGuid, cancellationToken);
                // Returns mapped DownloadRequest models rather than ids, and a null result becomes
                // an empty array. The Select is lazy: Count() below runs the mapping once for the
                // trace, and each enumeration by the caller runs it again.
                var ids = queryResults?.Select(MigrationMapper.ToOldModel) ?? Array.Empty<DownloadRequest>();
                LogTrace("ObtenerSolicitudesScrappSinEnvioAsync", $"{rfc}:NULL:count={ids.Count()}", sw.ElapsedMilliseconds);
                return ids;
            }
        }

        public async Task ActualizarIdentificadorSolicitudAsync(string rfc, Guid companyGuid, int downloadId, string identificadorSolicitud, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Forwards the request identifier unchanged; the trace records rfc and download id
                // but not the identifier itself.
                await _downloads.ActualizarIdentificadorSolicitudAsync(rfc, companyGuid, downloadId, identificadorSolicitud, cancellationToken);
                LogTrace("ActualizarIdentificadorSolicitudAsync", $"{rfc}:id={downloadId}", sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarIdentificadorPaqueteAsync(string rfc, Guid companyGuid, int downloadId, string identificadorPaquete, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Same shape as the request identifier update, but it writes the package
                // identifier.
                await _downloads.ActualizarIdentificadorPaqueteAsync(rfc, companyGuid, downloadId, identificadorPaquete, cancellationToken);
                LogTrace("ActualizarIdentificadorPaqueteAsync", $"{rfc}:id={downloadId}", sw.ElapsedMilliseconds);
            }
        }

        // ========================================
        // PACKAGES
        // ========================================

        public async Task<int> PersistirPaqueteAsync(
            IxreNex.DataStorage.Domain.Entites.DownloadPackageEntity package, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Takes the new entity type directly, with no mapping step, and returns the
                // repository's id. package.RFC is read for the trace after the await.
                var id = await _paquetes.PersistirAsync(package, cancellationToken);
                LogTrace("PersistirPaqueteAsync", package.RFC, sw.ElapsedMilliseconds);
                return id;
            }
        }

        /// <param name="sqliteDbPath">
        /// Ruta a la BD que contiene los metadatos del paquete; se pasa tal cual al repositorio.
        /// </param>
        public async Task<int> PersistirPaqueteMetadatosAsync(
            DownloadPackage package,
            string sqliteDbPath,
            CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Checked before mapping, so a null package fails with ArgumentNullException and
                // nothing is persisted.
                if (package is null)
                    throw new ArgumentNullException(nameof(package));

                var paqueteEntity = MigrationMapper.DownloadPackageToEntity(package);
                // The package must belong to an existing request. An IdSolicitud of 0 or below
                // throws InvalidOperationException before any metadata is mapped or saved; for
                // example, IdSolicitud 0 with RFC X fails with a message naming RFC X.
                if (paqueteEntity.IdSolicitud <= 0)
                    throw new InvalidOperationException($"[MIGRACION] DownloadPackage debe incluir IdSolicitud valido. RFC={package.RFC}");

                // Each metadata entity is built with the same IdSolicitud as the package, so the
                // package and its items share that parent id.
                var metadatosEntities = MigrationMapper.MetadataItemsToEntities(package, paqueteEntity.IdSolicitud);

                // The package, its metadata and the database path are handed over in one call; the
                // returned count comes straight from the repository.
                var savedCount = await _paquetes.PersistirPaqueteMetadatosAsync(
                    paqueteEntity, metadatosEntities, sqliteDbPath, cancellationToken);

                LogTrace("PersistirPaqueteMetadatosAsync", package.RFC, sw.ElapsedMilliseconds);
                return savedCount;
            }
        }

        /// <summary>
        /// Expression-bodied pass-through: no CancelScope, no Stopwatch and no trace line. Only the
        /// token passed to the repository carries cancellation.
        /// </summary>
        public Task ActualizarNumeroDescargasPaqueteAsync(
            string rfc, Guid companyGuid, int id, int numeroDescargas, CancellationToken cancellationToken)
            => _paquetes.ActualizarNumeroDescargasPaqueteAsync(rfc, companyGuid, id, numeroDescargas, cancellationToken);

        /// <summary>
        /// Same direct forwarding as the download-count update, for the downloaded flag.
        /// </summary>
        public Task ActualizarBajadoPaqueteAsync(
            string rfc, Guid companyGuid, int id, bool bajado, CancellationToken cancellationToken)
            => _paquetes.ActualizarBajadoPaqueteAsync(rfc, companyGuid, id, bajado, cancellationToken);

        /// <summary>
        /// Same direct forwarding, for the reprocess flag.
        /// </summary>
        public Task ActualizarReprocesarPaqueteAsync(
            string rfc, Guid companyGuid, int id, bool reprocesar, CancellationToken cancellationToken)
            => _paquetes.ActualizarReprocesarPaqueteAsync(rfc, companyGuid, id, reprocesar, cancellationToken);

        public async Task ActualizarReintenarDespuesdePaqueteAsync(
            string rfc, Guid companyGuid, int packageId, DateTime? reintenarDespuesde, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The nullable date is forwarded as is, so a null value reaches the repository
                // unchanged.
                await _paquetes.ActualizarReintenarDespuesdePaqueteAsync(rfc, companyGuid, packageId, reintenarDespuesde, cancellationToken);
                LogTrace("ActualizarReintenarDespuesdePaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarSATCfdiCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int cfdiCodigo, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Each of the SAT update methods here writes one package field by rfc, company
                // GUID and package id; the trace context is only the rfc, so traces from several
                // packages of one RFC look alike apart from the stage.
                await _paquetes.ActualizarSATCfdiCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, cfdiCodigo, cancellationToken);
                LogTrace("ActualizarSATCfdiCodigoSolicitudPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarSATCfdiPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiPackageId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Forwards the CFDI package identifier string unchanged.
                await _paquetes.ActualizarSATCfdiPackageIdPaqueteAsync(rfc, companyGuid, packageId, cfdiPackageId, cancellationToken);
                LogTrace("ActualizarSATCfdiPackageIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarSATCfdiRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string cfdiRequestId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Forwards the CFDI request identifier string unchanged.
                await _paquetes.ActualizarSATCfdiRequestIdPaqueteAsync(rfc, companyGuid, packageId, cfdiRequestId, cancellationToken);
                LogTrace("ActualizarSATCfdiRequestIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarSATMetadataCodigoSolicitudPaqueteAsync(string rfc, Guid companyGuid, int packageId, int metadataCodigo, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Metadata counterpart of the CFDI code update, taking an int code.
                await _paquetes.ActualizarSATMetadataCodigoSolicitudPaqueteAsync(rfc, companyGuid, packageId, metadataCodigo, cancellationToken);
                LogTrace("ActualizarSATMetadataCodigoSolicitudPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarSATMetadataPackageIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataPackageId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Metadata counterpart of the CFDI package identifier update.
                await _paquetes.ActualizarSATMetadataPackageIdPaqueteAsync(rfc, companyGuid, packageId, metadataPackageId, cancellationToken);
                LogTrace("ActualizarSATMetadataPackageIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarSATMetadataRequestIdPaqueteAsync(string rfc, Guid companyGuid, int packageId, string metadataRequestId, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Metadata counterpart of the CFDI request identifier update.
                await _paquetes.ActualizarSATMetadataRequestIdPaqueteAsync(rfc, companyGuid, packageId, metadataRequestId, cancellationToken);
                LogTrace("ActualizarSATMetadataRequestIdPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        // ========================================
        // COMPANIES
        // ========================================

        public async Task<IEnumerable<IxreNex.Models.Storage.Data.Company>> ObtenerCompanies(CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                var entities = await _companies.ObtenerTodasAsync(cancellationToken);
                // Every company entity is mapped to the older Company model and materialised into
                // an array before the trace, so the caller gets a fully built collection.
                var result = entities.Select(MigrationMapper.ToOldModel).ToArray();
                LogTrace("ObtenerTodasAsync", "companies", sw.ElapsedMilliseconds);
                return result;
            }
        }

        public async Task ActualizarSchemaVersionAsync(Guid companyGuid, string addSchemaVersion, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The schema version string is forwarded unchanged, keyed only by company GUID,
                // which also serves as the trace context.
                await _companies.ActualizarSchemaVersionAsync(companyGuid, addSchemaVersion, cancellationToken);
                LogTrace("ActualizarSchemaVersionAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarTieneFIELAsync(Guid companyGuid, bool esActiva, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // The esActiva flag is forwarded as the value for the FIEL update, keyed by
                // company GUID.
                await _companies.ActualizarTieneFIELAsync(companyGuid, esActiva, cancellationToken);
                LogTrace("ActualizarTieneFIELAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
            }
        }

        public async Task ActualizarTotalDocumentosPaqueteAsync(string rfc, Guid companyGuid, int packageId, int totalDocumentos, CancellationToken cancellationToken)
        {
            using (CancelScope.Establish(cancellationToken))
            {
                var sw = Stopwatch.StartNew();
                // Although it sits with the company methods, this update goes to the package
                // repository and is keyed by package id.
                await _paquetes.ActualizarTotalDocumentosPaqueteAsync(rfc, companyGuid, packageId, totalDocumentos, cancellationToken);
                LogTrace("ActualizarTotalDocumentosPaqueteAsync", rfc, sw.ElapsedMilliseconds);
            }
        }

        // ========================================
        // LOGGING
        // ========================================

        private void LogTrace(string stage, string context, long elapsedMs)
        {
            // Writes one line in the form stage=…, context=… and elapsed=…ms under a fixed tag;
            // elapsed is the stopwatch value when the method calls it.
            JavaLog.Info("[DataStorage][V2][TRACE]", $"stage={stage} context={context} elapsed={elapsedMs}ms");
        }

        /// <summary>
        /// Empty: the facade does not dispose the injected repositories or the connection factory,
        /// so their lifetime belongs to whoever created them.
        /// </summary>
        public void Dispose()
        {
            // No retiene recursos propios.
        }
    }
}
