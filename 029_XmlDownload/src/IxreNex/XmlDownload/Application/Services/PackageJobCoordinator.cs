using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Orchestrator.Workers;
using IxreNex.Common; // ExceptionManager
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Queue.Enums;

namespace IxreNex.XmlDownload.Application.Services;

/// <summary>
/// Implementación del IPackageJobCoordinator.
///
/// Responsabilidades:
///  1. Gestionar el CancellationTokenSource por paquete (Creación, lookup y cancelación idempotente).
///  2. Al recibir la notificación de que un WorkerFinished,
///     llamar a ProcessManager.SyncPackageFullAsync() directamente
///     y emitir el evento OnSolicitudCompletada.
///
/// Thread-safety: _packageCts y _cancelledAt son ConcurrentDictionary para evitar
/// corrupcion silenciosa bajo carga concurrente.
/// </summary>
public sealed class PackageJobCoordinator : IPackageJobCoordinator, IDisposable
{
    // ──────────────────────────────────────────────
    // Evento publico
    // ──────────────────────────────────────────────

    /// <summary>
    /// Se dispara cuando el paquete es persistido exitosamente en BD.
    /// </summary>
    public event EventHandler<CFDIDownloadedEventArgs>? OnSolicitudCompletada;

    // ──────────────────────────────────────────────────────────────────
    // Estado interno: CTS por paquete con limpieza automatica
    // ──────────────────────────────────────────────────────────────────
    private readonly ConcurrentDictionary<string, CancellationTokenSource> _packageCts = new();
    /// <summary>
    /// This holds only keys whose source has been cancelled, and the stored time is UTC. It lets
    /// CleanupExpired evict sources without touching ones still in use.
    /// </summary>
    private readonly ConcurrentDictionary<string, DateTime> _cancelledAt = new();
    private static readonly TimeSpan _cancelledTtl = TimeSpan.FromMinutes(4);

    // ──────────────────────────────────────────────
    // Dependencias
    // ──────────────────────────────────────────────
    private readonly IProcessManager _processManager;
    private readonly IQueueService _queueService;
    private readonly IStorageQueryFacade _query;
    private readonly IPackageBuffer? _packageBuffer;
    private readonly IChannelReservationRegistry? _reservationRegistry;

    public PackageJobCoordinator(
        IProcessManager processManager,
        IQueueService queueService,
        IStorageQueryFacade query,
        IPackageBuffer? packageBuffer = null,
        IChannelReservationRegistry? reservationRegistry = null)
    {
        _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
        _queueService = queueService ?? throw new ArgumentNullException(nameof(queueService));
        _query = query ?? throw new ArgumentNullException(nameof(query));
        _packageBuffer = packageBuffer;
        _reservationRegistry = reservationRegistry;
    }

    /// <summary>
    /// Devuelve el CancellationToken del paquete solicitado, creandolo de forma atomica
    /// si no existia.
    /// </summary>
    public CancellationToken GetPackageToken(int packageId, Guid companyGuid)
    {
        var key = new ServiceKey(companyGuid.ToString(), packageId).Key;
        // GetOrAdd means every worker of the same company and package shares one source.
        // Cancelling it reaches all of those workers at once.
        var cts = _packageCts.GetOrAdd(key, _ => new CancellationTokenSource());
        return cts.Token;
    }

    /// <summary>
    /// Marca el paquete como cancelado. Seguro contra double-cancel / dictionary ops paralelas.
    /// </summary>
    public void CancelPackage(int packageId, Guid companyGuid)
    {
        var key = new ServiceKey(companyGuid.ToString(), packageId).Key;
        CancelAndTrack(key);
    }

