using System.Security.Policy;


namespace IxreNex.XmlDownload.Entities
{
    /// <summary>
    /// Plain settings holder with no validation or defaults, so any property not assigned keeps its
    /// type default (zero, false or null). Consumers must handle those values themselves.
    /// </summary>
    public class GlobalParameters
    {

        /// <summary>
        /// This is the only property with a public setter, so code outside the assembly can change
        /// the flow type after the other values are loaded.
        /// </summary>
        public EScrapDownloadFlowType ScrapFlowType { get; set; }

        /// <summary>
        /// The public getter with an internal setter lets other assemblies read this value while
        /// only this assembly can assign it. The same pattern applies to the other public
        /// properties.
        /// </summary>
        public string DbLocation { get; internal set; }
        /// <summary>
        /// Stored as decimal rather than int. No range is enforced here.
        /// </summary>
        public decimal HighPriorityPercentage { get; internal set; }
        /// <summary>
        /// Máximo de paquetes que se descargan en paralelo
        /// </summary>
        public int ParalelPackagesMaxCount { get; internal set; }
        /// <summary>
        /// Variable de minutos que se tiene que esperar por cada descarga del reporte consultado
        /// </summary>
        internal int DelayBetweenDownloads { get; set; }

        /// <summary>
        /// Variable de minutos que se tiene que esperar por cada input ingresado al simulador
        /// </summary>
        internal int DelayBetweenInputs { get; set; }

        /// <summary>
        /// Variable de minutos que se tiene que esperar por cada acción en el simulador
        /// </summary>
        internal int DelayBetweenActions { get; set; }

        /// <summary>
        /// Variable de milisegundos que se tiene que esperar para terminar la pagina
        /// </summary>
        internal int DelayWaitPage { get; set; }
        /// <summary>
        /// URL base para el navegador
        /// </summary>
        internal string ScrapUrlBase { get; set; }

        /// <summary>
        /// URL recibidos consulta
        /// </summary>
        internal string ScrapUrlRecibidos { get; set; }

        /// <summary>
        /// URL emitidos consulta
        /// </summary>
        internal string ScrapUrlEmitidos { get; set; }

        /// <summary>
        /// URL metadata volumetria paquete 
        /// </summary>
        internal string ScrapUrlMetadata { get; set; }

        /// <summary>
        /// Fiel para login
        /// </summary>
        internal string ScrapFielLogin { get; set; }

        /// <summary>
        /// Variable de intentos máximos para la descarga Metadata
        /// </summary>
        internal int SATMaxRequest { get; set; }

        /// <summary>
        /// Each service address below is paired with an Action property of the same prefix. Keep
        /// each pair together when adding or renaming an endpoint.
        /// </summary>
        internal string SatUrlAutenticacion { get; set; }
        internal string SatUrlAutenticacionAction { get; set; }
        internal string SatUrlSolicitud { get; set; }
        internal string SatUrlSolicitudAction { get; set; }
        internal string SatUrlVerificarSolicitud { get; set; }
        internal string SatUrlVerificarSolicitudAction { get; set; }
        internal string SatUrlDescargarSolicitud { get; set; }
        internal string SatUrlDescargarSolicitudAction { get; set; }
        /// <summary>
        /// Variable de intentos máximos por periodo de fechas de Metadata
        /// </summary>
        internal int MetadataRetryMaxCount { get; set; }

        internal int MetadataScrappRetryMaxCount { get; set; }

        /// <summary>
        /// The unit is minutes, as the name states. Other delays in this class use milliseconds, so
        /// check the unit before mixing values.
        /// </summary>
        internal int MinutesBeforeReProcessingPackage { get; set; }
        internal int SATMaxItemPage { get; set; }
        internal string UrlPlatformServicesCfdi { get; set; }

        internal string UrlPlatformServicesCertificate { get; set; }

        internal int CfdiDownloadWaitTimeMinutes { get; set; }

        internal int QueueWaitTime { get; set; }          

        internal int MetadataDownloadWaitTime { get; set; }
        internal int PurgeDays { get; set; }
        internal int PackageRetryMaxCount { get; set; }

        internal int MetadataBundle { get; set; }

        internal int ScrappRetryMaxCount { get; set; }

        internal int ScrappLinkSevicesMaxCount { get; set; }

        internal int ScrappCfdiSevicesMaxCount { get; set; }
        internal string SelectedDriver { get; set; }
        internal int ScrappMaxOpTimeMin { get; set; }
        internal string EmitedCFDIFolderPath { get; set; }
        internal string ReceivedCFDIFolderPath { get; set; }
        internal int ADDBundle { get; set; }

        internal int TimeBetweenCheckOlderData { get; set; }
        internal int TimeBetweenCheckPackageData { get; set; }
        internal int BundleSaveCount { get; set; }
        /// <summary>
        /// Hours and minutes are kept in separate properties. Callers decide how the two combine.
        /// </summary>
        internal int HoursBeforeNewRequest { get; set; }
        internal int MinutesBeforeNewRequest { get; set; }
        /// <summary>
        /// Milliseconds, unlike the minute-based waits above.
        /// </summary>
        internal int AutomaticDownloadWaitTimeMs { get; set; }
        /// <summary>
        /// The public getter with an internal setter keeps these parallel limits read-only outside
        /// the assembly.
        /// </summary>
        public int ParalelRequestMaxCount { get; internal set; }
        public int ParalelCompanyMaxCount { get; internal set; }
        public bool BrowserHeadless { get; internal set; }
        public int MaxOpenPagesByRfc { get; internal set; }
    }
}
