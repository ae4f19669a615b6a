/*
 * Runs a received-documents search for a date window using the class's shared page field, which
 * must already be open. It builds a helper from the given configuration, looks up the request by
 * id through the web API and returns null when nothing comes back. It then downloads a file
 * through DescargarArchivoAsync. After that, it either passes the whole window to
 * ObtenerMiniLotes, with the helper's date-range check as the per-batch search, or runs that check
 * once per given range.
 */
using HtmlAgilityPack;
using Microsoft.Playwright;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;
using IxreNex.Models.Download;
using IxreNex.Schemas.DownloadOrchestrator;




namespace SyvaTec.Web
{

    public partial class SATScrapService
    {
        /// <summary>
        /// Descarga los registros regsitrados en el SAT en el periodo indicado
        /// </summary>
        /// <param name="_playwrightConfig"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="request"></param>
        /// <param name="package"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public async Task<TableResponse> BuscarFacturasFlujo(
            SatPlaywrightConf _playwrightConfig,
            DateTime startDate,
            DateTime endDate,
            DownloadRequest request,
                DownloadReqPackage package,
            DateTimeRange[] collection = null)
        {
            // The parameter _playwrightConfig shadows the class field, so the helper uses the
            // configuration passed in.
            var consultOfDatesHelper = new SATScrapServiceHelper(_playwrightConfig, _webApiService);

            // Realizar búsquedas ramdom
            var dateRangeCollection = this.RandomizeDays(startDate, endDate).ToArray();

            Console.WriteLine("Query6");
            // The lookup happens before any portal work, so a missing record stops the method
            // without a download or a search.
            var cts = await _webApiService.GetExpedientById(request.Id);

            if (cts == null)
            {
                return default;
            }

            Console.WriteLine("Query4");


            #region Execute

            string downloadUrl = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisorFolio.aspx";
            // The file name is request.UpdateTime in its ToCompact2 form followed by "_REC.xls".
            DataValidation validation = await DescargarArchivoAsync(page, downloadUrl, request.UpdateTime.ToCompact2() + "_REC.xls");
            #endregion

            // With no explicit ranges, the start-to-end window is split by ObtenerMiniLotes;
            // otherwise the given ranges are searched in order, one after another.
            if (collection == null)
            {
                this.ObtenerMiniLotes(
                    startDate,
                    endDate,
                    consultOfDatesHelper.VerifyComprobantesIsOnDateRange,
                    _playwrightConfig,
                    onlyCancelledItems: false,
                request, package);
            }
            else
            {
                foreach (var date in collection)
                {
                    // Each range's FechaFin is passed one day later: a range from the 3rd to the
                    // 10th is searched with the 3rd as start and the 11th as end.
                    var response = await consultOfDatesHelper.VerifyComprobantesIsOnDateRange(
                       page,
                        date.FechaIncio,
                        date.FechaFin.AddDays(1), // DateTimeRange Fin
                        onlyCancelledItems: false,
                request, package);
                }
            }

            return null;
        }
    }
}
