using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SQLite;
using Dapper;

namespace IxreNex.DataStorage.Infrastructure.Data;

/// <summary>
/// Connection factory and Mmap memory-pressure valve — partial of SqliteDbFactory.
/// </summary>
public sealed partial class SqliteDbFactory
{
    /// <summary>
    /// PRAGMAs de optimización por conexión con tolerancia a fallos y retry transient.
    /// </summary>
    private void OptimizePerformance(SQLiteConnection conn, string rfc, string context)
    {
        try
        {
            using var cmd = conn.CreateCommand();
            cmd.CommandText = "PRAGMA busy_timeout = 30000";
            cmd.ExecuteNonQuery();
        }
        catch (SQLiteException)
        {
        }

        // These settings only tune performance, so a failure is ignored and the connection keeps
        // working without them.
        var nonTransientPragmas = new[]
        {
            "PRAGMA temp_store = MEMORY",
            $"PRAGMA mmap_size = {GetAdaptiveMmapSize()}",
            "PRAGMA cache_size = -20000",
            "PRAGMA secure_delete = OFF",
            "PRAGMA foreign_keys = ON"
        };

        foreach (var pragma in nonTransientPragmas)
        {
            try
            {
                using var cmd = conn.CreateCommand();
                cmd.CommandText = pragma;
                cmd.ExecuteNonQuery();
            }
            catch (SQLiteException)
            {
            }
        }

        // These may need a write lock on the file, so they run through the resilience policy to
        // retry while the file is busy.
        var transientPragmas = new[]
        {
            "PRAGMA synchronous = NORMAL",
            "PRAGMA journal_mode = WAL",
            "PRAGMA auto_vacuum = INCREMENTAL"
        };

        foreach (var pragma in transientPragmas)
        {
            // The async policy is blocked on synchronously because this method is synchronous and
            // is called from async code.
            if (!_resiliencePolicy.ExecuteAsync(
                () =>
                {
                    using var cmd = conn.CreateCommand();
                    cmd.CommandText = pragma;
                    cmd.ExecuteNonQuery();
                },
                $"OptimizePerformance({pragma}) RFC:{rfc} Caller:{context}",
                default
            ).GetAwaiter().GetResult())
            {
                // A failure here is logged and does not throw; the connection is still returned to
                // the caller.
                _logger.LogWarning(
                    "[PRAGMA] {0} no pudo ejecutarse tras reintentos para RFC {1}. La conexión continúa con defaults de connection string.",
                    pragma, rfc);
            }
        }
    }

    /// <summary>
    /// Valor dinámico de `mmap_size` según presión de memoria.
    /// Con Working Set por encima del umbral se desactiva el mmap; la medición
    /// se repite como máximo cada 5 minutos.
    /// </summary>
    private static long GetAdaptiveMmapSize()
    {
        // TickCount is an int that wraps about every 24.9 days; Math.Abs stops a wrap from
        // blocking re-checks, at worst triggering one early.
        long now = Environment.TickCount;
        // 300000 ms is 5 minutes; between checks the cached flag is used as it stands.
        if (Math.Abs(now - _lastMemoryCheckTicks) > 300000)
        {
            // The timestamp is set before measuring, so concurrent callers within the window skip
            // the process query.
            _lastMemoryCheckTicks = now;
            try
            {
                var workingSet = Process.GetCurrentProcess().WorkingSet64;
                var wasUnderPressure = _isUnderMemoryPressure;
                _isUnderMemoryPressure = workingSet > MEMORY_PRESSURE_THRESHOLD;

                if (_isUnderMemoryPressure != wasUnderPressure)
                {
                    var state = _isUnderMemoryPressure ? "ACTIVADA" : "DESACTIVADA";
                    Trace.WriteLine("[MMAP_VALVE] Presión de memoria " + state + ". " +
                        $"WorkingSet:{workingSet / (1024 * 1024)}MB Umbral:{MEMORY_PRESSURE_THRESHOLD / (1024 * 1024)}MB");
                }
            }
            catch
            {
            }
        }

        if (!_isUnderMemoryPressure)
        {
            return MMAP_SIZE_NORMAL;
        }

        return 0;
    }

