/*
 * Holds process-wide service instances in static members so that code without constructor
 * injection can reach them. Nothing is created here, so each member stays null until startup code
 * assigns it. One orchestrator object backs five members: the Orchestrator setter stores it, and
 * four typed views read that same field, so replacing it switches all of them together.
 */
using IxreNex.Abstractions.Orchestrator;
using IxreNex.ADD;

namespace IxreNex.Infrastructure
{
    /// <summary>
    /// ServiceLocator con acceso a servicios de descarga y SignalR
    /// </summary>
    public static class ServiceLocator
    {
        // Orquestadores
        private static volatile IOrchestrator _orchestrator;
        /// <summary>
        /// The backing field is volatile, so a thread reading any of the orchestrator views sees
        /// the most recently assigned instance rather than a stale cached reference.
        /// </summary>
        public static IOrchestrator Orchestrator { get => _orchestrator; set => _orchestrator = value; }
        /// <summary>
        /// These views convert the same field to a narrower interface at each read. They hold no
        /// state of their own and return null while Orchestrator is unset.
        /// </summary>
        public static IDownloadQueryService DownloadQueryService => _orchestrator;
        public static ICompanyManager CompanyManager => _orchestrator;
        public static IAddMetadataService AddMetadataService => _orchestrator;

        // Servicios ADD
        private static IADDManager _addService;
        public static IADDManager ADDService { get => _addService; set => _addService = value; }
        /// <summary>
        /// This reads _orchestrator, not _addService, so it follows the Orchestrator setter rather
        /// than ADDService.
        /// </summary>
        public static IDownloadOrchestrator DownloadOrchestrator => _orchestrator;

        // SignalR Host para notificaciones al navegador
        public static volatile IxreNex.Abstractions.Connect.ISignalRHost SignalRHost;

        // Configuración de SACI
        private static bool _isInstalledSaci;
        public static bool IsInstalledSaci
        {
            get => _isInstalledSaci;
            set => _isInstalledSaci = value;
        }

        /// <summary>
        /// SACI answered at its endpoint the last time it was checked.
        /// </summary>
        public static bool IsActivoSaci { get; set; }

        private static string _saciEndpoint;
        /// <summary>
        /// The value is stored as given with no validation, so null or empty is accepted.
        /// </summary>
        public static string SaciEndpoint
        {
            get => _saciEndpoint;
            set => _saciEndpoint = value;
        }

        // Storage Facades
        private static IxreNex.DataStorage.Application.IStorageFacade _storageFacade;
        /// <summary>
        /// The write facade and the query facade are separate fields and may be assigned different
        /// instances.
        /// </summary>
        public static IxreNex.DataStorage.Application.IStorageFacade StorageFacade
        {
            get => _storageFacade;
            set => _storageFacade = value;
        }

        private static IxreNex.DataStorage.Application.IStorageQueryFacade _storageQueryFacade;
        public static IxreNex.DataStorage.Application.IStorageQueryFacade StorageQueryFacade
        {
            get => _storageQueryFacade;
            set => _storageQueryFacade = value;
        }

        // Impersonation Service
        private static IxreNex.Models.Storage.IImpersonationService _impersonationService;
        public static IxreNex.Models.Storage.IImpersonationService ImpersonationService
        {
            get => _impersonationService;
            set => _impersonationService = value;
        }
    }
}
