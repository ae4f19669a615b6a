namespace IxreNex.DataStorage.Facade.DTOs
{
    /// <summary>
    /// Progreso de procesamiento por lotes.
    /// </summary>
    public class BatchProgress
    {
        /// <summary>
        /// Total procesado hasta ahora.
        /// </summary>
        public int TotalProcesados { get; set; }
        
        /// <summary>
        /// Lote actual.
        /// </summary>
        public int BatchActual { get; set; }
        
        /// <summary>
        /// Items en el lote actual.
        /// </summary>
        public int ItemsEnBatch { get; set; }

        /// <summary>
        /// Porcentaje estimado si se conoce el total.
        /// </summary>
        public int Porcentaje { get; set; }

        /// <summary>
        /// Indica si el proceso completó.
        /// </summary>
        public bool Completado { get; set; }
    }
}
