/*
 * Carries the company record reported by NewCompanyAdded, set once in the constructor and
 * read-only afterwards.
 */
namespace IxreNex.WF.ExecuteProcess.CompaniesServices
{
    using System;
    using IxreNex.Schemas.Storage;

    public class NewCompanyAddedEventArgs : EventArgs
    {
        public CompaniesData NewCompany { get; }

        public NewCompanyAddedEventArgs(CompaniesData newCompany)
        {
            NewCompany = newCompany;
        }
    }
}
