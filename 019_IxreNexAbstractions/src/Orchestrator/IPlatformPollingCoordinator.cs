using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Coordinador de HTTP polling para WsPlat. En vez de un WsPlatDownloadService por
    /// RfcGroup, UN polling loop consulta TODAS las requests de plataforma activas en un
    /// solo batch query cada intervalo.
    ///
    /// Reemplaza WorkerPackagesPlatformQueue.
    /// </summary>
    public interface IPlatformPollingCoordinator : IDisposable
    {
        /// <summary>Registra un request para polling. Thread-safe.</summary>
        void Register(PlatformPollEntry entry);

        /// <summary>Elimina un request del registro. Thread-safe.</summary>
        bool Unregister(Guid requestId);

        /// <summary>Está registrado un request?</summary>
        bool IsRegistered(Guid requestId);

        /// <summary>Registra rechazo para un package.</summary>
        void ReportRejection(int packageId, string reason);

        /// <summary>Está un package en cooldown por rechazo?</summary>
        bool IsInRejectionCooldown(int packageId, out DateTime until);

        /// <summary>Tiene un package historial de rechazos?</summary>
        bool HasRejectionHistory(int packageId);

        /// <summary>Limpia historial de rechazos de un package.</summary>
        void ClearRejection(int packageId);

        /// <summary>Cantidad de requests registrados.</summary>
        int ActiveCount { get; }

        /// <summary>Inicia el polling loop. El caller retiene el Task.</summary>
        Task StartAsync(CancellationToken parentToken);

        /// <summary>Detiene el polling loop.</summary>
        Task StopAsync();

        /// <summary>Métricas operacionales.</summary>
        PlatformPollingMetrics GetMetrics();

        /// <summary>
        /// Keys de requests platform actualmente en polling interno.
        /// Usado por HubPollingCoordinator para no duplicar polling.
        /// </summary>
        ICollection<string> GetInflightKeys();

        /// <summary>
        /// Runs the work under a lease on (rfc, key, platform): while one lease is held the same
        /// key is not worked again; the work is cancelled when the lease time runs out.
        /// </summary>
        Task ExecuteWithLeaseAsync(string rfc, string key, PlatformKind platform, Func<CancellationToken, Task> work, int leaseSeconds, int renewSeconds);
    }
}
