using HtmlAgilityPack;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;
using IxreNex.Schemas.DownloadOrchestrator;

using Microsoft.Playwright;

namespace SyvaTec.Web
{

    public partial class SATScrapService
    {
        /// <summary>
        /// Descarga los registros emitidos en base a un rango de fechas específico
        /// Convierte el rango de fechas en rangos semanales e intenta descargar cada semana
        /// Se suma la cantidad de registros y si se excede de 500 de logra el rango en días
        /// </summary>
        /// <returns></returns>
        public async Task<TableResponse> BuscarFacturasEmitidos(
            SatPlaywrightConf _playwrightConfig,
                DownloadRequest request,
                DownloadReqPackage package,
                DateTime startDate, DateTime endDate,
                bool isXmlOnlyUrl = false)
        {
            // Searches the whole range once. When the count reaches 500 or more, it switches to
            // mini-batches.
            Console.Out.WriteLine($"Busqueda desde: {startDate} por hasta: {endDate}");

            var searchUrl = await _webApiService.NavegarEmitidos(_playwrightConfig.etapaUrlpublishes);

            var _responseWeb = new
            {
                Content = "application/json"
            };

            Console.WriteLine(_responseWeb);


            Console.Out.WriteLine("Inicio: " + DateTime.Now);

            var consultOfDatesHelper = new SATScrapServiceHelper(_playwrightConfig, _webApiService);

            // This uses the page field, so the page must have been opened beforehand.
            var resp = await consultOfDatesHelper.VerifyComprobantesIsOnDateRange(
             page,
             startDate,
             endDate,
             onlyCancelledItems: false,
                request, package);

            TableResponse aggr = new TableResponse
            {
                IsOk = resp.IsOk,
                Cantidad = resp.Cantidad,
                Error = resp.Error,
                Metadata = resp.Metadata
            };

            var onlyCancelledItems = false;

            // The check is 500 or more, matching the limit used in the helper.
            if(aggr.Cantidad >= 500)
            {
                // The helper's search method is handed in, so each mini-batch uses the same
                // extraction rules.
                aggr = ObtenerMiniLotes(
                    startDate,
                    endDate,
                    consultOfDatesHelper.VerifyComprobantesIsOnDateRange,
                    _playwrightConfig,
                    onlyCancelledItems, request, package);
            }

            return aggr;
        }
    }
}
