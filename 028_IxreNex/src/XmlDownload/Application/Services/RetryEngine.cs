/*
 * Runs an asynchronous operation repeatedly until it succeeds, hits a non-retryable error code or
 * uses up the per-channel attempt budget, waiting between attempts with delays from a
 * PollingStrategy. Each response is first checked with isSuccess. Otherwise its code from
 * getErrorCode is mapped by the injected classifier to Terminal, NeedsSubdivision,
 * GracefulWithdrawal or a retry. Exceptions other than caller cancellation are retried the same
 * way as transient codes. The result is wrapped in a RetryResult whose outcome tells the caller
 * how the run ended.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common.Logging;
using IxreNex.XmlDowload.SAT.Domain;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Motor de reintentos genérico para operaciones SAT CFDI.
    /// Reutiliza PollingStrategy existente.
    /// </summary>
    public sealed class RetryEngine
    {
        private readonly ResilienceConfig _config;
        private readonly IErrorClassifier _classifier;

        public RetryEngine(ResilienceConfig config, IErrorClassifier classifier)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _classifier = classifier ?? throw new ArgumentNullException(nameof(classifier));
        }

        public async Task<RetryResult<T>> ExecuteAsync<T>(
            Func<CancellationToken, Task<T>> operation,
            Func<T, int?> getErrorCode,
            Func<T, bool> isSuccess,
            string channelName,
            string rfc,
            string packageId,
            CancellationToken token)
        {
            // Created per call so each ExecuteAsync starts its own delay sequence between the
            // configured base and maximum delays.
            var delays = new PollingStrategy(
                _config.BaseRetryDelayMs,
                _config.MaxRetryDelayMs,
                jitterMs: 2000,
                step: 0.2);

            // Keeps the most recent returned value; attempts that throw leave it untouched, so it
            // may still be default.
            T lastValue = default;
            int attempts = 0;
            int package = 0;
            // A non-numeric packageId leaves package at 0; it is used only for logging.
            int.TryParse(packageId, out package);

            // With ResilienceConfig the limit is 1 to 20 (default 5), so at least one attempt
            // runs; with 5 there are at most 5 attempts and 4 waits.
            while (attempts < _config.MaxRetriesPerChannel)
            {
                token.ThrowIfCancellationRequested();
                attempts++;

                // 1. Ejecutar operación
                T value;
                Exception ex = null;
                // Cancellation of the caller's token is rethrown; any other exception, including a
                // cancellation from another source, becomes a retryable failure.
                try
                {
                    value = await operation(token).ConfigureAwait(false);
                    lastValue = value;
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested) { throw; }
                catch (Exception e)
                {
                    ex = e;
                    value = default;
                }

                if (ex != null)
                {
                    // Excepción (HTTP timeout, etc.)
                    if (attempts >= _config.MaxRetriesPerChannel)
                    {
                        // On the last attempt the exception message is returned instead of thrown,
                        // paired with the value from the last attempt that returned, if any.
                        return RetryResult<T>.Exhausted(lastValue, attempts, ex.Message);
                    }

                    int deltaDelay = delays.GetNextErrorDelay();
                    WorkerLogger.Instance.WorkerRetry(
                        rfc, package, channelName,
                        operationName: "ExecuteAsync",
                        attempt: attempts, maxAttempts: _config.MaxRetriesPerChannel,
                        message: string.Format("Excepcion ({0}): {1} - esperando {2}ms", ex.GetType().Name, ex.Message, deltaDelay));

                    // Cancelling during the wait throws instead of returning a result.
                    await Task.Delay(deltaDelay, token).ConfigureAwait(false);
                    continue;
                }

                // 2. Éxito directo
                if (isSuccess(value))
                {
                    return RetryResult<T>.Succeeded(value, attempts);
                }

                // 3. Clasificar respuesta
                var errorCode = getErrorCode(value);
                // A failed response without a code skips classification and is retried.
                if (errorCode.HasValue)
                {
                    var cls = _classifier.Classify(errorCode.Value);
                    // Transient matches no case and falls through to the retry; ErrorClassifier
                    // also maps unlisted codes to Transient.
                    switch (cls)
                    {
                        case ErrorClassification.Terminal:
                            return RetryResult<T>.Terminal(value, attempts, errorCode.Value);
                        case ErrorClassification.NeedsSubdivision:
                            return RetryResult<T>.NeedsSubdivision(value, attempts, errorCode.Value);
                        case ErrorClassification.GracefulWithdrawal:
                            return RetryResult<T>.Withdrawal(value, attempts, errorCode.Value);
                        // Transient cae al retry de abajo
                    }
                }

                // 4. Retryable — esperar y reintentar
                // Si es el último intento, no perder tiempo esperando
                if (attempts >= _config.MaxRetriesPerChannel)
                    break;

                // No wait follows the final attempt because the check above breaks out first.
                int delay = delays.GetNextErrorDelay();
                WorkerLogger.Instance.WorkerRetry(
                    rfc, package, channelName,
                    operationName: "ExecuteAsync",
                    attempt: attempts, maxAttempts: _config.MaxRetriesPerChannel,
                    message: $"Fallo (code:{errorCode?.ToString()??"null"}) - esperando {delay}ms");

                await Task.Delay(delay, token).ConfigureAwait(false);
            }

            // Reached only when the last attempt returned a non-success response, so no message is
            // attached and Value is that response.
            return RetryResult<T>.Exhausted(lastValue, attempts);
        }
    }
}
