using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Abstractions.Playwrigh;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;
using IxreNex.XmlDownload.Workers;
using SyvaTec.Common;
using SATScrapService = SyvaTec.Web.SATScrapService;
using WebApiService = SyvaTec.Web.WebApiService;
using Portal = IxreNex.Schemas.DownloadOrchestrator;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Lo que XmlScrappMainService llama y su archivo no declaraba: el cuerpo de la tarea de
    /// descarga (ExecuteScrappingAsync) y la lectura de la metadata del paquete en el portal.
    /// </summary>
    public partial class XmlScrappMainService
    {
        /// <summary>
        /// Inicia sesión en el portal con la FIEL de la empresa en el contexto de su navegador y
        /// busca los comprobantes del paquete (emitidos o recibidos) en el rango de la solicitud.
        /// Sin sesión devuelve el error que el portal mostró (o el último estado del intento).
        /// </summary>
        internal async Task<(List<DownloadReqDocument> Documents, string Error)> ReadMetadataAsync(IBrowserContextInfo context, DownloadReqPackage package)
        {
            var args = new ScrappLinkWorkerParameter { Download = downloadRequest, Package = package, Context = context, CfdiDownloadParameter = cfdiDownloadParameter };
            var playwrightConfig = GetConfPlaywright(args);
            var webApi = new WebApiService(playwrightConfig);
            var scrapService = new SATScrapService(new PlayWrigthScrappeAccess { browser = context.BrowserContext.Browser, ContextBrowser = context.BrowserContext }, playwrightConfig, webApi);
            var request = new Portal.DownloadRequest
            {
                Id = downloadRequest.Id,
                Rfc = downloadRequest.Rfc,
                SoloElementosCancelados = downloadRequest.SoloElementosCancelados
            };
            var schemaPackage = new Portal.DownloadReqPackage { Id = package.Id };
            string ultimoEstado = null;
            scrapService.OnScrappProgress += (s, e) =>
            {
                if (e.Request?.Estatus != "Pendiente (en cola)")
                    ultimoEstado = e.Request?.Estatus;
                return Task.CompletedTask;
            };

            try
            {
                bool reintentar = await scrapService.LoginPlaywrigth(request);
                ScrapingDownloadService.RegisterLogin(!reintentar);
                context.SessionActiva = !reintentar;
                if (reintentar)
                    return (null, string.IsNullOrEmpty(request.Error) ? ultimoEstado ?? request.Estatus : request.Error);

                var page = scrapService.Page;
                var documents = new List<DownloadReqDocument>();
                DateTime desde = downloadRequest.FechaInicial.Date, hasta = downloadRequest.FechaFinal.Date;
                if (package.EsRecibidos)
                {
                    playwrightConfig.etapa = "recibidos";
                    playwrightConfig.etapaUrlpublishes = playwrightConfig.UrlRecibidos;
                    for (var dia = desde; dia <= hasta; dia = dia.AddDays(1))
                    {
                        var dias = await scrapService.ScrapSearchTable(page, playwrightConfig, dia, request, schemaPackage, false);
                        if (dias.Metadata != null)
                            documents.AddRange(dias.Metadata);
                    }
                }
                else
                {
                    playwrightConfig.etapa = "emitidos";
                    playwrightConfig.etapaUrlpublishes = playwrightConfig.UrlEmitidos;
                    await page.GotoAsync(await webApi.NavegarEmitidos(playwrightConfig.etapaUrlpublishes));
                    var (emitidos, _) = await scrapService.RobotScrappingRangeDates(page, playwrightConfig, desde, hasta, request, schemaPackage, false);
                    documents.AddRange(emitidos);
                }
                return (documents, null);
            }
            finally
            {
                await scrapService.Page.CloseAsync();
            }
        }

        /// <summary>
        /// La tarea de scraping: descarga los CFDI y acuses de los documentos con liga con la sesión
        /// del contexto, y avisa al terminar.
        /// </summary>
        private async Task ExecuteScrappingAsync(ScrappLinkWorkerParameter args)
        {
            SATScrapService scrapService = null;
            try
            {
                var playwrightConfig = GetConfPlaywright(args);
                scrapService = new SATScrapService(new PlayWrigthScrappeAccess { browser = args.Context.BrowserContext.Browser, ContextBrowser = args.Context.BrowserContext }, playwrightConfig, new WebApiService(playwrightConfig));
                await ProcessDownloads(args.Context, playwrightConfig, args.Metadata, args, scrapService);
                RaiseDoneEvent(EDownloadProgress.COMPLETADO);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "ExecuteScrappingAsync");
                RaiseErrorEvent(args.Package, ex.Message);
                throw;
            }
            finally
            {
                IsRunning = false;
                if (scrapService != null)
                    await scrapService.Page.CloseAsync();
            }
        }
    }
}
