/*
 * Opens the company modal in the hosted page and fills it with a JSON list of company choices.
 * GenerateAddCompanyList can look up existing companies by RFC, then appends fixed pseudo-entries
 * with empty ids. ExecuteAction calls it with an empty RFC, so only those pseudo-entries reach the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using IxreNex.ADD;
using IxreNex.ADD.Entities;
using IxreNex.Logger;
using IxreNex.Schemas;
using FluentSharp.CoreLib;

namespace IxreNex.WF.ExecuteProcess
{
    class CompanyCreationModalService : IxreNex.WF.Interfaces.IProcess
    {
        public WebBrowser WBrowser { get; set; }

        public Entities.ExecuteProcessResult ExecuteAction(string guidCompany)
        {
            var Rs = new Entities.ExecuteProcessResult();
            WBrowser.Document.InvokeScript("showCompanyProps", new object[] { "CompanyModal" });
            var addCompanies = GenerateAddCompanyList("");
            string listJson = JsonConvert.SerializeObject(addCompanies.OrderBy(x => x.Id).toList(), Formatting.Indented);
            WBrowser.Document.InvokeScript("ADDCompanies", new object[] { listJson, true });
            return Rs;
        }

        public static List<Company> GenerateAddCompanyList(string rfc)
        {
            var RS = new List<Company>();

            var addMngr = new ADDManager();
            if (!string.IsNullOrEmpty(rfc))
            {
                // RFCs match case-insensitively, and only the argument is trimmed. A blank name
                // falls back to the RFC; any other name is HTML-decoded, e.g. "A &amp; B" becomes
                // "A & B".
                RS = (from x in addMngr.GetCompanies(false) where x.RFC.ToUpper() == rfc.ToUpper().trim() select new Company { Id = x.Id, Name = String.IsNullOrWhiteSpace(x.Name) ? x.RFC : DecodeHTMLtoUtf8(x.Name), RFC = x.RFC }).ToList();
            }

            var nuevoAdd = new List<Company>();
            // The first pseudo-entry is added only when the configuration check reports true. The
            // second is always added, and both come after any matched companies.
            if (new SATScrapper.Common.ConfigSACI.ConfigurationManagementLocal().SACIisrunning() == true)
                nuevoAdd.Add(new Company { Id = "", Name = "Generar ADD", RFC = "AAAA000000" });
            nuevoAdd.Add(new Company { Id = "", Name = "Ninguna", RFC = "BBBB111111" });
            var addmen = nuevoAdd.Where(c => c != null).ToList();
            foreach (var c in addmen)
                RS.add(c);
            return RS;
        }

        private static string DecodeHTMLtoUtf8(string htmlText){
            string RS;
            RS = System.Net.WebUtility.HtmlDecode(htmlText);
            return RS;
        }
    }
}
