using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Playwright;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Common
{
    /// <summary>
    /// Recupera el lote de una búsqueda: los renglones que la página de resultados ya muestra,
    /// asignados al paquete y a la solicitud que los buscan.
    /// </summary>
    public class DownloadOrchestrator
    {
        public async Task<List<DownloadReqDocument>> OrquestalRescarteLote(string etapa, string etapaUrlpublishes, IPage page, DownloadReqPackage package, DownloadRequest request)
        {
            var html = await page.ContentAsync();
            var tabla = SyvaTec.Web.SATScrapServiceHelper.ExtractTableFromHtml(html, etapaUrlpublishes,
                new DownloadTypeFilter { ComprobantesRecibidos = (etapa ?? string.Empty).ToLower().Contains("recibidos") });
            // A page with no results table has no rows (Metadata null).
            if (tabla.Metadata == null)
                return new List<DownloadReqDocument>();

            foreach (var doc in tabla.Metadata)
            {
                doc.PackageId = package.Id;
                doc.DownloadGuid = request.DownloadGUID;
                doc.GuidCompany = Guid.TryParse(request.guidCompany, out var guidCompany) ? guidCompany : Guid.Empty;
            }
            return tabla.Metadata;
        }
    }
}
