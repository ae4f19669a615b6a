/*
 * Launches an external viewer process for the selected company and passes it a JSON view model
 * with company, FIEL certificate, cloud and endpoint settings as one quoted command-line argument.
 * LaunchVisor reads its inputs from global state rather than from its parameters, and frm is never
 * used. When SACIRuning is true it fetches company data from the ADD endpoint to set the active
 * company row's ids; otherwise it warns the user and the ids stay at zero. After a successful
 * start it records the launch time and saves global state. A start failure is logged, shown to the
 * user, and ends the method.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxreNex.Common;
using IxreNex.Logger;
using IxreNex.WF.Communication;
using IxreNex.WF.Forms;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Connect;
using IxreNex.Models.ADD;

namespace IxreNex.WF.Services;

public class VisorLauncher
{
    public frmMain _mainForm { get; set; }

    #region METODOS ASINCRONOS

    /// <summary>
    ///  Abrir el visor con datos accede a FindeCloud u OLD
    /// </summary>
    /// <param name="frm"></param>
    public async Task LaunchVisor(frmMain frm, Guid guidCompany, bool SACIRuning, string ADDendpoint)
    {

        // The guidCompany argument is overwritten with the selected company GUID, so the value
        // passed by the caller has no effect.
        guidCompany = Global.DataStore.SelectedCompanyGUID;
        string companyGUID = guidCompany.ToString();
        string path = Global.DataStore.selectedCompanyRow.DbPath;
        string userName = Global.DefaultClientIdentifier;
        string verificaSession = Global.Get<string>(VariablesGlobales.VerificaSession);
        string cloudUrl = Global.Get<string>(VariablesGlobales.CloudUrl);
        string filePath = Global.Get<string>(VariablesGlobales.VisorPath);

        var company = Global.DataStore.RecoverCompany(guidCompany);
        // RecoverFromFielGuid can return null; each later use of nFielData checks for null and
        // falls back to an empty serial number and a "0" pronoun flag.
        var nFielData = Global.DataStore.RecoverFromFielGuid(company.GuidFIEL);

        if (nFielData != null)
        {
            Global.Log(nFielData.SerialNumber + nFielData.RFC);
        }
        else
        {
            Global.Log("no se encontró FIEL activo");
        }
        WaitForm frmWaitForm = new WaitForm();

        IxreNex.Models.ADD.Company cd = null;
        if (SACIRuning)
        {
            cd = await ADDSyncManager.GetCompanyData(ADDendpoint, company.TaxCode);
        }
        else
        {
            MessageBoxP.Show("Se perderán explorar los comprobantes fiscales de las dos últimas semanas ya que no se encontró un Fiscal en Línea funcionando", "SISTEMA SIN SACI");
        }
        // IdADD is reset before the lookup so that a skipped or empty ADD result leaves 0 instead
        // of an earlier value.
        Global.ActiveCompanyRow.IdADD = 0;
        if (cd != null)
        {
            Global.ActiveCompanyRow.IdAdd = cd.IdAdd;
            Global.ActiveCompanyRow.IdADD = cd.Id;
        }

        Process p = new Process();
        VisorViewModel vm = new VisorViewModel
        {
            FielSerialNumber = nFielData != null ? nFielData.SerialNumber : "",
            Path = path,
            SelTaxCode = company.TaxCode,
            UserName = userName,
            SelGuidCompany = companyGUID,
            CloudUrl = cloudUrl,
            Endpoint = ADDendpoint,
            DocxPath = Global.TemplatePath,
            Fielpronoun = nFielData != null && nFielData.RepresentativeType == IxreNex.Models.Storage.ERepresentativeType.Pronoun ? "1" : "0",
            VerifySession = verificaSession
        };
        // The whole view model goes to the viewer as one double-quoted argument, and the viewer
        // runs with the executable's own folder as its working directory.
        var ai = new ProcessStartInfo(filePath)
        {
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(filePath),
            Arguments = "\"" + vm.ToJson() + "\"",
            CreateNoWindow = false,
            RedirectStandardError = false,
            RedirectStandardOutput = false
        };
        ai.WindowStyle = ProcessWindowStyle.Normal;
        p.StartInfo = ai;
        try
        {
            p.Start();
            OLogger.Get("Visor").Info(vm.ToJson());
            IxreNex.Models.DataAccess.Company aux = Global.DataStore.SelectedCompanyRow;
            // The null-conditional call means no timestamp is added when Launched is null, but
            // Global.Save still runs.
            aux.Launched?.Add(DateTime.Now);
            Global.Save();
        }
        catch (Exception ex)
        {
            ExceptionManager.ManageException(ex, MethodBase.GetCurrentMethod()?.ToString() + "Error interno: " + ex.Message);
            MessageBoxP.Show(ex.Message + "no se encontró Fiscal en Línea funcionando", "Release102", MessageBoxP.Icons.Error, MessageBoxP.Buttons.OK, MessageBoxDefaultButton.Button1, 1000, true);
            return;
        }
    }
    #endregion
}
