/*
 * Carries what RetryEngine.ExecuteAsync returns: the last operation result, how many attempts ran,
 * and which of five outcomes ended the loop. The private constructor means instances come only
 * from the static factories. Each factory sets Outcome and Success together, so Success is true
 * only for Succeeded. Terminal, NeedsSubdivision and Withdrawal record the SAT error code.
 * Exhausted leaves ErrorCode null and may carry an exception message instead.
 */
namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Resultado interno de una operación reintentada.
    /// Encapsula tanto el resultado de la operación SAT como la clasificación del error.
    /// </summary>
    public sealed class RetryResult<T>
    {
        /// <summary>
        /// This can be default(T) when every attempt threw, because ExecuteAsync passes its
        /// lastResult, which starts at default and only changes when an operation returns.
        /// </summary>
        public T Value { get; private set; }
        public bool Success { get; private set; }
        /// <summary>
        /// Includes the attempt that ended the loop, so a success on the first call gives 1.
        /// </summary>
        public int Attempts { get; private set; }
        public RetryOutcome Outcome { get; private set; }
        public int? ErrorCode { get; private set; }
        /// <summary>
        /// Only Exhausted sets this, and only when the final attempt threw; running out of attempts
        /// on returned error codes leaves it null.
        /// </summary>
        public string ErrorMessage { get; private set; }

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
