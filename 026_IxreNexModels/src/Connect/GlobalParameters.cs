using Newtonsoft.Json;

namespace IxreNex.Models.Connect;

/// <summary>
/// Holds every tunable of the service. The constructor fills in the defaults, so any value a loaded
/// settings source leaves out keeps the default below rather than zero or null.
/// </summary>
public class GlobalParameters
{
    public string DbLocation { get; set; } // Set automatically on initialize
    public decimal HighPriorityPercentage { get; set; }
    public int ParalelPackagesMaxCount { get; set; }
    public int DelayBetweenInputs { get; set; }
    public int DelayBetweenActions { get; set; }
    public int DelayWaitPage { get; set; }
    public string ScrapUrlBase { get; set; }
    public string ScrapUrlRecibidos { get; set; }
    public string ScrapUrlEmitidos { get; set; }
    public string ScrapUrlMetadata { get; set; }
    public string ScrapFielLogin { get; set; }
    public int SATMaxRequest { get; set; }
    public int MetadataRetryMaxCount { get; set; }
    public string UrlPlatformServicesCfdi { get; set; }
    public string UrlPlatformServicesCertificate { get; set; }
    public int QueueWaitTime { get; set; }
    public int MetadataDownloadWaitTime { get; set; }
    public int CheckDownloadTimeoutMs { get; set; }
    public int PlatPollTimeoutMs { get; set; }
    public int PurgeDays { get; set; }
    public int PackageRetryMaxCount { get; set; }
    public string EmitedCFDIFolderPath { get; set; }
    public string ReceivedCFDIFolderPath { get; set; }
    public int ADDBundle { get; set; }
    public int TimeBetweenCheckOlderData { get; set; }
    public int TimeBetweenCheckPackageData { get; set; }
    public int BundleSaveCount { get; set; }
    public int HoursBeforeNewRequest { get; set; }
    public int MinutesBeforeNewRequest { get; set; }
    public int AutomaticDownloadWaitTimeMs { get; set; }
    public int ParalelRequestMaxCount { get; set; }
    public bool BrowserHeadless { get; set; }

    // RFC isolation
    public int MaxOpenPagesByRfc { get; set; }


    // Captura de XML completos del SAT
    public bool SATCaptureMetadataResponse { get; set; }
    public bool SATCaptureCfdiResponse { get; set; }

    // Captura de XML completos de Edicom (PackagesDownload log por APIKey/ClienteId)
    public bool PlataformaCaptureResponse { get; set; }

    // Captura de XML completos de la plataforma de facturación electrónica
    // (Scraping e integraciones por polling SOAP/HTTP)
    public bool ScrapingCaptureResponse { get; set; }

    // Captura de XML completos desde la plataforma ADD (multi‑certificado por RFC)
    public bool ADDCaptureCfdiResponse { get; set; }

    // Configuración de métodos de scraping (feature flags)
    // - ScrapingHttpEnabled: habilita estrategias HTTP (Integra y Nomipaq V2)
    // - ScrapingPlaywrightEnabled: habilita estrategias clásicas basadas en navegador
    public bool ScrapingHttpEnabled { get; set; }
    public bool ScrapingPlaywrightEnabled { get; set; }

    // ══ WORKERS INDEPENDIENTES ══

    // Worker SAT
    public int SATWorkerIntervalMs { get; set; }

    // Worker Plataformas (por prioridad)
    public int PlatWorkerIntervalMs { get; set; }

    // Worker Scraping
    public int ScrapingWorkerIntervalMs { get; set; }

    // Control de paralelismo
    public int MaxScrapingWorkers { get; set; }
    public int MaxConcurrentRfcSessions { get; set; }
    public int RfcSessionTimeoutSeconds { get; set; }


    // Worker ADD (polling de peticiones)
    public int ADDLoopIntervalMs { get; set; }

    /// Tiempo (en horas) que un CFDI permanece en estado Received antes de ser
    /// cancelado automáticamente.
    public int CancelledReceivedTimeoutHours { get; set; }

    // ── Control de reintentos ──
    public int MaxRetriesPerChannel { get; set; }
    public int BaseRetryDelayMs { get; set; }
    public int MaxRetryDelayMs { get; set; }

    // ── Subdivisión de rangos SAT ──
    public int SubdivisionMaxDepth { get; set; }
    public int SubdivisionInterRequestDelayMs { get; set; }