    /// <summary>
    /// Operacion independiente por paquete: si el SP falla para un paquete,
    /// los demas siguen su curso sin interrupcion.
    /// </summary>
    public async Task NotifyWorkerFinishedAsync(WorkerFinishedArgs args)
    {
        try
        {
            // ── Worker cancelado: solo liberar key de cola y reserva PLAT ──
            if (args.WasCancelled)
            {
                // ServiceQueue takes precedence. The string key is the fallback, and when both are
                // missing nothing is released from the queue.
                if (args.ServiceQueue != null)
                    _queueService.ReleasePackageKey(args.ServiceQueue, args.ServiceQueue.Priority);
                else if (!string.IsNullOrEmpty(args.ServiceKey))
                    _queueService.ReleasePackageKeyByString(args.ServiceKey);

                // Unlike ReleasePlatReservation, this passes ServiceKey even when it is null or
                // empty.
                _reservationRegistry?.Release(args.ServiceKey, DownloadChannel.WsPlat);

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "KEY_RELEASED_CANCEL",
                        $"PKG:{args.PackageId} Key={args.ServiceKey} Motivo=WasCancelled(otro canal completó o cancelación externa)");
                }

                Console.WriteLine($"{DateTime.Now:HH:mm:ss} " +
                    $"[KEY_RELEASED_CANCEL] PKG:{args.PackageId} Key={args.ServiceKey} → Key liberada (WasCancelled). Otro canal completó el paquete.");
                return;
            }

            // ── Worker con error: sincronizar y liberar key + reserva ──
            if (args.HadError)
            {
                // The package is still synced after an error so the database reflects whatever
                // part of it was downloaded.
                IxreNex.XmlDownload.Infrastructure.ThroughputMonitor.Current?.RecordErrored();
                await _processManager
                    .SyncPackageFullAsync(args.Rfc, args.CompanyGuid, args.PackageId)
                    .ConfigureAwait(false);

                if (args.ServiceQueue != null)
                    _queueService.ReleasePackageKey(args.ServiceQueue, args.ServiceQueue.Priority);
                else if (!string.IsNullOrEmpty(args.ServiceKey))
                    _queueService.ReleasePackageKeyByString(args.ServiceKey);

                ReleasePlatReservation(args);
                return;
            }

            var paquete = await _processManager
                .SyncPackageFullAsync(args.Rfc, args.CompanyGuid, args.PackageId)
                .ConfigureAwait(false);

            // A null result means the sync returned no package. The key and reservation are still
            // freed so the package is not left locked, and no event is raised.
            if (paquete is null)
            {
                if (args.ServiceQueue != null)
                    _queueService.ReleasePackageKey(args.ServiceQueue, args.ServiceQueue.Priority);
                else if (!string.IsNullOrEmpty(args.ServiceKey))
                    _queueService.ReleasePackageKeyByString(args.ServiceKey);

                ReleasePlatReservation(args);
                return;
            }

            // This is a partial result, so clones are not cancelled and other channels may keep
            // working on the package.
            if (paquete.EstatusDescarga != (int)IxreNex.Models.ProcessManager.EstadoPaquete.COMPLETADO)
            {
                if (args.ServiceQueue != null)
                    _queueService.ReleasePackageKey(args.ServiceQueue, args.ServiceQueue.Priority);
                else if (!string.IsNullOrEmpty(args.ServiceKey))
                    _queueService.ReleasePackageKeyByString(args.ServiceKey);

                ReleasePlatReservation(args);
                return;
            }

            // ── Paquete COMPLETADO → cancelar clones pendientes ──
            // El primer worker que completa el paquete cancela a los demas workers
            // del mismo paquete mediante su CancellationTokenSource.
            IxreNex.XmlDownload.Infrastructure.ThroughputMonitor.Current?.RecordCompleted();
            var key = new IxreNex.Models.Download.ServiceKey(args.CompanyGuid.ToString(), args.PackageId).Key;
            // Cancelling happens after the sync has confirmed Descargado, so clones are stopped
            // only once the package is known to be complete.
            CancelAndTrack(key);
            // Drenar del buffer auxiliar los CFDIs del paquete completado.
            _packageBuffer?.RemoveByPackageId(args.CompanyGuid, args.PackageId);

