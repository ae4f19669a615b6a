/*
 * Keeps one set of repositories and in-memory caches for download requests, packages and documents
 * per company, keyed by the company GUID string. CreateRepos registers a repository of each kind
 * and empty caches for every company, and InitializeCachesAsync then loads cache contents from
 * those repositories, so InitializeStorage runs them in that order. Each save method returns early
 * for a deleted company, calls AddCompany when the company is not registered, upserts the cache,
 * and passes the repository write to EnqueueTask. GetOverallRequestStatus runs a task per company
 * and gathers each company's last request status.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Storage;
using SyvaTec.Storage.Descargas;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.DTOs.Descargas;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Storage.SAT;

namespace IxreNex.XmlDownload
{
    public sealed partial class XmlRepositoryManager
    {
        /// <summary>
        /// Indexing these dictionaries with a company that was never registered throws
        /// KeyNotFoundException, which is why the save methods check ContainsKey and call
        /// AddCompany first.
        /// </summary>
        public ConcurrentDictionary<string, DownloadRequestRepository> RequestRepo = new ConcurrentDictionary<string, DownloadRequestRepository>();
        public ConcurrentDictionary<string, DownloadReqPackagesRepository> PackageRepo = new ConcurrentDictionary<string, DownloadReqPackagesRepository>();
        public ConcurrentDictionary<string, DownloadReqDocumentsRepository> DocumentRepo = new ConcurrentDictionary<string, DownloadReqDocumentsRepository>();

        // Caches
        public ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>> RequestCache = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>>();
        /// <summary>
        /// Package keys are the int Id that SavePackage assigns, not a GUID.
        /// </summary>
        public ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>> PackageCache = new ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>>();
        public ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadReqDocument>> DocumentCache = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadReqDocument>>();
        /// <summary>
        /// A single lock shared by all companies, so package id assignment for any company is
        /// serialized with every other.
        /// </summary>
        private readonly object packageIdLock = new object();

 
        public async Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus()
        {
            var overall = new ConcurrentBag<CompanyDownloadRequestStatus>();
            var semaphore = new SemaphoreSlim(10);
            try
            {
                // Each company gets its own Task.Run, so a company missing from any repository
                // dictionary throws inside its task and the error surfaces at WhenAll.
                List<Task> tasks = (await DataRepoManager.Instance.GetAllCompaniesGuid().ConfigureAwait(false)).Select(company => Task.Run(async () =>
                    {
                        RequestRepo[company].GetCompanyCountDownloadRequestStatus();
                        PackageRepo[company].GetCompanyCountDownloadReqPackageStatus();
                        DocumentRepo[company].GetCompanyCountDownloadReqDocumentStatus();
                        // ConcurrentBag is used because tasks add to it concurrently; the returned
                        // list is therefore not in company order.
                        overall.Add(await GetLastRequestStatus(company).ConfigureAwait(false));
                    })).ToList();

                await Task.WhenAll(tasks);
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so callers still see the failure.
                ExceptionManager.ManageException(ex, "GetOverallRequestStatus");
                throw;
            }

            return overall.ToList();
        }


        public async Task InitializeCachesAsync()
        {
            try
            {
                // Only companies returned by GetCompaniesGuidWithFIEL are loaded; other companies
                // keep the empty caches created by CreateRepos.
                foreach (var company in await DataRepoManager.Instance.GetCompaniesGuidWithFIEL().ConfigureAwait(false))
                {
                    var requestData = RequestRepo[company].GetAllData();
                    var packageData = PackageRepo[company].GetAll();
                    var documentData = DocumentRepo[company].GetAllData();

                    // Each assignment replaces the company's whole inner cache. ToDictionary
                    // throws on a duplicate key, and because the catch below does not rethrow,
                    // that company's later caches and all later companies are left as they were.
                    RequestCache[company] = new ConcurrentDictionary<Guid, DownloadRequest>(requestData.ToDictionary(x => x.DownloadGUID));
                    PackageCache[company] = new ConcurrentDictionary<int, DownloadReqPackage>(packageData.ToDictionary(x => x.Id));
                    DocumentCache[company] = new ConcurrentDictionary<Guid, DownloadReqDocument>(documentData.ToDictionary(x => x.Id));
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "InitializeCaches");
            }
        }

        public async Task InitializeStorage()
        {
            // Repositories must exist before InitializeCachesAsync reads from them by company key.
            await CreateRepos().ConfigureAwait(false);
            await InitializeCachesAsync().ConfigureAwait(false);
        }

        public async Task SaveRequest(DownloadRequest request)
        {
            var companyGuid = request.GuidCompany;
            if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
            {
                return;
            }

            // A company missing from either the repository or the cache dictionary is enough to
            // trigger AddCompany.
            if (!RequestRepo.ContainsKey(companyGuid) || !RequestCache.ContainsKey(companyGuid))
            {
                AddCompany(companyGuid);
            }

            // If the company has no inner cache yet, one is created holding only this request;
            // otherwise the request is inserted or replaces the entry with the same DownloadGUID.
            RequestCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<Guid, DownloadRequest>(new[] { new KeyValuePair<Guid, DownloadRequest>(request.DownloadGUID, request) }), (_, cache) =>
            {
                cache.AddOrUpdate(request.DownloadGUID, request, (_, _) => request);
                return cache;
            });

            // The cache is updated before the repository write is queued, so readers can see the
            // request before it is stored. Unlike the other save methods, exceptions here
            // propagate to the caller.
            EnqueueTask(() => RequestRepo[companyGuid].Save(request));
        }

        public async Task SavePackage(DownloadReqPackage package)
        {
            try
            {
                var companyGuid = package.GuidCompany;
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                {
                    return;
                }

                if (!PackageRepo.ContainsKey(companyGuid) || !PackageCache.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                }

                lock (packageIdLock)
                {
                // Ids start at 0 for a company with no cached packages. Example: cached ids 0, 1
                // and 4 give a new id of 5; gaps are never reused.
                int packageId = 0;
                if (PackageCache.TryGetValue(companyGuid, out var packages) && packages.Count != 0)
                { 
                    // The new id comes from the cache only, so cache and id computation must stay
                    // inside the lock to avoid two packages receiving the same id.
                    packageId = packages.Values.ToList().Max(temp => temp.Id) + 1;
                }
                package.Id = packageId;


                // Because the id is fresh, this normally inserts; the update branch only replaces
                // an entry if the cache already held that id.
                PackageCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<int, DownloadReqPackage>(new[] { new KeyValuePair<int, DownloadReqPackage>(package.Id, package) }), (_, cache) =>
                {
                    cache.AddOrUpdate(package.Id, package, (_, _) => package);
                    return cache;
                });
                }

                // The repository write is queued outside the lock, after the package already
                // carries its assigned id.
                EnqueueTask(() => PackageRepo[companyGuid].Save(package));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "SavePackage");
            }
        }

        public async Task SaveDocument(DownloadReqDocument document)
        {
            try
            {
                var companyGuid = document.GuidCompany;
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                {
                    return;
                }

                if (!DocumentRepo.ContainsKey(companyGuid) || !DocumentCache.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                }

                // Documents are keyed by their own Id, so saving a document with an existing Id
                // overwrites the cached one.
                DocumentCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<Guid, DownloadReqDocument>(new[] { new KeyValuePair<Guid, DownloadReqDocument>(document.Id, document) }), (_, cache) =>
                {
                    cache.AddOrUpdate(document.Id, document, (_, _) => document);
                    return cache;
                });

                EnqueueTask(() => DocumentRepo[companyGuid].Save(document));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "SaveDocument");
            }
        }

        public async Task SaveDocuments(string companyGuid, List<DownloadReqDocument> documents)
        {
            try
            {
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                {
                    return;
                }

                if (!DocumentRepo.ContainsKey(companyGuid) || !DocumentCache.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                }

                // Documents are upserted one at a time, so when the list holds the same Id twice
                // the later one stays in the cache.
                foreach (var document in documents)
                {
                    DocumentCache.AddOrUpdate(companyGuid, new ConcurrentDictionary<Guid, DownloadReqDocument>(new[] { new KeyValuePair<Guid, DownloadReqDocument>(document.Id, document) }), (_, cache) =>
                    {
                        cache.AddOrUpdate(document.Id, document, (_, _) => document);
                        return cache;
                    });
                }

                // The whole list is handed to the repository in a single Save call rather than one
                // call per document.
                EnqueueTask(() => DocumentRepo[companyGuid].Save(documents));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "SaveDocuments");
            }
        }

        public async Task CreateRepos()
        {
            // All companies are used here, including those without FIEL, so every company gets
            // repositories and caches.
            List<string> companys = await DataRepoManager.Instance.GetAllCompaniesGuid().ConfigureAwait(false);

            foreach (var company in companys)
            {
                // The company's folder is created before its repositories are constructed.
                ExceptionManager.CreateFolderIfNotExists(company);
                DownloadRequestRepository requestrepo = new DownloadRequestRepository(company);
                DownloadReqPackagesRepository packagerepo = new DownloadReqPackagesRepository(company);
                DownloadReqDocumentsRepository documentrepo = new DownloadReqDocumentsRepository(company);

                // TryAdd keeps any repository already registered for the company, so calling
                // CreateRepos again discards the newly built instances instead of replacing
                // existing ones.
                RequestRepo.TryAdd(company, requestrepo);
                PackageRepo.TryAdd(company, packagerepo);
                DocumentRepo.TryAdd(company, documentrepo);


                // These empty caches let save methods and lookups work for companies that
                // InitializeCachesAsync does not load.
                RequestCache.TryAdd(company, new ConcurrentDictionary<Guid, DownloadRequest>());
                PackageCache.TryAdd(company, new ConcurrentDictionary<int, DownloadReqPackage>());
                DocumentCache.TryAdd(company, new ConcurrentDictionary<Guid, DownloadReqDocument>());
            }

        }
    }
}
