/*
 * Values run 1 to 6 explicitly; default zero matches no member.
 */
namespace IxreNex.Models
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
