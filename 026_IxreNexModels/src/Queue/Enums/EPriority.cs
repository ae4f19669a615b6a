namespace IxreNex.Models.Queue.Enums
{
    /// <summary>
    /// URGENT is 0, the lowest value, so ascending sorting puts it first.
    /// </summary>
    public enum EPriority
    {
        URGENT, // Trabajos programados que no se harán descarga
        HIGH,   // Solicitudes pendientes que no hayan sido validadas su fiel
        LOW,    // Todas las Solicitudes pendientes que si hayan sido validadas su fiel
    }
}
