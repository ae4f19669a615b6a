/*
 * Reads one search result from a loaded portal page. VerifyComprobantesIsOnDateRange first runs a
 * DownloadOrchestrator batch when both request and package are given. It then reads the row count
 * through the web API, or from the datatable summary on the faces/consultaemisor page, and
 * classifies it. No information or zero gives an empty success, and 500 or more gives the "500
 * registros" failure that callers use to split ranges. Anything smaller goes either to the
 * export-URL branch or to ScrapLoopPages, which parses the current results table from the page
 * HTML and sends its rows to the web API as one mini-batch.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;
using SyvaTec.Utils;
using IxreNex.Schemas.DownloadOrchestrator;


using TableResponse = SyvaTec.Web.SATScrapService.TableResponse;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    public partial class SATScrapServiceHelper
    {


        /// <summary>
        /// Both methods copy this configuration into a local of the same name.
        /// </summary>
        private readonly SatPlaywrightConf _playwrightConfig;

        public SATScrapServiceHelper(SatPlaywrightConf _playwrightConfig)
        {
            this._playwrightConfig = _playwrightConfig;
        }

        public async Task<TableResponse> VerifyComprobantesIsOnDateRange(
            IPage page,
            DateTime StartDate, // DateTimeRange Inicio
            DateTime EndDate, // DateTimeRange Fin
            bool onlyCancelledItems,
            DownloadRequest request,
            DownloadReqPackage package
                            )
        {
            SatPlaywrightConf _playwrightConfig = this._playwrightConfig;

            TableResponse resp = new TableResponse();

            // The orchestrator batch runs before the count is read, and only when both package and
            // request are non-null.
            if (package != null && request != null)
            {
                var tmp = new DownloadOrchestrator();

                List<DownloadReqDocument> res = await tmp.OrquestalRescarteLote(_playwrightConfig.etapa, _playwrightConfig.etapaUrlpublishes, page, package, request);
            }

            #region NumberOfPages
            // Obtener cantidad de resultados sin paginar
            var totalResultsText = await _webApiService.ObtenerCantidadRegistrosConsulta(new WebApiRequest(page)
            {
                TipoEvento = Common.TipoEvento.CantidadRegistros
            });

            // The count starts at 0, so a parse failure further down leaves it at 0.
            int totalResults = 0;
            // A null or empty count text becomes the no-information message, which the check below
            // turns into an empty success, unless the summary span overrides it.
            if (string.IsNullOrEmpty(totalResultsText))
            {
                totalResultsText = "El CFDI que ha consultado no tiene información.";
            }


            // On the faces/consultaemisor page, the summary span's text replaces the API count,
            // but only when exactly one matching span exists.
            if (page.Url.ToLower().Contains("faces/consultaemisor.xhtml"))
            {
                var paginationCountText = page.Locator("div span.datatable_summary");

                if (await paginationCountText.CountAsync() == 1)
                {
                    totalResultsText = await paginationCountText.First.InnerTextAsync();
                }
            }

            // The no-information message gives IsOk true with zero documents, before any parsing.
            if (totalResultsText.Contains("El CFDI que ha consultado no tiene información"))
            {
                resp.IsOk = true;
                resp.Error = string.Empty;
                resp.Cantidad = 0;
                resp.Metadata = new List<DownloadReqDocument>();

                return resp;
            }


            // The text after RemoveComma must be a plain integer. For example, "499" continues
            // below, "500" stops with the limit error, and text that does not parse gives 0 and an
            // empty success.
            int.TryParse(totalResultsText.RemoveComma(), out totalResults);


            resp.Cantidad = totalResults;

            if (totalResults == 0)
            {
                resp.IsOk = true;
                resp.Error = string.Empty;
                resp.Metadata = new List<DownloadReqDocument>();

                return resp;
            }

            // The comparison is ">=", so exactly 500 rows already counts as the limit; Metadata
            // stays empty and Cantidad holds the count.
            if (totalResults >= 500)
            {
                resp.IsOk = false;
                resp.Error = "500 registros";
                resp.Metadata = new List<DownloadReqDocument>();

                return resp;
            }

            #endregion

            #region TakeDownloadUrl

            // The export path assumes received documents and switches to issued ones when the
            // lower-cased stage name contains "emitidos".
            string sourceUrl = "export.aspx?tipoDescarga=recibidos";

            if (_playwrightConfig.etapa.ToLower().Contains("emitidos"))
            {
                sourceUrl = "export.aspx?tipoDescarga=emitidos";
            }

            // A missing id, 0 or -500 all become 0 on the request object itself, so the caller
            // sees the change.
            if (request != null && (request.Id == null || request.Id == 0 || request.Id == -500))
            {
                request.Id = 0;
            }

            bool isSearchValid = _playwrightConfig.UsaFlujoLigero;

            // The branch taken depends only on whether the page URL contains the export path
            // chosen above.
            isSearchValid = page.Url.Contains(sourceUrl);

            if (isSearchValid)
            {
                #region ExecuteDownload
                var downloadUrl = await _webApiService.ObtenerUrlDescarga(new WebApiRequest(page)
                {
                    TipoEvento = TipoEvento.ArchivoDescarga
                }
                );

                // The compensation URL is built from the download URL together with the stage name
                // and stage URL, and both URLs are printed.
                DescargarUrl urlCompensacion = BuildUrlForCompensacion(new DescargarUrl { Url = downloadUrl }, _playwrightConfig.etapa, _playwrightConfig.etapaUrlpublishes);

                Console.Out.WriteLine("PUE");
                Console.Out.WriteLine(downloadUrl);
                Console.Out.WriteLine("PPD");
                Console.Out.WriteLine(urlCompensacion.Url);

                (BusinessDownloadDocuments descarga, byte[] content) resp1;
                resp1.descarga = default;
                resp1.content = null;

                string file;

                file = CommunFindFileByNameMatchExtension(resp1.content, resp1.descarga);

                ICollection<DownloadReqDocument> collection = null;

                if (collection == null)
                {
                    resp.IsOk = false;
                    resp.Error = "Error. No se encontró plantilla existe en la ruta " + downloadUrl + ", verificar si la página inicia en el tipo de CFDI correcto.";

                    return resp;
                }
                #endregion

                resp.IsOk = true;
                resp.Error = string.Empty;

                return resp;
            }
            else
            {
                #region ResumeTrye
                // When the page is not the export page, the rows are read from the results grid on
                // the page, with no download queues passed.
                resp = await ScrapLoopPages(page,
                    StartDate,
                    EndDate,
                    onlyCancelledItems,
                                            request,
                                            package,
                                            default);
                #endregion
            }
            #endregion

            return resp;
        }

        /// <summary>
        /// Reads the results grid on the current page. The loop body runs once, because every path
        /// either breaks or sets hasNextPage to false. Click failures and a table that cannot be
        /// parsed end with IsOk false.
        /// </summary>
        private async Task<TableResponse> ScrapLoopPages(IPage page,
            DateTime StartDate,
            DateTime EndDate,
            bool onlyCancelledItems,        
            DownloadRequest request,
            DownloadReqPackage package,
            IxreNex.Schemas.DownloadOrchestrator.DownloadRequest[] downloadQueues = null)
        {
            SatPlaywrightConf _playwrightConfig = this._playwrightConfig;

            TableResponse resp = new TableResponse();

            #region PaginatedLoop

            // Loop over pages
            bool hasNextPage = true;
            while (hasNextPage)
            {
                // Each pass starts by waiting up to 60 s for network idle, so the HTML read below
                // comes from a settled page.
                await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                // Valida el estatus del comprobante por código Cancelado
                if (onlyCancelledItems)
                {
                    // ClickWithRetryAsync returns a number, and any value above 0 is treated as a
                    // failed click.
                    var nextPageError2 = await page.Locator("button[id='ctl00_MainContent_BtnBusqueda']").ClickWithRetryAsync();

                    if (nextPageError2 > 0)
                    {
                        var nextError = new Exception("No se puede buscar en la página");

                        // The search-button failure stops the method without reading the table.
                        resp = new TableResponse
                        {
                            IsOk = false,
                            Error = new ScrappingError(nextError).Error,
                            Metadata = { }
                        };

                        break;
                    }

                    var isCancelado = await page.Locator("div#ctl00_MainContent_pnlCodEstatus").ClickWithRetryAsync();
                    // When clicking the status panel fails, the search stops with an error
                    // without reading the table.
                    if (isCancelado > 0)
                    {
                        resp = new TableResponse
                        {
                            IsOk = false,
                            Error = new ScrappingError(new Exception("No se puede buscar en la página")).Error,
                            Metadata = { }
                        };

                        break;
                    }
                }

                // Obtener el html despues de cualquier interacción
                var htmlContent = await page.ContentAsync();

                // The table is parsed from HTML captured after any clicks above. Rows are marked
                // as received documents when the lower-cased stage name contains "recibidos".
                var minibatchResults = ExtractTableFromHtml(
                    htmlContent,
                    _playwrightConfig.etapaUrlpublishes,
                    new DownloadTypeFilter
                    {
                        ComprobantesRecibidos =
                        _playwrightConfig.etapa.ToLower().Contains("recibidos")
                    });

                // The method clicks the grid pager's current-page link; if that fails, it stops
                // with "Página no se cargó." and drops the rows it has already parsed.
                var nextPageError = await page.Locator("tfoot div#ctl00_MainContent_RadGrid2_ctl00_ctl03_ctl01_PagerMain td a[class='rgCurrentPage']").ClickWithRetryAsync();

                if (nextPageError > 0)
                {
                    var nextError = new Exception("Página no se cargó.");

                    resp = new TableResponse
                    {
                        IsOk = false,
                        Error = new ScrappingError(nextError).Error,
                        Metadata = { }
                    };

                    break;
                }

                var nextPageElem = page.Locator("tfoot div#ctl00_MainContent_RadGrid2_ctl00_ctl03_ctl01_PagerMain td a[class='rgCurrentPage']");
                // Whether the pager counts as disabled is judged against the configured
                // numPaginacion.
                var isNextPageButtonDisabled = await IsMiniBatchDisabled(nextPageElem, _playwrightConfig.numPaginacion);

                // Rows are sent unless the pager is disabled and download queues were given.
                // VerifyComprobantesIsOnDateRange passes no queues, so from there the rows are
                // always sent.
                if (!(isNextPageButtonDisabled && downloadQueues != null))
                {
                    // A null Metadata is reported with the configured timeout in seconds: a
                    // timeout of 60000 ms shows 60.
                    if (minibatchResults.Metadata == null)
                    {
                        resp = new TableResponse
                        {
                            IsOk = false,
                            Error = $"La página no respondió en el tiempo indicado: {_playwrightConfig.timeout / 1000}. Seleccione una menor resultados por página.",
                            Metadata = { }
                        };

                        break;
                    }

                    // The first row's TipoDocumento is used for the whole page, so every row is
                    // sent as one document type, and the list needs at least one row.
                    var agendaResults = await _webApiService.AddUpdateDocumentRequestMiniBatch(
                        request, minibatchResults.Metadata[0].Metadata.TipoDocumento, minibatchResults.Metadata.ToArray());

                    Debug.WriteLine("Agenda " + agendaResults[0].Id.ToString());

                    // Los renglones leídos vuelven también a quien buscó.
                    resp = minibatchResults;
                }

                // Solo se manejan páginas con el truco de consulta del RFC del Receptor
                hasNextPage = false;
            }
            #endregion

            // The result is either an error response or the parsed page rows that were sent to the
            // API.
            return resp;
        }
    }
}
