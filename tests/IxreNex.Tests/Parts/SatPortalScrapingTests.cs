/*
 * Drives SATScrapService through a real browser context against a PortalSat server started for
 * each test. That server serves the CFDI files CarpetaPortal writes to a new temporary folder.
 * ConPortal fixes the setup order: it loads the settings, points the login at the test FIEL and
 * starts the portal. It then builds the scraper on a context from PlaywrightBrowserManager, runs
 * the test body, and closes the browser contexts before the portal is disposed. The tests cover
 * login, searches split by day and by hour, weekly and daily searches that must leave no extra
 * pages open, XML downloads through the portal session, and the helper's answer on an export page.
 * Every count asserted here derives from the fixed dates and counts of the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Playwrigh;
using IxreNex.Schemas.DownloadOrchestrator;
using SATScrapper.Common;
using SatPortal;
using SyvaTec.Common;
using SyvaTec.Utils;
using SyvaTec.Web;
using Xunit;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace IxreNex.Tests
{
    /// <summary>
    /// The SAT portal channel: 018's Playwright scraper (SATScrapService) driving Debian's Chromium
    /// through the engine's PlaywrightBrowserManager, against stubs/SatPortal at the address of the
    /// tests' settings, serving the CFDI of a folder the test writes.
    /// </summary>
    public class SatPortalScrapingTests
    {
        /// <summary>
        /// The company's RFC. It is the issuer of every issued fixture file, the receiver of
        /// recibido.xml and the key under which ConPortal asks for a browser context.
        /// </summary>
        internal const string Rfc = "EPR010101AB1";
        /// <summary>
        /// 4 March 2024 is the day the fixture fills past the portal's search limit. Every other
        /// date in these tests is an offset from it, so moving it moves all expected ranges
        /// together.
        /// </summary>
        internal static readonly DateTime DiaLleno = new DateTime(2024, 3, 4);

        [Fact]
        public async Task Scraper_LogsInSearchesSplittingTheFullDayAndDownloadsEachCfdi()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaPortal())
            {
                // The FIEL's own password is passed so the login succeeds. The delegate receives
                // the running portal, the scraper, the settings it shares with ConPortal and the
                // web API the scraper writes through.
                await ConPortal(carpeta.Ruta, fiel, fiel.Password, async (portal, scraper, conf, webApi) =>
                {
                    var request = new DownloadRequest { Id = 7, Rfc = Rfc, SoloElementosCancelados = false };
                    var package = new DownloadReqPackage { Id = 3 };

                    // A successful login is expected to answer false and leave the connected
                    // status on the request. Every later call in this test reuses scraper.Page, so
                    // the whole test runs in this one portal session.
                    Assert.False(await scraper.LoginPlaywrigth(request));
                    Assert.Equal("Conectado al portal del SAT", request.Estatus);

                    // Issued, 4 and 5 March: the 4th has 501 (over the portal's 500), so it is
                    // searched again hour by hour, from each hour's first second (24 are stamped on the hour).
                    await scraper.Page.GotoAsync(await webApi.NavegarEmitidos(conf.etapaUrlpublishes));
                    // Searches 4 to 5 March. The 4th reports 501, so it is searched again by hour.
                    // File i sits in hour i % 24, so hour h holds the i = h + 24k up to 500: hours
                    // 0 to 20 hold 21 files and hours 21 to 23 hold 20, which gives the 20
                    // asserted for 23:00.
                    var (filas, ok) = await scraper.RobotScrappingRangeDates(scraper.Page, conf, DiaLleno, DiaLleno.AddDays(1), request, package, false);

                    Assert.True(ok);
                    Assert.Contains("emitidos 2024-03-04 00:00:00 2024-03-04 23:59:59 501", portal.Busquedas);
                    Assert.Contains("emitidos 2024-03-04 23:00:00 2024-03-04 23:59:59 20", portal.Busquedas);
                    // The scraped Guid is upper-cased to match the strings Escribir returns. Here
                    // 504 = 501 on the 4th plus 3 on the 5th; fuera.xml, dated the 6th, lies
                    // outside the range.
                    Assert.Equal(carpeta.Emitidos.OrderBy(u => u), filas.Select(f => f.Uuid.ToString().ToUpperInvariant()).OrderBy(u => u));
                    var stored = (DownloadReqDocument[])await webApi.GetExpedientById(request.Id);
                    // The rows are also stored through the web API under request 7, one stored
                    // document per issued CFDI found, so the count equals the scraped 504.
                    Assert.Equal(504, stored.Length);

                    // Emitidos[0] is i = 0: hour 0, minute 0 (i < 24), second 0, so its
                    // FechaEmision is midnight. Monto echoes the Total every fixture file carries,
                    // and the receiver is the fixed client RFC.
                    var fila = filas.Single(f => f.Uuid == Guid.Parse(carpeta.Emitidos[0]));
                    Assert.Equal("CLI020202CD2", fila.RfcReceptor);
                    Assert.Equal(new DateTime(2024, 3, 4, 0, 0, 0), fila.FechaEmision);
                    Assert.Equal("100.00", fila.Monto);
                    Assert.Equal("Vigente", fila.Estatus);
                    Assert.True(fila.EsEmitidos);

                    // Received, 5 March, through the received search by day.
                    conf.etapa = "recibidos";
                    // Same session, now with etapa switched to received. Only recibido.xml names
                    // the company as receiver, and it is dated noon on 5 March, so one row is
                    // expected.
                    var recibidos = await scraper.ScrapSearchTable(scraper.Page, conf, DiaLleno.AddDays(1), request, package, false);
                    Assert.True(recibidos.IsOk);
                    var recibido = Assert.Single(recibidos.Metadata);
                    Assert.Equal(carpeta.Recibido, recibido.Uuid.ToString().ToUpperInvariant());
                    Assert.True(recibido.EsRecibidos);

                    // Each CFDI into the company's folder, through the portal session.
                    string destino = Path.Combine(carpeta.Ruta, "descargas");
                    Directory.CreateDirectory(destino);
                    foreach (var documento in filas.Append(recibido))
                    {
                        // Each download goes through the logged-in page to the row's UrlDescarga
                        // and is saved under its UUID. The first flag must show the session
                        // survived and the second that no download limit was hit; the message
                        // explains a failure.
                        var (sesion, limite, mensaje) = await scraper.DescargaXMLPlaywrigth(scraper.Page, documento.UrlDescarga, Path.Combine(destino, documento.Uuid + ".xml"));
                        Assert.True(sesion, mensaje);
                        Assert.False(limite);
                    }
                    // 505 = 504 issued plus the one received. The received file must then arrive
                    // with the same text that Escribir wrote for it.
                    Assert.Equal(505, Directory.GetFiles(destino).Length);
                    Assert.Equal(File.ReadAllText(Path.Combine(carpeta.Ruta, "recibido.xml")), File.ReadAllText(Path.Combine(destino, recibido.Uuid + ".xml")));
                });
            }
        }

        [Fact]
        public async Task Scraper_WeeklyAndMonthlySearchesCloseTheirPages()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaPortal())
            {
                await ConPortal(carpeta.Ruta, fiel, fiel.Password, async (portal, scraper, conf, webApi) =>
                {
                    var request = new DownloadRequest { Id = 8, Rfc = Rfc, SoloElementosCancelados = false };
                    var package = new DownloadReqPackage { Id = 4 };
                    Assert.False(await scraper.LoginPlaywrigth(request));
                    // The page count right after login is the baseline that both the weekly and
                    // the daily search must return to.
                    int paginas = scraper.Page.Context.Pages.Count;

                    // Issued, Tuesday 5 to Tuesday 12 March: two weeks, each on a page of its own.
                    var (filas, ok) = await scraper.GetMetadataSolicitud(scraper.Page, conf, DiaLleno.AddDays(1), DiaLleno.AddDays(8), request, package, false);
                    Assert.True(ok);
                    // Four rows: the three issued on the 5th plus fuera.xml on the 6th. The 501 of
                    // the 4th lie before the range.
                    Assert.Equal(4, filas.Count);
                    // An equal count means each page opened for a week was closed again before the
                    // call returned.
                    Assert.Equal(paginas, scraper.Page.Context.Pages.Count);

                    // Received, 5 and 6 March, a page a day.
                    conf.etapa = "recibidos";
                    // Per day from 5 to 6 March on the received side. Only recibido.xml falls in
                    // range, so Single must find exactly it.
                    var mes = await scraper.ScrapSearchMonth(scraper.Page, conf, DiaLleno.AddDays(1), DiaLleno.AddDays(2), request, package, false);
                    Assert.Equal(carpeta.Recibido, Assert.Single(mes.Metadata).Uuid.ToString().ToUpperInvariant());
                    Assert.Equal(paginas, scraper.Page.Context.Pages.Count);
                });
            }
        }

        [Fact]
        public async Task Helper_OnTheExportPageAnswersAnErrorNamingTheExportFile()
        {
            using (var fiel = TestFiel.Vigente(Rfc))
            using (var carpeta = new CarpetaPortal())
            {
                await ConPortal(carpeta.Ruta, fiel, fiel.Password, async (portal, scraper, conf, webApi) =>
                {
                    // The page of an export of issued invoices, with one row and the link to its file.
                    string export = conf.UrlBase + "export.aspx?tipoDescarga=emitidos";
                    // The route answers the export URL in the browser itself, with a results panel
                    // holding one row and a link to the export file. The page therefore never
                    // reaches the portal server.
                    await scraper.Page.RouteAsync(export, ruta => ruta.FulfillAsync(new Microsoft.Playwright.RouteFulfillOptions
                    {
                        ContentType = "text/html",
                        Body = "<html><body><div id='ctl00_MainContent_PnlResultados'><table><tbody><tr><td>1</td></tr></tbody></table></div>" +
                               "<a href='" + export + "&archivo=1'>Exportar</a></body></html>"
                    }));
                    await scraper.Page.GotoAsync(export);

                    // The helper is built on its own with the same settings and web API, and is
                    // called on that export page for a one-day range. It must refuse, and its
                    // error must name the link's URL.
                    var resp = await new SATScrapServiceHelper(conf, webApi).VerifyComprobantesIsOnDateRange(scraper.Page, DiaLleno, DiaLleno, false, null, null);

                    Assert.False(resp.IsOk);
                    Assert.Contains(export + "&archivo=1", resp.Error);
                });
            }
        }

        private static async Task ConPortal(string carpeta, TestFiel fiel, string password, Func<PortalSat, SATScrapService, SatPlaywrightConf, IWebApiService, Task> prueba)
        {
            // The settings come from the test configuration. UrlBase is where the portal server
            // listens, and UrlEmitidos is the issued search page the first test navigates to after
            // login.
            var conf = CommonUtils.GetConfig<SatPlaywrightConf>();
            conf.LoginData = new LoginData { Cer = fiel.CerPath, Key = fiel.KeyPath, Password = password };
            conf.etapa = "emitidos";
            conf.etapaUrlpublishes = conf.UrlEmitidos;

            // The manager is created before the portal so that the finally block below can close
            // its contexts whatever happens after the portal starts.
            var browserManager = new PlaywrightBrowserManager();
            using (var portal = new PortalSat(conf.UrlBase, carpeta))
            {
                portal.Start();
                try
                {
                    // The context is keyed by the company RFC. The scraper is given both its
                    // browser and the context, so its pages and downloads share one session.
                    var contexto = await browserManager.GetOrCreateContextAsync(Rfc);
                    var webApi = new WebApiService(conf);
                    var scraper = new SATScrapService(new PlayWrigthScrappeAccess { browser = contexto.BrowserContext.Browser, ContextBrowser = contexto.BrowserContext }, conf, webApi);
                    await prueba(portal, scraper, conf, webApi);
                }
                finally
                {
                    // This runs even when the test body throws, so no browser context outlives the
                    // test. The portal is disposed only after this, when the using block ends.
                    await browserManager.ClosePlaywrightContexts();
                }
            }
        }

        /// <summary>
        /// The portal's CFDI: 501 issued on 4 March (one at :30 of every hour, then more), 3 issued
        /// and 1 received on 5 March, 1 issued on 6 March.
        /// </summary>
        internal sealed class CarpetaPortal : IDisposable
        {
            /// <summary>
            /// A new folder name for each instance, so tests running at once never share files.
            /// </summary>
            public string Ruta { get; } = Path.Combine(Path.GetTempPath(), "sat-portal-" + Guid.NewGuid().ToString("N"));
            public List<string> Emitidos { get; } = new List<string>();
            /// <summary>
            /// Generated in upper case like the entries of Emitidos, matching the scraped Guid
            /// after ToUpperInvariant.
            /// </summary>
            public string Recibido { get; } = Guid.NewGuid().ToString().ToUpperInvariant();

            public CarpetaPortal()
            {
                Directory.CreateDirectory(Ruta);
                // For i from 0 to 500: hour i % 24, minute 0 for the first 24 files and 30 after,
                // and second i / 24. For example, i = 47 gives 23:30:01. The seconds keep the
                // stamps within an hour distinct.
                for (int i = 0; i < 501; i++)
                    Emitidos.Add(Escribir("emitido" + i + ".xml", Rfc, "CLI020202CD2", DiaLleno.AddHours(i % 24).AddMinutes(i < 24 ? 0 : 30).AddSeconds(i / 24)));
                for (int i = 0; i < 3; i++)
                    Emitidos.Add(Escribir("siguiente" + i + ".xml", Rfc, "CLI020202CD2", DiaLleno.AddDays(1).AddHours(9 + i)));
                // The one received CFDI, issued by another RFC to the company. Its UUID is fixed
                // in advance through the last argument so the test can find it, and it is not
                // added to Emitidos.
                Escribir("recibido.xml", "PRO030303EF3", Rfc, DiaLleno.AddDays(1).AddHours(12), Recibido);
                // Issued on 6 March. It lies outside the daily search of 4 to 5 March but inside
                // the weekly one, which is why that search finds four rows.
                Escribir("fuera.xml", Rfc, "CLI020202CD2", DiaLleno.AddDays(2).AddHours(9));
            }

            private string Escribir(string archivo, string rfcEmisor, string rfcReceptor, DateTime fecha, string uuid = null)
            {
                // A generated UUID is upper-case. The XML below gets it in lower case, as the
                // stamp attribute.
                uuid = uuid ?? Guid.NewGuid().ToString().ToUpperInvariant();
                // Every file shares the issuer/receiver layout, a Total of 100.00 and a
                // FechaTimbrado one minute after Fecha.
                File.WriteAllText(Path.Combine(Ruta, archivo),
                    "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                    "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" " +
                    "Version=\"4.0\" Fecha=\"" + fecha.ToString("yyyy-MM-ddTHH:mm:ss") + "\" Total=\"100.00\" TipoDeComprobante=\"I\">" +
                    "<cfdi:Emisor Rfc=\"" + rfcEmisor + "\" Nombre=\"EMISOR\" RegimenFiscal=\"601\"/>" +
                    "<cfdi:Receptor Rfc=\"" + rfcReceptor + "\" Nombre=\"RECEPTOR\" UsoCFDI=\"G03\"/>" +
                    "<cfdi:Complemento><tfd:TimbreFiscalDigital Version=\"1.1\" UUID=\"" + uuid.ToLower() + "\" " +
                    "FechaTimbrado=\"" + fecha.AddMinutes(1).ToString("yyyy-MM-ddTHH:mm:ss") + "\" RfcProvCertif=\"PAC010101AAA\"/></cfdi:Complemento>" +
                    "</cfdi:Comprobante>");
                return uuid;
            }

            public void Dispose()
            {
                // The delete is recursive, so it also removes the descargas folder the first test
                // creates inside Ruta.
                Directory.Delete(Ruta, true);
            }
        }
    }
}
