using System.Threading.Tasks;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Common
{
    /// <summary>
    /// What the Playwright scraper asks about the portal's pages and where it leaves the rows it
    /// reads (SyvaTec.Web.WebApiService works on the portal's pages).
    /// </summary>
    public interface IWebApiService
    {
        /// <summary>Url de búsqueda de los comprobantes emitidos de la etapa.</summary>
        Task<string> NavegarEmitidos(string etapaUrlpublishes);
        /// <summary>Url de búsqueda de los comprobantes recibidos de la etapa.</summary>
        Task<string> NavegarRecibidos(string etapaUrlpublishes);
        /// <summary>El expediente de una solicitud, o null si no existe.</summary>
        Task<object> GetExpedientById(int id);
        /// <summary>El texto con la cantidad de renglones que la búsqueda de la página trajo.</summary>
        Task<string> ObtenerCantidadRegistrosConsulta(WebApiRequest request);
        /// <summary>La url de descarga del archivo de resultados de la página.</summary>
        Task<string> ObtenerUrlDescarga(WebApiRequest request);
        /// <summary>Agrega o actualiza (por UUID) los renglones de una solicitud; devuelve los guardados.</summary>
        Task<DownloadReqDocument[]> AddUpdateDocumentRequestMiniBatch(DownloadRequest request, string tipoDocumento, DownloadReqDocument[] documents);
    }
}
