namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Plataforma a la que pertenece un lease de sondeo: los servicios del SAT o la plataforma.
    /// </summary>
    public enum PlatformKind
    {
        SAT,
        PLATFORM
    }
}
