/*
 * Carries how a RetryEngine execution ended: the last value, the attempt count, the outcome kind
 * and any error code or message. The constructor is private, so instances come only from the five
 * static factories, and the setters are private, so results are immutable. Only Succeeded sets
 * Success to true. Terminal, NeedsSubdivision and Withdrawal record an error code. Exhausted
 * records only an optional message.
 */
using IxreNex.Abstractions.Orchestrator;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Resultado de un reintento con clasificacion del error para decidir accion del orquestador.
    /// </summary>
    public sealed class RetryResult<T>
    {
        /// <summary>
        /// This may be default(T) when every attempt threw before returning.
        /// </summary>
        public T Value { get; private set; }
        public bool Success { get; private set; }
        public int Attempts { get; private set; }
        public RetryOutcome Outcome { get; private set; }
        /// <summary>
        /// This stays null for Succeeded and Exhausted; callers must check HasValue.
        /// </summary>
        public int? ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// The private constructor forces use of the factories, which keep Outcome, Success and the
        /// error fields consistent.
        /// </summary>
        private RetryResult() { }

        public static RetryResult<T> Succeeded(T value, int attempts)
        {
            return new RetryResult<T>
            {
                Value = value,
                Success = true,
                Attempts = attempts,
                Outcome = RetryOutcome.Success
            };
        }

        /// <summary>
        /// Built when the classifier reports a terminal code; the engine does not retry after it.
        /// </summary>
        public static RetryResult<T> Terminal(T value, int attempts, int errorCode)
        {
            return new RetryResult<T>
            {
                Value = value,
                Success = false,
                Attempts = attempts,
                Outcome = RetryOutcome.Terminal,
                ErrorCode = errorCode
            };
        }

        public static RetryResult<T> NeedsSubdivision(T value, int attempts, int errorCode)
        {
            return new RetryResult<T>
            {
                Value = value,
                Success = false,
                Attempts = attempts,
                Outcome = RetryOutcome.Subdivision,
                ErrorCode = errorCode
            };
        }

        /// <summary>
        /// Maps to RetryOutcome.GracefulWithdrawal, the withdraw outcome.
        /// </summary>
        public static RetryResult<T> Withdrawal(T value, int attempts, int errorCode)
        {
            return new RetryResult<T>
            {
                Value = value,
                Success = false,
                Attempts = attempts,
                Outcome = RetryOutcome.GracefulWithdrawal,
                ErrorCode = errorCode
            };
        }

        /// <summary>
        /// errorMessage holds the exception message when the final attempt threw, and is null when
        /// retries ran out on error codes.
        /// </summary>
        public static RetryResult<T> Exhausted(T value, int attempts, string errorMessage = null)
        {
            return new RetryResult<T>
            {
                Value = value,
                Success = false,
                Attempts = attempts,
                Outcome = RetryOutcome.Exhausted,
                ErrorMessage = errorMessage
            };
        }
    }
}
