namespace IxreNex.Common.Enums
{
    /// <summary>
    /// De dónde descarga la empresa sus comprobantes.
    /// </summary>
    public enum Origin
    {
        SATWeb = 0
    }
}
