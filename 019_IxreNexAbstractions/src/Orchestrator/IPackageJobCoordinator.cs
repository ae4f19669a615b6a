using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Coordina el closure de paquetes y cancelación.
    /// </summary>
    public interface IPackageJobCoordinator
    {
        /// <summary>
        /// Raised when every package of a request has been closed.
        /// </summary>
        event System.EventHandler<CFDIDownloadedEventArgs> OnSolicitudCompletada;

        /// <summary>
        /// Callback/No-op — el scheduling lo maneja CheckTimeTable.
        /// </summary>
        Task NotifyWorkerFinishedAsync(WorkerFinishedArgs args);

        /// <summary>Retorna el token cancelado del paquete si fue cancelado, o un token nuevo si no.</summary>
        CancellationToken GetPackageToken(int packageId, Guid companyGuid);
        /// <summary>
        /// After this call GetPackageToken returns the cancelled token for the package.
        /// </summary>
        void CancelPackage(int packageId, Guid companyGuid);

        /// <summary>Libera solo la llave interna de QueueService sin cancelar la reservación.</summary>
        void ReleaseQueueKeyOnly(string key);

        /// <summary>Delega una key a HubPollingCoordinator para polling batch ligero.</summary>
        void DelegatePlatPollingKey(string key, TimeSpan ttl);
    }
}
