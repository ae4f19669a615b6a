using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using IxreNex.Schemas.DownloadOrchestrator;
using DownloadReqDocument = IxreNex.Models.Storage.Descargas.DownloadReqDocument;

namespace SyvaTec.Web
{
    /// <summary>
    /// IWebApiService on the portal's own pages: search addresses from the run's settings, the
    /// row count and export link read from the page of results, and the rows of each request
    /// kept by UUID.
    /// </summary>
    public class WebApiService : IWebApiService
    {
        private readonly SatPlaywrightConf _config;
        private readonly ConcurrentDictionary<int, ConcurrentDictionary<Guid, DownloadReqDocument>> _expedientes =
            new ConcurrentDictionary<int, ConcurrentDictionary<Guid, DownloadReqDocument>>();

        private int _ultimoId;

        public WebApiService(SatPlaywrightConf config)
        {
            _config = config;
        }

        public Task<string> NavegarEmitidos(string etapaUrlpublishes)
        {
            return Task.FromResult(string.IsNullOrEmpty(etapaUrlpublishes) ? _config.UrlEmitidos : etapaUrlpublishes);
        }

        public Task<string> NavegarRecibidos(string etapaUrlpublishes)
        {
            return Task.FromResult(string.IsNullOrEmpty(etapaUrlpublishes) ? _config.UrlRecibidos : etapaUrlpublishes);
        }

        /// <summary>
        /// The rows kept for the request (DownloadReqDocument[]), or null when it has none.
        /// </summary>
        public Task<object> GetExpedientById(int id)
        {
            return Task.FromResult<object>(_expedientes.TryGetValue(id, out var documentos) ? documentos.Values.ToArray() : null);
        }

        /// <summary>
        /// The rows of the results table (the portal shows at most 500), or the portal's text for
        /// no results.
        /// </summary>
        public async Task<string> ObtenerCantidadRegistrosConsulta(WebApiRequest request)
        {
            int rows = await request.Page.Locator("#ctl00_MainContent_PnlResultados > table > tbody > tr").CountAsync();
            return rows == 0 ? "El CFDI que ha consultado no tiene información." : rows.ToString();
        }

        public async Task<string> ObtenerUrlDescarga(WebApiRequest request)
        {
            var link = request.Page.Locator("a[href*='export.aspx']");
            return await link.CountAsync() == 0 ? string.Empty : await link.First.GetAttributeAsync("href");
        }

        public Task<DownloadReqDocument[]> AddUpdateDocumentRequestMiniBatch(DownloadRequest request, string tipoDocumento, DownloadReqDocument[] documents)
        {
            var expediente = _expedientes.GetOrAdd(request?.Id ?? 0, _ => new ConcurrentDictionary<Guid, DownloadReqDocument>());
            foreach (var document in documents)
            {
                if (document.Id == 0)
                    document.Id = expediente.TryGetValue(document.Uuid, out var guardado) ? guardado.Id : Interlocked.Increment(ref _ultimoId);
                document.Metadata.TipoDocumento = tipoDocumento;
                expediente[document.Uuid] = document;
            }
            return Task.FromResult(documents);
        }
    }
}
