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

        /// <summary>
        /// Origen del reporte, por ejemplo "DataStorage".
        /// </summary>
        public string Mensaje { get; set; }

        /// <summary>
        /// Carpeta de los documentos del lote (tipo de descarga).
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>
        /// Total de documentos a insertar.
        /// </summary>
        public int Tamaño { get; set; }

        /// <summary>
        /// Número de lote, desde 1.
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Documentos insertados antes de este lote.
        /// </summary>
        public int Insertados { get; set; }

        /// <summary>
        /// Avance de 0 a 100.
        /// </summary>
        public double Progreso { get; set; }
    }
}
