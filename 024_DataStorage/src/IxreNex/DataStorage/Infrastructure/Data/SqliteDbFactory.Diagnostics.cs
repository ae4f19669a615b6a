/*
 * Removes idle company locks on a timer, builds a snapshot of locks and open connections, and
 * disposes the factory. The timer set up in the constructor calls CleanupCallback every five
 * minutes. An entry is retired only when it has been idle longer than _lockExpiration and its
 * UseCount can be swapped from 0 to int.MinValue, the same claim TryRemoveCompanyLock makes.
 * GetDiagnostics reads the concurrent dictionaries without locking, so counts can change while it
 * runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data.SQLite;
using Dapper;

namespace IxreNex.DataStorage.Infrastructure.Data;

/// <summary>
/// Cleanup callback, diagnostics InfoClass and Dispose — partial of SqliteDbFactory.
/// </summary>
public sealed partial class SqliteDbFactory
{
    private void CleanupCallback(object? state)
    {
        try
        {
            var now = DateTime.UtcNow;
            // Cutoff for idleness. For example, a callback at 12:00 with the 90-minute expiration
            // retires entries last used before 10:30.
            var expiredKeys = now - _lockExpiration;
            var removed = 0;

            // Iterates over a snapshot array, so entries added or removed by other threads during
            // the loop do not affect it.
            foreach (var kvp in _companyLocks.ToArray())
            {
                // Marked first (UseCount 0 to int.MinValue), so a concurrent LockCompanyAsync skips
                // the entry and uses a new semaphore.
                if (kvp.Value.LastUsed < expiredKeys &&
                    Interlocked.CompareExchange(ref kvp.Value.UseCount, int.MinValue, 0) == 0)
                {
                    // Only the caller whose swap to int.MinValue succeeded gets here, so each
                    // semaphore is disposed once; a later LockCompanyAsync sees the negative count
                    // and adds a new entry.
                    if (_companyLocks.TryRemove(kvp.Key, out var companyLock))
                    {
                        companyLock.Semaphore.Dispose();
                        removed++;
                    }
                }
            }

            if (removed > 0)
            {
                _logger.LogDebug("Cleanup: {0} locks expirados removidos", removed);
            }
        }
        catch (Exception ex)
        {
            // Swallowed so that no exception escapes the timer callback onto a pool thread, and
            // the next five-minute run still happens.
            _logger.LogError(ex, "Error en limpieza de locks");
        }
    }

    public FactoryDiagnostics GetDiagnostics()
    {
        // InstanceId is a new random value on every call, so it tells snapshots apart rather than
        // factory instances.
        var diag = new FactoryDiagnostics
        {
            InstanceId = Guid.NewGuid().ToString("N").Substring(0, 8),
            BasePath = _basePath,
            ActiveLocks = _companyLocks.Count,
            ActiveConnections = _connectionCounters.Values.Sum(),
            ConnectionsByDatabase = new Dictionary<string, long>(),
            LocksDetail = new Dictionary<string, LockInfo>()
        };

        foreach (var kvp in _connectionCounters)
        {
            diag.ConnectionsByDatabase[kvp.Key] = kvp.Value;
        }

        foreach (var kvp in _companyLocks)
        {
            // UseCount shows int.MinValue for an entry that was just retired. IsAvailable is true
            // when the semaphore's single slot is free.
            diag.LocksDetail[kvp.Key] = new LockInfo
            {
                LastUsed = kvp.Value.LastUsed,
                UseCount = kvp.Value.UseCount,
                IsAvailable = kvp.Value.Semaphore.CurrentCount > 0,
                LockingThread = kvp.Value.LockingThread?.ManagedThreadId,
                LockAcquiredTime = kvp.Value.LockAcquiredTime,
                LastCaller = kvp.Value.LastCaller
            };
        }

        return diag;
    }

    /// <summary>
    /// With disposing false (the finalizer path) no managed object is touched; only the flag is
    /// set.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;
        if (disposing)
        {
            _cleanupTimer?.Dispose();
            _masterLock.Dispose();
            // Disposes each semaphore before clearing the table; a token released afterwards would
            // call Release on a disposed semaphore.
            foreach (var @lock in _companyLocks.Values)
            {
                @lock.Semaphore.Dispose();
            }
            _companyLocks.Clear();
            _logger.LogInformation("SqliteDbFactory disposed");
        }
        _disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~SqliteDbFactory()
    {
        Dispose(false);
    }



public class FactoryDiagnostics
{
    public string InstanceId { get; set; }
    public string BasePath { get; set; }
    public int ActiveLocks { get; set; }
    public long ActiveConnections { get; set; }
    public Dictionary<string, long> ConnectionsByDatabase { get; set; }
    public Dictionary<string, LockInfo> LocksDetail { get; set; }
}

public class LockInfo
{
    public DateTime LastUsed { get; set; }
    public int UseCount { get; set; }
    public bool IsAvailable { get; set; }
    public int? LockingThread { get; set; }
    public DateTime LockAcquiredTime { get; set; }
    public string? LastCaller { get; set; }
}
}
