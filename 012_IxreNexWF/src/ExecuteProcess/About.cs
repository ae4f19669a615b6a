/*
 * Handles the About action. URLs containing "aspx?" open in a modal frmAbout window, and other
 * absolute http or https URLs go to Process.Start.
 */
using System.Windows.Forms;
using SyvaTec.Storage;
using IxreNex.Logger;
using IxreNex.WF.Entities;
using IxreNex.WF.Entities.ConfiguracionClases;
using IxreNex.WF.Entities.Enums;
using IxreNex.WF.ExecuteProcess.Login;
using IxreNex.WF.Forms;
using IxreNex.WF.Interfaces;

namespace IxreNex.WF.ExecuteProcess
{
    public class About : IProcess
    {
        private WebBrowser _wbrowser;

        public WebBrowser WBrowser { get => _wbrowser; set => _wbrowser = value; }

        public ExecuteProcessResult ExecuteAction(string URL)
        {

            // A plain substring test, so any URL containing that text takes the in-app path,
            // whatever its scheme.
            if (URL.Contains("aspx?"))
            {
                var frm = new frmAbout();

                frm.ViewURL(URL);

                frm.ShowDialog();

                // Reached only after the modal dialog closes.
                return new ExecuteProcessResult
                {
                    typeDocuments = (int)RecuperacionCFDI.Terceros,
                    reloadPage = true
                };
            }
            else
            {
                // Relative strings fail TryCreate and non-web schemes fail the scheme test, so
                // neither is started; a reload is requested either way.
                if (System.Uri.TryCreate(URL, System.UriKind.Absolute, out System.Uri uri)
                    && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps))
                {
                    System.Diagnostics.ProcessStartInfo sinfo = new System.Diagnostics.ProcessStartInfo(uri.AbsoluteUri);

                    System.Diagnostics.Process.Start(sinfo);
                }

                return new ExecuteProcessResult { reloadPage = true, typeDocuments = (int)RecuperacionCFDI.Unknown };
            }

        }
    }
}
