namespace IxreNex.Models
{
    public enum ECFDIDownloadStatus
    {
        PENDIENTE,
        DESCARGADO,
        NO_DISPONIBLE,
        ERROR,
        ENVIANDO_ADD,
        CARGADOADD,
        INTERRUMPIDO,
        CONDOCUMENTO,
        /// <summary>
        /// CANCELADO is pinned to 200 so that new states can be appended before it without changing
        /// its stored value.
        /// </summary>
        CANCELADO = 200,
    }
}
