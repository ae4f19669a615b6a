using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Funciones de la página de empresas (alta y configuración) que se llaman por script.
    /// </summary>
    public class FunctionsADBDCompanies
    {
        public WebView2 _webView;

        public FunctionsADBDCompanies(WebView2 webView)
        {
            _webView = webView;
        }

        public Task<string> EjecutaScript(string script)
        {
            return _webView.CoreWebView2.ExecuteScriptAsync(script);
        }
    }
}
