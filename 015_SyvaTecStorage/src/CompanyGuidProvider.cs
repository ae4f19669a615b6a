/*
 * Keeps one process-wide nullable company Guid in a lazily built singleton reached through
 * Instance.
 */
using System;

namespace SyvaTec.Storage
{
    public sealed class CompanyGuidProvider
    {
        private static readonly Lazy<CompanyGuidProvider> lazy = new Lazy<CompanyGuidProvider>(() => new CompanyGuidProvider());

        public static CompanyGuidProvider Instance => lazy.Value;

        /// <summary>
        /// Null until SetCompanyGuid runs, and passing null clears it again.
        /// </summary>
        private Guid? _guidCompany;

        private CompanyGuidProvider()
        {
        }

        public Guid? GetCompanyGuid()
        {
            return this._guidCompany;
        }

        public void SetCompanyGuid(Guid? guid)
        {
            this._guidCompany = guid;
        }
    }
}
