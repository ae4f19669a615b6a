namespace IxreNex.Models.Enums
{
    /// <summary>
    /// Nivel de un mensaje de la bitácora.
    /// </summary>
    public enum LogType
    {
        Info,
        Warning,
        Error
    }
}
