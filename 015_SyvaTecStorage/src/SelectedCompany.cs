/*
 * Carries a chosen company's CompaniesData and FielRow plus a flag marking whether one is chosen;
 * other assemblies can only read them, since the setters are internal.
 */
using System.Diagnostics;
using IxreNex.Schemas.Storage;

namespace SyvaTec.Storage
{
    public class SelectedCompany
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool hasCompany;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompaniesData companyData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FielRow companyFiel;
        
        public bool HasCompany { get => hasCompany; internal set => hasCompany = value; }
        public CompaniesData CompanyData { get => companyData; internal set => companyData = value; }
        public FielRow CompanyFiel { get => companyFiel; internal set => companyFiel = value; }

        public SelectedCompany()
        {
            // New instances report no company, leaving both references null.
            hasCompany = false;
        }
    }
}
