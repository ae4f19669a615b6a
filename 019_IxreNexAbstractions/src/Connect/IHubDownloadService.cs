/*
 * Declares the download contract the hub side calls: reads of requests, packages and documents
 * keyed by RFC and company GUID, starting, cancelling and periodic checking of downloads, and
 * edits of ADD metadata. The query members carry the same signatures as IDownloadQueryService. The
 * metadata members share names and parameters with IAddMetadataService, but here
 * UpdateAddMetadata, ModificaMetadata and ModificaMetadataMasivo return void rather than Task.
 */
using System;
using System.Collections.Generic;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Cliente;
using System.Threading.Tasks;
using IxreNex.Models.Connect;

namespace IxreNex.Abstractions.Connect
{
    /// <summary>
    /// Interfaz para el servicio de descarga y consulta de CFDI
    /// </summary>
    public interface IHubDownloadService
    {
        void UpdateAddMetadata(List<DownloadReqDocument> detailUuids, DownloadReqDocument response);
        Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany);
        Task<DateTime?> GetMaxFechaFinal(string rfc, Guid guidCompany);
        Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id);
        Task<DownloadDetail> LoadRequestDetails(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros);
        Task<List<DownloadReqPackage>> GetDownloadPackages(string RFC, Guid guidCompany, Guid downloadGUID);
        Task<List<DownloadReqPackage>> GetAllPackagesByCompany(string RFC, Guid guidCompany);
        /// <summary>
        /// Takes a list of download GUIDs and answers in one call with a dictionary keyed by Guid,
        /// in place of one GetDownloadPackages call per GUID.
        /// </summary>
        Task<Dictionary<Guid, List<DownloadReqPackage>>> GetDownloadPackagesBatch(string RFC, Guid guidCompany, List<Guid> downloadGUIDs);
        Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID);
        /// <summary>
        /// Paged read: a call that passes only the two GUIDs asks for page 1 of 100 documents, with
        /// no date, type or text filter, sortField 0 and ascending order.
        /// </summary>
        Task<DownloadDetail> GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber = 1, int pageSize = 100, DateTime? fechaInicio = null, DateTime? fechaFin = null, string tipoDocumento = null, string filterText = null, int sortField = 0, string sortOrder = "asc");
        Task ProcessDownload(CfdiDownloadParameter requestConfig);
        Task CancelRequest(DownloadRequest request);
        Task CancelDownloadRequest(string RFC, Guid guidCompany, int id);
        Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus();
        /// <summary>
        /// StartThread returns void while PeriodicCheck returns a Task, so only the periodic check
        /// can be awaited by the caller.
        /// </summary>
        void StartThread();
        Task PeriodicCheck();
        void ModificaMetadata(Guid CompanyGuid, Guid? DocAdd, DownloadReqDocument DocDat);
        void ModificaMetadataMasivo(Guid CompanyGuid, List<Guid> Docs, DownloadReqDocument DocDat);
        Task<List<string>> GetListResp(Guid CompanyGuid);
        Task<List<RequestStatusSummary>> GetActiveRequestsSnapshot(string rfc, Guid companyGuid);


    }
}
