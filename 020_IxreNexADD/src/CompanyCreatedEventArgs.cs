using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.ADD
{
    /// <summary>
    /// Datos del evento CompanyCreated de IADDManager: la empresa creada en ADD.
    /// </summary>
    public class CompanyCreatedEventArgs : EventArgs
    {
        public CompaniesData CompanyData { get; }

        public CompanyCreatedEventArgs(CompaniesData companyData)
        {
            CompanyData = companyData;
        }
    }
}
