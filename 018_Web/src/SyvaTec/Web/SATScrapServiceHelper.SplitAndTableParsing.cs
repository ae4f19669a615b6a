using HtmlAgilityPack;
using Microsoft.Playwright;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SyvaTec.Common;
using IxreNex.Schemas.DownloadOrchestrator;

using TableResponse = SyvaTec.Web.SATScrapService.TableResponse;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    /// <summary>
    /// The members the helper's searches call: the web API of the service that made it, the split
    /// of a search over the portal's limit, and the reading of the results table.
    /// </summary>
    public partial class SATScrapServiceHelper
    {
        private readonly IWebApiService _webApiService;

        public SATScrapServiceHelper(SatPlaywrightConf _playwrightConfig, IWebApiService webApiService) : this(_playwrightConfig)
        {
            _webApiService = webApiService;
        }

        /// <summary>
        /// Searches the range again on the page, a day at a time, and a day that reaches the limit
        /// an hour at a time (issued invoices; the received search goes by whole days).
        /// </summary>
        public async Task<(List<DownloadReqDocument> Documents, bool IsOk)> VerifyAndSplitDays(
            IPage page,
            DateTime StartDate,
            DateTime EndDate,
            bool onlyCancelledItems,
            DownloadRequest request,
            DownloadReqPackage package)
        {
            bool recibidos = _playwrightConfig.etapa.ToLower().Contains("recibidos");
            var documents = new List<DownloadReqDocument>();
            bool isOk = true;

            for (var day = StartDate.Date; day <= EndDate.Date; day = day.AddDays(1))
            {
                var ranges = new List<(DateTime From, DateTime To)> { (day, day.AddDays(1).AddSeconds(-1)) };
                for (int i = 0; i < ranges.Count; i++)
                {
                    var (from, to) = ranges[i];
                    if (recibidos)
                        await SATScrapService.FilterReceived(page, _playwrightConfig, onlyCancelledItems, from.Year, from.Month, from.Day, "-1", "-1", "-1", "-1", "-1", "-1");
                    else
                        await SATScrapService.FilterEmited(page, _playwrightConfig, from, to, onlyCancelledItems);

                    var resp = await VerifyComprobantesIsOnDateRange(page, from, to, onlyCancelledItems, request, package);
                    if (resp.Error == "500 registros" && !recibidos && to - from > TimeSpan.FromHours(1))
                    {
                        for (var hour = from; hour < to; hour = hour.AddHours(1))
                            ranges.Add((hour, hour.AddHours(1).AddSeconds(-1)));
                        continue;
                    }
                    isOk &= resp.IsOk;
                    documents.AddRange(resp.Metadata);
                }
            }
            return (documents, isOk);
        }

        /// <summary>
        /// The export address for the other payment method (PPD) of the same search.
        /// </summary>
        private DescargarUrl BuildUrlForCompensacion(DescargarUrl url, string etapa, string etapaUrlpublishes)
        {
            string baseUrl = url?.Url ?? etapaUrlpublishes ?? string.Empty;
            return new DescargarUrl { Url = baseUrl + (baseUrl.Contains("?") ? "&" : "?") + "metodoPago=PPD" };
        }

        /// <summary>
        /// Keeps a downloaded results file under its own name in the temporary folder; null when
        /// nothing was downloaded.
        /// </summary>
        private string CommunFindFileByNameMatchExtension(byte[] content, BusinessDownloadDocuments descarga)
        {
            if (content == null || descarga == null)
                return null;
            string name = Path.GetFileName(new Uri(descarga.DownloadUrl).AbsolutePath);
            string file = Path.Combine(Path.GetTempPath(), string.IsNullOrEmpty(Path.GetExtension(name)) ? name + ".xls" : name);
            File.WriteAllBytes(file, content);
            return file;
        }

        /// <summary>
        /// True when the pager has no page past the current one (no pager, or the current page
        /// holds fewer rows than a page takes).
        /// </summary>
        private async Task<bool> IsMiniBatchDisabled(ILocator currentPage, int numPaginacion)
        {
            if (await currentPage.CountAsync() == 0)
                return true;
            var rows = currentPage.Page.Locator("#ctl00_MainContent_PnlResultados > table > tbody > tr");
            return await rows.CountAsync() < numPaginacion;
        }

        /// <summary>
        /// The download path of a row: what its BtnDescarga button hands to
        /// AccionCfdi('...','Recuperacion'), relative to the portal.
        /// </summary>
        private static string UrlDescarga(HtmlNode row)
        {
            var onclick = HtmlEntity.DeEntitize(row.SelectSingleNode(".//span[@id='BtnDescarga']")?.GetAttributeValue("onclick", string.Empty) ?? string.Empty);
            var match = Regex.Match(onclick, @"AccionCfdi\('([^']+)','Recuperacion'\)");
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        /// <summary>
        /// Reads the results table (table#ctl00_MainContent_tblResult) of a portal page by its
        /// column headers: one document per row, with its download link. Metadata is null when the
        /// page holds no results table.
        /// </summary>
        internal static TableResponse ExtractTableFromHtml(string html, string etapaUrlpublishes, DownloadTypeFilter filter)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var table = doc.DocumentNode.SelectSingleNode("//table[@id='ctl00_MainContent_tblResult']");
            if (table == null)
                return new TableResponse { IsOk = false, Metadata = null };

            var headers = table.SelectNodes("./thead/tr/th")?.Select(h => HtmlEntity.DeEntitize(h.InnerText).Trim()).ToList() ?? new List<string>();
            var rows = table.SelectNodes("./tbody/tr") ?? Enumerable.Empty<HtmlNode>();
            var documents = new List<DownloadReqDocument>();

            foreach (var row in rows)
            {
                var cells = row.SelectNodes("./td")?.ToList();
                if (cells == null)
                    continue;
                string Cell(string header)
                {
                    int i = headers.IndexOf(header);
                    return i >= 0 && i < cells.Count ? HtmlEntity.DeEntitize(cells[i].InnerText).Trim() : string.Empty;
                }
                DateTime Date(string header)
                {
                    DateTime.TryParse(Cell(header), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date);
                    return date;
                }

                Guid.TryParse(Cell("Folio Fiscal"), out var uuid);
                string fechaCancelacion = Cell("Fecha de Cancelación");
                if (string.IsNullOrEmpty(Cell("Folio Fiscal")))
                    continue;

                var document = new DownloadReqDocument
                {
                    Uuid = uuid,
                    RfcEmisor = Cell("RFC Emisor"),
                    NombreEmisor = Cell("Nombre o Razón Social del Emisor"),
                    RfcReceptor = Cell("RFC Receptor"),
                    NombreReceptor = Cell("Nombre o Razón Social del Receptor"),
                    RfcPac = Cell("PAC que Certificó"),
                    FechaEmision = Date("Fecha de Emisión"),
                    FechaCertificacionSat = Date("Fecha de Certificación"),
                    Monto = Cell("Total").Replace("$", string.Empty).RemoveComma(),
                    EfectoComprobante = Cell("Efecto del Comprobante"),
                    Estatus = Cell("Estado del Comprobante"),
                    FechaCancelacion = string.IsNullOrEmpty(fechaCancelacion) ? (DateTime?)null : Date("Fecha de Cancelación"),
                    EsRecibidos = filter.ComprobantesRecibidos,
                    EsEmitidos = !filter.ComprobantesRecibidos,
                    UrlDescarga = UrlDescarga(row),
                };
                document.Metadata.TipoDocumento = filter.ComprobantesRecibidos ? "Recibidos" : "Emitidos";
                documents.Add(document);
            }

            return new TableResponse
            {
                IsOk = true,
                Cantidad = documents.Count,
                Metadata = documents,
                HasMetadata = documents.Count > 0
            };
        }
    }
}
