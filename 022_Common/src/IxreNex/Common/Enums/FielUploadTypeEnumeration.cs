namespace IxreNex.Common.Enums
{
    /// <summary>
    /// Cómo se cargó la FIEL de la empresa.
    /// </summary>
    public enum FielUploadTypeEnumeration
    {
        Default = 0
    }
}
