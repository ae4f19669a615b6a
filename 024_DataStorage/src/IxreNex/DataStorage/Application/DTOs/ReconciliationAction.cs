namespace IxreNex.DataStorage.Application.DTOs
{
    /// <summary>
    /// Enum que indica qué acción se tomó para un Document durante la reconciliación
    /// </summary>
    public enum ReconciliationAction
    {
        /// <summary>
        /// Ya existe vinculación y es válida
        /// </summary>
        AlreadyLinked = 0,

        /// <summary>
        /// Se reparó automáticamente (singleton completamente seguro)
        /// </summary>
        AutoLinked = 1,

        /// <summary>
        /// Requiere decisión manual (múltiples candidatos)
        /// </summary>
        PendingManualLink = 2,

        /// <summary>
        /// No hay candidatos válidos, se retorna para crear nuevo  Document
        /// </summary>
        CreateNew = 3
    }
}
