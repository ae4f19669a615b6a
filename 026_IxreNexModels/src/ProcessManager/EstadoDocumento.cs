/*
 * Implicit values run 0 to 6, so NO_DISPONIBLE is 2 here but 8 in ECFDIDownloadStatus.
 */
namespace IxreNex.Models.ProcessManager
{
    public enum EstadoDocumento {
        PENDIENTE,
        DESCARGADO,
        NO_DISPONIBLE,
        ERROR,
        ENVIANDO_ADD,
        CARGADOADD,
        INTERRUMPIDO,
        CANCELADO = 200,
    }
}
