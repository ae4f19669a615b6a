namespace IxreNex.XmlDownload
{
    public partial class Orchestrator
    {
        /// <summary>
        /// El orquestador del programa (el último creado), del que los servicios de scraping leen
        /// los parámetros y el navegador.
        /// </summary>
        internal static Orchestrator Instance { get; private set; }
    }
}
