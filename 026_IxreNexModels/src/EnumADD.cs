namespace IxreNex.Models
{
    /// <summary>
    /// Marca de ADD de un documento: 1 cuando el documento está (o debe quedar) en el ADD.
    /// </summary>
    public enum EnumADD
    {
        ADDNo = 0,
        ADDYes = 1
    }
}