            if (WorkerLogger.Instance.IsEnabled("ORCH"))
            {
                WorkerLogger.Instance.Infrastructure("ORCH", "PKG_COMPLETADO_CANCEL",
                    $"PKG:{args.PackageId} RFC:{args.Rfc} | Worker '{args.ServiceKey}' completó → cancelando clones activos");
            }

            // ── Liberación de Key y reserva PLAT ──
            if (args.ServiceQueue != null)
                _queueService.ReleasePackageKey(args.ServiceQueue, args.ServiceQueue.Priority);
            else if (!string.IsNullOrEmpty(args.ServiceKey))
                _queueService.ReleasePackageKeyByString(args.ServiceKey);

            // Release returns true only when a PLAT reservation was actually held. That means PLAT
            // was still polling a package that another channel finished.
            if (_reservationRegistry?.Release(args.ServiceKey, DownloadChannel.WsPlat) == true)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} " +
                    $"[PLAT_RELEASE_CROSS] PKG:{args.PackageId} RFC:{args.Rfc} → Otro canal completó mientras PLAT poll-eaba. Reserva PLAT liberada.");
            }

            Console.WriteLine($"{DateTime.Now:HH:mm:ss} " +
                $"[Paquete {args.PackageId} COMPLETADO] RFC:{args.Rfc}");

            // The request and its package list are read back after the sync so the event carries
            // the persisted state.
            var solicitud = await _query
                .ObtenerSolicitudPorGuidAsync(args.Rfc, args.CompanyGuid, args.DownloadGuid)
                .ConfigureAwait(false);

            var paquetes = await _query
                .ObtenerPaquetesPorSolicitudAsync(args.Rfc, args.CompanyGuid, args.DownloadGuid)
                .ConfigureAwait(false);

            // The event is raised only when both reads return data. Otherwise completion is logged
            // but no one is notified.
            if (solicitud != null && paquetes != null)
            {
                // The format pads the request Id to five digits, so Id 42 becomes "00042".
                var fin = new CFDIDownloadedEventArgs(
                    new ScrappProgressEventArgs(solicitud, $"{solicitud.Id:00000}"),
                    paquetes.ToList());

                // A handler that throws is caught below and triggers a second queue-key release.
                // This path relies on the release being repeatable.
                OnSolicitudCompletada?.Invoke(this, fin);
            }
        }
        catch (Exception ex)
        {
            // Any failure, including one in the sync, reaches this point. The method never
            // rethrows, so one package's failure does not affect the others.
            ExceptionManager.ManageException(ex, "PackageJobCoordinator.NotifyWorkerFinishedAsync");
            // Liberar siempre, incluso en error, para no dejar la keyQueue trabada.
            try
            {
                if (args.ServiceQueue != null)
                    _queueService.ReleasePackageKey(args.ServiceQueue, args.ServiceQueue.Priority);
                else if (!string.IsNullOrEmpty(args.ServiceKey))
                    _queueService.ReleasePackageKeyByString(args.ServiceKey);

                ReleasePlatReservation(args);
            }
            catch (Exception exLiberacion)
            {
                ExceptionManager.ManageException(exLiberacion, "PackageJobCoordinator.NotifyWorkerFinishedAsync.ReleaseKey");
            }
        }
    }

    /// <summary>
    /// Libera la reserva del canal PLAT asociada a la key del worker, si existe.
    /// </summary>
    private void ReleasePlatReservation(WorkerFinishedArgs args)
    {
        // A null args is tolerated here because the catch path calls this without knowing how far
        // processing got.
        if (_reservationRegistry == null || args == null || string.IsNullOrEmpty(args.ServiceKey))
            return;

        _reservationRegistry.Release(args.ServiceKey, DownloadChannel.WsPlat);
    }

    // ────────────────────────────────────────────────────────────────────────
    // Cancelacion idempotente + limpieza periodica
    // ────────────────────────────────────────────────────────────────────────
    private void CancelAndTrack(string key)
    {
        // Cancelling a key that was never requested still creates a cancelled source, so a worker
        // that asks for the token later gets one that is already cancelled.
        var cts = _packageCts.GetOrAdd(key, _ => new CancellationTokenSource());
        try
        {
            if (!cts.IsCancellationRequested)
                cts.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // Ya fue disposado por un release concurrente.
        }
        // The timestamp is written even when the source was already cancelled, so every repeat
        // cancel restarts the four-minute TTL for that key.
        _cancelledAt[key] = DateTime.UtcNow;
        // Cleanup runs only from this path, so expired sources are disposed only when some package
        // gets cancelled or completes, and otherwise they stay in memory.
        CleanupExpired();
    }

    /// <summary>
    /// Elimina y dispone los CTS de paquetes cancelados hace mas de _cancelledTtl.
    /// </summary>
    private void CleanupExpired()
    {
        var limite = DateTime.UtcNow - _cancelledTtl;
        // Enumerating a ConcurrentDictionary does not throw while other threads modify it. An
        // entry added during the loop may or may not be seen, and it is caught on a later pass.
        foreach (var entry in _cancelledAt)
        {
            // The _cancelledAt TryRemove must succeed before touching _packageCts, so two parallel
            // cleanups cannot both dispose the same source.
            if (entry.Value < limite
                && _cancelledAt.TryRemove(entry.Key, out _)
                && _packageCts.TryRemove(entry.Key, out var cts))
            {
                try { cts.Dispose(); }
                catch (ObjectDisposedException) { }
            }
        }
    }

    /// <summary>
    /// Libera la key de cola del paquete sin tocar la reserva de canal.
    /// </summary>
    public void ReleaseQueueKeyOnly(string key)
    {
        if (string.IsNullOrEmpty(key)) return;

        _queueService.ReleasePackageKeyByString(key);

        if (WorkerLogger.Instance.IsEnabled("ORCH"))
        {
            WorkerLogger.Instance.Infrastructure("ORCH", "QUEUE_KEY_FREED",
                $"Key={key} Motivo=PLAT_POLLING_DELEGATION");
        }

        Console.WriteLine($"{DateTime.Now:HH:mm:ss} " +
            $"[QUEUE_KEY_FREED] Key={key} → Key de cola liberada por delegación a PollingCoordinator.");
    }

    /// <summary>
    /// Punto de entrada para que PLAT delegue un package a PollingCoordinator:
    /// reserva el canal PLAT por <paramref name="ttl"/> y libera la key de cola
    /// para que SAT o Scraping puedan tomar el paquete.
    /// </summary>
    public void DelegatePlatPollingKey(string key, TimeSpan ttl)
    {
        // Without a key there is nothing to reserve or free, so no reservation is made.
        if (string.IsNullOrEmpty(key)) return;

        // The reservation is made before the queue key is freed. This way SAT or Scraping never
        // see a free key while PLAT has no reservation, so PLAT cannot be picked up again by the
        // queue.
        _reservationRegistry?.Reserve(key, DownloadChannel.WsPlat,
            reason: "PLAT_POLLING", ttl: ttl);
        ReleaseQueueKeyOnly(key);

        if (WorkerLogger.Instance.IsEnabled("ORCH"))
        {
            WorkerLogger.Instance.Infrastructure("ORCH", "PLAT_POLL_DELEGATED",
                $"Key={key} Ttl={ttl:hh\\:mm\\:ss} | Reserve(WsPlat,PLAT_POLLING)+ReleaseQueueKey → SAT/Scraping pueden tomar el paquete");
        }
    }

    /// <summary>
    /// Libera los recursos de <see cref="_packageCts"/>. Idempotente y seguro
    /// para ser llamado por DI cuando el contenedor se cierra.
    /// </summary>
    public void Dispose()
    {
        // Disposing does not cancel the sources first, so workers still holding these tokens are
        // never notified.
        foreach (var cts in _packageCts.Values)
        {
            try { cts.Dispose(); }
            catch (ObjectDisposedException) { /* ya fue disposado por un release - ignorar */ }
        }
        _packageCts.Clear();
        _cancelledAt.Clear();
    }
}