    /// <summary>
    /// Asegura la base de la empresa y ejecuta una consulta sin lock de empresa.
    /// </summary>
    public async Task<T> QueryWithCompanyAsync<T>(string rfc, Guid companyGuid, Func<SQLiteConnection, Task<T>> action, CancellationToken cancellationToken = default)
    {
        // No company lock is taken, so a query can run while a locked operation on the same
        // company is in progress.
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        // Creates the database or runs its migrations on the first call for this company.
        await EnsureCompanyDatabaseAsync(rfc, companyGuid, cancellationToken);

        using var conn = await GetCompanyConnectionAsync(rfc, companyGuid, cancellationToken);
        return await action(conn);
    }

    /// <summary>
    /// Ejecuta una operación sobre la base de la empresa bajo su lock.
    /// </summary>
    public async Task<T> ExecuteWithCompanyAsync<T>(string rfc, Guid companyGuid, Func<SQLiteConnection, Task<T>> action, CancellationToken cancellationToken = default)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        // The lock is held until the action's task completes and the connection is disposed.
        using (await LockCompanyAsync(rfc, companyGuid, cancellationToken))
        {
            // This path skips EnsureCompanyDatabaseAsync, so migrations have not necessarily run
            // yet.
            using var conn = await GetCompanyConnectionAsync(rfc, companyGuid, cancellationToken);
            return await action(conn);
        }
    }

    /// <summary>
    /// Ejecuta sobre la base de la empresa, bajo su lock, una operación que no devuelve valor.
    /// </summary>
    public Task ExecuteWithCompanyAsync(string rfc, Guid companyGuid, Func<SQLiteConnection, Task> action, CancellationToken cancellationToken = default)
    {
        if (action == null)
            throw new ArgumentNullException(nameof(action));

        return ExecuteWithCompanyAsync(rfc, companyGuid, async conn =>
        {
            await action(conn);
            return true;
        }, cancellationToken);
    }

    /// <summary>
    /// Conexión sin abrir a la base de una empresa; quien la recibe la abre y la libera.
    /// </summary>
    public SQLiteConnection Create(string rfc, Guid companyGuid)
    {
        return CreateConnection(GetCompanyDbPath(rfc, companyGuid));
    }

    /// <summary>
    /// Abre una conexión a la base Master, creándola si no existe.
    /// </summary>
    public async Task<SQLiteConnection> GetMasterConnectionAsync(CancellationToken cancellationToken = default)
    {
        var caller = GetRealCaller();
        var masterPath = Path.Combine(_basePath, MasterDbName);

        // The existence check before the lock lets later calls avoid the semaphore; the check is
        // repeated under the lock so two racing callers do not both create the file.
        if (!File.Exists(masterPath))
        {
            await _masterLock.WaitAsync(cancellationToken);
            try
            {
                if (!File.Exists(masterPath))
                {
                    await InitializeMasterDb(masterPath, cancellationToken);
                }
            }
            finally
            {
                _masterLock.Release();
            }
        }

        var conn = CreateConnection(masterPath);
        await conn.OpenAsync(cancellationToken);
        OptimizePerformance(conn, "master", caller);
        return conn;
    }

    /// <summary>
    /// Abre una conexión a la base de una empresa, creándola si no existe.
    /// </summary>
    public async Task<SQLiteConnection> GetCompanyConnectionAsync(string rfc, Guid guid, CancellationToken ct = default)
    {
        var caller = GetRealCaller();
        var dbPath = GetCompanyDbPath(rfc, guid);

        // Creation here is not under any lock; two concurrent first callers can both run
        // InitializeCompanyDb, which uses IF NOT EXISTS throughout.
        if (!File.Exists(dbPath))
        {
            var directory = Path.GetDirectoryName(dbPath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            await InitializeCompanyDb(rfc, guid, dbPath, ct);
        }

        var conn = CreateConnection(dbPath);
        await conn.OpenAsync(ct);
        OptimizePerformance(conn, rfc, caller);
        return conn;
    }
}
