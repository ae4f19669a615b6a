/*
 * COMPLETADO 3, ERROR 90 and CANCELADO 200 match the EDownloadProgress numbers.
 */
namespace IxreNex.Models.ProcessManager
{
    public enum EstadoPaquete
    {
        PENDIENTE,
        INICIO,
        COMPLETADO = 3,
        ERROR = 90,
        CANCELADO = 200
    }
}
