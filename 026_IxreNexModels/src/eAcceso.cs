namespace IxreNex.Models
{
    public enum eAcceso
    {
        /// <summary>
        /// The values are explicit so stored numbers stay stable if members are reordered.
        /// </summary>
        SyvaTec = 0,
        Visor = 1,
        Contabilidad = 2,

        /// <summary>
        /// Acceso a la empresa seleccionada: permitido, denegado (sin FIEL) o con el mes de
        /// recepción abierto.
        /// </summary>
        Permitido = 3,
        Denegado = 4,
        MesAbierto = 5
    }
}
