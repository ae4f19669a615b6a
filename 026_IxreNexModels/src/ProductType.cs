namespace IxreNex.Models
{
    public enum ProductType
    {
        /// <summary>
        /// The values are explicit so stored numbers stay stable.
        /// </summary>
        Manual = 0,
        Programada = 1
    }
}
