using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common.Logging;
using IxreNex.XmlDowload.SAT.Domain;
using IxreNex.Abstractions.Orchestrator;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Motor de reintentos genérico con backoff exponencial.
    /// </summary>
    public sealed class RetryEngine
    {
        /// <summary>
        /// MaxRetriesPerChannel counts total calls, not retries after the first; a value of 5 means
        /// at most 5 calls to operation.
        /// </summary>
        private readonly ResilienceConfig _config;
        private readonly IErrorClassifier _classifier;

        public RetryEngine(ResilienceConfig config, IErrorClassifier classifier)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _classifier = classifier ?? throw new ArgumentNullException(nameof(classifier));
        }

        /// <summary>
        /// Ejecuta una operación con reintentos automáticos y backoff exponencial.
        ///
        /// La operación retorna un resultado que contiene el código de error.
        /// El engine decide si reintentar, subdividir o rendirse
        /// basado en el código de error clasificado.
        /// </summary>
        /// <typeparam name="T">Tipo del resultado de la operación SAT.</typeparam>
        /// <param name="operation">Operación a ejecutar.</param>
        /// <param name="getErrorCode">
        /// Extrae el código de error del resultado.
        /// Retorna null si no hay código de error.
        /// </param>
        /// <param name="isSuccess">
        /// Determina si el resultado indica éxito.
        /// Se evalúa antes de getErrorCode — un éxito siempre gana sobre un error.
        /// </param>
        /// <param name="channelName">Nombre del canal (para logs).</param>
        /// <param name="rfc">RFC de la solicitud (para logs).</param>
        /// <param name="packageId">Package ID (para logs).</param>
        public async Task<RetryResult<T>> ExecuteAsync<T>(
            Func<CancellationToken, Task<T>> operation,
            Func<T, int?> getErrorCode,
            Func<T, bool> isSuccess,
            string channelName,
            string rfc,
            string packageId,
            CancellationToken token)
        {
            // A fresh strategy per call, so each ExecuteAsync starts its delays from the base
            // again instead of carrying growth from earlier calls.
            var strategy = new PollingStrategy(
                _config.BaseRetryDelayMs,
                _config.MaxRetryDelayMs);

            T lastResult = default(T);    // Última respuesta SAT recibida
            int totalRetries = 0;
            int rfcId = 0;
            // packageId is only used in logs; text that is not a number leaves rfcId at 0 and does
            // not fail the call.
            int.TryParse(packageId, out rfcId);

            while (totalRetries < _config.MaxRetriesPerChannel)
            {
                // Checked before each call so a cancel between attempts stops before the next
                // request.
                token.ThrowIfCancellationRequested();
                totalRetries++;

                Exception failure = null;
                try
                {
                    lastResult = await operation(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    // Caller cancellation is rethrown rather than counted as a failure, so a cancelled
                    // run is never reported as Exhausted.
                    throw;
                }
                catch (Exception ex)
                {
                    failure = ex;
                }

                if (failure != null)
                {
                    // On the last attempt it returns without waiting. lastResult can be default or
                    // a response from an earlier attempt, since a throwing call does not overwrite
                    // it.
                    if (totalRetries >= _config.MaxRetriesPerChannel)
                        return RetryResult<T>.Exhausted(lastResult, totalRetries, failure.Message);

                    // Thrown exceptions and error codes draw from the same strategy, so both kinds
                    // of failure grow one shared delay.
                    int edelay = strategy.GetNextErrorDelay();
                    WorkerLogger.Instance.WorkerRetry(rfc, rfcId, channelName,
                        "ExecuteAsync", totalRetries, _config.MaxRetriesPerChannel,
                        $"Excepcion ({failure.GetType().Name}): {failure.Message} - esperando {edelay}ms");
                    // Task.Delay honours the token, so cancelling during a wait throws
                    // OperationCanceledException out of this method.
                    await Task.Delay(edelay, token).ConfigureAwait(false);
                    continue;
                }

                // ¿Éxito? Gana siempre sobre cualquier error code.
                if (isSuccess(lastResult))
                {
                    return RetryResult<T>.Succeeded(lastResult, totalRetries);
                }

                // ¿Error clasificado? Decidir acción
                int? errorCode = getErrorCode(lastResult);
                // With no code, or with a Transient or Unknown class, control falls through to the
                // retry path below.
                if (errorCode.HasValue)
                {
                    ErrorClassification classification = _classifier.Classify(errorCode.Value);
                    switch (classification)
                    {
                        case ErrorClassification.Terminal:
                            return RetryResult<T>.Terminal(lastResult, totalRetries, errorCode.Value);

                        case ErrorClassification.Subdivision:
                            // Subdivisión es responsabilidad del caller.
                            return RetryResult<T>.NeedsSubdivision(lastResult, totalRetries, errorCode.Value);

                        case ErrorClassification.GracefulWithdrawal:
                            // No se reintenta — el caller decide cómo manejarlo.
                            return RetryResult<T>.Withdrawal(lastResult, totalRetries, errorCode.Value);

                        // Transient y Unknown: reintentar con backoff
                    }
                }

                // ¿Quedan intentos? Esperar y reintentar
                if (totalRetries >= _config.MaxRetriesPerChannel)
                    break;

                // Not reached after the final attempt, because of the break above, so no delay is
                // spent before returning Exhausted.
                int delay = strategy.GetNextErrorDelay();
                string codeText = errorCode.HasValue ? errorCode.Value.ToString() : "null";
                WorkerLogger.Instance.WorkerRetry(rfc, rfcId, channelName,
                    "ExecuteAsync", totalRetries, _config.MaxRetriesPerChannel,
                    $"Fallo (code:{codeText}) - esperando {delay}ms");
                await Task.Delay(delay, token).ConfigureAwait(false);
            }

            // Reached after the last attempt returned a retryable code. ErrorMessage is left null
            // here, unlike the exception path.
            return RetryResult<T>.Exhausted(lastResult, totalRetries);
        }
    }
}
