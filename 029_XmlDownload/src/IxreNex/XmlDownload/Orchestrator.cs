/*
 * Builds and wires the download orchestrator. The public constructor takes storage, process
 * manager, download service, pipeline and impersonation dependencies and creates three priority
 * channels (urgent, high, low) that feed a QueueService. It also creates one PackageBuffer that
 * the job coordinator and a WorkerLoop for each SAT, platform and scraping strategy all use.
 * Events from the download service, pipeline and job coordinator are re-raised as the
 * orchestrator's own UI events. An internal constructor builds a reduced instance from injected
 * queue, coordinator and dictionaries, with no event subscriptions, strategies or loops. Small
 * helpers report whether the central worker task has finished, classify transient exceptions and
 * keep a bounded queue of failed status notifications.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Utils;
using IxreNex.ADD;
using IxreNex.Abstractions.Downloads;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Queue.ServiceDictionaries;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Infrastructure.ConcurrentQueues;
using IxreNex.Models.Storage;
using IxreNex.Playwrigh;
using IxreNex.XmlDownload.Application.Services;
using IxreNex.XmlDownload.Domain.Queue.Services;
using IxreNex.XmlDownload.Entities;
using IxreNex.XmlDownload.Infrastructure;
using IxreNex.XmlDownload.PlatformCFDI.Services;
using IxreNex.XmlDownload.Queue.Infrastructure;
using IxreNex.XmlDownload.Services;
using IxreNex.XmlDownload.Workers;
using IxreNex.XmlDowload.SAT.Domain;
using QueuePriority = IxreNex.Models.Queue.Enums.EPriority;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Orquestador de descargas.
    /// Coordina encolado + workers + servicios de descarga (SAT, plataforma y scraping).
    /// </summary>
    public partial class Orchestrator : IOrchestrator, IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        private readonly IProcessManager _processManager;
        private readonly IImpersonationService _impersonator;
        private readonly IPackageDownloadPipeline _pipeline;
        private readonly IPlatformPollingCoordinator _pollingCoordinator;
        private readonly IChannelReservationRegistry _channelReservationRegistry;
        private readonly IReservationWatchdog _reservationWatchdog;
        private readonly IQueueService _queueService;
        private readonly IADDManager _addManager;
        internal readonly GlobalParameters _parameters;
        private readonly FielConsensusTracker _fielTracker;
        private int _cycleCount;
        private readonly DownloadServiceDictionary _downloadServiceDictionary;
        private readonly WsSatDictionary _wsSatDictionary;
        private readonly ScrapingDictionary _scrapingDictionary;
        private readonly WsPlatDictionary _wsPlatDictionary;
        private readonly RfcCircuitBreaker _rfcCircuitBreaker;
        /// <summary>
        /// The urgent, high and low channels are separate queues, all three handed to the
        /// QueueService by the public constructor.
        /// </summary>
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _urgentQueue;
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _highQueue;
        private readonly IQueueWithKeyTracking<ServiceQueueItem> _lowQueue;
        private readonly IPackageJobCoordinator _jobCoordinator;
        private readonly IDownloadService _downloadService;
        private readonly List<IWorkerStrategy> _workerStrategies;
        private readonly IPackageBuffer _packageBuffer;
        private readonly List<IWorkerLoop> _workerLoops;
        private bool _isInstalledSaci;
        private Task _workerTask;
        private CancellationTokenSource _cts;
        private readonly object _lock;
        /// <summary>
        /// One SemaphoreSlim per key in a plain Dictionary, so any access from several threads
        /// needs outside synchronization such as _lock.
        /// </summary>
        private readonly Dictionary<string, SemaphoreSlim> _Close_rfcSemaphores;
        /// <summary>
        /// Holds at most MaxFailedNotifications entries, because EnqueueFailedNotification drops
        /// the oldest items once that count is exceeded.
        /// </summary>
        private readonly ConcurrentQueue<RequestStatusChangedEventArgs> _failedNotifications;
        private const int MaxFailedNotifications = 100;
        /// <summary>
        /// volatile so a thread that reads the browser manager or its ready flag sees the latest
        /// written value, not a cached one.
        /// </summary>
        internal volatile PlaywrightBrowserManager _browserManager;
        internal volatile bool _browserManagerReady;
        private readonly DownloadQueryService _queryService;
        private readonly CompanyManagerService _companyManager;
        private readonly AddMetadataService _addMetadataService;
        internal readonly AddDocumentSender _addDocumentSender;
        private ThroughputMonitor _throughputMonitor;
        private DateTime _ultimaReconciliacion;
        private static readonly TimeSpan _reconciliacionCooldown;
        private readonly SemaphoreSlim _startThreadSemaphore;
        /// <summary>
        /// volatile so every thread reads the current TaskCompletionSource reference when
        /// completing or awaiting it.
        /// </summary>
        private volatile TaskCompletionSource<bool> _wakeUp;
        private static readonly TimeSpan _intervaloRevalidacionFiel;
        private DateTime _ultimaRevalidacionFiel;
        private static readonly TimeSpan _intervaloReconciliacionPeriodica;
        private DateTime _ultimaReconciliacionPeriodica;

        #region Eventos para la interfaz de usuario (UI)

        /// <summary>
        /// Evento que se dispara cuando se completa la descarga de un CFDI.
        /// </summary>
        public event EventHandler<CFDIDownloadedEventArgs> OnUpdateDownload;

        /// <summary>
        /// Evento para actualizar las tablas maestra y de detalle durante la descarga en vivo.
        /// </summary>
        public event EventHandler<CFDIDownloadedEventArgs> OnUpdateMasterAndDetail;

        /// <summary>
        /// Se emite para refrescar el detalle si la petición es la actual.
        /// </summary>
        public event EventHandler<CFDIDownloadedEventArgs> OnRefreshDetailIfCurrentRequest;

        /// <summary>
        /// Evento para indicar que la FIEL no es válida y se vuelva a solicitar.
        /// </summary>
        public event FielValidatorErrorEventHandler OnFielValidatorError;

        /// <summary>
        /// Evento que indica que las descargas de un RFC han comenzado.
        /// </summary>
        public event EventHandler<CFDIDownloadedEventArgs> OnProcessStarted;

        /// <summary>
        /// Evento para enviar mensajes de error hacia la aplicación.
        /// </summary>
        public event ErrorHandler OnError;

        #endregion Eventos para la interfaz de usuario (UI)

        /// <summary>
        /// Retorna true si el worker central fue iniciado y su task terminó (por error o cancelación).
        /// Retorna false si el worker está corriendo o nunca fue iniciado.
        /// </summary>
        public bool IsCentralLoopDead()
        {
            // The field is copied to a local so the null check and the state check both use the
            // same task reference, even if _workerTask is reassigned meanwhile.
            Task task = _workerTask;
            if (task == null)
            {
                // A loop that was never started counts as not dead.
                return false;
            }
            // Task.IsCompleted is already true for faulted and canceled tasks, so any finished
            // task makes this return true.
            return task.IsCompleted || task.IsFaulted || task.IsCanceled;
        }

        public Orchestrator(IProcessManager processManager, IStorageFacade storage, IStorageQueryFacade query, IDownloadService downloadService, IPackageDownloadPipeline pipeline, IImpersonationService impersonator, IADDManager addManager, GlobalParameters parameters)
        {
            // Both constructors open with this same state setup; the DateTime.MinValue timestamps
            // make any elapsed-time comparison against them as large as possible.
            _lock = new object();
            _Close_rfcSemaphores = new Dictionary<string, SemaphoreSlim>();
            _failedNotifications = new ConcurrentQueue<RequestStatusChangedEventArgs>();
            _ultimaReconciliacion = DateTime.MinValue;
            // Initial and maximum count of 1 lets only one caller hold this semaphore at a time.
            _startThreadSemaphore = new SemaphoreSlim(1, 1);
            _wakeUp = new TaskCompletionSource<bool>();
            _ultimaRevalidacionFiel = DateTime.MinValue;
            _ultimaReconciliacionPeriodica = DateTime.MinValue;

            // _parameters is checked and assigned first because the polling coordinator, queue
            // service and worker strategies below read from it.
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _browserManager = new PlaywrightBrowserManager();
            Instance = this;
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
            _storageFacade = storage ?? throw new ArgumentNullException(nameof(storage));
            _storageQueryFacade = query ?? throw new ArgumentNullException(nameof(query));
            _downloadService = downloadService ?? throw new ArgumentNullException(nameof(downloadService));
            _pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
            _impersonator = impersonator ?? throw new ArgumentNullException(nameof(impersonator));
            // addManager is not null-checked; the services below receive it through () =>
            // _addManager lambdas, so they read the field when they call the lambda, not at
            // construction.
            _addManager = addManager;

            // The tracker receives a function that returns the facade, so it reads _storageFacade
            // when it calls that function.
            _fielTracker = new FielConsensusTracker(() => _storageFacade);

            // This lambda keeps the download service as sender, whereas RaisePipelineRefresh
            // replaces the sender with the orchestrator.
            _downloadService.OnUpdateMasterAndDetail += (sender, args) => OnUpdateMasterAndDetail?.Invoke(sender, args);
            _pipeline.OnRefreshDetailIfCurrentRequest += RaisePipelineRefresh;
            _processManager.OnRequestStatusChanged += HandleRequestStatusChanged;

            _downloadServiceDictionary = new DownloadServiceDictionary();
            _wsSatDictionary = new WsSatDictionary();
            _scrapingDictionary = new ScrapingDictionary();
            _wsPlatDictionary = new WsPlatDictionary();
            _rfcCircuitBreaker = new RfcCircuitBreaker(3, 5);

            // The token lambda runs on each call and uses Token_P, falling back to Token_M only
            // when Token_P is null. A null platform URL falls back to the fixed default address.
            _pollingCoordinator = new PlatformPollingCoordinator(
                () => AppKeyGenerator.Token_P ?? AppKeyGenerator.Token_M,
                _parameters.UrlPlatformServicesCfdi ?? "https://cfdidownload.example/",
                _parameters.PlatPollTimeoutMs);
            _channelReservationRegistry = new ChannelReservationRegistry();
            // The watchdog and the throughput monitor below are given the same reservation
            // registry that the job coordinator and platform strategy use.
            _reservationWatchdog = new ReservationWatchdog(_channelReservationRegistry, WorkerLogger.Instance);

            _urgentQueue = new PriorityPackageChannel(QueuePriority.URGENT);
            _highQueue = new PriorityPackageChannel(QueuePriority.HIGH);
            _lowQueue = new PriorityPackageChannel(QueuePriority.LOW);

            _queueService = new QueueService(_storageFacade, _storageQueryFacade, _processManager, _impersonator, _parameters, _urgentQueue, _highQueue, _lowQueue);
            _packageBuffer = new PackageBuffer();
            // This PackageBuffer instance also goes to every WorkerLoop below, so the coordinator
            // and the loops share one buffer.
            _jobCoordinator = new PackageJobCoordinator(_processManager, _queueService, _storageQueryFacade, _packageBuffer, _channelReservationRegistry);
            // Completed requests go through the same handler as pipeline refreshes, so the UI gets
            // a single event type for both.
            _jobCoordinator.OnSolicitudCompletada += RaisePipelineRefresh;

            // Each strategy gets this orchestrator as a back-reference plus its own service
            // dictionary. Only the SAT strategy gets the circuit breaker and FIEL tracker; only
            // the platform strategy gets the polling coordinator and reservation registry.
            _workerStrategies = new List<IWorkerStrategy>
            {
                new SatWorkerStrategy(_wsSatDictionary, this, _parameters, _rfcCircuitBreaker, _fielTracker),
                new PlatWorkerStrategy(_wsPlatDictionary, this, _parameters, _pollingCoordinator, _channelReservationRegistry),
                new ScrapingWorkerStrategy(_scrapingDictionary, this, _parameters)
            };
            _workerLoops = new List<IWorkerLoop>();
            // Exactly one WorkerLoop is created per strategy, three in all, each sharing
            // _packageBuffer and _parameters.
            foreach (IWorkerStrategy strategy in _workerStrategies)
            {
                _workerLoops.Add(new WorkerLoop(strategy, _packageBuffer, _parameters, 1));
            }

            _queryService = new DownloadQueryService(_storageQueryFacade);
            _companyManager = new CompanyManagerService(_storageFacade, _storageQueryFacade, _downloadServiceDictionary, _scrapingDictionary);
            // The AddManager provider is assigned after construction, so CompanyManagerService
            // cannot use it inside its own constructor.
            _companyManager.AddManager = () => _addManager;
            _addMetadataService = new AddMetadataService(_storageFacade, _storageQueryFacade, _processManager, () => _addManager);
            _addDocumentSender = new AddDocumentSender(_storageFacade, _storageQueryFacade, _processManager, () => _addManager, _parameters);
            _addDocumentSender.OnADDSyncCompleted += HandleADDSyncCompletedAsync;

            _throughputMonitor = new ThroughputMonitor();
            _throughputMonitor.SetReservationRegistry(_channelReservationRegistry);
            // ThroughputMonitor.Current is static, so constructing another Orchestrator replaces
            // the monitor it points to.
            ThroughputMonitor.Current = _throughputMonitor;
        }

        /// <summary>
        /// The queue service, job coordinator and four dictionaries are required; the storage
        /// facades, process manager and parameters may be null. No events are subscribed, and no
        /// browser manager, polling coordinator, strategies or loops are created, so this instance
        /// runs no workers.
        /// </summary>
        internal Orchestrator(IQueueService queueService, IPackageJobCoordinator jobCoordinator, DownloadServiceDictionary downloadDict, WsSatDictionary wsSatDict, ScrapingDictionary scrapingDict, WsPlatDictionary wsPlatDict, IStorageQueryFacade storageQueryFacade = null, IStorageFacade storageFacade = null, IProcessManager processManager = null, GlobalParameters parameters = null)
        {
            _lock = new object();
            _Close_rfcSemaphores = new Dictionary<string, SemaphoreSlim>();
            _failedNotifications = new ConcurrentQueue<RequestStatusChangedEventArgs>();
            _ultimaReconciliacion = DateTime.MinValue;
            _startThreadSemaphore = new SemaphoreSlim(1, 1);
            _wakeUp = new TaskCompletionSource<bool>();
            _ultimaRevalidacionFiel = DateTime.MinValue;
            _ultimaReconciliacionPeriodica = DateTime.MinValue;

            _queueService = queueService ?? throw new ArgumentNullException(nameof(queueService));
            _jobCoordinator = jobCoordinator ?? throw new ArgumentNullException(nameof(jobCoordinator));
            _downloadServiceDictionary = downloadDict ?? throw new ArgumentNullException(nameof(downloadDict));
            _wsSatDictionary = wsSatDict ?? throw new ArgumentNullException(nameof(wsSatDict));
            _scrapingDictionary = scrapingDict ?? throw new ArgumentNullException(nameof(scrapingDict));
            _wsPlatDictionary = wsPlatDict ?? throw new ArgumentNullException(nameof(wsPlatDict));
            _storageQueryFacade = storageQueryFacade;
            _storageFacade = storageFacade;
            _processManager = processManager;
            _parameters = parameters;

            // Without a query facade, _queryService stays null.
            if (_storageQueryFacade != null)
            {
                _queryService = new DownloadQueryService(_storageQueryFacade);
            }

            _packageBuffer = new PackageBuffer();
            _workerStrategies = new List<IWorkerStrategy>();
            _workerLoops = new List<IWorkerLoop>();
            // In this constructor the tracker's function may return null, because storageFacade is
            // optional here.
            _fielTracker = new FielConsensusTracker(() => _storageFacade);
        }

        /// <summary>
        /// The orchestrator is passed as sender, so subscribers never see whether the pipeline or
        /// the job coordinator raised the event.
        /// </summary>
        private void RaisePipelineRefresh(object sender, CFDIDownloadedEventArgs e)
        {
            OnRefreshDetailIfCurrentRequest?.Invoke(this, e);
        }

        /// <summary>
        /// Indica si la excepción es transitoria (E/S, timeout o base de datos bloqueada/ocupada).
        /// </summary>
        private static bool IsTransientException(Exception ex)
        {
            // IOException and TimeoutException count as transient whatever their message; any
            // other type is judged only by its message text.
            if (ex is IOException)
            {
                return true;
            }
            if (ex is TimeoutException)
            {
                return true;
            }
            // A null Message becomes an empty string, so the IndexOf calls below cannot throw.
            string message = ex.Message ?? string.Empty;
            // Both text checks ignore case, so "Database Is Locked" also matches.
            if (message.IndexOf("database is locked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            // This is a substring match, so any message containing "busy" anywhere, such as
            // "Resource busy" or "busyness", is treated as transient.
            if (message.IndexOf("busy", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            return false;
        }

        private void EnqueueFailedNotification(RequestStatusChangedEventArgs e)
        {
            // The item is added before trimming, so the newest notification is always kept.
            _failedNotifications.Enqueue(e);
            // Items are dequeued from the head, so the oldest go first: with 100 stored, adding a
            // 101st makes the count 101 and one dequeue brings it back to 100.
            while (_failedNotifications.Count > MaxFailedNotifications)
            {
                _failedNotifications.TryDequeue(out _);
            }
        }
    }
}
