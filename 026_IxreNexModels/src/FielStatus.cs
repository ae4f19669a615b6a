/*
 * PendientePorValidar is zero, so an unset FielStatus defaults to it.
 */
namespace IxreNex.Models
{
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
