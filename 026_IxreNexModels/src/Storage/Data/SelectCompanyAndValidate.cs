/*
 * Pairs a CompaniesData with a SelectedCompany. Both start as null until assigned.
 */
namespace IxreNex.Models.Storage.Data
{
    public partial class SelectCompanyAndValidate
    {
        public CompaniesData companiesData { get; set; } = null!;
        public SelectedCompany selectedCompany { get; set; } = null!;
    }
}
