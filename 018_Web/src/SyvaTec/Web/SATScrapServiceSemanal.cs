/*
 * Searches received documents for one week on a fresh page. It navigates to the received search
 * URL, applies weekStart to weekEnd and the cancelled-only flag through FilterEmited, and reads
 * the table through ScrapSearchTable. When the count hits the "500 registros" limit,
 * ProcessDailyScrapEmited takes over for the same week, and its documents replace the response.
 * IsOk and Error then depend on whether that call returned true.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    public partial class SATScrapService
    {
        public async Task<TableResponse> ScrapRecibidosByWeekPeriod(
            DateTime weekStart,
            DateTime weekEnd,
            (DateTime StartDate, DateTime EndDate) x,
            SatPlaywrightConf _playwrightConfig,
            DownloadRequest request, 
            DownloadReqPackage package,
            bool linkOnly,
            bool onlyCancelled = false
)
        {
            TableResponse resp = default;

            // The web API turns the configured stage URL into the received-documents search URL.
            var searchUrl = await _webApiService.NavegarRecibidos(_playwrightConfig.etapaUrlpublishes);

            // A new semaphore is created on every call, so concurrent weekly searches do not wait
            // on each other.
            var semaphore = new SemaphoreSlim(1);

            await semaphore.WaitAsync();
            try
            {
                var page = await browserContext.NewPageAsync();
                try
                {
                    // Navega a la URL de búsqueda
                    await page.GotoAsync(searchUrl);

                    await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                    // FilterEmited sets the week and the cancelled-only flag on the page;
                    // ScrapSearchTable adds no dates of its own.
                    await FilterEmited(page, _playwrightConfig, weekStart, weekEnd, onlyCancelled);

                    // Realizar búsqueda y extraer registros
                    resp = await ScrapSearchTable(page, request, package, linkOnly);


                    if (!resp.IsOk)
                    {

                        // Only the exact limit text triggers the split; other failures are
                        // returned as ScrapSearchTable produced them.
                        if (resp.Error == "500 registros")
                        {
                            // Dividir por rango de fechas período semanal
                            (List<DownloadReqDocument> Metadata, bool isTheCorrectCfdiType) weeklyResult =
                                await ProcessDailyScrapEmited(
                                    page,
                                    _playwrightConfig,
                                    weekStart,
                                    weekEnd,
                                    request,
                                    package,
                                    linkOnly);

                            // Cantidad keeps the first count. A week reported at 650 still shows
                            // 650, while Metadata holds only what the split search returned.
                            resp = new TableResponse
                            {
                                IsOk = weeklyResult.isTheCorrectCfdiType,
                                Cantidad = resp.Cantidad,
                                Error = weeklyResult.isTheCorrectCfdiType ? string.Empty : resp.Error,
                                Metadata = weeklyResult.Metadata
                            };
                        }
                    }
                }
                finally
                {
                    // The page is closed even when FilterEmited or the split search throws.
                    await page.CloseAsync();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                // The slot is released on every path before the result or the exception leaves the
                // method.
                semaphore.Release();
            }

            // Any exception from navigation, filtering or table reading reaches the caller.
            return resp;
        }
    }
}
