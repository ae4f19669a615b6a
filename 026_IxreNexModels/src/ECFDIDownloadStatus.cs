namespace IxreNex.Models
{
    /// <summary>
    /// Stored as its number in text (DownloadReqDocument.EstatusDescarga): the storage's SQL and
    /// DownloadReqDocument.EstatusDescargaVisualizado compare these numbers, so each member keeps
    /// its value.
    /// </summary>
    public enum ECFDIDownloadStatus
    {
        PENDIENTE = 0,
        DESCARGADO = 1,
        NO_DISPONIBLE = 8,
        ERROR = 3,
        ENVIANDO_ADD = 4,
        CARGADOADD = 7,
        INTERRUMPIDO = 6,
        CONDOCUMENTO = 2,
        /// <summary>
        /// CANCELADO is pinned to 200 so that new states can be appended before it without changing
        /// its stored value.
        /// </summary>
        CANCELADO = 200,
    }
}
