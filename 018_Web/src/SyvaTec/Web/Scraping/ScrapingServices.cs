namespace SyvaTec.Web
{
    // The three services that SATScrapService's constructor creates and keeps; no member of theirs
    // is called, so they hold none.

    /// <summary>Simplified scraping service of the scraper.</summary>
    public class SimplifierScrapingService
    {
    }

    /// <summary>Download manager of the scraper.</summary>
    public class DownloadManagerService
    {
    }

    /// <summary>Window control of the scraper.</summary>
    public class WindowControlService
    {
    }
}
