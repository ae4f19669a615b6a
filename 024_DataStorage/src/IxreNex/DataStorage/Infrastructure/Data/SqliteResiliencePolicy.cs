/*
 * Runs synchronous SQLite actions and retries them while SQLite reports the database as busy or
 * locked. Between attempts it waits an exponentially growing delay plus random jitter, capped at a
 * maximum. Any other exception is logged as non-recoverable and rethrown at once. The two
 * ExecuteAsync overloads share the same loop and differ only when retries run out: the action-only
 * one returns false, and the value-returning one rethrows the last busy or locked exception.
 */
using System;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.DataStorage.Infrastructure.Data
{
    /// <summary>
    /// Implementación de política de resiliencia para operaciones SQLite.
    /// </summary>
    public sealed class SqliteResiliencePolicy : ISqliteResiliencePolicy
    {
        /// <summary>
        /// Counts retries after the first attempt, so a call makes up to _maxRetries + 1 attempts;
        /// the default of 5 gives 6 attempts and 5 waits.
        /// </summary>
        private readonly int _maxRetries;
        private readonly int _baseDelayMs;
        private readonly int _maxDelayMs;
        private readonly SqliteDbFactory.ILogger _logger;
        
        // Random por thread para evitar contención
        private static readonly ThreadLocal<Random> _random =
            new ThreadLocal<Random>(() => new Random(Guid.NewGuid().GetHashCode()));

        public SqliteResiliencePolicy(
            int maxRetries = 5,
            int baseDelayMs = 200,
            int maxDelayMs = 5000,
            SqliteDbFactory.ILogger logger = null)
        {
            // Rejects fewer than 1 retry, or a base delay under 50 ms, before any field is
            // assigned.
            if (maxRetries < 1)
                throw new ArgumentOutOfRangeException(nameof(maxRetries), "Debe ser al menos 1.");
            if (baseDelayMs < 50)
                throw new ArgumentOutOfRangeException(nameof(baseDelayMs), "Debe ser al menos 50ms.");

            _maxRetries = maxRetries;
            _baseDelayMs = baseDelayMs;
            _maxDelayMs = maxDelayMs;
            _logger = logger;
        }

        public async Task<bool> ExecuteAsync(
            Action action,
            string operationName,
            CancellationToken cancellationToken = default)
        {
            Exception lastException = null;

            for (int attempt = 0; attempt <= _maxRetries; attempt++)
            {
                // Sits outside the try, so a cancellation here propagates as
                // OperationCanceledException without reaching the non-recoverable logging branch.
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    action();
                    return true;
                }
                catch (SQLiteException ex) when (IsBusyOrLocked(ex))
                {
                    lastException = ex;

                    // On the last permitted attempt, a busy error ends the call with false instead
                    // of another wait.
                    if (attempt == _maxRetries)
                    {
                        _logger?.Warning(
                            $"[{operationName}] Falló tras {_maxRetries} reintentos: {ex.Message}");
                        return false;
                    }

                    int delay = CalculateDelay(attempt);
                    _logger?.Debug(
                        $"[{operationName}] Reintento {attempt + 1}/{_maxRetries} en {delay}ms");

                    // Runs inside this catch block, so a cancellation during the wait is not
                    // caught by the general Exception handler below and reaches the caller
                    // unlogged.
                    await Task.Delay(delay, cancellationToken);
                }
                catch (Exception ex)
                {
                    // Errores no recuperables
                    _logger?.Error(
                        $"[{operationName}] Error no recuperable", ex);
                    throw;
                }
            }

            return false;
        }

        public async Task<T> ExecuteAsync<T>(
            Func<T> action,
            string operationName,
            CancellationToken cancellationToken = default)
        {
            Exception lastException = null;

            for (int attempt = 0; attempt <= _maxRetries; attempt++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    return action();
                }
                catch (SQLiteException ex) when (IsBusyOrLocked(ex))
                {
                    lastException = ex;

                    if (attempt == _maxRetries)
                    {
                        _logger?.Warning(
                            $"[{operationName}] Falló tras {_maxRetries} reintentos: {ex.Message}");
                        throw;
                    }

                    int delay = CalculateDelay(attempt);
                    _logger?.Debug(
                        $"[{operationName}] Reintento {attempt + 1}/{_maxRetries} en {delay}ms");

                    await Task.Delay(delay, cancellationToken);
                }
                catch (Exception ex)
                {
                    _logger?.Error(
                        $"[{operationName}] Error no recuperable", ex);
                    throw;
                }
            }

            throw new SqliteResilienceException(
                $"Operación '{operationName}' falló después de {_maxRetries} reintentos.",
                lastException);
        }

        /// <summary>
        /// Treats the exception as transient when its result code is Busy or Locked, checked both
        /// by enum and by number, or its error code is 5. Anything else goes to the non-recoverable
        /// branch.
        /// </summary>
        private static bool IsBusyOrLocked(SQLiteException ex)
        {
            // SQLITE_BUSY = 5, SQLITE_LOCKED = 6
            return ex.ResultCode == System.Data.SQLite.SQLiteErrorCode.Busy ||
                   ex.ResultCode == System.Data.SQLite.SQLiteErrorCode.Locked ||
                   (int)ex.ResultCode == 5 ||
                   ex.ErrorCode == 5 ||
                   (int)ex.ResultCode == 6;
        }

        /// <summary>
        /// Calcula delay con jitter exponencial.
        /// </summary>
        private int CalculateDelay(int attempt)
        {
            // With the defaults, attempt 0 gives 200 ms, attempt 3 gives 200 × 8 = 1600 ms and
            // attempt 5 gives 6400 ms. The shift is capped at 10, so the factor never exceeds
            // 1024.
            int exponentialDelay = _baseDelayMs * (1 << Math.Min(attempt, 10));
            int jitter = _random.Value.Next(0, _baseDelayMs);
            
            // Jitter is added before clamping, so with the defaults attempt 3 waits 1600–1799 ms,
            // while attempt 5 (6400 plus jitter) waits exactly 5000 ms.
            return Math.Min(exponentialDelay + jitter, _maxDelayMs);
        }
    }
}
