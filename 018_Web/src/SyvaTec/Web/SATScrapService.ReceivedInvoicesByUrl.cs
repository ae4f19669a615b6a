/*
 * Fetches received documents from a given URL, and downloads a file through the page's own
 * session. BuscarFacturasRecibidos stops with a logged error if the browser is not open. Otherwise
 * it opens a page on the shared context, stores it in the class's page field, navigates to the
 * URL, asks a new service instance for the received documents and prints each one as JSON when the
 * search succeeds. DownloadByApiCallPlaywrigth fetches a URL through the page context's request
 * client and returns the body bytes or null.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;
using SyvaTec.Utils;
using IxreNex.Schemas.DownloadOrchestrator;


namespace SyvaTec.Web 
{ 
    public partial class SATScrapService  
    { 
        public async Task BuscarFacturasRecibidos(
            SatPlaywrightConf _playwrightConfig,
            DownloadRequest request,
                DownloadReqPackage package,
            string rutaURL)
        {
            var playWrigthAccess = this.playWrigthAccess;

            var browserContext = playWrigthAccess.ContextBrowser;
            // When the browser was never opened, no page is created and nothing is searched.
            if (playWrigthAccess.browser == null)
            {
                SATScrapper.Common.Logger.Log(new ScrappingError("Browser no fue abierto"));
                return;
            }

            // .Result blocks until the page exists; the page replaces the page field that the
            // other methods of this instance use.
            page = browserContext.NewPageAsync().Result;


            var page1 = page.GotoAsync(rutaURL).Result;

            // The new instance starts from the constructor, so it does not share this instance's
            // page, context or semaphore.
            var service = new SATScrapService();
            var zpage = await service.BuscarFacturasRecibidos(
                _playwrightConfig,
                request,
                package,
                isXmlOnlyUrl: true);

            if (zpage.IsOk)
            {
                var tr = zpage.Metadata;
                Console.Out.WriteLine("Elements");

                tr.ForEach(x => Console.WriteLine($"\t{JsonConvert.SerializeObject(x)}"));
            }
        }

        async Task<byte[]> DownloadByApiCallPlaywrigth(IPage page, string url)
        {
            try
            {
                // The context's request client uses the browser context's cookie storage, so the
                // GET goes out with the same session as the pages.
                var apiRequest = page.Context.APIRequest;
                var response = await apiRequest.GetAsync(url);

                // Only status 200 counts as success. Any other code, even another 2xx, is reported
                // through ExceptionManager and ends with null.
                if (response.Status == 200)
                {
                    var fileData = await response.BodyAsync();

                    return fileData;
                }
                else
                {
                    ExceptionManager.ManageException(null, $"Error al descargar: Código de estado {response.Status}", "");
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "DownloadByApiCallPlaywrigth", "");
            }

            // Null covers both a non-200 status and an exception, so a caller cannot tell them
            // apart from the return value.
            return null;
        }
    }
}
