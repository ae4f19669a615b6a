/*
 * Declares the read side of storage as one async interface. It covers company lookups by GUID, RFC
 * or DSLID, the three company selections used to plan downloads, FIEL rows, ADD list items and
 * scrape requests. It also covers download requests, packages and documents. Company-level queries
 * need only a GUID, while request, package and document queries take both the RFC and the company
 * GUID to reach that company's data. The interface also hands out a per-company SQLite connection
 * and a master one. Every method takes an optional CancellationToken, and single-item lookups
 * return nullable results that callers must check.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SQLite;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Fachada de consultas principales del storage.
    /// </summary>
    public interface IStorageQueryFacade
    {
        // ----- Companies -----
        Task<CompaniesData?> ObtenerEmpresaPorGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Lookup by RFC string instead of GUID; like the GUID lookup above, the nullable result
        /// leaves room for no matching company.
        /// </summary>
        Task<CompaniesData?> ObtenerEmpresaPorRFCAsync(string rfc, CancellationToken cancellationToken = default);
        Task<IEnumerable<CompaniesData>> ObtenerEmpresasActivasAsync(CancellationToken cancellationToken = default);
        Task<bool> ExisteEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// DSLID is a Guid kept apart from CompanyGuid, so this resolves a company from that second
        /// identifier; the result is nullable.
        /// </summary>
        Task<CompaniesData?> ObtenerEmpresaPorDSLIDAsync(Guid DSLIDGuid, CancellationToken cancellationToken = default);
        Task<IEnumerable<CompaniesData>> ObtenerTodasEmpresasAsync(CancellationToken cancellationToken = default);
         
        // ----- Validación de Unicidad -----
        Task<bool> ValidateCompanyUniquenessAsync(string rfc, string nombre, CancellationToken cancellationToken = default);
        
        // ----- Obtener Candidatas a Descarga -----
        Task<IEnumerable<CompaniesData>> ObtenerEmpresasCandidatasDescargaAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// List queries return sequences rather than nullable values, so having no company is
        /// expressed by an empty sequence.
        /// </summary>
        Task<IEnumerable<CompaniesData>> ObtenerEmpresasConPendientesAsync(CancellationToken cancellationToken = default);
        Task<IEnumerable<CompaniesData>> ObtenerEmpresasSinPendientesConStorageAsync(CancellationToken cancellationToken = default);

        // ----- FIELs -----
        Task<IEnumerable<FielRow>> ObtenerTodasLasFielsAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns at most one FIEL row for a company GUID; the nullable result covers a company
        /// with no FIEL.
        /// </summary>
        Task<FielRow?> ObtenerFielPorCompanyGuidAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Companies whose FIEL has not been marked for conversion yet.
        /// </summary>
        Task<IEnumerable<CompaniesData>> GetCompaniesWithUnconvertedFiel(CancellationToken cancellationToken = default);

        /// <summary>True while a schema update of that company runs (UpdateSchemaFiles).</summary>
        Task<bool> HasDownloadedFilesInProgressAsync(SchemaDataValidate schemaData, CancellationToken cancellationToken = default);

        // ----- ADD List -----
        Task<IEnumerable<ADDList>> ObtenerTodasADDListItemAsync(CancellationToken cancellationToken = default);

        // ----- Scrapp Requests -----
        Task<DownloadScrappRequest?> ObtenerUltimoScrappRequestAsync(Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns every scrape request across companies, whereas the method above returns only the
        /// latest one for a single company.
        /// </summary>
        Task<IEnumerable<DownloadScrappRequest>> ObtenerTodasScrappRequestAsync(CancellationToken cancellationToken = default);

        // ----- Solicitudes de Descarga (DownloadRequest) -----
        Task<DownloadRequest?> ObtenerSolicitudPorGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);
        Task<IEnumerable<DownloadRequest>> ObtenerSolicitudesPorEmpresaAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a nullable DateTime, so a company can yield null instead of a default date and
        /// callers must handle that case.
        /// </summary>
        Task<DateTime?> ObtenerFechaMaximaFinalAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);
        /// <summary>
        /// Finds a request by integer Id, where ObtenerSolicitudPorGuidAsync uses the download
        /// GUID; both still need RFC and company GUID.
        /// </summary>
        Task<DownloadRequest?> ObtenerSolicitudPorIdAsync(string rfc, Guid companyGuid, int id, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes no company arguments and returns a concrete List rather than IEnumerable.
        /// </summary>
        Task<List<DownloadRequest>> ObtenerTodasLasSolicitudesPorEmpresaActiva(CancellationToken cancellationToken = default);

        // ----- Paquetes de Descarga (DownloadReqPackage) -----
        Task<DownloadReqPackage?> ObtenerPaquetePorIdAsync(string rfc, Guid companyGuid, int packageId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Packages of one download request, addressed by its GUID; the next method drops that
        /// filter and returns all packages of the company.
        /// </summary>
        Task<IEnumerable<DownloadReqPackage>> ObtenerPaquetesPorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);
        Task<IEnumerable<DownloadReqPackage>> ObtenerTodosPaquetesPorEmpresaAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);

        // ----- Documentos de Descarga (DownloadReqDocument) -----
        Task<IEnumerable<DownloadReqDocument>> ObtenerDocumentosParaADDAsync(string rfc, Guid companyGuid, Guid dslid, CancellationToken cancellationToken = default);
        Task<IEnumerable<DownloadReqDocument>> ObtenerDocumentosPorSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default);
        Task<IEnumerable<DownloadReqDocument>> ObtenerDocumentosPorPaqueteAsync(string rfc, Guid companyGuid, int packageId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Same query as the previous method with an extra limite argument passed in.
        /// </summary>
        Task<IEnumerable<DownloadReqDocument>> ObtenerDocumentosPorPaqueteConLimiteAsync(string rfc, Guid companyGuid, int packageId, int limite, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns one page of documents in Data plus a TotalCount. For example, a TotalCount of 45
        /// with pageSize 20 means three pages. The nullable dates and strings are optional filters,
        /// and sorting is given as an int field code plus a string order.
        /// </summary>
        Task<(IEnumerable<DownloadReqDocument> Data, int TotalCount)> ObtenerDocumentosPaginadosAsync(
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
            string sortOrder,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Exposes a company's SQLite connection directly to the caller, addressed by RFC and GUID
        /// like the other per-company queries; the master connection below takes no company
        /// arguments.
        /// </summary>
        Task<SQLiteConnection> GetCompanyConnectionAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default);
        // ----- Conexión Maestra (para operaciones de descarga) -----
        Task<SQLiteConnection> GetMasterConnectionAsync(CancellationToken cancellationToken = default);
    }
}
