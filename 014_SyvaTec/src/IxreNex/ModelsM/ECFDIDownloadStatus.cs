/*
 * Defines the integer codes stored for a download's status, for its progress stage, and for the
 * validity state of a FIEL record.
 */
namespace IxreNex.ModelsM
{
    public enum ECFDIDownloadStatus
    {
        PENDIENTE = 0,
        DESCARGADO = 1,
        NO_DISPONIBLE = 2,
        ERROR = 3,
        ENVIANDO_ADD = 4,
        CARGADOADD = 5,
        INTERRUMPIDO = 6,
        /// <summary>
        /// CANCELADO is 200 here and in EDownloadProgress, so a cancelled download has the same
        /// number in both enums.
        /// </summary>
        CANCELADO = 200,
    }

    public enum EDownloadProgress
    {
        INICIO = 0,
        METADATA = 1,
        CFDI = 2,
        COMPLETADO = 3,
        ENADD = 4,
        /// <summary>
        /// Error stages sit at 90 to 94, apart from the normal stages 0 to 4.
        /// </summary>
        ERROR = 90,
        METADATA_ERROR = 91,
        METADATA_SCRAPPING_ERROR = 92,
        CFDI_ERROR = 93,
        CFDI_SCRAPPING_ERROR = 94,
        UPDATE = 100,
        CANCELADO = 200
    }

    public enum FielStatus
    {
        PendientePorValidar = 0,
        Vigente = 1,
        PorVencer = 2,
        Vencida = 3,
        NoUbicado = 4,
        Revocado = 5
    }
}
