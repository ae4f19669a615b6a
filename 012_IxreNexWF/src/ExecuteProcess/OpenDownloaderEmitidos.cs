/*
 * Opens the frmLogin downloader for "Emitidos" without a company. It passes an empty issuer and
 * Guid.Empty, and it writes the entry assembly version and the raw guidCompany into the log file
 * data. It always returns an Emitidos result with reloadPage set to true, whatever the dialog
 * returned. Afterwards it resets the form's static fields, closes and disposes the form, and ends
 * the WinINet browser session.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
#pragma warning disable 1591

namespace IxreNex.WF.ExecuteProcess
{
    public class OpenDownloaderEmitidos : IProcess
    {
        //Al cerrar el navegador, esta instrucción destruye todos los obj COM y el logout es más rápido
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            SyvaTec.Bitacora.BitacoraWriter.ResetNewFile(true);

            var version = Assembly.GetEntryAssembly().GetName().Version.ToString();
            SyvaTec.Bitacora.BitacoraWriter.SetFileData("xmlversion", version);
            // guidCompany is only logged here; unlike the DescargaSAT classes it is never parsed,
            // so a malformed value does not throw.
            SyvaTec.Bitacora.BitacoraWriter.SetFileData("indiceADD", guidCompany);

            var issuerCompany = string.Empty;

            SATScrapper.UserInterface.frmLogin loginPeltelio = new SATScrapper.UserInterface.frmLogin(issuerCompany, Guid.Empty, "Emitidos");
            loginPeltelio.ShowDialog();
            var ExecuteProcessResult = new ExecuteProcessResult()
            {
                typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Emitidos
            };
            // Set unconditionally, so the static DialogResult is not consulted before the reset
            // below.
            ExecuteProcessResult.reloadPage = true;

            SATScrapper.UserInterface.frmLogin._typeDocument = String.Empty;
            SATScrapper.UserInterface.frmLogin.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            SATScrapper.UserInterface.frmLogin._configurations = null;
            SATScrapper.UserInterface.frmLogin.Directory = String.Empty;
            SATScrapper.UserInterface.frmLogin.Documents = null;
            // The modal dialog has already returned by this point; Close is followed by Dispose.
            loginPeltelio.Close();
            loginPeltelio.Dispose();

            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
            return ExecuteProcessResult;
        }
    }
}
