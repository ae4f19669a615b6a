using System;

namespace SyvaTec.Common
{
    /// <summary>
    /// A scraping failure as the scraper reports it: the text in Error.
    /// </summary>
    public class ScrappingError
    {
        public string Error { get; }
        public Exception Exception { get; }

        public ScrappingError(string error)
        {
            Error = error;
        }

        public ScrappingError(Exception ex)
        {
            Exception = ex;
            Error = ex.Message;
        }
    }
}
