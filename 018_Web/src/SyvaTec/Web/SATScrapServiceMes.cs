/*
 * Searches received documents over a date window by splitting it with RangeDates and starting one
 * task per range. A local one-slot semaphore makes each task take its turn: it opens a page,
 * navigates to the received search URL, applies its range and the cancelled-only flag with
 * FilterEmited, and reads the table through ScrapSearchTable. On the "500 registros" limit, the
 * range goes to ProcessDailyScrapEmited. Documents and other errors collect in two bags, and one
 * TableResponse combines them after all tasks finish.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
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

        public async Task<TableResponse> ScrapRecibidosByDates(
            DateTime startDate,
            DateTime endDate,
            SatPlaywrightConf _playwrightConfig,
            DownloadRequest request,
            DownloadReqPackage package,
            bool linkOnly,
            bool onlyCancelledItems
        )
        {
            Console.Out.WriteLine(string.Format("Busqueda desde: {0} por hasta: {1}", startDate, endDate));

            var searchUrl = await _webApiService.NavegarRecibidos(_playwrightConfig.etapaUrlpublishes);

            var week = RangeDates(startDate, endDate).ToList();

            ConcurrentBag<DownloadReqDocument> metadataBag = new ConcurrentBag<DownloadReqDocument>();
            // Only errors other than the limit text go here; the final Error joins them with "; ".
            ConcurrentBag<string> errorBag = new ConcurrentBag<string>();

            List<Task> tasks = new List<Task>();
            // The semaphore is local to this call, so ranges are serialized within the call but
            // not across calls.
            var semaphore = new SemaphoreSlim(1);

            foreach (var doc in week)
            {
                var weekStart = doc.StartDate;
                var weekEnd = doc.EndDate;

                tasks.Add(Task.Run(async () =>
                {
                    await semaphore.WaitAsync();

                    // If NewPageAsync throws, the finally below that releases the slot has not
                    // been entered yet, so the slot is released here before the task faults.
                    IPage page;
                    try
                    {
                        page = await browserContext.NewPageAsync();
                    }
                    catch
                    {
                        semaphore.Release();
                        throw;
                    }
                    try
                    {
                        // Navega a la URL de búsqueda
                        await page.GotoAsync(searchUrl);

                        await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                        // FilterEmited receives this task's own start and end, so each page is
                        // filtered to its own range before the search.
                        await FilterEmited(page, _playwrightConfig, weekStart, weekEnd, onlyCancelledItems);

                        // Realizar búsqueda y extraer registros
                        var resp = await ScrapSearchTable(page, request, package, linkOnly);

                        if (resp.IsOk)
                        {
                            // True: significa que no considera los 500 registros
                            foreach (DownloadReqDocument item in resp.Metadata.Where(m =>
                                !onlyCancelledItems || m.Status == options.Models.TipoCancelacion.Cancelado))
                            {
                                metadataBag.Add(item);
                            }
                        }
                        else
                        {
                            // A limited range is searched again through ProcessDailyScrapEmited.
                            // Its documents get the same cancelled-only filter, and its boolean is
                            // not checked.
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

                                foreach (DownloadReqDocument item in weeklyResult.Metadata.Where(m =>
                                    !onlyCancelledItems || m.Status == options.Models.TipoCancelacion.Cancelado))
                                {
                                    metadataBag.Add(item);
                                }
                            }
                            else
                            {
                                // The failure is recorded instead of thrown, so the other ranges
                                // still contribute their documents.
                                errorBag.Add(resp.Error);
                            }
                        }

                        return resp;
                    }
                    finally
                    {
                        // The slot is released before the page is closed, so the next range may
                        // open its page while this one is still closing.
                        semaphore.Release();
                        await page.CloseAsync();
                    }
                }));
            }

            // A task that threw, for example during navigation or FilterEmited, makes WaitAll
            // throw an AggregateException, so the combined response is never built.
            Task.WaitAll(tasks.ToArray());


            // Reports success unless a range search failed. Cantidad is the number of collected documents, not the count
            // the portal reported.
            return new TableResponse()
            {
                IsOk = errorBag.IsEmpty,
                Error = errorBag.IsEmpty ? string.Empty : string.Join("; ", errorBag),
                Cantidad = metadataBag.Count,
                Metadata = metadataBag.ToList()
            };
        }
    }
}
