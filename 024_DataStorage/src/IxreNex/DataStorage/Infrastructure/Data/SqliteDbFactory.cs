/*
 * Holds the state shared by the SqliteDbFactory partials: the base path, the master semaphore, the
 * per-company lock table, per-database open-connection counters and the set of migrated companies.
 * The constructor starts the five-minute cleanup timer. CreateConnection builds each pooled WAL
 * connection and keeps the counters current through StateChange. CompanyLock pairs a one-slot
 * semaphore with UseCount, which LockCompanyAsync raises, LockToken lowers, and cleanup swaps to
 * int.MinValue to retire an idle entry. The static constructor registers a Dapper Guid handler.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Data.SQLite;
using Dapper;

namespace IxreNex.DataStorage.Infrastructure.Data;

public sealed partial class SqliteDbFactory : IDisposable
{
    private readonly string _basePath;
    private const string MasterDbName = "Master.db";
    private readonly ILogger _logger;

    private static readonly AsyncLocal<string?> _currentLogicalOperation = new();
    private readonly SemaphoreSlim _masterLock = new(1, 1);
    /// <summary>
    /// Keyed by "{rfc}_{guid:N}" built from the raw RFC.
    /// </summary>
    private readonly ConcurrentDictionary<string, CompanyLock> _companyLocks;
    /// <summary>
    /// Keyed by database file name, such as Master.db or storage_&lt;32 hex&gt;.db, not by full
    /// path; values never drop below zero.
    /// </summary>
    private readonly ConcurrentDictionary<string, long> _connectionCounters;
    /// <summary>
    /// Keys of companies whose migrations already ran in this process, so UpgradeDatabase is not
    /// run again once it has succeeded for that company in this factory instance.
    /// </summary>
    private readonly ConcurrentDictionary<string, byte> _migratedCompanies;
    private readonly Timer _cleanupTimer;
    /// <summary>
    /// Idle time after which CleanupCallback may retire a lock entry with no holder or waiter.
    /// </summary>
    private readonly TimeSpan _lockExpiration = TimeSpan.FromMinutes(90);
    /// <summary>
    /// Default wait used by the LockCompanyAsync overload without a timeout.
    /// </summary>
    private readonly TimeSpan _lockTimeout = TimeSpan.FromSeconds(90);
    private readonly ISqliteResiliencePolicy _resiliencePolicy;
    private bool _disposed;

    /// <summary>
    /// Compared with WorkingSet64 in bytes; the valve log shows it as 2500000000 / 1048576 = 2384
    /// MB after integer division.
    /// </summary>
    private const long MEMORY_PRESSURE_THRESHOLD = 2500000000L;
    /// <summary>
    /// 64 MiB, used as mmap_size when the process is not under memory pressure; under pressure 0 is
    /// used instead.
    /// </summary>
    private const long MMAP_SIZE_NORMAL = 67108864L;
    /// <summary>
    /// Static, so all factory instances share one measurement, refreshed at most every 300000 ms of
    /// Environment.TickCount.
    /// </summary>
    private static volatile bool _isUnderMemoryPressure;
    private static long _lastMemoryCheckTicks;

    public interface ILogger
    {
        void LogTrace(string message, params object[] args);
        void LogDebug(string message, params object[] args);
        void LogInformation(string message, params object[] args);
        void LogWarning(string message, params object[] args);
        void LogError(Exception ex, string message, params object[] args);
    }

    private class NullLogger : ILogger
    {
        public static readonly NullLogger Instance = new();
        public void LogTrace(string message, params object[] args) { }
        public void LogDebug(string message, params object[] args) { }
        public void LogInformation(string message, params object[] args) { }
        public void LogWarning(string message, params object[] args) { }
        public void LogError(Exception ex, string message, params object[] args) { }
    }

    private class CompanyLock : IDisposable
    {
        public SemaphoreSlim Semaphore { get; }
        public DateTime LastUsed { get; set; } = DateTime.UtcNow;
        /// <summary>
        /// A public field so Interlocked can take it by ref. It counts holders plus waiters, and
        /// int.MinValue marks an entry retired by cleanup or TryRemoveCompanyLock.
        /// </summary>
        public int UseCount = 0;

        public string? LastCaller { get; set; }
        public string? LastFullStackTrace { get; set; }

        
        /// <summary>
        /// Set after the semaphore is acquired and cleared by the token's callback; it is read only
        /// for timeout messages and diagnostics.
        /// </summary>
        public Thread? LockingThread { get; set; }
        public DateTime LockAcquiredTime { get; set; }
        public StackTrace? LockStackTrace { get; set; }

        public CompanyLock()
        {
            Semaphore = new SemaphoreSlim(1, 1);
        }

        public void Dispose()
        {
            Semaphore?.Dispose();
        }
    }

    private class LockToken : IDisposable
    {
        private readonly string _key;
        private readonly CompanyLock _lock;
        private readonly Action? _onDispose;
        private bool _disposed;

        public LockToken(string key, CompanyLock @lock, Action? onDispose = null)
        {
            _key = key;
            _lock = @lock;
            _onDispose = onDispose;
        }

        /// <summary>
        /// LastUsed is refreshed before Release, so idle time counts from release. Release comes
        /// before the decrement, so UseCount stays above zero until the semaphore is free and no
        /// retirement can dispose a held semaphore. The _disposed guard stops a second Dispose from
        /// releasing twice, which a one-slot SemaphoreSlim rejects with SemaphoreFullException.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;

            
            _lock.LastUsed = DateTime.UtcNow;
            _lock.Semaphore.Release();
            Interlocked.Decrement(ref _lock.UseCount);
            _onDispose?.Invoke();
            _disposed = true;
        }
    }

    static SqliteDbFactory()
    {
        Dapper.SqlMapper.AddTypeHandler(new GuidTypeHandler());
    }

    private class GuidTypeHandler : Dapper.SqlMapper.TypeHandler<Guid>
    {
        public override void SetValue(System.Data.IDbDataParameter parameter, Guid value)
        {
            // Writes 36-character lowercase text with hyphens, so stored GUIDs compare equal as
            // strings whatever case the caller used.
            parameter.Value = value.ToString("D").ToLower();
        }

        /// <summary>
        /// Null, DBNull and blank strings give Guid.Empty. Other strings go through Guid.TryParse,
        /// a 16-byte blob goes through the Guid(byte[]) constructor, and anything else throws.
        /// </summary>
        public override Guid Parse(object value)
        {
            if (value == null || value is DBNull)
                return Guid.Empty;

            if (value is Guid guid)
                return guid;

            switch (value)
            {
                case string s:
                    s = s.Trim();
                    if (string.IsNullOrWhiteSpace(s))
                        return Guid.Empty;

                    if (Guid.TryParse(s, out Guid result))
                        return result;

                    throw new FormatException($"El valor '{s}' no es un Guid válido.");

                case byte[] bytes when bytes.Length == 16:
                    return new Guid(bytes);

                default:
                    throw new InvalidCastException($"No se puede convertir el tipo {value.GetType()} a Guid.");
            }
        }
    }

    public SqliteDbFactory(
        string basePath,
        ILogger? logger = null,
        ISqliteResiliencePolicy? resiliencePolicy = null)
    {
        // basePath is required; the logger and resilience policy fall back to defaults.
        _basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));
        _logger = logger ?? NullLogger.Instance;
        // The default policy gets the same logger, so its retry messages reach the same sink.
        _resiliencePolicy = resiliencePolicy ?? new SqliteResiliencePolicy(logger: _logger);
        Directory.CreateDirectory(_basePath);
        _companyLocks = new ConcurrentDictionary<string, CompanyLock>();
        _connectionCounters = new ConcurrentDictionary<string, long>();
        _migratedCompanies = new ConcurrentDictionary<string, byte>();
        // The first cleanup runs five minutes after construction and then every five minutes.
        _cleanupTimer = new Timer(CleanupCallback, null,
            TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(5));
    }

    /// <summary>
    /// Returns an unopened connection; the caller opens and disposes it. OptimizePerformance later
    /// sets cache_size = -20000 on the connections it handles, overriding CacheSize here.
    /// </summary>
    private SQLiteConnection CreateConnection(string dbPath)
    {
        var connectionString = new SQLiteConnectionStringBuilder
        {
            DataSource = dbPath,
            Version = 3,
            Pooling = true,
            JournalMode = SQLiteJournalModeEnum.Wal,
            SyncMode = SynchronizationModes.Normal,
            DefaultTimeout = 60,
            ForeignKeys = true,
            PageSize = 4096,
            CacheSize = 2000,
            Flags = (SQLiteConnectionFlags)9020393394274304L
        }.ToString();

        var conn = new SQLiteConnection(connectionString);
        var dbName = Path.GetFileName(dbPath);

        conn.StateChange += (sender, e) =>
        {
            if (e.CurrentState == System.Data.ConnectionState.Open)
            {
                // Adds one per transition to Open.
                _connectionCounters.AddOrUpdate(dbName, 1, (key, oldValue) => oldValue + 1);
            }
            else if (e.CurrentState == System.Data.ConnectionState.Closed || e.CurrentState == System.Data.ConnectionState.Broken)
            {
                // A name never seen before starts at 0, and Math.Max keeps a Closed or Broken
                // transition from driving the count negative.
                _connectionCounters.AddOrUpdate(dbName, 0, (key, oldValue) => Math.Max(0, oldValue - 1));
            }
        };

        return conn;
    }
}
