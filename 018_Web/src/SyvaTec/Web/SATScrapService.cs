/*
 * Defines TableResponse, the result shape passed between the searches, and the searches for issued
 * documents. ScrapEmitidosByDates splits a window with RangeDates and starts one task per range.
 * Each task opens its own page, searches through ScrapDailySearch and, when the count reaches the
 * "500 registros" limit, searches again through ProcessDailyScrapEmited, adding documents to a
 * shared bag. ScrapDailySearch waits for the form and delegates to the helper's
 * VerifyComprobantesIsOnDateRange. ProcessDailyScrapEmited checks the filter panel and then calls
 * the helper's VerifyAndSplitDays. The paginated and weekly variants follow the same open,
 * navigate, search and close pattern on a single page.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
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
        /// <summary>
        /// When IsOk is false and Error is exactly "500 registros", the helper found 500 or more
        /// rows, left Metadata empty and put the count in Cantidad. Callers compare against that
        /// exact text to choose the split path.
        /// </summary>
        public class TableResponse
        {
            public bool IsOk { get; set; }

            /// <summary>
            /// Cantidad holds the count the page reported, except in ScrapRecibidosByDates, where
            /// it is the number of documents collected.
            /// </summary>
            public int Cantidad { get; set; } = 0;
            public bool HasMetadata { get; set; }
            public string Error { get; set; } = string.Empty;

            /// <summary>
            /// The list starts empty. Error paths in ScrapLoopPages write Metadata = { }, an empty
            /// collection initializer that keeps this default list instead of replacing it, so
            /// Metadata is not null on those paths.
            /// </summary>
            public List<DownloadReqDocument> Metadata { get; set; } = new List<DownloadReqDocument>();
        }

        /// <summary>
        /// _playwrightConfig defaults to null but is dereferenced straight away to get the search
        /// URL, so callers must pass it.
        /// </summary>
        public async Task<List<DownloadReqDocument>> ScrapEmitidosByDates(DateTime StartDate, DateTime EndDate, SatPlaywrightConf _playwrightConfig = null, DownloadRequest request = null,DownloadReqPackage package = null, bool linkOnly = false, bool onlyCancelledItems = false )
        {
            Console.Out.WriteLine(string.Format("Busqueda desde: {0} por hasta: {1}", StartDate, EndDate));

            // Devuelve la url de consulta
            var searchUrl = await _webApiService.NavegarEmitidos(_playwrightConfig.etapaUrlpublishes);

            // Para concurrencia implementa un pool de elementos disponibles y realiza las búsquedas por Pool + DateTimePeriod
            var semaphore = new SemaphoreSlim(1);

            var week = RangeDates(StartDate, EndDate).ToList();

            // Tasks run on pool threads, so documents go into a thread-safe bag; the returned list
            // does not follow the order of the ranges.
            ConcurrentBag<DownloadReqDocument> metadataBag= new ConcurrentBag<DownloadReqDocument>();

            List<Task> tasks = new List<Task>();

            // Every range gets its own Task.Run, and all of them start before any has finished.
            foreach (var dtDiaActual in week)
            {
                tasks.Add(Task.Run(async () =>
                {
                    // This waits on the method's local one-slot semaphore, not the class field, so
                    // ranges are searched one at a time within this call only.
                    await semaphore.WaitAsync();
                    try
                    {
                        var page = await browserContext.NewPageAsync();
                        try
                        {
                            // Navega a la URL de búsqueda
                            await page.GotoAsync(searchUrl);

                            // The method waits up to 60 s for network idle after navigation,
                            // before the form is read.
                            await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                            // Only the range's StartDate is searched, and ScrapDailySearch uses it
                            // as both start and end, so a range from the 1st to the 7th is
                            // searched as the 1st alone.
                            var agendaUserResponse = await ScrapDailySearch(
                                page,
                                _playwrightConfig,
                                dtDiaActual.StartDate, // el dÍa que se está buscando
                                request, // Download request
                                package,
                                 linkOnly);

                            // When the search returned rows directly, the documents go into the bag;
                            // with onlyCancelledItems only those whose status is Cancelado.
                            if (agendaUserResponse.IsOk)
                            {
                                foreach (var doc in agendaUserResponse.Metadata.Where(m =>
                                    !onlyCancelledItems || m.Status == options.Models.TipoCancelacion.Cancelado))
                                {
                                    metadataBag.Add(doc);
                                }
                            }
                            else
                            {
                                // Only the helper's exact limit text leads to
                                // ProcessDailyScrapEmited, again with the start day as both dates.
                                // Any other failed range adds no documents and no error.
                                if (agendaUserResponse.Error == "500 registros")
                                {
                                    (List<DownloadReqDocument> Metadata, bool isTheCorrectCfdiType) result =
                                        await ProcessDailyScrapEmited(
                                         page,
                                         _playwrightConfig,
                                         dtDiaActual.StartDate,
                                         dtDiaActual.StartDate,
                                         
                                         request,
                                         package,
                                         linkOnly);

                                    // Documents from the split search get the same filter as the
                                    // direct path.
                                    foreach (var doc in result.Metadata.Where(m =>
                                        !onlyCancelledItems || m.Status == options.Models.TipoCancelacion.Cancelado))
                                    {
                                        metadataBag.Add(doc);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The inner finally closes the page before the outer finally releases
                            // the slot, so the next task starts after this page is gone.
                            await page.CloseAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Out.WriteLine("Error en búsqueda por rango: " + ex.Message);
                        // The rethrow faults the task. Task.WaitAll then throws an
                        // AggregateException after all tasks end, so one failing range loses every
                        // document collected.
                        throw;
                    }
                    finally
                    {
                        // The slot is released even after an exception, so the remaining tasks can
                        // still run.
                        semaphore.Release();

                    }
                }));
            }

            // Blocks the calling thread inside an async method until every task has finished or
            // faulted.
            Task.WaitAll(tasks.ToArray());

            return metadataBag.ToList();
        }

        /// <summary>
        /// Searches a single day on a page that is already navigated: dtDiaActual is passed to the
        /// helper as both start and end.
        /// </summary>
        private async Task<TableResponse> ScrapDailySearch(
            IPage page, 
            SatPlaywrightConf _playwrightConfig,
                DateTime dtDiaActual,
                DownloadRequest request,
                DownloadReqPackage package,
                bool linkOnly)
        {
            TableResponse resp = default;

            // The radio-button wait only happens when the configured timeout is above 30000 ms. A
            // timeout of 45000 gives 15000 > 0 and waits; 30000 gives 0 and skips it.
            if (_playwrightConfig.timeout - 30000 > 0)
            {
                // Waits up to 60 s for the first radio button on the page to appear, as a sign
                // that the search form has rendered.
                await page.GetByRole(AriaRole.Radio).First.WaitForAsync(new LocatorWaitForOptions() { Timeout = 60000 });
                await page.GetByRole(AriaRole.Radio).First.WaitForAsync(new LocatorWaitForOptions() { Timeout = 60000 });
            }

            var consultOfDatesHelper = new SATScrapServiceHelper(_playwrightConfig, _webApiService);

            // Realizar busqueda y extraer registros
            resp = await consultOfDatesHelper.VerifyComprobantesIsOnDateRange(page, dtDiaActual, dtDiaActual, onlyCancelledItems: false, request, package);


            // Linealizar los documentos
            if (_playwrightConfig.UsaFlujoLigero && linkOnly)
            {
                // In the light flow with linkOnly, every document gets the URL of the page after
                // the search as its download link.
                foreach (var doc in resp.Metadata)
                {
                    doc.Metadata.LinkDescarga = page.Url;
                }
            }
            return resp;
        }

        /// <summary>
        /// Searches one day on a fresh page while holding the class's semaphore field, the same one
        /// ScrapRecibidosByDatesPaginatedDirect uses. Any exception yields null.
        /// </summary>
        public async Task<TableResponse> ScrapEmitidosByDatesPaginated(string searchUrl, DateTime dtDiaActual, SatPlaywrightConf _playwrightConfig, DownloadRequest request = null,DownloadReqPackage package = null, bool linkOnly = false )
        {
            // The slot is acquired before the try so the finally only releases a slot that is
            // actually held.
            await semaphore.WaitAsync();

            try
            {
                var page = await browserContext.NewPageAsync();
                try
                {
                    // Prevent stale loaded data submiting selecting button
                    await page.GotoAsync(searchUrl);

                    await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                    var agendaUserResponse = await ScrapDailySearch(
                        page,
                                 _playwrightConfig,
                                 dtDiaActual, // el dÍa que se está buscando
                                 null, // request
                                 null,
                                 false);

                    return agendaUserResponse;
                }
                finally
                {
                    await page.CloseAsync();
                }
            }
            catch (Exception ex)
            {
                return default;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Handles a range whose count reached the limit. It reads the filter panel's list items
        /// and may return (empty list, false) early. Otherwise it hands the range to the helper's
        /// VerifyAndSplitDays and returns its documents with true.
        /// </summary>
        private async Task<(List<DownloadReqDocument> Metadata, bool isTheCorrectCfdiType)> ProcessDailyScrapEmited(
            IPage page,
            SatPlaywrightConf _playwrightConfig,
            DateTime StartDate,
            DateTime EndDate,
            DownloadRequest request, 
            DownloadReqPackage package,
            bool linkOnly)
        {
            Console.Out.WriteLine("Pág inicial: Agenda con mas de 500 registros:" + await page.TitleAsync());

            // Valida que el filtro CFDI sea el que se haya seleccionado
            var filterPanel = page.Locator("div#divFiltros");
            if (filterPanel != null)
            {
                var selectedCfdis = filterPanel.GetByRole(AriaRole.Listitem);
                // This counts the list items inside the filter panel, which shows the selected
                // document types.
                int containsCfdi = await selectedCfdis.CountAsync();

                for (int i = 0; i < containsCfdi; i++)
                {
                    var item = selectedCfdis.Nth(i).First;
                    if (item != null)
                    {
                        var text = await item.InnerTextAsync();

                        var isTheCorrectCfdiType = text.ToLower().Contains("emitidos");

                        if (!isTheCorrectCfdiType)
                        {
                            isTheCorrectCfdiType = false;
                        }
                    }
                }

                // With no list items, the method only continues if the lower-cased stage URL
                // contains "consultaemisorfolio". Otherwise it returns (empty list, false), which
                // the weekly searches turn into IsOk false with the original limit error.
                if (containsCfdi == 0 && !_playwrightConfig.etapaUrlpublishes.ToLower().Contains("consultaemisorfolio"))
                    return new(new List<DownloadReqDocument>(), false);
            }


            var consultOfDatesHelper = new SATScrapServiceHelper(_playwrightConfig, _webApiService);

            // VerifyAndSplitDays receives the range exactly as given; its Documents are the only
            // documents this method returns.
            var weeklyResult = await consultOfDatesHelper.VerifyAndSplitDays(
                page,
                StartDate, // DateTimeRange Inicio
                EndDate, // DateTimeRange Fin
                onlyCancelledItems: false,
                request, package);


            // Linealzar documentos
            if (_playwrightConfig.UsaFlujoLigero && linkOnly)
            {
                foreach (var doc in weeklyResult.Documents)
                {
                    // In the light flow with linkOnly, the split results also get the page's
                    // current URL as their link.
                    doc.Metadata.LinkDescarga = page.Url;
                }
            }
            // The flag is true on every path that reaches the split search.
            return (weeklyResult.Documents, true);
        }

        /// <summary>
        /// Searches issued documents for one week on a fresh page. When the first search hits the
        /// limit, the result of ProcessDailyScrapEmited for weekStart to weekEnd replaces the
        /// response. An exception is caught, and the method returns whatever resp held at that
        /// point, which is null if ScrapSearchTable had not yet returned.
        /// </summary>
        public async Task<TableResponse> ScrapEmitidosByWeekPeriod(
            DateTime weekStart,
            DateTime weekEnd,
            (DateTime StartDate, DateTime EndDate) x, SatPlaywrightConf _playwrightConfig,DownloadRequest request = null, DownloadReqPackage package = null, bool linkOnly = false, bool onlyCancelled = false)
        {
            TableResponse resp = default;

            // The web API turns the configured stage URL into the issued-documents search URL.
            var searchUrl = await _webApiService.NavegarEmitidos(_playwrightConfig.etapaUrlpublishes);

            // A new semaphore is created on every call, so separate calls of this method do not
            // wait on each other.
            var semaphore = new SemaphoreSlim(1);

            await semaphore.WaitAsync();

            try
            {
                var page = await browserContext.NewPageAsync();
                try
                {
                    // Navega a la URL de búsqueda
                    await page.GotoAsync(searchUrl);

                    // The method waits up to 60 s for network idle so the results area has loaded
                    // before the table is read.
                    await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                    // Realizar búsqueda y extraer registros
                    resp = await ScrapSearchTable(page, request, package, linkOnly);

                    if (!resp.IsOk)
                    {

                        if (resp.Error == "500 registros")
                        {
                            // Dividir por rango de fechas período semanal
                            (List<DownloadReqDocument> Metadata, bool isTheCorrectCfdiType) result =
                                await ProcessDailyScrapEmited(
                                     page,
                                     _playwrightConfig,
                                     weekStart,
                                     weekEnd,
                                     request,
                                      package,
                                      linkOnly);

                            // Cantidad keeps the count from the first search. A week reported at
                            // 620 still shows 620 here, whatever number of documents the split
                            // returned.
                            resp = new TableResponse
                            {
                                IsOk = result.isTheCorrectCfdiType,
                                Cantidad = resp.Cantidad,
                                Error = result.isTheCorrectCfdiType ? string.Empty : resp.Error,
                                Metadata = result.Metadata
                            };
                        }
                    }
                }
                finally
                {
                    // The page closes here even when the split search throws.
                    await page.CloseAsync();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The local slot is released on every path, including the swallowed exception.
                semaphore.Release();
            }

            return resp;
        }
    }
}
