using System;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Avisa en la página cuando el mes de recepción de la empresa es el mes en curso.
    /// </summary>
    public class MessageAlertCompany
    {
        private bool _mesAbierto;
        private readonly int? _mesRecepcion;
        private readonly WebView2 _webView;

        public MessageAlertCompany(bool mesAbierto, int? mesRecepcion, WebView2 webView)
        {
            _mesAbierto = mesAbierto;
            _mesRecepcion = mesRecepcion;
            _webView = webView;
        }

        public async Task CheckIfMesActualAbieroTask()
        {
            _mesAbierto = _mesRecepcion.HasValue && _mesRecepcion.Value == DateTime.Now.Month;
            if (_mesAbierto && _webView?.CoreWebView2 != null)
            {
                await _webView.CoreWebView2.ExecuteScriptAsync("showsnackbar(\"El mes de recepción de la empresa está abierto.\", \"default\", 6000);");
            }
        }
    }
}
