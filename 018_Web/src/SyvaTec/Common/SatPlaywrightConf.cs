namespace SyvaTec.Common
{
    /// <summary>
    /// The portal run's settings as the Playwright scraper (SyvaTec.Web.SATScrapService) reads
    /// them: those of SATScrapper.Common.SatPlaywrigthConf (addresses, delays, FIEL, purpose)
    /// and the search stage they run on.
    /// </summary>
    public class SatPlaywrightConf : SATScrapper.Common.SatPlaywrigthConf
    {
        /// <summary>
        /// Nombre de la etapa de búsqueda; si contiene "emitidos" o "recibidos" decide el tipo de
        /// comprobante que se lee de la tabla y la ruta de exportación.
        /// </summary>
        public string etapa { get; set; } = string.Empty;
        /// <summary>
        /// Url de la página de búsqueda de la etapa.
        /// </summary>
        public string etapaUrlpublishes { get; set; } = string.Empty;
        /// <summary>
        /// Tiempo de espera de una página en milisegundos.
        /// </summary>
        public int timeout { get; set; } = 30000;
        /// <summary>
        /// Marca cada documento con la url de la búsqueda que lo encontró.
        /// </summary>
        public bool UsaFlujoLigero { get; set; }
        /// <summary>
        /// Renglones por página de la tabla de resultados.
        /// </summary>
        public int numPaginacion { get; set; } = 500;
    }
}
