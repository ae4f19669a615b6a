namespace SyvaTec.Utils.Error
{
    /// <summary>
    /// Error codes that ExceptionManager turns into messages. The HTTP-like numbers are the ones
    /// ExceptionManager maps from the status found in a message ("400", "401", "402", "404");
    /// the rest carry the numbers of the same messages in IxreNex.Common.ExceptionManager.
    /// </summary>
    public static class Code
    {
        public const int ServiceNotFound = 400;
        public const int UnedxpectedError = 401;
        public const int TokenInvalid = 401;
        public const int ParametersBadFormat = 402;
        public const int EmptyParameters = 404;
        public const int TokenNotFound = 404;
        public const int InternalSystemError = 600;
        public const int UnexpectedError = 601;
        public const int Undefined = 602;
    }
}
