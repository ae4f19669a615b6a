/*
 * Runs the same modal frmLogin flow as the received download, but for "Emitidos". It returns an
 * Emitidos result that asks for a page reload only when the form's static DialogResult is OK. It
 * then resets the form's static state and ends the WinINet browser session.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
#pragma warning disable 1591

namespace IxreNex.WF.ExecuteProcess
{
    public class DescargaSATEmitidos : IProcess
    {
        //Al cerrar el navegador, esta instrucción destruye todos los obj COM y el logout es más rápido
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            SyvaTec.Bitacora.BitacoraWriter.ResetNewFile(true);

            var issuerCompany = string.Empty;
            // A lookup failure leaves issuerCompany empty and does not stop the dialog.
            try { issuerCompany = new ADD.ADDManager().GetCompanyRFC(guidCompany); }
            catch { }
            // A null or malformed guidCompany makes Guid.Parse throw; this call is not inside the
            // try.
            SATScrapper.UserInterface.frmLogin loginPeltelio = new SATScrapper.UserInterface.frmLogin(issuerCompany, Guid.Parse(guidCompany), "Emitidos");
            loginPeltelio.ShowDialog();
            var ExecuteProcessResult = new ExecuteProcessResult()
            {
                typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Emitidos
            };
            // The static DialogResult must be read here, before it is forced back to Cancel below.
            ExecuteProcessResult.reloadPage = SATScrapper.UserInterface.frmLogin.DialogResult == DialogResult.OK;

            // Clearing the static fields keeps this run's type, configuration, directory and
            // documents out of the next dialog.
            SATScrapper.UserInterface.frmLogin._typeDocument = String.Empty;
            SATScrapper.UserInterface.frmLogin.DialogResult = DialogResult.Cancel;
            SATScrapper.UserInterface.frmLogin._configurations = null;
            SATScrapper.UserInterface.frmLogin.Directory = String.Empty;
            SATScrapper.UserInterface.frmLogin.Documents = null;
            loginPeltelio.Dispose();
            // Ends the session only after the form is disposed.
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
            return ExecuteProcessResult;
        }
    }
}
