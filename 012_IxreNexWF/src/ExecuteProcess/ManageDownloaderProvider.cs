/*
 * Starts a CFDI download for a company after the user sets it up in frmIssuedDownloader.
 * ExecuteAction first picks the company and FIEL, either from the current company or from the ids
 * packed in DocumentType, then shows the form. An OK result ends with nothing else done. Cancel
 * reloads the company's settings into the page and calls configFielError. Any other result builds
 * a CfdiDownloadParameter, queues it on Orchestrator.Instance and starts a background
 * PeriodicCheck. Any exception is shown in an error message box.
 */
using FluentSharp.CoreLib;
using Newtonsoft.Json;
using SATScrapper.UserInterface;
using SATScrapper.UserInterface.SATWebServices;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyvaTec.FormsManager.FormManager;
using SyvaTec.Schemas;
using SyvaTec.Schemas.Storage;
using SyvaTec.Storage;
using SyvaTec.Utils;
using IxreNex.ADD;
using IxreNex.ADD.Entities;
using IxreNex.Schemas;
using IxreNex.Schemas.Storage;
using IxreNex.WF.Decorator;
using IxreNex.WF.Entities;
using IxreNex.WF.ExecuteProcess.SATWebService;
using IxreNex.WF.Framework;
using IxreNex.WF.Interfaces;
using IxreNex.XmlDownload;
using IxreNex.XmlDownload.PlatformCFDI;
using IxreNex.XmlDownload.PlatformCFDI.Models;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.WF.ExecuteProcess
{
    public class ManageDownloaderProvider : BaseRefreshListService, IProcess
    {
        private WaitForm _waitForm;
        public string DocumentType { get; set; }
        /// <summary>
        /// documentType selects where company data comes from; a value without "/" means the
        /// current company.
        /// </summary>
        public ManageDownloaderProvider(string documentType)
        {
            _waitForm = new WaitForm();
            DocumentType = documentType;
        }
        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var refreshTable = true;
            var result = new ExecuteProcessResult();
            try
            {
                var download = string.Empty;
                var uuidCompany = "";
                var uuidFiel = "";
                CompaniesData companyInfo;
                FielRow fielCompany;
                if (string.IsNullOrEmpty(DocumentType)||(DocumentType.contains("/")?1:0)==0)
                {
                    // With no current company the method returns the empty result without opening
                    // the form.
                    if (DataRepoManager.Instance.CurrentCompany.HasCompany == false)
                    {
                        return result;
                    }
                    uuidCompany = guidCompany;
                    companyInfo = DataRepoManager.Instance.CurrentCompany.CompanyData;
                    uuidFiel = companyInfo.RFC;
                    fielCompany = DataRepoManager.Instance.CurrentCompany.CompanyFiel;
                }
                else
                {
                    // For a slash-separated value such as "x/abc/RFC1", part 1 ("abc") is the
                    // company guid and part 2 ("RFC1") the FIEL key; a value with fewer than three
                    // parts throws here, and the catch below reports it.
                    uuidCompany = DocumentType.split("/")[1];
                    uuidFiel = DocumentType.split("/")[2];
                    WBrowser.Document.InvokeScript("CompanyGuid", new object[] {uuidCompany.ToString() });
                    companyInfo = DataRepoManager.Instance.GetCompany(uuidCompany);
                    fielCompany = DataRepoManager.Instance.GetFiel(uuidFiel);
                }
                var openForm = new frmIssuedDownloader(uuidFiel,companyInfo,uuidCompany, companyInfo.RutaDescargados);
                var config= openForm.ShowDialog();
                // OK from the form returns at once without queuing anything; the download path
                // below runs only for results other than OK and Cancel.
                if (config == DialogResult.OK)
                {
                    return result;
                }
                if (config == DialogResult.Cancel)
                {
                    var ADDManager = new ADDManager();
                    var companies = ADDManager.GetCompanies().where(add => add.RFC.ToUpper() == companyInfo.RFC.ToUpper()).toList();
                    // Despite its name, certificateSubjectName holds the decrypted FIEL password,
                    // or null when there is no FIEL.
                    var certificateSubjectName = fielCompany != null ? EncryptAndDecrypt.Decrypt(fielCompany.Password) : null;
                    var companyFielPath = fielCompany?.KeyFullPath ?? "";
                    var companyCertPath = fielCompany?.CertificateFullPath ?? "";
                    var company = new
                    {
                        keyFullPath = companyFielPath,
                        certificateFullPath = companyCertPath,
                        password = certificateSubjectName,
                        rfc = companyInfo.RFC,
                        name = companyInfo.Nombre,
                        automatic = companyInfo.EsDescargaAutomatica,
                        incluyeRecibidos = companyInfo.IncluyeRecibidos,
                        incluyeEmitidos = companyInfo.IncluyeEmitidos,
                        saveDownload = companyInfo.RutaDescargados,
                        dslid = companyInfo.DSLID,
                    };
                    var comp = JsonConvert.SerializeObject(companies, Formatting.None);
                    var comp2 = JsonConvert.SerializeObject(company, Formatting.None);
                    var parameters = new object[] { comp, true };
                    // The page is told which view shows the props: CompanyModal when the ids came
                    // from DocumentType, MainWindow otherwise.
                    var name = DocumentType != null && DocumentType.Contains("/") ? "CompanyModal" : "MainWindow";
                    var parameters2 = new object[] { name };
                    WBrowser.Document.InvokeScript("showCompanyProps", parameters2);
                    WBrowser.Document.InvokeScript("ADDCompanies", parameters);
                    WBrowser.Document.InvokeScript("loadCompanie", new object[] { comp2 });
                    WBrowser.Document.InvokeScript("configFielError");
                    return result;
                }

                DateTime dateStart = openForm.dtpFechaInicial.Value.Date;
                // The range covers whole days: the start is midnight of its date and the end is
                // 23:59:59 of its date, so picking the same day for both spans that full day.
                DateTime dateEnd = openForm.dtpFechaFinal.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                CfdiDownloadParameter configuration;
                download = openForm.txtDirectory.Text.Trim();
                // Rfc is assigned before the initializer below reads AppKeyGenerator.Token.
                AppKeyGenerator.Rfc = fielCompany.Id;
                // Prioridad is Zero when Orchestrator.Acceso, upper-cased, equals "CONTABILIDAD",
                // and One otherwise.
                configuration = new CfdiDownloadParameter
                {
                    PathKey = fielCompany.KeyFullPath,
                    PathCert = fielCompany.CertificateFullPath,
                    Password = EncryptAndDecrypt.Decrypt(fielCompany.Password),
                    Rfc = fielCompany.Id,
                    Token = AppKeyGenerator.Token,
                    FromDate = dateStart,
                    ToDate = dateEnd,
                    Directory = download,
                    IncludeEmmited = openForm.IsEmited,
                    IncludeReceived = openForm.IsReceived,
                    FielId = fielCompany.Id,
                    guidCompany = uuidCompany,
                    Prioridad = Orchestrator.Acceso.ToUpper()=="CONTABILIDAD"? Priority.Zero: Priority.One,
                };
                Orchestrator.Instance.ProcessDownload(configuration);
                // PeriodicCheck runs on a pool thread and is not awaited, so ExecuteAction returns
                // while the check continues, and exceptions from it never reach the catch below.
                Task.Run(async () =>
                {
                    await Orchestrator.Instance.PeriodicCheck();
                });
            }
            catch (Exception ex)
            {
                // Errors are only shown to the user; the same empty result is still returned.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                refreshTable = false;
            }
            return result;
        }
    }
}
