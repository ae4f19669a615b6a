namespace IxreNex.Common.Enums
{
    /// <summary>
    /// Tipo de licencia con que se da de alta una empresa.
    /// </summary>
    public enum TipoLicencia
    {
        Free = 0
    }
}
