/*
 * Runs one received-documents search on a fresh page and keeps only the documents whose status is
 * Cancelado. The page is navigated to searchUrl, optionally waits for the radio buttons, and is
 * read through ScrapSearchTable. On the "500 registros" limit, the page goes to
 * ProcessDailyScrapEmited with the current time and one day later as dates, so any narrowing has
 * to come from the request. Any other failure is returned unchanged.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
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
        public async Task<TableResponse> ScrapRecibidosByDatesPaginatedMassively(string searchUrl, DownloadRequest request, DownloadReqPackage package, int pages, bool linkOnly)
        {
            // A new semaphore is created on every call, so only this call ever waits on it.
            var semaphore = new SemaphoreSlim(1);

            var chunkMetadata = new List<DownloadReqDocument>();

            int processedDocs = 0;

            // Semáforo para asegurar que se realicen descargas de forma individual
            await semaphore.WaitAsync();

            try
            {
                var page = await browserContext.NewPageAsync();
                try
                {
                    // Navega a la URL de búsqueda
                    await page.GotoAsync(searchUrl);

                    await page.WaitForLoadStateAsync(Microsoft.Playwright.LoadState.NetworkIdle, new() { Timeout = 60000 });

                    // The radio-button wait only happens when the instance's configured timeout is
                    // above 30000 ms; 31000 waits and 30000 does not.
                    if (_playwrightConfig.timeout - 30000 > 0)
                    {
                        await page.GetByRole(AriaRole.Radio).First.WaitForAsync(new LocatorWaitForOptions() { Timeout = 60000 });
                    }

                    // Realizar búsqueda y extraer registros
                    var resp = await ScrapSearchTable(page, request, package, linkOnly);

                    // Almacenar registros del search iteration
                    if (resp.IsOk)
                    {
                        // True: significa que no considera los 500 registros
                        foreach (DownloadReqDocument item in resp.Metadata.Where(m =>
                            m.Status == options.Models.TipoCancelacion.Cancelado))
                        {
                            // Only Cancelado documents are kept here; unlike the other searches,
                            // no flag turns this filter off.
                            chunkMetadata.Add(item);

                            processedDocs++;
                        }
                    }
                    else
                    {
                        if (resp.Error == "500 registros")
                        {
                            // Dividir por rango de fechas período semanal
                            (List<DownloadReqDocument> Metadata, bool isTheCorrectCfdiType) result =
                                await ProcessDailyScrapEmited(
                                    page,
                                    _playwrightConfig,
                                    DateTime.Now,
                                    DateTime.Now.AddDays(1), // fechas no son necesarias, el request debe traer la logica de filtros
                                    request,
                                    package,
                                    linkOnly);

                            // despues de aplicar filtros se espera que los filtros no los 500 registros
                            foreach (DownloadReqDocument item in result.Metadata.Where(m =>
                                m.Status == options.Models.TipoCancelacion.Cancelado))
                            {
                                chunkMetadata.Add(item);

                                processedDocs++;
                            }
                        }
                        else
                        {
                            // Returning inside the try still runs the inner finally, which closes
                            // the page, and the outer one, which releases the slot.
                            return resp;
                        }
                    }
                }
                finally
                {
                    await page.CloseAsync();
                }

                // Error keeps its empty default, and Cantidad is the number of cancelled documents
                // kept, not the count the page reported.
                return new TableResponse()
                {
                    IsOk = true,
                    Cantidad = chunkMetadata.Count,
                    Metadata = chunkMetadata.ToList()
                };
            }
            catch (Exception ex)
            {
                // Exceptions from opening, navigating or searching reach the caller, and the slot
                // is still released in the finally.
                throw ex;
            }
            finally
            {
                semaphore.Release();
            }

        }
    }

}
