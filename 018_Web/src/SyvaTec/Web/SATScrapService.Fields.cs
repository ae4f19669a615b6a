/*
 * Holds the shared state of the scraping service and two helpers that read results from a page.
 * The constructor creates the HTTP client, the helper services and a one-slot semaphore, but it
 * does not set the Playwright browser context, which has to be assigned before any method opens a
 * page. ScrapRecibidosByDatesPaginatedDirect holds that semaphore while it opens a fresh page,
 * navigates to a search URL, waits for the network to go idle and passes the page to
 * ScrapDailySearch. ScrapSearchTable runs the helper's date-range check on a page that is already
 * loaded.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    public partial class SATScrapService : ISATScrapService
    {
        private PlayWrigthScrappeAccess playWrigthAccess;
        private readonly HttpClient _httpClient;
        private readonly SimplifierScrapingService _simplifierScrapingService;
        private readonly DownloadManagerService _downloadManager;
        private readonly WindowControlService _windowControlService;

        // Playwright
        IBrowserContext browserContext;
        private IPage page;

        public DateTime start = DateTime.MinValue;
        public DateTime end = DateTime.MaxValue;

        /// <summary>
        /// There is one slot, and both ScrapRecibidosByDatesPaginatedDirect and
        /// ScrapEmitidosByDatesPaginated wait on this field, so on one instance only one of them
        /// drives a page at a time. Methods that declare their own local semaphore do not touch
        /// this one.
        /// </summary>
        private readonly SemaphoreSlim semaphore;

        public IWebApiService _webApiService;
        protected readonly SatPlaywrightConf _playwrightConfig;

        public SATScrapService()
        {
            _httpClient = new HttpClient();
            _simplifierScrapingService = new SimplifierScrapingService();
            _downloadManager = new DownloadManagerService();
            _windowControlService = new WindowControlService();

            semaphore = new SemaphoreSlim(1);
        }

        #region flujo directo (En desuso)
        // El flujo directo consiste en obtener los registros agenda utilizando la URl de download que considera los 500 registros
        public async Task<TableResponse> ScrapRecibidosByDatesPaginatedDirect(string searchUrl, DateTime dtDiaActual, SatPlaywrightConf _playwrightConfig, DownloadRequest request, DownloadReqPackage package, bool linkOnly)
        {
            // The wait is taken before the try so that the Release in the outer finally only runs
            // after the slot was actually acquired.
            await semaphore.WaitAsync();

            try
            {
                // Each call gets its own page, and the inner finally closes it even when
                // navigation or scraping throws.
                var page = await browserContext.NewPageAsync();
                try
                {
                    // Prevent stale loaded data submiting selecting button
                    await page.GotoAsync(searchUrl);

                    // The method waits up to 60 s for network idle so the search form has loaded
                    // before ScrapDailySearch looks for its radio buttons.
                    await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                    var agendaUserResponse = await ScrapDailySearch(
                        page,
                        _playwrightConfig,
                        dtDiaActual, // el dÍa que se está buscando
                        request,
                        package,
                        linkOnly);

                    return agendaUserResponse;
                }
                finally
                {
                    await page.CloseAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a navigation timeout, ends here as null, so callers
                // have to test the result for null rather than catch.
                return default;
            }
            finally
            {
                // The slot is released after the page has been closed by the inner finally.
                semaphore.Release();
            }
        }
        #endregion

        /// <summary>
        /// Both dates go to the helper as default(DateTime), so no range is set here. Callers that
        /// need a range, such as ScrapRecibidosByDates and ScrapRecibidosByWeekPeriod, call
        /// FilterEmited on the page first.
        /// </summary>
        private async Task<TableResponse> ScrapSearchTable(IPage page, DownloadRequest request, DownloadReqPackage package, bool linkOnly)
        {
            // A new helper is built on each call from the instance's configuration field.
            var consultOfDatesHelper = new SATScrapServiceHelper(_playwrightConfig, _webApiService);

            // Hace la búsqueda y extraer registros
            var resp = await consultOfDatesHelper.VerifyComprobantesIsOnDateRange(
                page,
                default,
                default,
                onlyCancelledItems: false,
                request, package);

            // Linealizar los documentos
            if (_playwrightConfig.UsaFlujoLigero && linkOnly)
            {
                foreach (DownloadReqDocument doc in resp.Metadata)
                {
                    // In the light flow with linkOnly, every document gets the same link: the URL
                    // of the page the rows were read from.
                    doc.Metadata.LinkDescarga = page.Url;
                }
            }

            return resp;
        }
    }
}
