using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.ADD
{
    /// <summary>
    /// Details of the CompanyCreated event of IADDManager: the company just created in ADD.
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
