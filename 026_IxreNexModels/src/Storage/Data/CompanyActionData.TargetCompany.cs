using System;

namespace IxreNex.Models.Storage.Data
{
    /// <summary>
    /// La empresa sobre la que se hace la acción.
    /// </summary>
    public partial class CompanyActionData
    {
        public Guid companyGuid { get; set; }

        public CompaniesData companyData { get; set; } = new CompaniesData();
    }
}
