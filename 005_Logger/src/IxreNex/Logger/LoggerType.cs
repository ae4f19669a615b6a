namespace IxreNex.Logger
{  
    /// <summary>
    /// Values are implicit: Error=0, Informacion=1, Warning=2, so reordering changes the stored
    /// numbers.
    /// </summary>
    public enum LoggerType
    {
        Error,
        Informacion,
        Warning
    }
}
