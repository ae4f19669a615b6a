using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Utils;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Consulta el portal SAT por HTTP con las cookies de un inicio de sesión (sin navegador):
    /// la búsqueda por folio fiscal de emitidos o recibidos, leída con SatHtmlParser. Las páginas
    /// de búsqueda son las de la configuración (SatPlaywrightConf.UrlEmitidos / UrlRecibidos).
    /// </summary>
    public sealed class SatPortalNavigator : IDisposable
    {
        private readonly HttpClient _http;
        private readonly SatHtmlParser _parser = new SatHtmlParser();
        private readonly SatPlaywrightConf _config = CommonUtils.GetConfig<SatPlaywrightConf>();
        private readonly string _rfc;

        /// <summary>
        /// senderConH2 asks for an HTTP/2 sender; .NET Framework's HttpClient speaks HTTP/1.1 only,
        /// so both senders are the same here.
        /// </summary>
        public SatPortalNavigator(CookieContainer cookies, string rfc, bool senderConH2)
        {
            _rfc = rfc;
            _http = new HttpClient(new HttpClientHandler { CookieContainer = cookies, UseCookies = true, AllowAutoRedirect = true });
        }

        /// <summary>
        /// The rows of the search by folio fiscal; QueryFailed when the portal did not answer with
        /// its search form (the session is over) or the request failed.
        /// </summary>
        public async Task<SatQueryResult> QueryByUuidAsync(string uuid, bool esEmitidos, CancellationToken ct)
        {
            var result = new SatQueryResult();
            string url = esEmitidos ? _config.UrlEmitidos : _config.UrlRecibidos;
            try
            {
                var pagina = await _http.GetAsync(url, ct).ConfigureAwait(false);
                var campos = _parser.ExtractFormFields(await pagina.Content.ReadAsStringAsync().ConfigureAwait(false));
                if (!pagina.IsSuccessStatusCode || !campos.ContainsKey("Uuid"))
                {
                    result.QueryFailed = true;
                    return result;
                }
                campos["TipoBusqueda"] = "folio";
                campos["Uuid"] = uuid;

                var respuesta = await _http.PostAsync(url, new FormUrlEncodedContent(campos), ct).ConfigureAwait(false);
                if (!respuesta.IsSuccessStatusCode)
                {
                    result.QueryFailed = true;
                    return result;
                }
                result.Items = _parser.ExtractMetadata(await respuesta.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
            catch (HttpRequestException)
            {
                result.QueryFailed = true;
            }
            catch (TaskCanceledException) when (!ct.IsCancellationRequested)
            {
                // The request timed out.
                result.QueryFailed = true;
            }
            return result;
        }

        public void Dispose()
        {
            _http.Dispose();
        }
    }
}
