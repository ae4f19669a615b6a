/*
 * Process-wide singleton that keeps, per company GUID, one LiteDB reader each for requests,
 * packages and documents, plus in-memory dictionaries loaded from them, and answers reads from
 * those dictionaries. Startup loads every company returned by GetCompaniesGuidWithFIEL. A company
 * that appears later is added on demand by the request and package getters through AddCompany.
 * Separately, a single background consumer runs queued actions one at a time in enqueue order.
 * Errors are logged through ExceptionManager and swallowed, so callers get empty lists instead of
 * exceptions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.DataStorage;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace SyvaTec.Storage
{
    public sealed class XmlRepositoryManager
    {
        /// <summary>
        /// Storage readers keyed by company GUID, filled together for all three kinds. The cache
        /// loaders index these maps directly, so a company missing here makes a cache load throw.
        /// </summary>
        private ConcurrentDictionary<string, DownloadReqDb> RequestRepo = new ConcurrentDictionary<string, DownloadReqDb>();
        private ConcurrentDictionary<string, DownloadReqPackagesDb> PackageRepo = new ConcurrentDictionary<string, DownloadReqPackagesDb>();
        private ConcurrentDictionary<string, DownloadReqDocumentsDb> DocumentRepo = new ConcurrentDictionary<string, DownloadReqDocumentsDb>();

        /// <summary>
        /// Per-company snapshots, with requests keyed by DownloadGUID and packages and documents by
        /// Id. TryAdd keeps an inner dictionary that already exists, so a second load for the same
        /// company leaves the first snapshot in place.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>> RequestCache = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>>();
        private ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>> PackageCache = new ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>>();
        private ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqDocument>> DocumentCache = new ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqDocument>>();

        /// <summary>
        /// Unbounded first-in, first-out queue of work items, drained by the consumer started in
        /// the constructor.
        /// </summary>
        BlockingCollection<Action> taskQueue = new BlockingCollection<Action>();

        private static readonly Lazy<XmlRepositoryManager> lazyInstance = new Lazy<XmlRepositoryManager>(() => new XmlRepositoryManager());
        public static XmlRepositoryManager Instance => lazyInstance.Value;

        /// <summary>
        /// The task from InitializeRepos is not awaited, so Instance can be handed out before the
        /// caches are filled, and lookups in that window may find no entry.
        /// </summary>
        private XmlRepositoryManager()
        {
            InitializeRepos();
            StartConsumer();
        }

        private void StartConsumer()
        {
            // The loop blocks while the queue is empty and ends only when adding is marked
            // complete. An item that throws is logged with its delegate target, and the next item
            // still runs.
            Task.Run(() =>
            {
                foreach (var workItem in taskQueue.GetConsumingEnumerable())
                {
                    try
                    {
                        workItem();
                    }
                    catch (Exception e)
                    {
                        IxreNex.Common.ExceptionManager.ManageException(e, $"XmlRepositoryManager. Error Saving data: {workItem.Target?.ToString()}", "");
                    }
                }
            });
        }

        /// <summary>
        /// The action runs later on the consumer thread, after all earlier items, so the caller
        /// gets no completion signal and no exception from it.
        /// </summary>
        public void EnqueueTask(Action task)
        {
            taskQueue.Add(task);
        }

        /// <summary>
        /// Repositories must exist before the caches load, because the cache step indexes the repo
        /// maps directly; that is why the two awaits run in this order.
        /// </summary>
        public async Task InitializeRepos()
        {
            await CreateRepos().ConfigureAwait(false);
            await InitializeCachesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Follows the startup order for a single company: create the readers, then load the
        /// caches. Both steps tolerate a company that is already present.
        /// </summary>
        public void AddCompany(string companyGuid)
        {
            CreateRepo(companyGuid);
            InitializeCache(companyGuid);
        }

        /// <summary>
        /// For each company that has FIEL, creates its local repositories.
        /// </summary>
        private async Task CreateRepos()
        {
            try
            {
                // An exception anywhere in this loop ends it, so companies after the failing one
                // get no readers.
                var comps = await DataRepoManager.Instance.GetCompaniesGuidWithFIEL().ConfigureAwait(false);
                foreach (var company in comps)
                {
                    RequestRepo.TryAdd(company, new DownloadReqDb(company));
                    PackageRepo.TryAdd(company, new DownloadReqPackagesDb(company));
                    DocumentRepo.TryAdd(company, new DownloadReqDocumentsDb(company));
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "CreateRepos", "");
            }
        }

        private void CreateRepo(string companyGuid)
        {
            try
            {
                var reqData = new DownloadReqDb(companyGuid);
                RequestRepo.TryAdd(companyGuid, reqData);
                PackageRepo.TryAdd(companyGuid, new DownloadReqPackagesDb(companyGuid));
                DocumentRepo.TryAdd(companyGuid, new DownloadReqDocumentsDb(companyGuid));
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "CreateRepo", "");
            }
        }

        private async Task InitializeCachesAsync()
        {
            try
            {
                var comps = await DataRepoManager.Instance.GetCompaniesGuidWithFIEL().ConfigureAwait(false);
                foreach (var company in comps)
                {
                    // Any throw here ends the loop and leaves later companies uncached. That
                    // includes a company missing from the repo maps and a duplicate DownloadGUID
                    // or Id in ToDictionary.
                    var requests = RequestRepo[company].GetAllData();
                    var packages = PackageRepo[company].GetAll();
                    var documents = DocumentRepo[company].GetAllData();

                    //update caches
                    RequestCache.TryAdd(company, new ConcurrentDictionary<Guid, DownloadRequest>(requests.ToDictionary(x => x.DownloadGUID)));
                    PackageCache.TryAdd(company, new ConcurrentDictionary<int, DownloadReqPackage>(packages.ToDictionary(x => x.Id)));
                    DocumentCache.TryAdd(company, new ConcurrentDictionary<int, DownloadReqDocument>(documents.ToDictionary(x => x.Id)));
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "InitializeCaches", "");
            }
        }

        private void InitializeCache(string companyGuid)
        {
            try
            {
                // Loads only when at least one of the three caches lacks the company. TryAdd then
                // leaves any cache that already had it untouched, so only the missing ones take
                // the fresh data.
                if (!RequestCache.ContainsKey(companyGuid) || !PackageCache.ContainsKey(companyGuid) || !DocumentCache.ContainsKey(companyGuid))
                {
                    var requests = RequestRepo[companyGuid].GetAllData();
                    var packages = PackageRepo[companyGuid].GetAll();
                    var documents = DocumentRepo[companyGuid].GetAllData();

                    //update caches
                    RequestCache.TryAdd(companyGuid, new ConcurrentDictionary<Guid, DownloadRequest>(requests.ToDictionary(x => x.DownloadGUID)));
                    PackageCache.TryAdd(companyGuid, new ConcurrentDictionary<int, DownloadReqPackage>(packages.ToDictionary(x => x.Id)));
                    DocumentCache.TryAdd(companyGuid, new ConcurrentDictionary<int, DownloadReqDocument>(documents.ToDictionary(x => x.Id)));
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "InitializeCache(string companyGuid)", "");
            }
        }

        public async Task<List<DownloadRequest>> GetAllRequests(string companyGuid)
        {
            var requests = new List<DownloadRequest>();

            try
            {
                // A deleted company yields an empty list before any cache lookup.
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                {
                    return requests;
                }

                // Values.ToList copies a snapshot, so later cache changes do not affect the
                // returned list.
                if (RequestCache.TryGetValue(companyGuid, out var requestCompayCache) && requestCompayCache.Count > 0)
                {
                    requests = requestCompayCache.Values.ToList();
                }
                else
                {
                    // A cached but empty entry falls through with an empty result and no reload.
                    // Only a company absent from the cache is added and then read again.
                    if (!RequestCache.ContainsKey(companyGuid))
                    {
                        AddCompany(companyGuid);

                        if (RequestCache.TryGetValue(companyGuid, out var newRequestCompayCache) && newRequestCompayCache.Count > 0)
                        {
                            requests = newRequestCompayCache.Values.ToList();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllRequests(string companyGuid)", "");
            }

            return requests;
        }

        public async Task<List<DownloadReqPackage>> GetAllPackages(string companyGuid)
        {
            var packages = new List<DownloadReqPackage>();

            try
            {
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                {
                    return packages;
                }

                if (PackageCache.TryGetValue(companyGuid, out var packageCompanyCache) && packageCompanyCache.Count > 0)
                {
                    packages = packageCompanyCache.Values.ToList();
                }
                else
                {
                    // Unlike the request getter, this also calls AddCompany when the company has
                    // no package reader, even if its cache entry exists.
                    if (!PackageCache.ContainsKey(companyGuid) || !PackageRepo.ContainsKey(companyGuid))
                    {
                        AddCompany(companyGuid);

                        if (PackageCache.TryGetValue(companyGuid, out var newPackageCompanyCache) && newPackageCompanyCache.Count > 0)
                        {
                            packages = newPackageCompanyCache.Values.ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllPackages(string companyGuid)", "");
            }

            return packages;
        }

        /// <summary>
        /// Synchronous and cache-only, with no deleted-company check and no on-demand load, so a
        /// company not yet cached returns an empty list.
        /// </summary>
        public List<DownloadReqDocument> GetAllDocumentsByPackageId(string companyGuid, int packageId)
        {
            var documents = new List<DownloadReqDocument>();

            try
            {
                if (DocumentCache.TryGetValue(companyGuid, out var documentCompanyCache) && documentCompanyCache.Count > 0 && documentCompanyCache.TryWhere(x => x.PackageId == packageId, out var docs))
                {
                    // Ordered by FechaEmision ticks ascending, so the earliest-issued document
                    // comes first.
                    documents.AddRange(docs.OrderBy(d => d.FechaEmision.Ticks));
                }
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "GetAllDocumentsByPackageId", "");
            }

            return documents;
        }
    }
}
