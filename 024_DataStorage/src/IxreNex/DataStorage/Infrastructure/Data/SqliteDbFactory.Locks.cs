using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SQLite;
using Dapper;

namespace IxreNex.DataStorage.Infrastructure.Data;

/// <summary>
/// Company locks management — partial of SqliteDbFactory.
/// </summary>
public sealed partial class SqliteDbFactory
{
    /// <summary>
    /// Remueve el lock de una empresa de forma segura.
    /// </summary>
    /// <param name="rfc">RFC de la empresa</param>
    /// <param name="companyGuid">GUID de la empresa</param>
    /// <returns>True si se removió el lock, False si no existía</returns>
    public bool TryRemoveCompanyLock(string rfc, Guid companyGuid)
    {
        // The key must match the one built in LockCompanyAsync, with "N" format, or the lock is
        // not found.
        var key = $"{rfc}_{companyGuid:N}";

        // Only an entry with no holder or waiter is removed; it is marked first, so a concurrent
        // LockCompanyAsync skips it and uses a new semaphore.
        if (_companyLocks.TryGetValue(key, out var companyLock) &&
            Interlocked.CompareExchange(ref companyLock.UseCount, int.MinValue, 0) == 0)
        {
            _companyLocks.TryRemove(key, out _);
            companyLock.Dispose();
            _logger.LogInformation("Lock removido para empresa {0}/{1}", rfc, companyGuid);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Locks per-company con timeout default 90s.
    /// </summary>
    public Task<IDisposable> LockCompanyAsync(string rfc, Guid guid, CancellationToken ct = default)
    {
        return LockCompanyAsync(rfc, guid, _lockTimeout, ct);
    }

    /// <summary>
    /// Locks per-company con timeout explícito.
    /// Lanza TimeoutException con información de diagnóstico si no puede adquirir el lock.
    /// </summary>
    public async Task<IDisposable> LockCompanyAsync(string rfc, Guid guid, TimeSpan timeout, CancellationToken ct = default)
    {
        var key = $"{rfc}_{guid:N}";
        // The count goes up before waiting, so cleanup does not remove an entry that has a waiter.
        CompanyLock companyLock;
        while (true)
        {
            companyLock = _companyLocks.GetOrAdd(key, _ => new CompanyLock());
            if (Interlocked.Increment(ref companyLock.UseCount) > 0)
                break;
            Interlocked.Decrement(ref companyLock.UseCount);
        }
        companyLock.LastUsed = DateTime.UtcNow;

        var callerInfo = GetRealCaller();
        var fullStackTrace = Environment.StackTrace; // Capture full caller stack trace for diagnostics

        try
        {
            // WaitAsync returns false on timeout and throws on cancellation.
            if (!await companyLock.Semaphore.WaitAsync(timeout, ct))
            {
                var message = BuildLockTimeoutMessage(rfc, guid, timeout, companyLock, callerInfo);

                _logger.LogWarning(message);
                throw new TimeoutException(message);
            }
        }
        catch (OperationCanceledException)
        {
            // Every failed or cancelled acquire must undo the increment, or the entry can never be
            // cleaned up.
            Interlocked.Decrement(ref companyLock.UseCount);
            throw;
        }
        catch (Exception)
        {
            Interlocked.Decrement(ref companyLock.UseCount);
            throw;
        }

        // Owner details are written only after the acquire, so the timeout message shows the
        // current holder, not the waiter.
        companyLock.LockingThread = Thread.CurrentThread;
        companyLock.LockAcquiredTime = DateTime.UtcNow;
        companyLock.LockStackTrace = new StackTrace(true);
        companyLock.LastCaller = callerInfo;
        companyLock.LastFullStackTrace = fullStackTrace;

        // The callback clears owner details on release, so a later timeout message reports "N/A"
        // if the lock is free.
        return new LockToken(key, companyLock, () =>
        {
            companyLock.LockingThread = null;
            companyLock.LockStackTrace = null;
        });
    }

    private string BuildLockTimeoutMessage(string rfc, Guid guid, TimeSpan timeout, CompanyLock l, string caller)
    {
        var owningThread = l.LockingThread;
        var acquiredTime = l.LockAcquiredTime;
        var stackTrace = l.LockStackTrace?.ToString() ?? " (no disponible)";

        // Limitar el número de frames listados en el stack trace del holder para
        // evitar explosiones de memoria cuando se producen muchos timeouts seguidos.
        // Se muestra un máximo de 30 frames y se filtran los frames internos
        // (System.Threading, Microsoft) que no aportan diagnóstico útil.
        var stackLines = stackTrace?.Split('\n') ?? Array.Empty<string>();
        // Lines containing "System.Threading" or "Microsoft" are dropped, and at most 30 lines of
        // the owner's stack are kept.
        var trimmedStack = string.Join("\n", stackLines
            .Where(line => !line.Contains("System.Threading") &&
                           !line.Contains("Microsoft"))
            .Take(30));

        return $@"
        ╔══════════════════════════════════════════════════════════════╗
        ║          TIMEOUT DE LOCK EN BASE DE DATOS                    ║
        ╠══════════════════════════════════════════════════════════════╝
        ║ RFC: {rfc,-55}║
        ║ GUID: {guid,-54}║
        ║ Timeout: {timeout.TotalSeconds,3}s                                          ║
        ╟──────────────────────────────────────────────────────────────╢
        ║ POSEEDOR ACTUAL (Thread {owningThread?.ManagedThreadId ?? 0}): {owningThread?.Name ?? "N/A",-25}║
        ║ • Método: {l.LastCaller,-51}║
        ║ • Tiempo poseído: {(DateTime.UtcNow - acquiredTime).TotalSeconds:F1}s                                 ║
        ╟──────────────────────────────────────────────────────────────╢
        ║ STACK TRACE DEL DUEÑO:                                       ║
        {trimmedStack}
        ╟──────────────────────────────────────────────────────────────╢
        ║ CALLER INTENTANDO ENTRAR:                                    ║
        ║ {caller,-61}║
        ╚══════════════════════════════════════════════════════════════╝";
    }

    /// <summary>
    /// Returns "Type.Method" of the first stack frame outside this factory and the framework
    /// threading and runtime frames.
    /// </summary>
    private string GetRealCaller()
    {
        var st = new StackTrace(true);
        var frames = st.GetFrames();

        if (frames == null)
            return "Desconocido";

        for (var i = 0; i < frames.Length; i++)
        {
            var method = frames[i].GetMethod();
            if (method == null) continue;

            var type = method.DeclaringType;
            if (type == null) continue;

            var ns = type.FullName ?? "";

            // Matches the full type name, so nested and compiler-generated async types of this
            // factory are skipped as well.
            if (ns.Contains("SqliteDbFactory") ||
                ns.StartsWith("System.Threading") ||
                ns.StartsWith("System.Runtime") ||
                ns.StartsWith("Microsoft"))
                continue;

            return $"{type.Name}.{method.Name}";
        }

        return "Desconocido (todos los frames eran internos)";
    }
}
