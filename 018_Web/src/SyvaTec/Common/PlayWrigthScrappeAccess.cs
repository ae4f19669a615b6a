using Microsoft.Playwright;

namespace SyvaTec.Common
{
    /// <summary>
    /// The browser and the context (one per company: its cookies are its portal session) that a
    /// SyvaTec.Web.SATScrapService drives.
    /// </summary>
    public class PlayWrigthScrappeAccess
    {
        public IBrowser browser { get; set; }
        public IBrowserContext ContextBrowser { get; set; }
    }
}
