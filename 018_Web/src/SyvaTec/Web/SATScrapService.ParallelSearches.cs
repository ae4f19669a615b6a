/*
 * Splits a date range into slices and runs the tax portal's table scraping on each slice in
 * parallel, combining what the slices return. Weekly or daily slices each open their own page in
 * the shared browser context. A four-slot semaphore caps how many pages are open at once. Each
 * page is closed and its slot released in finally blocks, so a failing slice does not leak either.
 * A progress helper forwards request updates to subscribers of OnScrappProgress.
 */
using Microsoft.Playwright;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    public partial class SATScrapService
    {
        /// <summary>
        /// Scrapes metadata week by week, starting every week from the issued-documents URL, and
        /// returns the documents from all weeks in one list.
        /// </summary>
        public async Task<(List<DownloadReqDocument>, bool Result)> GetMetadataSolicitud(
        IPage originalPage,
        SatPlaywrightConf _playwrightConfig,
        DateTime StartDate,
        DateTime EndDate,
        DownloadRequest request,
        DownloadReqPackage package,
        bool linkOnly)
        {
            bool onlyCancelledItems = request.SoloElementosCancelados ?? false;
            // A concurrent bag because several weekly tasks add documents at the same time; the
            // list it yields keeps no particular order.
            var metadataBag = new ConcurrentBag<DownloadReqDocument>();

            var saveLinkMetaDataTasks = new List<Task<TableResponse>>();
            var browserContext = originalPage.Context;

            // Usar la misma URL de "Emitidos"
            string searchUrl = _playwrightConfig.UrlEmitidos;

            // Periodos semanales:
            var weeklyPeriods = new List<(DateTime weekStart, DateTime weekEnd)>();

            var currentWeekStart = StartDate;

            // Up to four weekly tasks run at once; the semaphore is disposed only after
            // Task.WhenAll has finished every task.
            using (var semaphore = new SemaphoreSlim(4))
            {
                // Ajustar el primer período para que termine el domingo
                var firstDayOfWeek = currentWeekStart.DayOfWeek;

                // A start on a Wednesday (DayOfWeek 3) gives 7 - 3 = 4 days, so the first period
                // runs Wednesday to Sunday, clipped to EndDate.
                if (firstDayOfWeek != DayOfWeek.Monday)
                {
                    // Si el primer período no empieza en lunes, extender hasta el próximo domingo
                    var daysUntilSunday = 7 - (int)firstDayOfWeek;
                    var firstWeekEnd = currentWeekStart.AddDays(daysUntilSunday);

                    // No exceder el EndDate
                    if (firstWeekEnd > EndDate)
                        firstWeekEnd = EndDate;

                    weeklyPeriods.Add((currentWeekStart, firstWeekEnd));
                    // Starts the full weeks on the day after the first period ends, which is the
                    // Monday after that Sunday.
                    currentWeekStart = firstWeekEnd.AddDays(1); // Siguiente semana inicia el lunes
                }

                // Generar períodos semanales desde el lunes hasta el domingo
                while (currentWeekStart.AddDays(6) <= EndDate)
                {
                    // Only whole Monday-to-Sunday weeks that end on or before EndDate are added
                    // here.
                    weeklyPeriods.Add((currentWeekStart, currentWeekStart.AddDays(6))); // Lunes a domingo
                    currentWeekStart = currentWeekStart.AddDays(7); // Siguiente semana
                }

                // Si queda algún día al final, agregarlo como período parcial
                if (currentWeekStart <= EndDate)
                {
                    // Leftover days after the last full week form a shorter closing period that
                    // ends exactly on EndDate.
                    weeklyPeriods.Add((currentWeekStart, EndDate));
                }

                foreach (var (weekStart, weekEnd) in weeklyPeriods)
                {
                    // Every task is started right away and waits for a free semaphore slot inside
                    // Task.Run.
                    saveLinkMetaDataTasks.Add(Task.Run(async () =>
                    {
                        await semaphore.WaitAsync();
                        try
                        {
                            // Each week gets its own page so that filters set in one week do not
                            // affect another.
                            var weekPage = await browserContext.NewPageAsync();
                            try
                            {
                                await weekPage.GotoAsync(searchUrl);

                                // Passes the week's start and end as the search range, with the
                                // final flag set to false.
                                var response = await SaveLinkMetadata(weekPage, _playwrightConfig, weekStart, weekEnd, request, package, linkOnly, false);
                                if (response.HasMetadata)
                                {
                                    foreach (var document in response.Metadata)
                                    {
                                        metadataBag.Add(document);
                                    }
                                }

                                return response;
                            }
                            finally
                            {
                                // Closes the page even when the search throws, before the
                                // semaphore slot is returned.
                                await weekPage.CloseAsync();
                            }
                        }
                        finally
                        {
                            semaphore.Release();
                        }
                    }));
                }

                // Rethrows the first fault if any week fails, so a partial list is not returned in
                // that case.
                var responses = await Task.WhenAll(saveLinkMetaDataTasks);

                return (metadataBag.ToList(), true);
            }
        }

        private async Task RaiseScrappProgress(DownloadRequest Request)
        {
            if (OnScrappProgress != null)
            {
                // The request Id is formatted with the pattern 00000 before it is passed to the
                // event arguments.
                await OnScrappProgress.Invoke(this, new ScrappProgressEventArgs(Request, Request.Id.ToString("00000")));
            }
        }

        /// <summary>
        /// Scrapes the received-documents table for one calendar day on the given page.
        /// </summary>
        public async Task<TableResponse> ScrapSearchTable(
        IPage page,
        SatPlaywrightConf config,
        DateTime dtDia,
        IxreNex.Schemas.DownloadOrchestrator.DownloadRequest request,
        DownloadReqPackage package,
        bool linkOnly)
        {
            bool onlyCancelledItems = request.SoloElementosCancelados ?? false;

            // Every filter other than the date is set to -1, so no status, order, UUID, type,
            // complement or deductibility filter is applied.
            await FilterReceived(page, config, onlyCancelledItems, dtDia.Year, dtDia.Month, dtDia.Day, 
            filtroStatus: "-1",                      // Vigentes y Cancelados
            filtroOrden: "-1",                        // Ascendente / Descendente / Ninguno
            filtroFacturaEspecifica: "-1", // Sin UUID específico
            filtroTipoComprobante: "-1",              // Ingreso (I)/ Egreso (E) / Traslado (T) 
            filtroComplemento: "-1",                  // Comercio exterior / nómina / no tiene complemento
            filtroDeducibilidad: "-1");               // Con o sin complemento de deducibilidad


            // The overload without config and date reads the table that the filter just loaded on
            // this page.
            var respuesta = await ScrapSearchTable(page, request, package, linkOnly);
            return respuesta;
        }

        /// <summary>
        /// Scrapes each day from dtMesIni to dtMesFin on its own page and merges the daily results.
        /// </summary>
        public async Task<TableResponse> ScrapSearchMonth(
            IPage page, 
            SatPlaywrightConf config, 
            DateTime dtMesIni, 
            DateTime dtMesFin, 
            IxreNex.Schemas.DownloadOrchestrator.DownloadRequest request,
            DownloadReqPackage package, 
            bool linkOnly)
        {
            var respuestaMensual = new TableResponse();
            var browserContext = page.Context;

            using (var semaphore = new SemaphoreSlim(4))
            {
                var dayTasks = new List<Task<TableResponse>>();

                // Only the day numbers are compared, and every date is built in dtMesIni's year
                // and month. Start day 5 and end day 3 produce no tasks and an empty result.
                for (int dia = dtMesIni.Day; dia <= dtMesFin.Day; dia++)
                {
                    // The date is built before Task.Run, so each task keeps its own day rather
                    // than the changing loop counter.
                    var dtDiaActual = new DateTime(dtMesIni.Year, dtMesIni.Month, dia);

                    // Waiting here, before a task is created, means at most four day tasks exist
                    // at once.
                    await semaphore.WaitAsync();
                    
                    dayTasks.Add(Task.Run(async () =>
                    {
                        try
                        {
                            var dayPage = await browserContext.NewPageAsync();
                            try
                            {
                                return await ScrapSearchTable(dayPage, config, dtDiaActual, request, package, linkOnly);
                            }
                            finally
                            {
                                await dayPage.CloseAsync();
                            }
                        }
                        finally
                        {
                            // Releasing the slot lets the loop above create the next day's task.
                            semaphore.Release();
                        }
                    }));
                }

                var responses = await Task.WhenAll(dayTasks);

                // WhenAll returns results in task order, so documents are merged in ascending day
                // order.
                foreach (var response in responses)
                {
                    if (response.HasMetadata)
                    {
                        respuestaMensual.Metadata.AddRange(response.Metadata);
                        
                        // The month is marked as having metadata if at least one day returned
                        // some.
                        respuestaMensual.HasMetadata = true;
                    }
                }
            }

            return respuestaMensual;
        }
    }
}
