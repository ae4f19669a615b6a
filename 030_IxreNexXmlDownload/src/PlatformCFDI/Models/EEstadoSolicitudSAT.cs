/*
 * Request states numbered 1 to 6, from accepted to expired.
 */
namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public enum EEstadoSolicitudSAT
    {
        Aceptada = 1,
        EnProceso = 2,
        Terminada = 3,
        Error = 4,
        Rechazada = 5,
        Vencida = 6
    }
}
