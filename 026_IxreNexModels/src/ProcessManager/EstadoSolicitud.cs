/*
 * COMPLETADO, ERROR and CANCELADO share their numbers with EstadoPaquete and EDownloadProgress.
 */
namespace IxreNex.Models.ProcessManager
{
    public enum EstadoSolicitud
    {
        PENDIENTE,
        INICIO,
        COMPLETADO = 3,
        CANCELADO = 200,
        ERROR = 90
    }
}
