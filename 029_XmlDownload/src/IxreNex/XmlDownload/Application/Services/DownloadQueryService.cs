using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.DataStorage.Application;
using IxreNex.Models.Cliente;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Consultas de solicitudes, paquetes y documentos que el orquestador atiende para los hubs,
    /// sobre la fachada de consultas del almacenamiento.
    /// </summary>
    public class DownloadQueryService
    {
        private readonly IStorageQueryFacade _query;

        public DownloadQueryService(IStorageQueryFacade query)
        {
            _query = query ?? throw new ArgumentNullException(nameof(query));
        }

        public async Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany)
        {
            return await _query.ObtenerSolicitudesPorEmpresaAsync(RFC, guidCompany);
        }

        public async Task<List<DownloadReqPackage>> GetDownloadPackages(string RFC, Guid guidCompany, Guid downloadGUID)
        {
            // ToList materializes the query result so callers get a concrete list.
            return (await _query.ObtenerPaquetesPorSolicitudAsync(RFC, guidCompany, downloadGUID)).ToList();
        }

        public async Task<List<DownloadReqPackage>> GetAllPackagesByCompany(string RFC, Guid guidCompany)
        {
            return (await _query.ObtenerTodosPaquetesPorEmpresaAsync(RFC, guidCompany)).ToList();
        }

        /// <summary>
        /// Gets one storage query per GUID, run one after another. A null list yields an empty
        /// dictionary, and a repeated GUID is queried again, with the later result overwriting the
        /// earlier one.
        /// </summary>
        public async Task<Dictionary<Guid, List<DownloadReqPackage>>> GetDownloadPackagesBatch(string RFC, Guid guidCompany, List<Guid> downloadGUIDs)
        {
            var result = new Dictionary<Guid, List<DownloadReqPackage>>();
            foreach (var downloadGUID in downloadGUIDs ?? new List<Guid>())
                result[downloadGUID] = await GetDownloadPackages(RFC, guidCompany, downloadGUID);
            return result;
        }

        public async Task<List<DownloadReqDocument>> GetAllDownloadDetails(Guid guidCompany, Guid downloadGUID)
        {
            var rfc = await GetRfcAsync(guidCompany);
            // If no company has this GUID, an empty list is returned, never null.
            if (rfc == null) return new List<DownloadReqDocument>();
            return (await _query.ObtenerDocumentosPorSolicitudAsync(rfc, guidCompany, downloadGUID)).ToList();
        }

        public async Task<DownloadDetail> GetDownloadDetails(Guid guidCompany, Guid downloadGUID, int pageNumber = 1, int pageSize = 100, DateTime? fechaInicio = null, DateTime? fechaFin = null, string tipoDocumento = null, string filterText = null, int sortField = 0, string sortOrder = "asc")
        {
            // pageSize is set before the early return so the view keeps its page size. Records and
            // TotalRecords stay at their defaults when the company is not found.
            var detail = new DownloadDetail { pageSize = pageSize };
            var rfc = await GetRfcAsync(guidCompany);
            if (rfc == null) return detail;

            var (data, total) = await _query.ObtenerDocumentosPaginadosAsync(rfc, guidCompany, downloadGUID, pageNumber, pageSize,
                fechaInicio, fechaFin, tipoDocumento, filterText, sortField, sortOrder);
            detail.Records = data.ToList();
            detail.TotalRecords = total;
            return detail;
        }

        public async Task<DateTime?> GetMaxFechaFinal(string rfc, Guid guidCompany)
        {
            return await _query.ObtenerFechaMaximaFinalAsync(rfc, guidCompany);
        }

        public async Task<DownloadRequest> GetRequestById(string RFC, Guid guidCompany, int id)
        {
            return await _query.ObtenerSolicitudPorIdAsync(RFC, guidCompany, id);
        }

        /// <summary>
        /// El detalle de una solicitud por su id, con los filtros y la página que pide la vista.
        /// </summary>
        public async Task<DownloadDetail> LoadRequestDetails(string RFC, Guid guidCompany, int id, CfdiSearchFilters Filtros)
        {
            var request = await GetRequestById(RFC, guidCompany, id);
            // An unknown id returns an empty detail, and pageSize is not carried over here.
            if (request == null) return new DownloadDetail();

            Filtros ??= new CfdiSearchFilters();
            // An empty or unparsable date means no date filter. TryParse uses the current culture,
            // so the accepted formats depend on it.
            DateTime? fechaInicio = DateTime.TryParse(Filtros.fechaInicio, out var fi) ? fi : (DateTime?)null;
            DateTime? fechaFin = DateTime.TryParse(Filtros.fechaFin, out var ff) ? ff : (DateTime?)null;
            // The RFC argument is only used to find the request. GetDownloadDetails looks the RFC
            // up again from guidCompany. Empty strings become null so that storage treats them as
            // no filter.
            return await GetDownloadDetails(guidCompany, request.DownloadGUID, Filtros.pageNumber, Filtros.pageSize, fechaInicio, fechaFin,
                string.IsNullOrEmpty(Filtros.tipoDocumento) ? null : Filtros.tipoDocumento,
                string.IsNullOrEmpty(Filtros.filterText) ? null : Filtros.filterText,
                Filtros.sortField, Filtros.sortOrder);
        }

        private async Task<string> GetRfcAsync(Guid guidCompany)
        {
            var company = await _query.ObtenerEmpresaPorGuidAsync(guidCompany);
            // Null when the company does not exist. Callers treat that as "nothing to return".
            return company?.RFC;
        }
    }
}