    // ── Caché de cookies por RFC ──
    public int CookieTtlMinutes { get; set; }

    public GlobalParameters()
    {
        DbLocation = @"C:\ProgramData\Databases\IxreNex\Core.db";
        // The default of 70 is read as a percentage (70 = seventy percent), not as a fraction like
        // 0.7.
        HighPriorityPercentage = 70;
        ParalelPackagesMaxCount = 100;
        DelayBetweenInputs = 100;
        DelayBetweenActions = 500;
        // Fields ending in Ms, and the other delays and waits here, hold milliseconds. For example
        // 5000 is five seconds and 3600000 is one hour. RfcSessionTimeoutSeconds holds seconds
        // instead (900 = fifteen minutes).
        DelayWaitPage = 5000;
        ScrapUrlBase = "https://portalcfdi.facturaelectronica.sat.gob.mx/";
        // The three portal pages are built from ScrapUrlBase once, here. Setting ScrapUrlBase
        // later does not move them, so a different portal needs all four URLs set.
        ScrapUrlRecibidos = $"{ScrapUrlBase}ConsultaReceptor.aspx";
        ScrapUrlEmitidos = $"{ScrapUrlBase}ConsultaEmisor.aspx";
        ScrapUrlMetadata = $"{ScrapUrlBase}ConsultaMetadata.aspx";
        ScrapFielLogin = "https://login.facturaelectronica.sat.gob.mx/iamfiel.aspx";
        SATMaxRequest = 10000;
        MetadataRetryMaxCount = 5;
        UrlPlatformServicesCfdi = "https://cfdiservicios.edicomvirtual.mx/CfdiClientServiceV4/V1/";
        UrlPlatformServicesCertificate = "https://consultacfdiservicios.edicomvirtual.mx/ConsultaCFDIService/v4/ConsultaCFDIService";
        QueueWaitTime = 60000;
        MetadataDownloadWaitTime = 3600000;
        CheckDownloadTimeoutMs = 300000;
        PlatPollTimeoutMs = 900000;
        // 365 means data is kept for about one year.
        PurgeDays = 365;
        PackageRetryMaxCount = 5;
        EmitedCFDIFolderPath = @"C:\Users\Public\Documents\IxreNex\Descargas\Emitidos";
        ReceivedCFDIFolderPath = @"C:\Users\Public\Documents\IxreNex\Descargas\Recibidos";
        ADDBundle = 15000;
        TimeBetweenCheckOlderData = 30000;
        TimeBetweenCheckPackageData = 1000;
        BundleSaveCount = 3;
        // The request gap is split across two fields with defaults of 54 hours and 60 minutes.
        // Changing one without the other changes the total.
        HoursBeforeNewRequest = 54;
        MinutesBeforeNewRequest = 60;
        AutomaticDownloadWaitTimeMs = 120000;
        ParalelRequestMaxCount = 3;
        // A visible browser window is the default; set this to true to run the browser without a
        // window.
        BrowserHeadless = false;
        MaxOpenPagesByRfc = 2;
        SATCaptureMetadataResponse = false;
        SATCaptureCfdiResponse = false;
        PlataformaCaptureResponse = false;
        ScrapingCaptureResponse = false;
        ADDCaptureCfdiResponse = false;

        // Both scraping strategies are flags. If both are set to false, no scraping strategy is
        // switched on.
        ScrapingHttpEnabled = true;
        ScrapingPlaywrightEnabled = false;

        SATWorkerIntervalMs = 1000;
        PlatWorkerIntervalMs = 30000;
        ScrapingWorkerIntervalMs = 30000;

        MaxScrapingWorkers = 1;
        MaxConcurrentRfcSessions = 3;
        RfcSessionTimeoutSeconds = 900;

        ADDLoopIntervalMs = 15000;
        CancelledReceivedTimeoutHours = 72;
        MaxRetriesPerChannel = 3;
        // BaseRetryDelayMs and MaxRetryDelayMs should stay ordered base ≤ max. With the defaults
        // the delay starts at 2 s and stops at 60 s.
        BaseRetryDelayMs = 2000;
        MaxRetryDelayMs = 60000;
        SubdivisionMaxDepth = 4;
        SubdivisionInterRequestDelayMs = 3000;
        CookieTtlMinutes = 90; 
    }
}
