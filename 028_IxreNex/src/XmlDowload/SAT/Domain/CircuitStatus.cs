namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// Estado del circuito de un RFC: cerrado (se intenta), abierto (se espera) o medio abierto
    /// (se permite un intento de prueba).
    /// </summary>
    public enum CircuitStatus
    {
        Closed,
        Open,
        HalfOpen
    }
}
