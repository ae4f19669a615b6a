namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Límites del envío de documentos al ADD.
    /// </summary>
    public static class Constants
    {
        /// <summary>Documentos que se suben al ADD a la vez.</summary>
        public const int MaxConcurrentRequests = 5;
    }
}
