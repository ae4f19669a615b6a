namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Clasificación de errores del SAT/plataformas para decidir estrategia de reintento.
    /// </summary>
    public enum ErrorClassification
    {
        /// <summary>Saturación temporal 5004/5005/304. Esperar recupero.</summary>
        Transient,
        /// <summary>5002 cuota agotada, 300x validación. Requiere intervención o replanificación.</summary>
        Terminal,
        /// <summary>5001 límite filas. Requiere subdivisión de rango de fechas.</summary>
        Subdivision,
        /// <summary>404 retiro administrado SAT. No es error real, reenviar request.</summary>
        GracefulWithdrawal,
        /// <summary>Error no mapeado en catálogo.</summary>
        Unknown
    }

    /// <summary>
    /// Clasifica códigos de error SAT/plataformas en estrategias de reintento.
    /// </summary>
    public interface IErrorClassifier
    {
        /// <summary>
        /// Any code not in the catalog must map to Unknown, never to a retry strategy by default.
        /// </summary>
        ErrorClassification Classify(int errorCode);
        /// <summary>
        /// These shortcuts must agree with Classify for the same code.
        /// </summary>
        bool IsTransient(int errorCode);
        bool IsTerminal(int errorCode);
        /// <summary>
        /// A true result means the date range has to be split before a retry can succeed.
        /// </summary>
        bool RequiresSubdivision(int errorCode);
        /// <summary>
        /// The request should be sent again rather than counted as a failure.
        /// </summary>
        bool IsGracefulWithdrawal(int errorCode);
    }
}
