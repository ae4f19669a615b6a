using System;
using IxreNex.Models.Storage;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Empresa abierta en la ventana: la empresa seleccionada con su GUID.
    /// </summary>
    public class CurrentCompany : SelectedCompany
    {
        public Guid CompanyGuid { get; set; }

        public CurrentCompany()
        {
        }

        public CurrentCompany(SelectedCompany selectedCompany)
        {
            HasCompany = selectedCompany.HasCompany;
            CompanyData = selectedCompany.CompanyData;
            CompanyFiel = selectedCompany.CompanyFiel;
            CompanyGuid = selectedCompany.CompanyData?.CompanyGuid ?? Guid.Empty;
        }
    }
}
