using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyvaTec.Storage;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload
{
    public sealed partial class XmlRepositoryManager
    {
        // Add or update a request
        public async Task SaveRequest(DownloadRequest request)
        {
            try
            {
                // Deleted companies are skipped before anything is cached or queued.
                if(await DataRepoManager.Instance.CompanyIsDeleted(request.guidCompany).ConfigureAwait(false))
                    return;

                // Add company if not exists
                string companyGuid = request.guidCompany;
                // The company is registered when either its repository entry or its cache entry is
                // missing.
                if (!RequestRepo.ContainsKey(companyGuid) || !RequestCache.ContainsKey(companyGuid))
                    AddCompany(companyGuid);

                // Get max id, if there are any
                int id = 0;
                // The new id is one more than the largest existing id. For example, cached ids
                // 3 and 7 give 8, and an empty or missing company map gives 0.
                if (RequestCache.TryGetValue(companyGuid, out var value) && value.Count != 0)
                    id = value.Values.ToList().Select(temp => temp.Id).Max() + 1;

                request.Id = id;
                // When the company key already exists, the update factory stores the request in the
                // existing map; otherwise the company entry is created here with the request.
                RequestCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<Guid, DownloadRequest>([new KeyValuePair<Guid, DownloadRequest>(request.DownloadGUID, request)]), (_, existing) => { existing[request.DownloadGUID] = request; return existing; });

                // Enqueue task
                EnqueueTask(() =>
                { 
                });
            }
            catch (Exception e)
            {
                // Exceptions are handed to ExceptionManager and not rethrown, so the returned task
                // completes normally even on failure.
                ExceptionManager.ManageException(e, "SaveRequest");
            }
        }

        // Add or update a document
        public async Task UpdateDocument(DownloadReqDocument document)
        {
            try
            {
                if(await DataRepoManager.Instance.CompanyIsDeleted(document.GuidCompany).ConfigureAwait(false))
                    return;

                // Add company if not exists
                string companyGuid = document.GuidCompany;
                if (!DocumentRepo.ContainsKey(companyGuid) || !DocumentCache.ContainsKey(companyGuid))
                    AddCompany(companyGuid);

				// When the company key already exists, the update factory stores the incoming
				// document in the existing map; otherwise this call creates the company entry
				// with it.
				DocumentCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<Guid, DownloadReqDocument>([new KeyValuePair<Guid, DownloadReqDocument>(document.Id, document)]), (_, existing) => { existing[document.Id] = document; return existing; });

                // Get document from cache
                DownloadReqDocument cachedDocument = GetDocumentById(document.GuidCompany, document.Id);

                // The first branch runs only if the document is cached, the incoming status is not
                // Error, and the cached status is not Detenido. Any other case, including a
                // missing cache entry, takes the else branch.
                if (cachedDocument is not null && document.EstatusDescarga != EDownloadProgress.Error.ToString() && cachedDocument.EstatusDescarga != EDownloadProgress.Detenido.ToString())
                {
                    // Enqueue task
                    EnqueueTask(() =>
                    {
                    });
                }
                else
                {
                    EnqueueTask(() =>
                    {
                    });
                }
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "UpdateDocument");
            }
        }

        // Add or update a download request package
        public async Task UpdatePackage(DownloadReqPackage package)
        {
            try
            {
                if(await DataRepoManager.Instance.CompanyIsDeleted(package.GuidCompany).ConfigureAwait(false))
                    return;

                // Add company if not exists
                string companyGuid = package.GuidCompany;
                if (!PackageRepo.ContainsKey(companyGuid) || !PackageCache.ContainsKey(companyGuid))
                    AddCompany(companyGuid);

                // When the company key already exists, the incoming package is stored in the
                // existing package map; otherwise this call creates the company entry with it.
                PackageCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<int, DownloadReqPackage>([new KeyValuePair<int, DownloadReqPackage>(package.Id, package)]), (_, existing) => { existing[package.Id] = package; return existing; });

                // Get package from cache
                DownloadReqPackage cachedPackage = GetPackage(package.GuidCompany, package.Id);

                // A null cached package, an incoming Error status, or a cached Detenido status all
                // fall through to the else branch.
                if(cachedPackage is not null && package.EstatusDescarga != EDownloadProgress.Error.ToString() && cachedPackage.EstatusDescarga != EDownloadProgress.Detenido.ToString())
                {
                    // Enqueue task
                    EnqueueTask(() =>
                    {
                    });
                }
                else
                {
                    EnqueueTask(() =>
                    {
                    });
                }
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "Error durante actualizacion de paquete en repositorio", "");
            }
        }

        /// <summary>
        /// This only updates a package that is already cached and does nothing otherwise. It copies
        /// the four progress fields onto the cached instance before saving it back.
        /// </summary>
        public async Task UpdatePackageProgress(DownloadReqPackage oldPackage)
        {
            var package = GetPackage(oldPackage.GuidCompany, oldPackage.Id);
            if (package != null) {
                package.DocumentosCompletados = oldPackage.DocumentosCompletados;
                package.TotalDocumentos = oldPackage.TotalDocumentos;
                package.MetadataDescargada = oldPackage.MetadataDescargada;
                package.EstatusDescarga = oldPackage.EstatusDescarga;

                // UpdatePackage catches its own exceptions, so failures here are not passed to the
                // caller.
                await UpdatePackage(package);
            }
        }

        // Add or update a download request
        public async Task UpdateRequest(DownloadRequest request)
        {
            try
            {
                if(await DataRepoManager.Instance.CompanyIsDeleted(request.guidCompany).ConfigureAwait(false))
                    return;

                // Add company if not exists
                string companyGuid = request.guidCompany;
                if (!RequestRepo.ContainsKey(companyGuid) || !RequestCache.ContainsKey(companyGuid))
                    AddCompany(companyGuid);

                RequestCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<Guid, DownloadRequest>([new KeyValuePair<Guid, DownloadRequest>(request.DownloadGUID, request)]), (_, existing) => { existing[request.DownloadGUID] = request; return existing; });

                // Get request from cache
                DownloadRequest cachedRequest = GetRequest(request.guidCompany, request.DownloadGUID);

                // A request missing from the cache is not Detenido, so its update takes the first
                // branch.
                if (request.EstatusDescarga != EDownloadProgress.Error.ToString() && cachedRequest?.EstatusDescarga != EDownloadProgress.Detenido.ToString())
                {
                    // Enqueue task
                    EnqueueTask(() =>
                    {
                    });
                }
                else
                {
                    EnqueueTask(() =>
                    {
                        LoggingManager.Instance.Log($"Request {request.DownloadGUID} quitado del repositorio cancelado", "yellow", true, $"{request.DownloadGUID}-cancelled");
                    });
                }
            }
            catch (Exception e)
            {
                ExceptionManager.ManageException(e, "Error durante actualizacion de request en repositorio","");
            }
        }
    }
}
