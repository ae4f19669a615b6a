/*
 * Runs the SAT download for received documents by showing the frmLogin dialog modally with the
 * value from GetCompanyRFC, the parsed company Guid and "Recibidos". It returns a result whose
 * reloadPage is true only when the form's static DialogResult is OK. It then clears the form's
 * static fields and ends the WinINet browser session.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
#pragma warning disable 1591

namespace IxreNex.WF.ExecuteProcess
{
    public class DescargaSAT : IProcess
    {
        //Al cerrar el navegador, esta instrucción destruye todos los obj COM y el logout es más rápido
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        /// <summary>
        /// WinINet option value; passed with a zero handle and no buffer, it ends the session for
        /// the whole process.
        /// </summary>
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            SyvaTec.Bitacora.BitacoraWriter.ResetNewFile(true);

            var issuerCompany = string.Empty;

            // A failed lookup is swallowed, so the dialog still opens with an empty issuer string.
            try
            {
                issuerCompany = new ADD.ADDManager().GetCompanyRFC(guidCompany);
            }
            catch
            {
            }

            // Guid.Parse is outside the try, so a null or malformed guidCompany throws here before
            // any dialog appears.
            SATScrapper.UserInterface.frmLogin loginPeltelio = new SATScrapper.UserInterface.frmLogin(issuerCompany, Guid.Parse(guidCompany), "Recibidos");

            loginPeltelio.ShowDialog();

            // DialogResult is read from a static member of frmLogin, not from the instance, so it
            // must be read before the reset below sets it to Cancel.
            var executeProcessResult = new ExecuteProcessResult()
            {
                typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Recibidos,
                reloadPage = SATScrapper.UserInterface.frmLogin.DialogResult == DialogResult.OK
            };

            // These members are static and would otherwise carry into the next frmLogin dialog in
            // this process.
            SATScrapper.UserInterface.frmLogin._typeDocument = String.Empty;
            SATScrapper.UserInterface.frmLogin.DialogResult = DialogResult.Cancel;
            SATScrapper.UserInterface.frmLogin._configurations = null;
            SATScrapper.UserInterface.frmLogin.Directory = String.Empty;
            SATScrapper.UserInterface.frmLogin.Documents = null;
            loginPeltelio.Dispose();

            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);

            return executeProcessResult;
        }
    }
}
