namespace IxreNex.Models.Platforma
{
    /// <summary>
    /// Qué pide la ventana con la descarga y en qué modo.
    /// </summary>
    public partial class CfdiDownloadParameter
    {
        public ActionType ActionType { get; set; }

        /// <summary>
        /// Descarga híbrida: metadatos y comprobantes en la misma solicitud.
        /// </summary>
        public bool UseHybridDownload { get; set; }
    }

    /// <summary>
    /// Iniciar una descarga nueva o procesar una ya solicitada.
    /// </summary>
    public enum ActionType
    {
        StartDownload = 0,
        ProcessDownload = 1
    }
}
