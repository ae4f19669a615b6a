/*
 * Defines what the main form shares with its controllers: the selected company and its
 * identifiers, SACI settings and running flag, the current CFDI filters, the form and its
 * WebView2, the service proxies, file and folder dialogs, and calls into the web frontend.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using IxreNex.Abstractions.Connect;
using IxreNex.Models.Cliente;
using IxreNex.Models.Storage;
using IxreNex.WF.Communication;
using IxreNex.WF.Services;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Interface para el contexto del formulario principal
    /// Expone las propidades necesarias a los controllers
    /// </summary>
    public interface IMainFormContext
    {
        #region Propidades Core
        Guid CompanyGuid { get; set; }
        Guid? DSLID { get; set; }
        /// <summary>
        /// Has only a getter, so controllers read it but cannot set it through this interface.
        /// </summary>
        bool HasCompany { get;}
        bool SACIRunning { get; set; }
        #endregion
        #region Propidades Servicios 
        string SACIEndpoint { get; set; }
        string SACIDirectory { get; set; }

        CfdiSearchFilters CurrentFilters { get; set; }
        IxreNex.Models.eAcceso Acceso { get; }
        string CurrentRFC { get; }
        SelectedCompany CurrentCompany { get; set; }
        #endregion

        #region UI Metodos
        Form MainForm { get; }
        WebView2 WebView { get; }
        #endregion

        #region Communication
        CompanyServiceProxy CompanyProxy { get; }
        IHubDownloadService DownloadProxy { get; }
        ADDServiceProxy ADDProxy { get; }
        #endregion

        #region Services Methods
        #region File Dialogs
        /// <summary>
        /// The task's result is the selected path as a string, and documentType is handed to the
        /// implementation unchanged.
        /// </summary>
        Task<string> ShowOpenFileDialogAsync(string documentType);
        Task<string> ShowFolderDialogAsync();
        #endregion
        #region Resources
        void OpenResource(string path);
        #endregion
        #endregion

        #region Interop
        /// <summary>
        /// The payload is JSON text that is already serialized, so callers serialize before
        /// calling, and functionName selects the frontend function that receives it.
        /// </summary>
        Task SendToFrontendAsync(string functionName, string jsonPayload); 
        #endregion
    }
}
