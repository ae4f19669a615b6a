/*
 * Reads and removes per-company download data held in concurrent in-memory caches keyed by company
 * GUID, returning copies as new lists. The single-company readers return nothing for companies
 * reported deleted, call AddCompany when the cache or repository lacks the company, and then read
 * the cache again. The all-company readers walk the company GUIDs supplied by DataRepoManager and
 * copy only caches that are already present and non-empty. Request deletion is queued through
 * EnqueueTask rather than done inline. Exceptions go to ExceptionManager, and each method returns
 * its list as it stood at that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Common;
using IxreNex.Models.Storage.Data;
using SyvaTec.Storage;

namespace IxreNex.XmlDownload
{
    public sealed partial class XmlRepositoryManager
    {
        /// <summary>
        /// Borra un request de las solicitudes que ha hecho el componente a los numeros de documentos
        /// </summary>
        /// <param name="request">Solicitud a borrar.</param>
        public async Task DeleteRequest(DownloadRequest request)
        {
            try
            {
                string companyGuid = request.guidCompany;
                // Returning early for a deleted company means AddCompany is never called for it
                // and nothing is queued.
                if (await SyvaTec.Storage.DataRepoManager.Instance.CompanyIsDeleted(companyGuid))
                {
                    return;
                    // No operar sobre repositorios de empresas eliminadas
                }
                // AddCompany runs when either the repository or the cache lacks the company, so
                // both are checked before the cache is touched.
                if ((!RequestRepo.ContainsKey(companyGuid) || !RequestCache.ContainsKey(companyGuid)))
                {
                    AddCompany(companyGuid);
                }
                // The update delegate hands back the existing inner dictionary unchanged, so a new
                // empty one is inserted only when the key is absent; this gives the indexer in the
                // queued delegate an entry to read.
                RequestCache.AddOrUpdate(companyGuid, new(), (key, existing) => existing);
                // The removal runs later through EnqueueTask, so the request may still be cached
                // when this method returns; TryRemove discards the removed value and does nothing
                // if the Id is not present.
                EnqueueTask(() => RequestCache[companyGuid].TryRemove(request.Id, out _));
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed; callers get no signal that the deletion was
                // not queued.
                IxreNex.Common.ExceptionManager.ManageException(ex, "DeleteRequest","");
            }
        }
        /// <summary>
        /// Obtiene los documentos faltantes de ser descargados en el componente.
        /// </summary>
        /// <returns> Regresa una lista de los documentos faltantes de descargar.</returns>
        public async Task<List<DownloadReqDocument>> GetAllDocuments()
        {
            List<DownloadReqDocument> reqDocuments = new List<DownloadReqDocument>();
            try
            {
                // Only companies in this list are read, and no deleted-company check or AddCompany
                // call is made, so companies whose documents are not cached contribute nothing.
                List<string> companysIds = await DataRepoManager.Instance.GetAllCompaniesGuid();
                foreach (string companyId in companysIds)
                {
                    if (DocumentCache.TryGetValue(companyId, out ConcurrentDictionary<Guid, DownloadReqDocument>? cDocument) && cDocument.Count > 0)
                    {
                        // Values are copied into the result, so later cache changes do not alter
                        // the returned list.
                        reqDocuments.AddRange(cDocument.Values.ToList());
                    }
                }

            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllDocuments","");
            }
            return reqDocuments;
        }
        /// <summary>
        /// Recupera la lista de documentos en caché o del repositorio si está vacío.
        /// </summary>
        /// <param name="companyGuid">Identificador de la empresa.</param>
        public async Task<List<DownloadReqDocument>> GetAllDocuments(string companyGuid)
        {
            List<DownloadReqDocument> reqDocuments = new List<DownloadReqDocument>();
            try 
            { 
                // A deleted company yields an empty list before any cache or repository access.
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid))
                {
                    return reqDocuments;
                    // No operar sobre repositorios de empresas eliminadas
                }
                // A non-empty cache is served directly, without checking the repository.
                if (DocumentCache.TryGetValue(companyGuid, out ConcurrentDictionary<Guid, DownloadReqDocument>? cDocument) && cDocument.Count > 0)
                {
                    reqDocuments = cDocument.Values.ToList();
                }
                else if (!DocumentCache.ContainsKey(companyGuid) || !DocumentRepo.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                    // The cache is read again after AddCompany, so any documents it placed there
                    // are returned on this same call.
                    if (DocumentCache.TryGetValue(companyGuid, out ConcurrentDictionary<Guid, DownloadReqDocument>? document) && document.Count > 0)
                    {
                        reqDocuments = document.Values.ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllDocuments","");
            }
            return reqDocuments;
        }


        /// <summary>
        /// Recupera la lista de paquetes en caché de todas las empresas.
        /// </summary>
        public async Task<List<DownloadReqPackage>> GetAllPackages()
        {
            List<DownloadReqPackage> downloads = new List<DownloadReqPackage>();
            try
            {
                // Same walk as the all-company document read, over package caches; companies not
                // yet cached are skipped.
                List<string> companysIds = await DataRepoManager.Instance.GetAllCompaniesGuid();
                foreach (string companyId in companysIds)
                {
                    if (PackageCache.TryGetValue(companyId, out ConcurrentDictionary<int, DownloadReqPackage>? cDownload) && cDownload.Count > 0)
                    {
                        downloads.AddRange(cDownload.Values.ToList());
                    }
                }

            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllPackages","");
            }
            return downloads;
        }
        /// <summary>
        /// Recupera la lista de paquetes en caché o del repositorio si está vacío.
        /// </summary>
        /// <param name="companyGuid">Identificador de la empresa.</param>
        public async Task<List<DownloadReqPackage>> GetAllPackages(string companyGuid)
        {
            List<DownloadReqPackage> downloads = new List<DownloadReqPackage>();
            try
            {
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid))
                {
                    return downloads;
                    // No operar sobre repositorios de empresas eliminadas
                }
                // Same cache-first logic as the single-company document read, applied to package
                // caches keyed by int.
                if (PackageCache.TryGetValue(companyGuid, out ConcurrentDictionary<int, DownloadReqPackage>? cDownload) && cDownload.Count > 0)
                {
                    downloads = cDownload.Values.ToList();
                }
                else if (!PackageCache.ContainsKey(companyGuid) || !PackageRepo.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                    if (PackageCache.TryGetValue(companyGuid, out ConcurrentDictionary<int, DownloadReqPackage>? download) && download.Count > 0)
                    {
                        downloads = download.Values.ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllPackages(string companyGuid)","");
            }
            return downloads;
        }
        /// <summary>
        /// Optiene todos los paquetes de una descarga de la empresa
        /// </summary>
        /// <param name="downloadGUID">Identificador de la descarga.</param>
        /// <param name="companyGuid">Identificador de la empresa.</param>
        public async Task<List<DownloadReqPackage>> GetAllPackagesByDownloadGuid(Guid downloadGUID, string companyGuid)
        {
            List<DownloadReqPackage> downloads = new List<DownloadReqPackage>();
            try
            {
                // Only an already-cached, non-empty package set is searched; there is no
                // deleted-company check and no AddCompany call, so an uncached company yields an
                // empty list.
                if (PackageCache.TryGetValue(companyGuid, out ConcurrentDictionary<int, DownloadReqPackage>? cDownload) && cDownload.Count > 0 &&
                    cDownload.TryWhere(k => k.downloadGUID == downloadGUID, out List<DownloadReqPackage> resultDownload))
                {
                    // The list from TryWhere is used as the result only when TryWhere reports
                    // success; otherwise the empty list is returned.
                    downloads = resultDownload;
                }

            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllPackagesByDownloadGuid", "");
            }
            return downloads;
        }
        /// <summary>
        /// Optiene todos los request de un rfc
        /// </summary>
        /// <param name="rfc">RFC del propietario de las solicitudes.</param>
        public async Task<List<DownloadRequest>> GetAllRequestByRfc(string rfc)
        {
            List<DownloadRequest> requests = new List<DownloadRequest>();
            try
            {
                // Every company's request cache is searched because the requests are selected by
                // owner RFC, not by company.
                List<string> companysIds = await DataRepoManager.Instance.GetAllCompaniesGuid();
                foreach (string companyId in companysIds)
                {
                    // Matches from several companies are appended in the order of the company
                    // list, so one RFC can collect requests across companies.
                    if (RequestCache.TryGetValue(companyId, out ConcurrentDictionary<Guid, DownloadRequest>? cRequest) && cRequest.Count > 0
                        && cRequest.TryWhere(r => r.owner == rfc, out List<DownloadRequest> resultRequest))
                    {
                        requests.AddRange(resultRequest);
                    }
                }

            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllRequestByRfc","");
            }
            return requests;
        }
    }
}
