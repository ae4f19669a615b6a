using System;

namespace IxreNex.Schemas.DownloadOrchestrator
{
    public partial class DownloadRequest
    {
        /// <summary>
        /// When the request last changed (the portal scraper names its results file after it).
        /// </summary>
        public DateTime UpdateTime { get; set; } = DateTime.Now;
    }
}
