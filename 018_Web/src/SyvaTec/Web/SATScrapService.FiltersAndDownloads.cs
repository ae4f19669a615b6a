using Microsoft.Playwright;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using SyvaTec.Common;
using IxreNex.Abstractions.Playwrigh;
using IxreNex.Models.Download;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    /// <summary>
    /// The members the other parts of SATScrapService call: its start on a browser context, the
    /// search forms of the portal (issued by date and time, received by day), the ranges the
    /// searches are split into, and the downloads through the portal session.
    /// </summary>
    public partial class SATScrapService
    {
        /// <summary>
        /// Avance de una solicitud (estatus, error), esperado por quien lo escucha.
        /// </summary>
        public event Func<object, ScrappProgressEventArgs, Task> OnScrappProgress;

        /// <summary>
        /// The scraper on a company's browser context: a page of its own (LoginPlaywrigth starts
        /// on it), the settings of the run and the web API that reads the pages and keeps the rows.
        /// </summary>
        public SATScrapService(PlayWrigthScrappeAccess access, SatPlaywrightConf config, IWebApiService webApiService) : this()
        {
            playWrigthAccess = access;
            browserContext = access.ContextBrowser;
            page = browserContext.NewPageAsync().Result;
            _playwrightConfig = config;
            _webApiService = webApiService;
        }

        /// <summary>
        /// The page the service works on (logged in after LoginPlaywrigth).
        /// </summary>
        public IPage Page => page;

        #region Filtros del portal
        /// <summary>
        /// Busca en la página de emitidos por fecha y hora de emisión (de inicio a fin, a segundos)
        /// y espera los resultados.
        /// </summary>
        internal static async Task FilterEmited(IPage page, SatPlaywrightConf config, DateTime start, DateTime end, bool onlyCancelledItems)
        {
            await page.Locator("#ctl00_MainContent_RdoFechas").CheckAsync();
            await page.Locator("#ctl00_MainContent_CldFechaInicial2_Calendario_text").FillAsync(start.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            await page.Locator("#ctl00_MainContent_CldFechaFinal2_Calendario_text").FillAsync(end.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            await page.Locator("#ctl00_MainContent_DdlEstadoComprobante").SelectOptionAsync(onlyCancelledItems ? "0" : "-1");
            await Buscar(page, config);
        }

        /// <summary>
        /// Busca en la página de recibidos un día (año, mes, día); "-1" deja un criterio sin
        /// restringir. Una página que no está en la búsqueda de recibidos va primero a ella.
        /// </summary>
        internal static async Task FilterReceived(IPage page, SatPlaywrightConf config, bool onlyCancelledItems, int year, int month, int day,
            string filtroStatus, string filtroOrden, string filtroFacturaEspecifica, string filtroTipoComprobante, string filtroComplemento, string filtroDeducibilidad)
        {
            if (!page.Url.StartsWith(config.UrlRecibidos, StringComparison.OrdinalIgnoreCase))
            {
                await page.GotoAsync(config.UrlRecibidos);
            }
            await page.Locator("#ctl00_MainContent_RdoFechas").CheckAsync();
            await page.Locator("#DdlAnio").SelectOptionAsync(year.ToString(CultureInfo.InvariantCulture));
            await page.Locator("#ctl00_MainContent_CldFecha_DdlMes").SelectOptionAsync(month.ToString(CultureInfo.InvariantCulture));
            await page.Locator("#ctl00_MainContent_CldFecha_DdlDia").SelectOptionAsync(day.ToString("00", CultureInfo.InvariantCulture));
            await page.Locator("#ctl00_MainContent_DdlEstadoComprobante").SelectOptionAsync(onlyCancelledItems ? "0" : filtroStatus);
            if (filtroFacturaEspecifica != "-1")
            {
                await page.Locator("#ctl00_MainContent_TxtUUID").FillAsync(filtroFacturaEspecifica);
            }
            await Buscar(page, config);
        }

        /// <summary>
        /// Presses the search button and waits for the page that answers.
        /// </summary>
        private static async Task Buscar(IPage page, SatPlaywrightConf config)
        {
            if (config.DelayBetweenInputs > 0)
                await Task.Delay(config.DelayBetweenInputs);
            await page.RunAndWaitForNavigationAsync(
                () => page.Locator("#ctl00_MainContent_BtnBusqueda").ClickAsync(),
                new PageRunAndWaitForNavigationOptions { Timeout = config.timeout });
            await page.WaitForLoadStateAsync(LoadState.NetworkIdle, new PageWaitForLoadStateOptions { Timeout = config.timeout });
        }
        #endregion

        #region Rangos
        /// <summary>
        /// The range in weeks (seven days, the last one cut at endDate).
        /// </summary>
        private IEnumerable<(DateTime StartDate, DateTime EndDate)> RangeDates(DateTime startDate, DateTime endDate)
        {
            for (var weekStart = startDate.Date; weekStart <= endDate; weekStart = weekStart.AddDays(7))
            {
                var weekEnd = weekStart.AddDays(7).AddSeconds(-1);
                yield return (weekStart, weekEnd > endDate ? endDate : weekEnd);
            }
        }

        /// <summary>
        /// The days of the range in random order, each from 00:00:00 to 23:59:59.
        /// </summary>
        private IEnumerable<DateTimeRange> RandomizeDays(DateTime startDate, DateTime endDate)
        {
            var random = new Random();
            var days = new List<DateTimeRange>();
            for (var day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                days.Add(new DateTimeRange { FechaIncio = day, FechaFin = day.AddDays(1).AddSeconds(-1) });
            }
            return days.OrderBy(d => random.Next());
        }

        /// <summary>
        /// Searches the range a day at a time on the service's page (an hour at a time for a day
        /// that reaches the portal's limit) and reads each search with verify; the rows are joined.
        /// </summary>
        private TableResponse ObtenerMiniLotes(
            DateTime startDate,
            DateTime endDate,
            Func<IPage, DateTime, DateTime, bool, DownloadRequest, DownloadReqPackage, Task<TableResponse>> verify,
            SatPlaywrightConf config,
            bool onlyCancelledItems,
            DownloadRequest request,
            DownloadReqPackage package)
        {
            var total = new TableResponse { IsOk = true };
            for (var day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                var ranges = new List<(DateTime, DateTime)> { (day, day.AddDays(1).AddSeconds(-1)) };
                for (int i = 0; i < ranges.Count; i++)
                {
                    var (from, to) = ranges[i];
                    FilterEmited(page, config, from, to, onlyCancelledItems).GetAwaiter().GetResult();
                    var resp = verify(page, from, to, onlyCancelledItems, request, package).GetAwaiter().GetResult();
                    if (resp.Error == "500 registros" && to - from > TimeSpan.FromHours(1))
                    {
                        for (var hour = from; hour < to; hour = hour.AddHours(1))
                            ranges.Add((hour, hour.AddHours(1).AddSeconds(-1)));
                        continue;
                    }
                    if (!resp.IsOk)
                    {
                        total.IsOk = false;
                        total.Error = resp.Error;
                    }
                    total.Metadata.AddRange(resp.Metadata);
                }
            }
            total.Cantidad = total.Metadata.Count;
            total.HasMetadata = total.Metadata.Count > 0;
            return total;
        }

        /// <summary>
        /// Searches the range a week at a time (Monday to Sunday); a week that reaches the limit is
        /// searched a day at a time (and those an hour at a time).
        /// </summary>
        private async Task<(List<DownloadReqDocument>, bool)> ProcessWeekScrapEmited(IPage page, SatPlaywrightConf config, DateTime StartDate, DateTime EndDate, DownloadRequest request, DownloadReqPackage package, bool linkOnly)
        {
            bool onlyCancelledItems = request.SoloElementosCancelados ?? false;
            var documents = new List<DownloadReqDocument>();
            bool automaticSuccess = false;

            var weekStart = StartDate;
            while (weekStart <= EndDate)
            {
                var weekEnd = weekStart.Date.AddDays(((7 - (int)weekStart.DayOfWeek) % 7) + 1).AddSeconds(-1);
                if (weekEnd > EndDate)
                    weekEnd = EndDate;

                await FilterEmited(page, config, weekStart, weekEnd, onlyCancelledItems);
                var resp = await ScrapSearchTable(page, request, package, linkOnly);
                if (resp.IsOk)
                {
                    documents.AddRange(resp.Metadata);
                    automaticSuccess = true;
                }
                else if (resp.Error == "500 registros")
                {
                    var (daily, ok) = await RobotScrappingRangeDates(page, config, weekStart, weekEnd, request, package, linkOnly);
                    documents.AddRange(daily);
                    automaticSuccess = ok;
                }
                weekStart = weekEnd.Date.AddDays(1);
            }
            return (documents, automaticSuccess);
        }

        /// <summary>
        /// Searches one period of issued invoices on the page (split as ProcessWeekScrapEmited
        /// does) and answers its rows.
        /// </summary>
        private async Task<TableResponse> SaveLinkMetadata(IPage page, SatPlaywrightConf config, DateTime weekStart, DateTime weekEnd, DownloadRequest request, DownloadReqPackage package, bool linkOnly, bool onlyCancelledItems)
        {
            var (documents, ok) = await ProcessWeekScrapEmited(page, config, weekStart.Date, weekEnd.Date.AddDays(1).AddSeconds(-1), request, package, linkOnly);
            if (config.UsaFlujoLigero && linkOnly)
            {
                foreach (var doc in documents)
                    doc.Metadata.LinkDescarga = page.Url;
            }
            return new TableResponse { IsOk = ok, Cantidad = documents.Count, Metadata = documents, HasMetadata = documents.Count > 0 };
        }
        #endregion

        /// <summary>
        /// Reads the received invoices of the service's page: the page as it is when isXmlOnlyUrl,
        /// else the received search of the stage first.
        /// </summary>
        public async Task<TableResponse> BuscarFacturasRecibidos(SatPlaywrightConf _playwrightConfig, DownloadRequest request, DownloadReqPackage package, bool isXmlOnlyUrl)
        {
            if (!isXmlOnlyUrl)
            {
                await page.GotoAsync(await _webApiService.NavegarRecibidos(_playwrightConfig.etapaUrlpublishes));
            }
            var consultOfDatesHelper = new SATScrapServiceHelper(_playwrightConfig, _webApiService);
            return await consultOfDatesHelper.VerifyComprobantesIsOnDateRange(page, default, default, onlyCancelledItems: false, request, package);
        }

        #region Descargas
        /// <summary>
        /// Descarga el CFDI de una liga del portal con la sesión de la empresa (para 029).
        /// </summary>
        public async Task<(bool success, bool limitReached, string error)> DownloadByUrlCFDI(IBrowserContextInfo context, SatPlaywrightConf config, string filePath, string url)
        {
            var downloadPage = await context.BrowserContext.NewPageAsync();
            try
            {
                var validation = await ValidaDescargaXMLPlaywrigth(downloadPage, $"{config.UrlBase}{url}", filePath);
                return (validation.sesion, validation.limit, validation.Mensaje);
            }
            finally
            {
                await downloadPage.CloseAsync();
            }
        }

        /// <summary>
        /// Descarga la representación impresa de una liga del portal con la sesión de la empresa.
        /// </summary>
        public async Task<(bool success, bool limitReached)> DownloadByUrlPDF(IBrowserContextInfo context, SatPlaywrightConf config, string filePath, string url)
        {
            var downloadPage = await context.BrowserContext.NewPageAsync();
            try
            {
                var validation = await ValidaDescargaPDFPlaywrigth(downloadPage, $"{config.UrlBase}{url}", filePath);
                return (validation.sesion, validation.limit);
            }
            finally
            {
                await downloadPage.CloseAsync();
            }
        }

        /// <summary>
        /// Downloads a CFDI with the page's session and writes it to filename when it is one;
        /// sesion false when the portal sent the login instead, limit when it refused for the limit.
        /// </summary>
        private async Task<DataValidation> ValidaDescargaXMLPlaywrigth(IPage page, string url, string filename)
        {
            var validation = await Descargar(page, url);
            if (validation.sesion)
            {
                try
                {
                    var xml = new XmlDocument();
                    xml.LoadXml(System.Text.Encoding.UTF8.GetString(validation.content).TrimStart('\uFEFF'));
                    if (xml.DocumentElement.LocalName != "Comprobante")
                        throw new XmlException(xml.DocumentElement.LocalName);
                    File.WriteAllBytes(filename, validation.content);
                    validation.result.xml = true;
                }
                catch (XmlException)
                {
                    validation.result.sesion = false;
                    validation.result.Mensaje = "El archivo descargado no es un CFDI.";
                }
            }
            return validation.result;
        }

        /// <summary>
        /// Downloads a printed representation (PDF) with the page's session and writes it.
        /// </summary>
        private async Task<DataValidation> ValidaDescargaPDFPlaywrigth(IPage page, string url, string filename)
        {
            var validation = await Descargar(page, url);
            if (validation.sesion)
            {
                if (validation.content.Length > 4 && System.Text.Encoding.ASCII.GetString(validation.content, 0, 4) == "%PDF")
                {
                    File.WriteAllBytes(filename, validation.content);
                }
                else
                {
                    validation.result.sesion = false;
                    validation.result.Mensaje = "El archivo descargado no es un PDF.";
                }
            }
            return validation.result;
        }

        /// <summary>
        /// Downloads the portal's results file into the download folder.
        /// </summary>
        private async Task<DataValidation> DescargarArchivoAsync(IPage page, string url, string filename)
        {
            var validation = await Descargar(page, url);
            if (validation.sesion)
            {
                File.WriteAllBytes(Path.Combine(_playwrightConfig?.DownloadFoder ?? Path.GetTempPath(), filename), validation.content);
            }
            return validation.result;
        }

        private async Task<(DataValidation result, byte[] content, bool sesion)> Descargar(IPage page, string url)
        {
            var result = new DataValidation();
            var response = await page.Context.APIRequest.GetAsync(url);
            var content = await response.BodyAsync();
            string text = response.Headers.TryGetValue("content-type", out var type) && type.Contains("html")
                ? System.Text.Encoding.UTF8.GetString(content) : string.Empty;

            if (response.Status != 200)
            {
                result.Mensaje = $"Error al descargar: Código de estado {response.Status}";
            }
            else if (text.Contains("buttonFiel"))
            {
                result.Mensaje = "La sesión del portal terminó.";
            }
            else if (text.IndexOf("límite", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                result.limit = true;
                result.Mensaje = "Se alcanzó el límite de descargas del portal.";
            }
            else if (text.Length == 0)
            {
                result.sesion = true;
            }
            else
            {
                result.Mensaje = text;
            }
            return (result, content, result.sesion);
        }
        #endregion

        private async Task MoveMouseAsync(IPage page)
        {
            var random = new Random();
            await page.Mouse.MoveAsync(random.Next(10, 400), random.Next(10, 300));
        }

        private async Task WaitForSelectorAsync(ILocator locator)
        {
            await locator.First.WaitForAsync(new LocatorWaitForOptions { State = WaitForSelectorState.Attached, Timeout = _playwrightConfig?.timeout ?? 30000 });
        }

        /// <summary>
        /// Reports the request as connected to the portal.
        /// </summary>
        private void NotificarConexionExitosa(DownloadRequest request)
        {
            request.Estatus = "Conectado al portal del SAT";
            request.Error = string.Empty;
            _ = RaiseScrappProgress(request);
        }
    }
}
