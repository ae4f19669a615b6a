/*
 * Holds two IProcess handlers for received documents. OpenDownloaderRecibidos opens frmLogin for
 * "Recibidos" with no company: an empty issuer and Guid.Empty. It logs the entry assembly version
 * and guidCompany, and it always returns reloadPage false. It then clears the form's static fields
 * and ends the WinINet session. OpenRecibFiles hands manual file selection to the inherited
 * OpenSelectedFiles with the received-documents file name and request type.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using IxreNex.WF.Entities;
using IxreNex.WF.Interfaces;
#pragma warning disable 1591

namespace IxreNex.WF.ExecuteProcess
{
    public class OpenDownloaderRecibidos : IProcess
    {
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        /// <summary>
        /// WinINet option value; with a zero handle and buffer it drops the session for the whole
        /// process.
        /// </summary>
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            // Starts a fresh log file before the version and company values are written into it.
            SyvaTec.Bitacora.BitacoraWriter.ResetNewFile(true);

            var version = Assembly.GetEntryAssembly().GetName().Version.ToString();
            SyvaTec.Bitacora.BitacoraWriter.SetFileData("xmlversion", version);
            SyvaTec.Bitacora.BitacoraWriter.SetFileData("indiceADD", guidCompany);

            var issuerCompany = string.Empty;

            // No company lookup is done and guidCompany is not passed on, so the dialog always
            // starts without an issuer or company Guid.
            SATScrapper.UserInterface.frmLogin loginPeltelio = new SATScrapper.UserInterface.frmLogin(issuerCompany, Guid.Empty, "Recibidos");
            loginPeltelio.ShowDialog();
            var ExecuteProcessResult = new ExecuteProcessResult()
            {
                typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Recibidos
            };
            // Always false, so the caller never reloads after this dialog, even on OK.
            ExecuteProcessResult.reloadPage = false;

            // These static members would otherwise leak into the next frmLogin dialog.
            SATScrapper.UserInterface.frmLogin._typeDocument = String.Empty;
            SATScrapper.UserInterface.frmLogin.DialogResult = DialogResult.Cancel;
            SATScrapper.UserInterface.frmLogin._configurations = null;
            SATScrapper.UserInterface.frmLogin.Directory = String.Empty;
            SATScrapper.UserInterface.frmLogin.Documents = null;
            loginPeltelio.Dispose();

            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
            return ExecuteProcessResult;
        }
    }

    /// <summary>
    /// RECIBIDOS
    /// </summary>
    public class OpenRecibFiles : AOpenFiles, IProcess
    {
        /// <summary>
        /// Same shape as the emitted-files handler; only this file name and the Recibidos request
        /// type differ.
        /// </summary>
        private const string fileNameSelectedPath = @"\DocumentosManualRecibidos.xml";
        private const string initialPath = @"C:\";

        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            // guidCompany is not used; the selection depends only on these constants and the base
            // class.
            ExecuteProcessResult ExecuteProcessResult = OpenSelectedFiles(initialPath, fileNameSelectedPath, (int)IxreNex.Models.Platforma.RequestTypeEnum.Recibidos);
            return ExecuteProcessResult;
        }
    }
}
