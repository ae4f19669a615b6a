namespace IxreNex.Models
{
    public enum eAcceso
    {
        /// <summary>
        /// The values are explicit so stored numbers stay stable if members are reordered.
        /// </summary>
        SyvaTec = 0,
        Visor = 1,
        Contabilidad = 2
    }
}
