namespace IxreNex.Models.Storage
{
    /// <summary>
    /// Quién firma con la FIEL: una persona moral o una persona física.
    /// </summary>
    public enum ERepresentativeType
    {
        Moral = 0,
        Pronoun = 1
    }
}
