/*
 * Keeps, per company key, three download stores (requests, packages, documents) and in-memory
 * dictionaries that mirror them, and offers reads and field-by-field updates over both.
 * Construction builds the stores from the company settings and fills the caches from each store.
 * It then starts one background consumer that runs queued actions one at a time. Writes change the
 * cache at once and queue the store save or removal, so cache readers see a change before it is
 * persisted, and persisted writes keep the order they were queued in. Lookups by key or Id read
 * only the caches, while GetAllRequests and GetAllPackages read the stores directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Models.Storage.Descargas;
using SyvaTec.Storage;
using IxreNex.Models.Connect;
using IxreNex.Models.Auth;


namespace IxreNex.XmlDownload
{
    public sealed partial class XmlRepositoryManager
    {
        #region Singleton
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once even when first accessed from
        /// several threads, so the constructor runs a single time, and with it the cache load and
        /// the consumer start.
        /// </summary>
        private static readonly Lazy<XmlRepositoryManager> lazyInstance = new Lazy<XmlRepositoryManager>(() => new XmlRepositoryManager());
        public static XmlRepositoryManager Instance => lazyInstance.Value;
        #endregion

        #region Data Repo
        /// <summary>
        /// Every write path reaches these stores through the indexer with the company key, which
        /// throws KeyNotFoundException for a company that was never added.
        /// </summary>
        private ConcurrentDictionary<string, DownloadReqDb> RequestRepo;
        private ConcurrentDictionary<string, DownloadReqPackagesDb> PackageRepo;
        private ConcurrentDictionary<string, DownloadReqDocumentsDb> DocumentRepo;

        // Optional cache to serve multideploy status queries without hitting I/O.
        private ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>> RequestCache;
        /// <summary>
        /// Package entries are keyed by their Id, while requests are keyed by DownloadGUID;
        /// GetPackage and UpdatePackage rely on this Id key.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>> PackageCache;
        private ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadReqDocument>> DocumentCache;



        //********************************************
        // Cola para desacoplar operaciones de E/S
        //********************************************
        private BlockingCollection<Action> taskQueue;
        #endregion


        private XmlRepositoryManager()
        {
            RequestRepo = new ConcurrentDictionary<string, DownloadReqDb>();
            PackageRepo = new ConcurrentDictionary<string, DownloadReqPackagesDb>();
            DocumentRepo = new ConcurrentDictionary<string, DownloadReqDocumentsDb>();

            RequestCache = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadRequest>>();
            PackageCache = new ConcurrentDictionary<string, ConcurrentDictionary<int, DownloadReqPackage>>();
            DocumentCache = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadReqDocument>>();

            // The queue is unbounded, so EnqueueTask never blocks the caller; the default backing
            // queue is first-in first-out.
            taskQueue = new BlockingCollection<Action>();

            // InitializeRepos is not awaited, but CreateRepos and InitializeCachesAsync contain no
            // await, so the whole load runs synchronously here, before the consumer starts and
            // before Instance returns.
            InitializeRepos();
            StartConsumer();
        }

        private void StartConsumer()
        {
            Task.Run(() =>
            {
                // GetConsumingEnumerable blocks while the queue is empty and yields actions in the
                // order they were added; because one loop runs them, queued saves never overlap
                // and they land in enqueue order.
                foreach (var action in taskQueue.GetConsumingEnumerable())
                {
                    // Each action gets its own catch, so a failing save is logged and the loop
                    // keeps going; without it the exception would end the consumer task and no
                    // later queued work would run.
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        ExceptionManager.ManageException(e, $"XmlRepositoryManager. Error Saving data: {action.Target.ToString()}");
                    }
                }
            });
        }

        public void EnqueueTask(Action task)
        {
            // Returns at once and the action runs later on the consumer thread; objects captured
            // by the action are read when it runs, not when it is queued.
            taskQueue.Add(task);
        }


        /// <summary><para> Description: </para> 
        /// Función que crea e inicializa repositorios y cache. <Br/>
        /// </summary>
        public async Task InitializeRepos()
        {
            // Stores must exist before the caches are built, because InitializeCache reads every
            // company's data through the store dictionaries.
            await CreateRepos();

            await InitializeCachesAsync();
        }

        /// <summary>
        /// Registers a company at runtime on the calling thread: the stores are added first, since
        /// InitializeCache reads from them.
        /// </summary>
        public void AddCompany(string companyGuid)
        {
            CreateRepo(companyGuid);

            InitializeCache(companyGuid);
        }

        private async Task CreateRepos()
        {                      
            // The stores are driven by this company list, but the caches are later built from
            // RFCmanager's list, so a company found only in the latter has no store; its cache
            // load then throws and is logged in InitializeCache.
            List<Company> CompaniesList = ClientSettings.GetCompanies();

            foreach (var comp in CompaniesList)
            {
                // Each store is added only when missing, so calling this again keeps the existing
                // store objects, and no store object is built just to be discarded.
                if (!RequestRepo.ContainsKey(comp.companyGuid))
                {
                    RequestRepo.TryAdd(comp.companyGuid, new DownloadReqDb(comp.companyGuid));
                }
                if (!PackageRepo.ContainsKey(comp.companyGuid))
                {
                    PackageRepo.TryAdd(comp.companyGuid, new DownloadReqPackagesDb(comp.companyGuid));
                }
                if (!DocumentRepo.ContainsKey(comp.companyGuid))
                {
                    DocumentRepo.TryAdd(comp.companyGuid, new DownloadReqDocumentsDb(comp.companyGuid));
                }                
            }
        }
        private void CreateRepo(string companyGuid)
        {
            try
            {
                // TryAdd skips a company that is already present, yet each new store is still
                // constructed before that check.
                RequestRepo.TryAdd(companyGuid, new DownloadReqDb(companyGuid));
                PackageRepo.TryAdd(companyGuid, new DownloadReqPackagesDb(companyGuid));
                DocumentRepo.TryAdd(companyGuid, new DownloadReqDocumentsDb(companyGuid));
            }
            catch(Exception ex)
            {
                ExceptionManager.ManageException(ex, "CreateRepo");
            }
        }

        private async Task InitializeCachesAsync()
        {
            var Rfcs = RFCmanager.GetRfcs();

            // Runs from the last entry to the first; each call is independent, so the order only
            // changes which company is loaded first.
            for (int i = Rfcs.Count - 1; i >= 0; i--)
            {
                InitializeCache(Rfcs[i].companyGuid);
            }
        }

        private void InitializeCache(string companyGuid)
        {
            try
            { 
            
                // If any one of the three caches is missing, all three are reread, but TryAdd
                // keeps the ones already present; e.g. if only PackageCache lacks the company, the
                // fresh requests and documents are discarded and only the packages are added.
                if (
                    !RequestCache.ContainsKey(companyGuid) ||
                    !PackageCache.ContainsKey(companyGuid) ||
                    !DocumentCache.ContainsKey(companyGuid)
                    )
                {
                    // These reads use the store indexer, so a company missing any store throws
                    // here before any of its caches is added.
                    List<DownloadRequest> Requests = RequestRepo[companyGuid].GetAllData();

                    List<DownloadReqPackage> Packages = PackageRepo[companyGuid].GetAll();

                    List<DownloadReqDocument> Documents = DocumentRepo[companyGuid].GetAllData();

                    // ToDictionary throws ArgumentException on a duplicate key; the caches added
                    // before that point stay, the later ones stay missing, and the catch below
                    // logs it.
                    RequestCache.TryAdd(
                companyGuid, new ConcurrentDictionary<Guid, DownloadRequest>(
                                Requests.ToDictionary(x => x.DownloadGUID, x => x))
                                );
                    PackageCache.TryAdd(
                        companyGuid, new ConcurrentDictionary<int, DownloadReqPackage>(
                                        Packages.ToDictionary(x => x.Id, x => x))
                                        );
                    DocumentCache.TryAdd(
                        companyGuid, new ConcurrentDictionary<Guid, DownloadReqDocument>(
                                        Documents.ToDictionary(x => x.Id, x => x))
                                        );
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "InitializeCache(string companyGuid)");
            }
        }

        public void DeleteCompanyRepo(string companyGuid)
        {
            try
            {
                // The caches are dropped at once so lookups for this company miss right away. The
                // stores are removed through the queue, so saves already queued for the company
                // still find their store first.
                DocumentCache.TryRemove(companyGuid, out _);
                PackageCache.TryRemove(companyGuid, out _);
                RequestCache.TryRemove(companyGuid, out _);

                EnqueueTask(() =>
                {
                    try
                    {
                        // A save queued after this removal finds no store; its
                        // KeyNotFoundException is logged by the consumer.
                        RequestRepo.TryRemove(companyGuid, out _);
                        PackageRepo.TryRemove(companyGuid, out _);
                        DocumentRepo.TryRemove(companyGuid, out _);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, $"XmlRepositoryManager. Error Deleting company repo: {companyGuid}");
                    }
                });
            }
            catch(Exception ex)
            {
                ExceptionManager.ManageException(ex, "DeleteCompanyRepo");
            }
        }

        

        // ************************************
        // Métodos públicos REQUESTS
        // ************************************
        public async Task<List<DownloadRequest>> GetAllRequests()
        {
            List<DownloadRequest> requests = new List<DownloadRequest>();

            // Reads each company's store rather than the cache, so writes still waiting in the
            // queue are not reflected yet.
            foreach (var r in RequestRepo.Values)
            {
                requests.AddRange(r.GetAllData());
            }

            // Merges every company's requests and sorts them newest first by FechaSolicitud.
            return requests.OrderByDescending(x => x.FechaSolicitud).ToList();;
        }
        public async Task<List<DownloadRequest>> GetAllRequests(string companyGuid, bool TieneFiel)
        {
            // When true, requests of every company are returned, not only those of companyGuid.
            if (TieneFiel)
            {
                return await GetAllRequests();
            }
            else
            {
                // Only the requests of the given company are returned.
                return await Task.FromResult(GetRequestList(companyGuid));
            }
        }
        public DownloadRequest GetRequest(string companyGuid, Guid downloadGuid)
        {
            // A miss returns this empty instance rather than null; GetAllPackagesByDownloadGuid
            // tells a hit from a miss by checking for a positive Id.
            DownloadRequest result = new DownloadRequest();

            try
            {
                // Both the company cache and the entry must exist; the store is never consulted,
                // so a request absent from the cache counts as a miss.
                if (RequestCache.TryGetValue(companyGuid, out var cache) &&
                    cache.TryGetValue(downloadGuid, out var fromCache))
                {
                    result = fromCache;
                }
            }
            catch(Exception ex)
            {
                ExceptionManager.ManageException(ex, "GetRequest");
            }
            return result;
        }
        public DownloadRequest GetRequestById(string companyGuid, int id)
        {
            // Unlike GetRequest, a miss yields null, so the null checks in the UpdateRequest_*
            // methods skip a missing Id instead of sending an empty request to UpdateRequest.
            DownloadRequest result = null;

            try
            {
                // The request cache is keyed by DownloadGUID, so finding by Id cannot use the key
                // and goes through TryFirstOrDefault with a predicate on Id.
                if (RequestCache.TryGetValue(companyGuid, out var cache) &&
                    cache.TryFirstOrDefault(r => r.Id == id, out var match))
                {
                    result = match;
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "GetRequestById");
            }

            return result;
        }
        public async Task<List<DownloadRequest>> GetAllRequestByRfc(string rfc)
        {
            // An unknown RFC gives a null company, and then null is passed on as the company key.
            Company company = ClientSettings.GetCompanyByRfc(rfc);

            return await Task.FromResult(GetRequestList(company?.companyGuid));
        }


        // ************************************
        //  Métodos asíncronos REQUESTS
        // ************************************
        public async Task UpdateRequest(DownloadRequest request)
        {
            // The closure captures the request object itself, so the save writes whatever state
            // the object has when the consumer reaches it, including later in-place edits made
            // through the cache.
            EnqueueTask(() =>
            {
                RequestRepo[request.guidCompany].Save(request);
            });

            // Update cache
            if (RequestCache.TryGetValue(request.guidCompany, out var cache))
            {
                // The indexer assignment inserts or replaces, so a new request also becomes
                // visible; if the company has no cache, only the store is updated.
                cache[request.DownloadGUID] = request;
            }

            // The work is only queued, so completion of this task does not mean the store has been
            // written.
            await Task.CompletedTask;
        }
        public void UpdateRequest_EstatusDescarga(DownloadRequest oldRequest)
        {
            // The cached instance is edited in place, so the cache shows the new value as soon as
            // it is set, and UpdateRequest then queues the store save. Only this one field is
            // copied; the parameter's other fields are ignored.
            var update = GetRequestById(oldRequest.guidCompany, oldRequest.Id);

            if (update == null) return;

            update.EstatusDescarga = oldRequest.EstatusDescarga;

            // Not awaited, but UpdateRequest finishes synchronously because its only await is on
            // an already completed task.
            UpdateRequest(update);
        }
        public void UpdateRequest_Estatus(DownloadRequest oldRequest)
        {
            var update = GetRequestById(oldRequest.guidCompany, oldRequest.Id);

            if (update == null) return;

            update.Estatus = oldRequest.Estatus;

            UpdateRequest(update);
        }
        public void UpdateRequest_Error(DownloadRequest oldRequest)
        {
            var update = GetRequestById(oldRequest.guidCompany, oldRequest.Id);

            if (update == null) return;

            update.Error = oldRequest.Error;
            // Both error fields are copied together, as a pair.
            update.FechaError = oldRequest.FechaError;

            UpdateRequest(update);
        }
        public void UpdateRequest_TotalDocumentos(DownloadRequest oldRequest)
        {
            var update = GetRequestById(oldRequest.guidCompany, oldRequest.Id);

            if (update == null) return;

            update.TotalDocumentos = oldRequest.TotalDocumentos;

            UpdateRequest(update);
        }

        /// <summary>
        /// Same steps as UpdateRequest: a queued store save, then an immediate insert or replace in
        /// the cache keyed by DownloadGUID.
        /// </summary>
        public async Task SaveRequest(DownloadRequest request)
        {
            EnqueueTask(() =>
            {
                RequestRepo[request.guidCompany].Save(request);
            });

            // ActualizarCache
            if (RequestCache.TryGetValue(request.guidCompany, out var cache))
            {
                cache[request.DownloadGUID] = request;
            }

            await Task.CompletedTask;
        }
        public async Task DeleteRequest(DownloadRequest request)
        {
            // The removal is queued behind any pending save of the same request, so an earlier
            // queued save runs first and cannot bring the request back after the delete.
            EnqueueTask(() =>
            {
                RequestRepo[request.guidCompany].Remove(request);
            });

            // Remover del cache
            if (RequestCache.TryGetValue(request.guidCompany, out var cache))
            {
                cache.TryRemove(request.DownloadGUID, out _);
            }

            await Task.CompletedTask;
        }

        public async Task<List<CompanyDownloadRequestStatus>> GetOverallRequestStatus()
        {
            var resultadoRequests = new List<CompanyDownloadRequestStatus>();

            // Companies come from the settings list; one without a store makes
            // FindLastRequestStatus throw KeyNotFoundException, which is not caught here.
            foreach (var company in ClientSettings.GetCompanies())
            {
                var resultado = FindLastRequestStatus(company.companyGuid);


                // A company with no requests yields null and is left out, so the list can be
                // shorter than the company count.
                if (resultado == null) continue;

                resultadoRequests.Add(resultado);
            }

            return resultadoRequests;
        }

        /// <summary>
        /// The true flag makes any call to this method a compile-time error.
        /// </summary>
        [Obsolete("2025/09/11 DEV No tiene referencia y parece que no se usa", true)]
        public async Task<CompanyDownloadRequestStatus> GetLastRequestStatus(string companyGuid)
        {
            return FindLastRequestStatus(companyGuid);
        }

        private CompanyDownloadRequestStatus FindLastRequestStatus(string companyGuid)
        {
            // Uses the indexer, not TryGetValue, so an unknown company throws here even when the
            // cache path would be taken.
            var repo = RequestRepo[companyGuid];

            if (!RequestCache.TryGetValue(companyGuid, out var cache))
            {
                // Without a cache, the store is read and its last element is taken, which relies
                // on the order of the store's list.
                var requests = repo.GetAllData();

                if (requests == null || requests.Count == 0) return null;

                return CompanyDownloadRequestStatus.FromDownloadRequest(requests[requests.Count-1], companyGuid);
            }
            else
            {
                if (cache.Count > 0)
                {
                    // With a cache, the request with the highest Id is chosen; e.g. cached Ids 3,
                    // 7 and 5 give the request with Id 7.
                    DownloadRequest search = cache.Select(i => i.Value)?.OrderBy(d => d.Id).LastOrDefault();

                    return CompanyDownloadRequestStatus.FromDownloadRequest(search, companyGuid);
                }
                else
                {
                    return null;
                }
            }
        }

        // ************************************
        //  Métodos públicos PACKAGES
        // ************************************
        public async Task<List<DownloadReqPackage>> GetAllPackages()
        {
            List<DownloadReqPackage> result = new List<DownloadReqPackage>();

            // Reads the stores, not the caches, and joins the lists company by company without
            // sorting.
            foreach (var item in PackageRepo.Values)
            {
                result.AddRange(item.GetAll());
            }

            return result;
        }

        public async Task<List<DownloadReqPackage>> GetAllPackages(string companyGuid)
        {
            List<DownloadReqPackage> result = new List<DownloadReqPackage>();

            // An unknown company throws KeyNotFoundException from the indexer, which is not caught
            // here.
            result = PackageRepo[companyGuid].GetAll();

            return result;
        }

        public async Task<List<DownloadReqPackage>> GetAllPackagesByDownloadGuid(string companyGuid, Guid downloadGUID)
        {
            List<DownloadReqPackage> Listado = new List<DownloadReqPackage>();

            // The download GUID is first resolved to a request through the cache, then the
            // packages are read from the store by that request's Id.
            DownloadRequest request = GetRequest(companyGuid, downloadGUID);

            if (request.Id > 0)
            {
                var pckgs = PackageRepo[companyGuid].GetPackagesByDownloadId(request.Id);

                Listado.AddRange(pckgs);
            }

            return await Task.FromResult(Listado);
        }

        public DownloadReqPackage GetPackage(string companyGuid, int id)
        {
            DownloadReqPackage result = null;

            try
            {
                // Needs a cache for the company; a null GuidCompany makes TryGetValue throw
                // ArgumentNullException, which is caught here and yields null, so the
                // UpdatePackage_* callers just return.
                if (PackageCache.TryGetValue(companyGuid, out var cache) &&
                    cache.Count > 0 &&
                    cache.TryGetValue(id, out var fromCache))
                {
                    result = fromCache;
                }
            }
            catch(Exception ex)
            {
                ExceptionManager.ManageException(ex, "GetPackage");
            }

            return result;
        }
        public async Task UpdatePackage(DownloadReqPackage package)
        {
            EnqueueTask(() =>
            {
                // As with requests, the captured package object is saved in whatever state it has
                // when the consumer runs this.
                PackageRepo[package.GuidCompany].Save(package);
            });

            // Update cache
            if (PackageCache.TryGetValue(package.GuidCompany, out var cache))
            {
                // Inserts when the Id is missing; when the object came from GetPackage it is the
                // same instance, so the entry stays as it is.
                cache[package.Id] = package;
            }

            await Task.CompletedTask;
        }
        public void UpdatePackage_EstatusDescarga(DownloadReqPackage oldPackage)
        {
            // All the UpdatePackage_* methods follow this pattern: fetch the cached instance, copy
            // one field from the parameter onto it, and hand it to UpdatePackage to queue the
            // save; a miss leaves both cache and store untouched.
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.EstatusDescarga = oldPackage.EstatusDescarga;

            UpdatePackage(update);
        }
        public void UpdatePackage_UsarScrapp(DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.UsarScrapp = oldPackage.UsarScrapp;

            UpdatePackage(update);
        }
        public async Task UpdatePackage_MetadataDescargada(DownloadReqPackage oldPackage)
        {
            // This variant is async and awaits UpdatePackage, and its try/catch logs failures
            // instead of letting them reach the caller.
            try
            {
                var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

                if (update == null) return;

                // Copiar propiedades o hacer update
                update.MetadataDescargada = oldPackage.MetadataDescargada;

                await UpdatePackage(update);
            }
            catch(Exception ex)
            {
                ExceptionManager.ManageException(ex, "UpdatePackage_MetadataDescargada");
            }
        }
        public void UpdatePackage_TotalDocumentos(DownloadReqPackage oldPackage)
        {
            // Failures here, such as a null parameter, are logged rather than thrown.
            try
            {
                var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

                if (update == null) return;

                update.TotalDocumentos = oldPackage.TotalDocumentos;

                UpdatePackage(update);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "UpdatePackage_TotalDocumentos");
            }
        }
        public void UpdatePackage_DocumentosCompletados(DownloadReqPackage oldPackage)
        {
            try
            {
                var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

                if (update == null) return;

                update.DocumentosCompletados = oldPackage.DocumentosCompletados;

                UpdatePackage(update);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "UpdatePackage_DocumentosCompletados");
            }
        }
        public void UpdatePackage_DocumentId(DownloadReqPackage oldPackage)
        {
            // There is no try/catch here, so a null parameter throws NullReferenceException to the
            // caller.
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.DocumentId = oldPackage.DocumentId;

            UpdatePackage(update);
        }
        public void UpdatePackage_SATCfdiDocumentId(DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.SATCfdiDocumentId = oldPackage.SATCfdiDocumentId;

            UpdatePackage(update);
        }
        public void UpdatePackage_PackageId(DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.PackageId = oldPackage.PackageId;

            UpdatePackage(update);
        }
        public void UpdatePackage_SATMetadataCodigoSolicitud(DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.SATMetadataCodigoSolicitud = oldPackage.SATMetadataCodigoSolicitud;

            UpdatePackage(update);
        }
        public void UpdatePackage_SATCfdiCodigoSolicitud(DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.SATCfdiCodigoSolicitud = oldPackage.SATCfdiCodigoSolicitud;

            UpdatePackage(update);
        }
        public void UpdatePackage_CFDIDescargada(DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.CFDIDescargada = oldPackage.CFDIDescargada;

            UpdatePackage(update);
        }
        public void UpdatePackage_CfdiRequestId(IxreNex.Models.Storage.Descargas.DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.CfdiRequestId = oldPackage.CfdiRequestId;

            UpdatePackage(update);
        }

        // Last Attempt
        public void UpdatePackage_UltimoIntento(IxreNex.Models.Storage.Descargas.DownloadReqPackage oldPackage)
        {
            // Each single-field updater queues its own save, so updating several fields one after
            // another queues several saves of the same object.
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            update.UltimoIntento = oldPackage.UltimoIntento;

            UpdatePackage(update);
        }

        public void UpdatePackage_MetadataRetryCount(IxreNex.Models.Storage.Descargas.DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            // Copies only MetadataRetryCount; the last-attempt value above and the counter below
            // have their own updaters.
            update.MetadataRetryCount = oldPackage.MetadataRetryCount;

            UpdatePackage(update);
        }

        public void UpdatePackage_MetadataScrappRetryCount(IxreNex.Models.Storage.Descargas.DownloadReqPackage oldPackage)
        {
            var update = GetPackage(oldPackage.GuidCompany, oldPackage.Id);

            if (update == null) return;

            // Copies only MetadataScrappRetryCount, so this counter is saved independently of
            // MetadataRetryCount.
            update.MetadataScrappRetryCount = oldPackage.MetadataScrappRetryCount;

            UpdatePackage(update);
        }

    }
}
