/*
 * Immutable outcome of a RetryEngine run, holding the last value, the attempt count and an outcome
 * tag. It can be built only through the static factories because the constructor is private.
 */
namespace IxreNex.XmlDownload.Application.Services
{
    public sealed class RetryResult<T>
    {
        public T Value { get; private set; }
        public bool Success { get; private set; }
        public int Attempts { get; private set; }
        public RetryOutcome Outcome { get; private set; }
        public int? ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        private RetryResult() { }

        /// <summary>
        /// Only this factory sets Success to true.
        /// </summary>
        public static RetryResult<T> Succeeded(T value, int attempts) =>
            new RetryResult<T> { Value = value, Success = true, Attempts = attempts, Outcome = RetryOutcome.Success };

        /// <summary>
        /// Terminal, NeedsSubdivision and Withdrawal carry the error code, while Exhausted carries
        /// only an optional message and leaves ErrorCode null.
        /// </summary>
        public static RetryResult<T> Terminal(T value, int attempts, int errorCode) =>
            new RetryResult<T> { Value = value, Success = false, Attempts = attempts, Outcome = RetryOutcome.Terminal, ErrorCode = errorCode };

        public static RetryResult<T> NeedsSubdivision(T value, int attempts, int errorCode) =>
            new RetryResult<T> { Value = value, Success = false, Attempts = attempts, Outcome = RetryOutcome.Subdivision, ErrorCode = errorCode };

        public static RetryResult<T> Withdrawal(T value, int attempts, int errorCode) =>
            new RetryResult<T> { Value = value, Success = false, Attempts = attempts, Outcome = RetryOutcome.GracefulWithdrawal, ErrorCode = errorCode };

        public static RetryResult<T> Exhausted(T value, int attempts, string errorMessage = null) =>
            new RetryResult<T> { Value = value, Success = false, Attempts = attempts, Outcome = RetryOutcome.Exhausted, ErrorMessage = errorMessage };
    }
}
