namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Canales de descarga CFDI. Cada uno maneja sus propias reservaciones y workers.
    /// </summary>
    public enum DownloadChannel
    {
        /// <summary>
        /// Explicit values keep the numbers stable for anything that stores or compares channels as
        /// integers.
        /// </summary>
        WsSat = 0,
        /// <summary>
        /// Web service of the partner platforms.
        /// </summary>
        WsPlat = 1,
        /// <summary>
        /// Portal scraping through the browser.
        /// </summary>
        Scraping = 2
    }
}
