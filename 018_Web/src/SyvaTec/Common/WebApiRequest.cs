using Microsoft.Playwright;

namespace SyvaTec.Common
{
    /// <summary>
    /// Qué se le pide a IWebApiService sobre la página de resultados.
    /// </summary>
    public enum TipoEvento
    {
        CantidadRegistros,
        ArchivoDescarga
    }

    /// <summary>
    /// A question to IWebApiService about the page that holds a search.
    /// </summary>
    public class WebApiRequest
    {
        public IPage Page { get; }
        public TipoEvento TipoEvento { get; set; }

        public WebApiRequest(IPage page)
        {
            Page = page;
        }
    }
}
