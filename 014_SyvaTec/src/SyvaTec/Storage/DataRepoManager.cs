/*
 * Keeps in-memory copies of FIEL rows, companies and scraping requests behind one lazily created
 * instance. Construction loads every row from the three storage repositories into concurrent
 * dictionaries, then starts one background loop that runs queued actions in order. Reads are
 * answered from these dictionaries as already completed tasks, so callers never reach storage.
 * Actions added through EnqueueTask run one at a time on that loop, and a failing action is logged
 * without stopping the ones after it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Models.Storage.Data;

namespace SyvaTec.Storage
{
    public sealed class DataRepoManager
    {
        #region Public Properties

        /// <summary>
        /// First access runs the private constructor, so the initial load happens then.
        /// </summary>
        public static DataRepoManager Instance
        { get { return lazyInstance.Value; } }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// The default Lazy mode builds the instance once even under concurrent first access. That
        /// also keeps the unlocked repository getters single-threaded during construction.
        /// </summary>
        private static readonly Lazy<DataRepoManager> lazyInstance = new Lazy<DataRepoManager>(() => new DataRepoManager());
        /// <summary>
        /// Keyed by RFC with the default case-sensitive comparer, so lookups must match the stored
        /// casing exactly.
        /// </summary>
        private ConcurrentDictionary<string, FielRow> FielCache = new ConcurrentDictionary<string, FielRow>();
        private ConcurrentDictionary<Guid, CompaniesData> CompaniesCache = new ConcurrentDictionary<Guid, CompaniesData>();
        /// <summary>
        /// Starts empty and is not filled by the constructor's load.
        /// </summary>
        private ConcurrentDictionary<Guid, CompaniesData> DeletedCompaniesCache = new ConcurrentDictionary<Guid, CompaniesData>();
        private ConcurrentDictionary<int, DownloadScrappRequest> ScrappingCache = new ConcurrentDictionary<int, DownloadScrappRequest>();
        /// <summary>
        /// Consumed by the single loop from StartConsumer, which gives first-in, first-out
        /// execution.
        /// </summary>
        private BlockingCollection<Action> taskQueue = new BlockingCollection<Action>();
        private FIELData _FielData;
        private CompaniesDataManager _companiesDataManager;
        private DownloadScrappReqDb _downloadScrappRequests;

        #endregion Private Properties

        #region Constructor

        private DataRepoManager()
        {
            // Caches are filled before Instance returns, so the first reader sees either loaded
            // data or, after a failed load, empty dictionaries.
            GetInitialData();
            StartConsumer();
        }

        private FIELData FielDataRepo
        {
            get
            {
                if (_FielData == null)
                {
                    _FielData = new FIELData();
                }
                return _FielData;
            }
        }

        private CompaniesDataManager CompaniesDataRepo
        {
            get
            {
                if (_companiesDataManager == null)
                {
                    _companiesDataManager = new CompaniesDataManager();
                }
                return _companiesDataManager;
            }
        }

        private DownloadScrappReqDb ScrappRepo
        {
            get
            {
                if (_downloadScrappRequests == null)
                {
                    _downloadScrappRequests = new DownloadScrappReqDb();
                }
                return _downloadScrappRequests;
            }
        }
        #endregion Constructor

        #region Public Methods


        public Task<List<CompaniesData>> GetAllCompanies()
        {
            // ToArray takes a snapshot, so concurrent changes cannot break the enumeration; the
            // sort is stable, so companies with equal EsFavorita keep snapshot order.
            return Task.FromResult(CompaniesCache
                    .ToArray()
                    .Select(kvp => kvp.Value)
                    .OrderByDescending(x => x.EsFavorita)
                    .ToList());
        }

        public Task<List<string>> GetCompaniesGuidWithFIEL()
        {
            return Task.FromResult(CompaniesCache.Values
                    .Where(c => c.TieneFIEL)
                    .Select(c => c.CompanyGuid.ToString())
                    .ToList());
        }

        public Task<bool> CompanyIsDeleted(string companyGuid)
        {
            // new Guid throws FormatException on a malformed string and ArgumentNullException on
            // null; these reach the caller directly, not as a faulted task.
            return Task.FromResult(DeletedCompaniesCache.ContainsKey(new Guid(companyGuid)));
        }

        public Task<FielRow> GetFiel(string rfc)
        {
            // A missing RFC yields a new empty FielRow rather than null, so callers must check its
            // fields.
            FielRow result = new FielRow();
            if (FielCache.TryGetValue(rfc, out FielRow companyFiel))
            {
                result = companyFiel;
            }
            return Task.FromResult(result);
        }
        #endregion Public Methods

        #region Private Methods

        private void StartConsumer()
        {
            try
            {
                Task.Run(() =>
                {
                    // Blocks its thread while the queue is empty and runs each action in arrival
                    // order.
                    foreach (var task in taskQueue.GetConsumingEnumerable())
                    {
                        try
                        {
                            task();
                        }
                        catch (Exception ex)
                        {
                            // Catching inside the loop keeps one failed action from ending the
                            // consumer.
                            ExceptionManager.ManageException(ex, "DataRepoManager. Error Saving data: " + task.Target.ToString(), "");
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers only a failure to schedule the loop; exceptions inside it are handled
                // above.
                ExceptionManager.ManageException(ex, "StartConsumer. Error Saving data: " + ex.Message.ToString(), "");
            }
        }

        private void EnqueueTask(Action task)
        {
            taskQueue.Add(task);
        }


        private void GetInitialData()
        {
            try
            {
                List<FielRow> datosFiel = FielDataRepo.GetAllData();
                List<CompaniesData> datosEmpresas = CompaniesDataRepo.GetAllData();
                List<DownloadScrappRequest> datosScrapping = ScrappRepo.GetAll();

                // ToDictionary throws on a duplicate key, such as two rows with one RFC. The catch
                // below then leaves this cache and the later ones unchanged, while any cache
                // assigned earlier keeps its new data.
                FielCache = new ConcurrentDictionary<string, FielRow>(datosFiel.ToDictionary(x => x.RFC));
                CompaniesCache = new ConcurrentDictionary<Guid, CompaniesData>(datosEmpresas.ToDictionary(x => x.CompanyGuid));
                ScrappingCache = new ConcurrentDictionary<int, DownloadScrappRequest>(datosScrapping.ToDictionary(x => x.Id));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "InitialData. Error Saving data: " + ex.Message.ToString(), "");
            }
        }


        #endregion Private Methods
    }
}
