/*
 * Runs an async operation up to MaxRetriesPerChannel times and returns a RetryResult saying how it
 * ended. Each attempt either throws, is judged successful by isSuccess, or yields an error code
 * that IErrorClassifier classifies. Terminal, Subdivision and Graceful codes end the loop at once.
 * Exceptions, transient or unknown codes and a null code lead to a logged wait from
 * PollingStrategy and another try. Cancellation of the token is rethrown, including while waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common.Logging;
using IxreNex.Models.Connect;
using IxreNex.XmlDowload.SAT.Domain;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Orquestador central de reintentos del Self-Healing Engine.
    /// </summary>
    public sealed class RetryEngine
    {
        private readonly ResilienceConfig _config;
        private readonly IErrorClassifier _classifier;

        /// <summary>
        /// Both dependencies are required; a null throws at construction rather than on first use.
        /// </summary>
        public RetryEngine(ResilienceConfig config, IErrorClassifier classifier)
        {
            _config = config ?? throw new ArgumentNullException("config");
            _classifier = classifier ?? throw new ArgumentNullException("classifier");
        }

        /// <summary>
        /// Ejecuta una operacion con reintentos y clasifica el codigo de error devuelto.
        /// Retorna success=true cuando la operacion es exitosa.
        /// </summary>
        public async Task<RetryResult<T>> ExecuteAsync<T>(
            Func<CancellationToken, Task<T>> operation,
            Func<T, int?> getErrorCode,
            Func<T, bool> isSuccess,
            string channelName,
            string rfc,
            string packageId,
            CancellationToken token)
        {
            // A new instance is created on each call, so the delays requested here belong to this
            // execution only.
            var polling = new PollingStrategy(_config.BaseRetryDelayMs, _config.MaxRetryDelayMs);
            T result = default(T);
            int attempt = 0;
            int reqId = 0;
            // A null or non-numeric packageId leaves reqId at 0; it is used only in log lines.
            int.TryParse(packageId, out reqId);

            // With the default of 5, the operation runs at most 5 times with at most 4 waits in
            // between.
            while (attempt < _config.MaxRetriesPerChannel)
            {
                token.ThrowIfCancellationRequested();
                attempt++;
                Exception caughtException = null;
                int? code = null;

                try
                {
                    // Cancellation of the caller's token is rethrown below rather than retried; any
                    // other exception counts as a failed attempt.
                    result = await operation(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested) { throw; }
                catch (Exception ex)
                {
                    caughtException = ex;
                }

                if (caughtException != null)
                {
                    // When the last attempt throws, the result is Exhausted carrying the exception
                    // message. The value is whatever an earlier attempt returned, or default(T).
                    if (attempt >= _config.MaxRetriesPerChannel)
                    {
                        var errResult = RetryResult<T>.Exhausted(result, attempt, caughtException.Message);
                        return errResult;
                    }

                    var excDelay = polling.GetNextErrorDelay();
                    WorkerLogger.Instance.WorkerRetry(rfc, reqId, channelName, "ExecuteAsync", attempt, _config.MaxRetriesPerChannel,
                        "Excepcion (" + caughtException.GetType().Name + "): " + caughtException.Message + " - esperando " + excDelay + "ms");
                    // Passing the token makes a cancellation during the wait throw instead of
                    // finishing the delay.
                    await Task.Delay(excDelay, token).ConfigureAwait(false);
                    continue;
                }

                caughtException = null;

                // Success is tested before the error code, so a successful result is returned even
                // if getErrorCode would report a code for it.
                if (isSuccess(result))
                {
                    return RetryResult<T>.Succeeded(result, attempt);
                }

                // A null code skips classification and is retried, the same as a Transient or
                // Unknown code.
                code = getErrorCode(result);
                ErrorClassification classification;
                if (code.HasValue)
                {
                    classification = _classifier.Classify(code.Value);
                    switch (classification)
                    {
                        case ErrorClassification.Terminal:
                            return RetryResult<T>.Terminal(result, attempt, code.Value);
                        case ErrorClassification.Subdivision:
                            return RetryResult<T>.NeedsSubdivision(result, attempt, code.Value);
                        case ErrorClassification.Graceful:
                            return RetryResult<T>.Withdrawal(result, attempt, code.Value);
                    }
                }

                // Breaking here skips a pointless wait after the final attempt.
                if (attempt >= _config.MaxRetriesPerChannel)
                    break;

                var pollDelay = polling.GetNextErrorDelay();
                WorkerLogger.Instance.WorkerRetry(rfc, reqId, channelName, "ExecuteAsync", attempt, _config.MaxRetriesPerChannel,
                    "Fallo (code:" + (code.HasValue ? code.Value.ToString() : "null") + ") - esperando " + pollDelay + "ms");
                await Task.Delay(pollDelay, token).ConfigureAwait(false);
            }

            // Reached only after the last attempt gave a retryable code. The message is null here,
            // unlike the exception path, and the value is the last result.
            return RetryResult<T>.Exhausted(result, attempt, null);
        }
    }
}
