/*
 * Loads the company configuration screen in the hosted web page. ExecuteAction opens the page's
 * modal first. Only when a current company is selected does it then send two JSON payloads through
 * InvokeScript. The first goes to ADDCompanies: the ADDManager companies whose RFC matches the
 * current one, plus a "Ninguna" placeholder. The second goes to loadCompanie: the current
 * company's settings, FIEL paths, decrypted password and certificate CN. The returned
 * ExecuteProcessResult keeps its defaults.
 */
using FluentSharp.CoreLib;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using SyvaTec.Bitacora;
using SyvaTec.FormsManager.FormManager;
using SyvaTec.Schemas;
using SyvaTec.Storage;
using SyvaTec.Utils;
using IxreNex.ADD;
using IxreNex.ADD.Entities;
using IxreNex.Schemas;
using IxreNex.WF.Decorator;
using IxreNex.WF.Entities;
using IxreNex.WF.Framework;
using IxreNex.WF.Interfaces;
using static FluentSharp.CoreLib.Collections_ExtensionMethods_List;
namespace IxreNex.WF.ExecuteProcess
{
    public class CompanyConfigurationManagerService : IProcess
    {
        public WebBrowser WBrowser { get; set; }
        /// <summary>
        /// Returns the text after "CN=" in the first comma-separated part that starts with it once
        /// trimmed, e.g. "CN=ACME SA, O=X" gives "ACME SA"; when no part matches, including for an
        /// empty subject, it returns an empty string.
        /// </summary>
        private static string ObtenerCN(string subject)
        {
            var companies = subject.Split(',');
            var cn = "";
            for (int x = 0; x < companies.Length; x++)
            {
                var c = companies[x];
                if (c.Trim().StartsWith("CN="))
                {
                    cn = c.Trim().Substring(3);
                    break;
                }
            }
            return cn;
        }
        public ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            // The modal is shown before the company check, so it opens even when no company is
            // selected and nothing gets loaded into it.
            WBrowser.Document.InvokeScript("showmodal");
            var result = new ExecuteProcessResult();

            if (DataRepoManager.Instance.CurrentCompany.HasCompany)
            {
                var ADDManager = new ADDManager();
                // Both RFCs go through ToUpper, so the match ignores case.
                var companies = ADDManager.GetCompanies().where(add => add.RFC.ToUpper() == DataRepoManager.Instance.CurrentCompany.CompanyData.RFC.ToUpper()).toList();
                // The placeholder has an empty Id, so after the OrderBy below it sorts ahead of
                // every company with a non-empty Id in the list the page receives.
                companies.Add(new Company
                {
                    Id = "",
                    Name = "Ninguna",
                    RFC = "AAAA000000",
                });
                var Json = JsonConvert.SerializeObject(companies.OrderBy(x => x.Id).toList(), Formatting.None);
                var parameters = new object[] { Json, false };
                WBrowser.Document.InvokeScript("ADDCompanies", parameters);
                var certificateSubjectName = string.Empty;
                // The certificate is read only when the company has a FIEL; otherwise the subject
                // stays empty and cn is sent as an empty string.
                if (DataRepoManager.Instance.CurrentCompany.CompanyData.TieneFIEL)
                {
                    string cdata64 = SyvaTec.Storage.DataRepoManager.Instance.GetFiel(SyvaTec.Storage.DataRepoManager.Instance.CurrentCompany.CompanyData.RFC.ToUpper())?.CertificateB64;
                    byte[] cbytes = Convert.FromBase64String(cdata64);
                    X509Certificate2 cert = new X509Certificate2(cbytes);
                    certificateSubjectName = cert.SubjectName.Name.ToString();
                }
                var companyData = DataRepoManager.Instance.CurrentCompany.CompanyData;
                var companyFiel = DataRepoManager.Instance.CurrentCompany.CompanyFiel;
                var companyFielPath = companyFiel?.KeyFullPath??"";
                var companyCertPath = companyFiel?.CertificateFullPath ?? "";
                // Without a FIEL the two paths default to empty strings and the password to null,
                // which serializes as null in the JSON.
                var companyPassword = companyFiel != null ? EncryptAndDecrypt.Decrypt(companyFiel.Password) : null;
                var company = new
                {
                    keyFullPath= companyFielPath,
                    certificateFullPath = companyCertPath,
                    password = companyPassword,
                    rfc = companyData.RFC,
                    cn = ObtenerCN(certificateSubjectName),
                    name = companyData.Nombre,
                    automatic = companyData.EsDescargaAutomatica,
                    incluyeRecibidos = companyData.IncluyeRecibidos,
                    incluyeEmitidos = companyData.IncluyeEmitidos,
                    saveDownload = companyData.RutaDescargados,
                    dslid = companyData.DSLID,
                };
                var clientJson = JsonConvert.SerializeObject(company, Formatting.Indented);
                parameters = new object[] { clientJson };
                WBrowser.Document.InvokeScript("loadCompanie", parameters);                
            }
            return result;
        }
    }
}
