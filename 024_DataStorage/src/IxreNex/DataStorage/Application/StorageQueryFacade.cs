/*
 * A read-only query layer over SQLite storage. The constructor builds seven repositories that all
 * share one SqliteDbFactory. Most public methods await one repository call and pass the result
 * through MigrationMapper.ToOldModel, so callers get the older IxreNex.Models types instead of the
 * domain entities. Many queries take an RFC and a company GUID pair, the same pair the factory's
 * GetCompanyConnectionAsync accepts. One aggregate method loops over the active companies, and two
 * methods hand out raw connections from the factory.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.DataStorage.Infrastructure.Data;
using IxreNex.DataStorage.Infrastructure.Repositories;

// Alias para clases externas con nombres conflictivos
using OldDownloadRequest = IxreNex.Models.Storage.Descargas.DownloadRequest;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Fachada sólo lectura para queries frecuentes.
    /// Delega en los repositorios y convierte las entidades a los modelos existentes.
    /// </summary>
    public partial class StorageQueryFacade : IStorageQueryFacade
    {
        /// <summary>
        /// The one factory shared by every repository below; it is also handed out directly through
        /// the two connection methods at the end.
        /// </summary>
        private readonly SqliteDbFactory _dbFactory;

        // Repositorios
        private readonly CompanyRepository _companies;
        private readonly FielRepository _fiel;
        private readonly ADDListRepository _addList;
        private readonly ScrappRequestRepository _scrappRequests;
        /// <summary>
        /// Despite the field name, this holds a DownloadReqDocument instance, and it backs every
        /// query in the documents and metadata region.
        /// </summary>
        private readonly DownloadReqDocument _downloads;
        private readonly SolicitudesRepository _solicitudes;
        private readonly PaquetesRepository _paquetes;

        /// <summary>
        /// All repositories are created here from the same factory, so a facade's queries all go
        /// through one factory instance.
        /// </summary>
        public StorageQueryFacade(SqliteDbFactory dbFactory)
        {
            // The null check runs before any repository is constructed, so no repository is ever
            // given a null factory.
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));

            _companies = new CompanyRepository(_dbFactory);
            _fiel = new FielRepository(_dbFactory);
            _addList = new ADDListRepository(_dbFactory);
            _scrappRequests = new ScrappRequestRepository(_dbFactory);
            _downloads = new DownloadReqDocument(_dbFactory);
            _solicitudes = new SolicitudesRepository(_dbFactory);
            _paquetes = new PaquetesRepository(_dbFactory);
        }

        #region Métodos Públicos - EMPRESAS

        /// <summary>
        /// No null check is made before mapping; the nullable return type leaves a missing company
        /// to the single-entity ToOldModel overload.
        /// </summary>
        public async Task<Models.Storage.Data.CompaniesData?> ObtenerEmpresaPorGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var entity = await _companies.ObtenerPorGuidAsync(companyGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        /// <summary>
        /// The RFC is forwarded unchanged, with no empty or whitespace validation at this level.
        /// </summary>
        public async Task<Models.Storage.Data.CompaniesData?> ObtenerEmpresaPorRFCAsync(string rfc, CancellationToken cancellationToken = default)
        {
            var entity = await _companies.ObtenerPorRFCAsync(rfc, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        /// <summary>
        /// Only companies the repository treats as active are returned; ObtenerTodasEmpresasAsync
        /// below also includes inactive ones.
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Data.CompaniesData>> ObtenerEmpresasActivasAsync(CancellationToken cancellationToken = default)
        {
            var entities = await _companies.ObtenerTodasActivasAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        public async Task<IEnumerable<Models.Storage.Data.CompaniesData>> ObtenerTodasEmpresasAsync(CancellationToken cancellationToken = default)
        {
            // Lista todas las empresas (incluyendo inactivas)
            var entities = await _companies.ObtenerTodasAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        /// <summary>
        /// The lookup is by DSLID GUID, not by company GUID, and it still returns a single nullable
        /// company.
        /// </summary>
        public async Task<Models.Storage.Data.CompaniesData?> ObtenerEmpresaPorDSLIDAsync(Guid DSLIDGuid, CancellationToken cancellationToken = default)
        {
            var entity = await _companies.ObtenerPorDSLIDGuidAsync(DSLIDGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        /// <summary>
        /// Returns true when no stored company has both this RFC and this name. For example, with
        /// ("ABC", "Uno") stored, ("abc", "UNO") gives false, while ("ABC", "Dos") gives true,
        /// because only the pair must be unique.
        /// </summary>
        public async Task<bool> ValidateCompanyUniquenessAsync(string rfc, string nombre, CancellationToken cancellationToken = default)
        {
            // Both arguments are checked before any database access, and whitespace-only strings
            // are rejected just like empty ones.
            if (string.IsNullOrWhiteSpace(rfc))
                throw new ArgumentException("RFC no puede estar vacío", nameof(rfc));

            if (string.IsNullOrWhiteSpace(nombre))
                throw new ArgumentException("Nombre no puede estar vacío", nameof(nombre));

            // Validación: RFC + Nombre como combinación única
            var todas = await _companies.ObtenerTodasAsync(cancellationToken);
            // The whole company list, including inactive companies, is loaded and scanned in
            // memory. Comparison is OrdinalIgnoreCase with no trimming, so " ABC" and "ABC" count
            // as different RFCs.
            return !todas.Any(c => 
                c.RFC.Equals(rfc, StringComparison.OrdinalIgnoreCase) && 
                c.Nombre.Equals(nombre, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The repository's boolean is returned directly; no entity is loaded or mapped here.
        /// </summary>
        public async Task<bool> ExisteEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            return await _companies.ExisteAsync(companyGuid, cancellationToken);
        }

        /// <summary>
        /// Obtiene empresas candidatas para descarga
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Data.CompaniesData>> ObtenerEmpresasCandidatasDescargaAsync(CancellationToken cancellationToken = default)
        {
            // The candidate criteria live in the repository query; this method only maps the
            // resulting entities.
            var entities = await _companies.ObtenerEmpresasCandidatasDescargaAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        /// <summary>
        /// Obtiene empresas que tienen pendientes
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Data.CompaniesData>> ObtenerEmpresasConPendientesAsync(CancellationToken cancellationToken = default)
        {
            var entities = await _companies.ObtenerEmpresasConPendientesAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        /// <summary>
        /// Obtiene empresas con storage pero sin pendientes
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Data.CompaniesData>> ObtenerEmpresasSinPendientesConStorageAsync(CancellationToken cancellationToken = default)
        {
            var entities = await _companies.ObtenerEmpresasSinPendientesConStorageAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        #endregion

        #region Métodos Públicos - FIEL

        /// <summary>
        /// This calls the same repository method as ObtenerFielPorCompanyGuidAsync below, so for
        /// the same GUID both return the same result.
        /// </summary>
        public async Task<Models.Storage.Data.FielRow?> ObtenerFielPorEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var entity = await _fiel.ObtenerPorCompanyGuidAsync(companyGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        /// <summary>
        /// Obtiene la FIEL de una empresa por su GUID
        /// </summary>
        public async Task<Models.Storage.Data.FielRow?> ObtenerFielPorCompanyGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var entity = await _fiel.ObtenerPorCompanyGuidAsync(companyGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        /// <summary>
        /// The result is company records, not FIEL rows, and it comes from the company repository
        /// rather than the FIEL one.
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Data.CompaniesData>> GetCompaniesWithUnconvertedFiel(CancellationToken cancellationToken = default)
        {
            var entities = await _companies.ObtenerEmpresasConFielSinConvertirAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        public async Task<IEnumerable<Models.Storage.Data.FielRow>> ObtenerTodasLasFielsAsync(CancellationToken cancellationToken = default)
        {
            var entities = await _fiel.ObtenerTodasAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        #endregion

        #region Métodos Públicos - ADD LIST

        /// <summary>
        /// All ADD list items are returned, mapped as a collection.
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Data.ADDList>> ObtenerTodasADDListItemAsync(CancellationToken cancellationToken = default)
        {
            var entities = await _addList.ObtenerTodasAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        #endregion
/// <summary>
/// Which request counts as the latest is decided by the repository query; this method only maps the
/// single result.
/// </summary>
public async Task<Models.Storage.Data.DownloadScrappRequest?> ObtenerUltimoScrappRequestAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var entity = await _scrappRequests.ObtenerUltimoPorCompanyAsync(companyGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        public async Task<IEnumerable<Models.Storage.Data.DownloadScrappRequest>> ObtenerTodasScrappRequestAsync(CancellationToken cancellationToken = default)
        {
            var entities = await _scrappRequests.ObtenerTodasAsync(cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        #region Métodos Públicos - DESCARGAS

        /// <summary>
        /// A download request is identified by all three values together: the RFC and company GUID,
        /// plus the download GUID.
        /// </summary>
        public async Task<OldDownloadRequest?> ObtenerSolicitudPorGuidAsync(
            string rfc, 
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            var entity = await _solicitudes.ObtenerSolicitudPorGuidAsync(rfc, companyGuid, downloadGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        public async Task<IEnumerable<OldDownloadRequest>> ObtenerSolicitudesPorEmpresaAsync(
            string rfc,
            Guid companyGuid,
            CancellationToken cancellationToken = default)
        {
            var entities = await _solicitudes.ObtenerSolicitudesPorEmpresaAsync(rfc, companyGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        /// <summary>
        /// Same scope as the GUID lookup, but the request is found by its integer id.
        /// </summary>
        public async Task<OldDownloadRequest?> ObtenerSolicitudPorIdAsync(
            string rfc,
            Guid companyGuid,
            int id,
            CancellationToken cancellationToken = default)
        {
            var entity = await _solicitudes.ObtenerSolicitudPorIdAsync(rfc, companyGuid, id, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        /// <summary>
        /// The nullable date comes straight from the repository, with no mapping.
        /// </summary>
        public async Task<DateTime?> ObtenerFechaMaximaFinalAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            return await _solicitudes.ObtenerFechaMaximaFinalAsync(rfc, companyGuid, cancellationToken);
        }

        /// <summary>
        /// Builds one List of the requests of every active company, running one sequential query
        /// per company. Any exception is caught, including OperationCanceledException from the
        /// token. In that case the list built so far is returned instead of throwing: if the third
        /// company fails, only the first two companies' requests come back.
        /// </summary>
        public async Task<List<Models.Storage.Descargas.DownloadRequest>> ObtenerTodasLasSolicitudesPorEmpresaActiva(CancellationToken cancellationToken = default)
        {
            var todasLasSolicitudes = new List<Models.Storage.Descargas.DownloadRequest>();
            try
            {
                var empresas = await _companies.ObtenerTodasActivasAsync(cancellationToken);

                foreach (var empresa in empresas)
                {
                    // Each company's own RFC and CompanyGuid from the entity scope its request
                    // query.
                    var solicitudesEmpresa = await _solicitudes.ObtenerSolicitudesPorEmpresaAsync(empresa.RFC, empresa.CompanyGuid, cancellationToken);
                    todasLasSolicitudes.AddRange(MigrationMapper.ToOldModel(solicitudesEmpresa));
                }
            }
            catch (Exception ex)
            {
                // Failures are reported under the "GetAllRequests" label with an empty extra
                // argument, and execution continues to the return.
                Common.ExceptionManager.ManageException(ex, "GetAllRequests", "");
            }
            // The list is empty when there are no active companies or when the first query fails.
            return todasLasSolicitudes;
        }

        #endregion

        #region Métodos Públicos - PAQUETES

        /// <summary>
        /// Packages are found by integer id within the RFC and company GUID scope.
        /// </summary>
        public async Task<Models.Storage.Descargas.DownloadReqPackage?> ObtenerPaquetePorIdAsync(
            string rfc,
            Guid companyGuid,
            int packageId,
            CancellationToken cancellationToken = default)
        {
            var entity = await _paquetes.ObtenerPaquetePorIdAsync(rfc, companyGuid, packageId, cancellationToken);
            return MigrationMapper.ToOldModel(entity);
        }

        public async Task<IEnumerable<Models.Storage.Descargas.DownloadReqPackage>> ObtenerPaquetesPorSolicitudAsync(
            string rfc,
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            var entities = await _paquetes.ObtenerPaquetesPorSolicitudAsync(rfc, companyGuid, downloadGuid, cancellationToken);
            return MigrationMapper.ToOldModel(entities);
        }

        /// <summary>
        /// Unlike the collection mappings above, this uses Select with the single-entity mapper.
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Descargas.DownloadReqPackage>> ObtenerTodosPaquetesPorEmpresaAsync(
            string rfc,
            Guid companyGuid,
            CancellationToken cancellationToken = default)
        {
            var entities = await _paquetes.ObtenerTodosPaquetesPorEmpresaAsync(rfc, companyGuid, cancellationToken);
            // Select is deferred, so mapping runs only when the caller enumerates, and it runs
            // again on each enumeration of the returned sequence.
            return entities.Select(MigrationMapper.ToOldModel);
        }

        #endregion

        #region Métodos Públicos - DOCUMENTOS / METADATOS

        /// <summary>
        /// Usa DownloadReqDocument
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Descargas.DownloadReqDocument>> ObtenerDocumentosParaADDAsync(
            string rfc, 
            Guid companyGuid,
            Guid dslid,
            CancellationToken cancellationToken = default)
        {
            // Documents are selected by DSLID within the company scope; the same deferred
            // per-element mapping applies as in the package method above.
            var entities = await _downloads.ObtenerDocumentosParaADDAsync(rfc, companyGuid, dslid, cancellationToken);
            return entities.Select(MigrationMapper.ToOldModel);
        }

        /// <summary>
        /// Usa DownloadReqDocument
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Descargas.DownloadReqDocument>> ObtenerDocumentosPorSolicitudAsync(
            string rfc, 
            Guid companyGuid,
            Guid downloadGuid,
            CancellationToken cancellationToken = default)
        {
            var entities = await _downloads.ObtenerDocumentosPorSolicitudAsync(rfc, companyGuid, downloadGuid, cancellationToken);
            return entities.Select(MigrationMapper.ToOldModel);
        }

        /// <summary>
        /// Usa DownloadReqDocument
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Descargas.DownloadReqDocument>> ObtenerDocumentosPorPaqueteAsync(
            string rfc, 
            Guid companyGuid,
            int packageId,
            CancellationToken cancellationToken = default)
        {
            var entities = await _downloads.ObtenerDocumentosPorPaqueteAsync(rfc, companyGuid, packageId, cancellationToken);
            return entities.Select(MigrationMapper.ToOldModel);
        }

        /// <summary>
        /// Usa DownloadReqDocument
        /// </summary>
        public async Task<IEnumerable<Models.Storage.Descargas.DownloadReqDocument>> ObtenerDocumentosPorPaqueteConLimiteAsync(
            string rfc, 
            Guid companyGuid,
            int packageId, 
            int limite,
            CancellationToken cancellationToken = default)
        {
            // The limit is forwarded as is; how zero or negative values behave is decided by the
            // repository query.
            var entities = await _downloads.ObtenerDocumentosPorPaqueteConLimiteAsync(rfc, companyGuid, packageId, limite, cancellationToken);
            return entities.Select(MigrationMapper.ToOldModel);
        }

        /// <summary>
        /// Usa DownloadReqDocument
        /// </summary>
        public async Task<(IEnumerable<Models.Storage.Descargas.DownloadReqDocument> Data, int TotalCount)> ObtenerDocumentosPaginadosAsync(
            string rfc, 
            Guid companyGuid,
            Guid downloadGuid, 
            int pageNumber, 
            int pageSize,
            DateTime? fechaInicio,
            DateTime? fechaFin,
            string? tipoDocumento,
            string? filterText,
            int sortField,
            string? sortOrder,
            CancellationToken cancellationToken = default)
        {
            // Every paging, filter and sort argument is passed through untouched. The repository
            // interprets the integer sortField and the sortOrder string, and it supplies the total
            // count that is returned next to the page.
            var (entities, totalItems) = await _downloads.ObtenerDocumentosPaginadosAsync(
                rfc, companyGuid, downloadGuid, pageNumber, pageSize, 
                fechaInicio, fechaFin, tipoDocumento, filterText, sortField, sortOrder, cancellationToken);
            
            // The page is mapped lazily, but the total count is already a plain int, so only the
            // document sequence is deferred.
            var documentos = entities.Select(MigrationMapper.ToOldModel);
            return (documentos, totalItems);
        }

        #endregion

        #region Conexiones

        /// <summary>
        /// Obtiene la conexión para una empresa específica
        /// </summary>
        public async Task<SQLiteConnection> GetCompanyConnectionAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
        {
            // The connection comes straight from the factory, and the facade keeps no reference to
            // it, so disposing it is left to the caller or the factory.
            return await _dbFactory.GetCompanyConnectionAsync(rfc, companyGuid, cancellationToken);
        }

        /// <summary>
        /// Obtiene la conexión master
        /// </summary>
        public async Task<SQLiteConnection> GetMasterConnectionAsync(CancellationToken cancellationToken = default)
        {
            // Same pass-through as the company connection, but without the RFC and GUID scope.
            return await _dbFactory.GetMasterConnectionAsync(cancellationToken);
        }

        #endregion
    }
}
