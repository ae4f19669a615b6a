/*
 * Answers read-only questions about companies, download requests, packages and documents, mostly
 * by forwarding to _queryService or _addDocumentSender and returning what they give back.
 * GetListAllCompaniesAdd narrows the company list to one GUID and keeps only RFCs.
 * GetRequestsForCompany drops requests in a fixed set of status codes and maps the rest to
 * summaries. GetFielParameters turns stored FIEL data into download parameters, decrypting the
 * password and making sure a token is present first. Only GetListAllCompaniesAdd and
 * GetFielParameters catch exceptions, handing them to ExceptionManager and returning null; the
 * other methods let failures propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Common.Security;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using SyvaTec.Utils;
using IxreNex.Abstractions.Orchestrator;
using IOrchestrator = IxreNex.Abstractions.Orchestrator.IOrchestrator;
using ExceptionManager = IxreNex.Common.ExceptionManager;
using EncryptAndDecrypt = IxreNex.Common.Security.EncryptAndDecrypt;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Implementación concreta de IOrchestrator que delega a los componentes del Core.
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        public async Task<List<string>> GetListAllCompaniesAdd(Guid CompanyGuid)
        {
            try
            {
                // Loads every company the ADD sender reports and keeps those whose CompanyGuid
                // equals the argument. The result holds their RFC values, so a GUID with no match
                // gives an empty list.
                var stReportCompanies = (await _addDocumentSender.GetCompaniesExistsInADDAsync()).Where(c => c.CompanyGuid == CompanyGuid).Select(c => c.RFC).ToList();

                return stReportCompanies;
            }
            catch (Exception ex)
            {
                // The exception is handed to ExceptionManager and swallowed here.
                ExceptionManager.ManageException(ex);

                // Returns null despite the non-nullable return type, so callers must tell a
                // failure (null) apart from "no companies" (empty list).
                return null!;
            }
        }

        public async Task<List<RequestStatusSummary>?> GetRequestsForCompany(string rfc, Guid companyGuid)
        {
            var requests = await _queryService.GetAllRequestByCompany(rfc, companyGuid);

            // A null answer from the query service becomes an empty list, so this method does not
            // pass that null on.
            if (requests == null)
                return new List<RequestStatusSummary>();

            // Status matching is an exact string comparison. For example, a request with "200" is
            // skipped, but " 200" or a null status is kept, because HashSet.Contains(null) is
            // false here.
            var doneStatuses = new HashSet<string> { "3", "90", "200" };
            var result = new List<RequestStatusSummary>();
            foreach (var r in requests)
            {
                if (doneStatuses.Contains(r.EstatusDescarga)) continue;
                // The remaining requests are copied field by field, and the two progress values
                // are turned into strings.
                result.Add(new RequestStatusSummary
                {
                    Id = r.Id,
                    DownloadGuid = r.DownloadGUID,
                    EstatusDescarga = r.EstatusDescarga,
                    TotalDocumentos = r.TotalDocumentos,
                    TotalRecibidos = r.TotalRecibidos,
                    TotalEmitidos = r.TotalEmitidos,
                    ProgressEmitidos = r.ProgressEmitidos.ToString(),
                    ProgressRecibidos = r.ProgressRecibidos.ToString()
                });
            }
            return result;
        }

        public async Task<List<DownloadReqDocument>> GetDocumentsForADD()
        {
            // Passes null as the sender's only argument.
            return await _addDocumentSender.GetAllDocumentsForADDAsync(null);
        }

        public async Task<List<DownloadReqDocument>> GetDownloadDetails(Guid guidCompany, Guid downloadGUID)
        {
            return await _queryService.GetAllDownloadDetails(guidCompany, downloadGUID);
        }

        public async Task<List<DownloadReqPackage>> GetDownloadPackages(string RFC, Guid guidCompany, Guid downloadGUID)
        {
            var packages = await _queryService.GetDownloadPackages(RFC, guidCompany, downloadGUID);

            return packages;
        }

        public async Task<List<DownloadReqPackage>> GetAllPackagesByCompany(string RFC, Guid guidCompany)
        {
            var packages = await _queryService.GetAllPackagesByCompany(RFC, guidCompany);

            return packages;
        }

        public async Task<IEnumerable<DownloadRequest>> GetAllRequestByCompany(string RFC, Guid guidCompany)
        {
            var listaRequest = await _queryService.GetAllRequestByCompany(RFC, guidCompany);

            return listaRequest;
        }

        public async Task<Dictionary<Guid, List<DownloadReqPackage>>> GetPackagesBatch(string RFC, Guid guidCompany, List<Guid> downloadGUIDs)
        {
            // Fetches packages for all listed download GUIDs in one call instead of one call per
            // GUID. The result is grouped in a dictionary keyed by Guid.
            var result = await _queryService.GetDownloadPackagesBatch(RFC, guidCompany, downloadGUIDs);
            return result;
        }

        /// <summary>
        /// When no arguments are given, paging defaults to page 1 with 50 rows, and the text
        /// filters default to empty strings. Every value is forwarded unchanged, so their meaning
        /// is set by the query service.
        /// </summary>
        public async Task<DownloadDetail> OnGetDownloadDetails(
            Guid guidCompany,
            Guid downloadGUID,
                int pageNumber = 1,
                int pageSize = 50,
                DateTime? fechaInicio = null,
                DateTime? fechaFin = null,
                string? tipoDocumento = "",
                string? filterText = "",
                int sortField = 0,
                string? sortOrder = "")
        {
            var result = await _queryService.GetDownloadDetails(
                    guidCompany,
                    downloadGUID,
                    pageNumber,
                    pageSize,
                    fechaInicio,
                    fechaFin,
                    tipoDocumento,
                    filterText,
                    sortField,
                    sortOrder
                );

            return result;
        }

        public async Task<List<CompaniesData>> GetListAllCompaniesADD()
        {
            var addResereport = await _addDocumentSender.GetCompaniesExistsInADDAsync();

            return addResereport;
        }

        /// <summary>
        /// Obtiene el FIEL de una empresa y convierte al formato requerido por el package downloader
        /// </summary>
        private async Task<CfdiDownloadParameter?> GetFielParameters(Guid CompanyGuid)
        {
            try
            {
                var fielData = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(CompanyGuid);

                // A company with no stored FIEL returns null before the token is touched.
                if (fielData == null) return null;

                // The token is refreshed only when Token_M is blank, so a token set earlier is
                // reused across calls. Whatever Token_M holds after this step is copied into the
                // result.
                if (string.IsNullOrWhiteSpace(AppKeyGenerator.Token_M))
                    AppKeyGenerator.UpdateToken(ProductType.Manual);

                // The key and certificate paths are passed as stored. The password is decrypted at
                // this point, so the returned object carries it in plain form.
                return new CfdiDownloadParameter
                {
                    PathKey = fielData.KeyFullPath,
                    PathCert = fielData.CertificateFullPath,
                    Password = EncryptAndDecrypt.Decrypt(fielData.Password),
                    Rfc = fielData.RFC,
                    Token = AppKeyGenerator.Token_M,
                    guidCompany = fielData.CompanyGuid
                };
            }
            catch (Exception ex)
            {
                // Any failure, including a failed decryption, is logged with this message and
                // yields null. Callers therefore see the same result as for a missing FIEL.
                ExceptionManager.ManageException(ex, "Problema al obtener parámetros de descarga", "");
                return null;
            }
        }
    }
}
