namespace IxreNex.ADD.Client
{
    /// <summary>
    /// REST client of the ADD storage service ({SaciUri}/storageRestServices).
    /// </summary>
    public class storageRestServices
    {
        /// <summary>
        /// Error answer of the service.
        /// </summary>
        public class ErrorResponse
        {
        }
    }
}
