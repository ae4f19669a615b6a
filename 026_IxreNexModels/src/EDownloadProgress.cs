namespace IxreNex.Models
{
    public enum EDownloadProgress
    {
        INICIO,
        METADATA,
        CFDI,
        COMPLETADO,
        /// <summary>
        /// Error values start at 90 so they can be told apart from the normal progress steps 0 to 3
        /// by value alone.
        /// </summary>
        ERROR = 90,
        METADATA_ERROR,
        METADATA_SCRAPPING_ERROR,
        CANCELADO = 200,
        /// <summary>
        /// What the storage reads back for a progress text it cannot parse.
        /// </summary>
        DownloadId
    }
}
