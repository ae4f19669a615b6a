using System;

namespace IxreNex.Models.Storage.Descargas
{
    /// <summary>
    /// The members the portal scraper (018 SATScrapService) reads on a row of the portal's table.
    /// </summary>
    public partial class DownloadReqDocument
    {
        /// <summary>
        /// Estatus ("Vigente" / "Cancelado") as the portal's state.
        /// </summary>
        public options.Models.TipoCancelacion Status
        {
            get { return string.Equals(Estatus, "Cancelado", StringComparison.OrdinalIgnoreCase) ? options.Models.TipoCancelacion.Cancelado : options.Models.TipoCancelacion.Vigente; }
        }

        /// <summary>
        /// The issue date (FechaEmision).
        /// </summary>
        public DateTime EmitedDate
        {
            get { return FechaEmision; }
        }

        /// <summary>
        /// What the search that found the row says of it.
        /// </summary>
        public DocumentMetadata Metadata { get; set; } = new DocumentMetadata();

        public class DocumentMetadata
        {
            /// <summary>The address of the search page that found the row (light flow).</summary>
            public string LinkDescarga { get; set; }
            /// <summary>"Emitidos" or "Recibidos".</summary>
            public string TipoDocumento { get; set; }
        }
    }
}
