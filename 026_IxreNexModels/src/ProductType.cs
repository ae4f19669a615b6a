namespace IxreNex.Models
{
    public enum ProductType
    {
        /// <summary>
        /// The values are explicit so stored numbers stay stable.
        /// </summary>
        Manual = 0,
        Programada = 1,
        /// <summary>
        /// Takes the token of its own product id, without the "-P" of Programada
        /// (SyvaTec.Utils.AppKeyGenerator).
        /// </summary>
        Admin = 2
    }
}
