/*
 * Declares the read side of downloads. It covers requests by company, the latest end date, one
 * request by int id with filtered details, and packages per download GUID, per company or in a
 * batch. It also covers document lists and pages, a snapshot of active requests, and the latest
 * ADD schema versions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Consultas de lectura de solicitudes, paquetes, documentos y requests activos.
    /// Delega persistencia a IProcessManager y RequestLifecycleCache.
    /// </summary>
    public interface IDownloadQueryService
    {
        Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany);
        Task<DateTime?> GetMaxFechaFinal(string rfc, Guid guidCompany);
        Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id);
        /// <summary>
        /// Finds the request by RFC, company GUID and int id and applies a CfdiSearchFilters
        /// object, whereas GetDownloadDetails takes its filters as separate optional arguments.
        /// </summary>
        Task<DownloadDetail> LoadRequestDetails(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros);
        Task<List<DownloadReqPackage>> GetDownloadPackages(string RFC, Guid guidCompany, Guid downloadGUID);
        Task<List<DownloadReqPackage>> GetAllPackagesByCompany(string RFC, Guid guidCompany);
        Task<Dictionary<Guid, List<DownloadReqPackage>>> GetDownloadPackagesBatch(string RFC, Guid guidCompany, List<Guid> downloadGUIDs);
        Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID);
        /// <summary>
        /// The defaults mean that a bare call returns page 1 with 100 rows, unfiltered, sorted by
        /// field 0 in ascending order.
        /// </summary>
        Task<DownloadDetail> GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber = 1, int pageSize = 100, DateTime? fechaInicio = null, DateTime? fechaFin = null, string tipoDocumento = null, string filterText = null, int sortField = 0, string sortOrder = "asc");
        Task<List<RequestStatusSummary>> GetActiveRequestsSnapshot(string rfc, Guid companyGuid);

        /// <summary>The latest ADD schema versions (CFDI and retenciones).</summary>
        Task<IxreNex.Models.Storage.Data.SchemaLastVersion> LookUpLastSchemaVersionAsync();
    }
}
