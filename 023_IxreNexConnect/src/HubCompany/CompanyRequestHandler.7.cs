/*
 * Saves company records and their FIEL, and loads a company together with its FIEL for selection.
 * SaveCompanyData gives the company a new GUID, fills in fixed defaults and saves it. It then tags
 * the FIEL with that GUID and either upserts it or ensures its password is encrypted, depending on
 * whether a stored FIEL already carries that GUID. SelectCompany pushes a company's download
 * requests and their per-type expansions to a client. The three lookup methods pair a company
 * record with the FIEL stored under its GUID.
 */
using IxreNex.Connect.Abstractions.Company;
using IxreNex.Models.Storage;
using System;
using System.Configuration;
using Ensobrados;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Processor;
using IxreNex.Connect.Abstractions.Storage;
using IxreNex.Connect.Helpers;
using IxreNex.Connect.Infrastructure;
using IxreNex.Connect.StorageExchange;
using IxreNex.Infrastructure;
using IxreNex.Models.Common;
using IxreNex.Models.Docs;
using IxreNex.Models.Storage.Data;
using IxreNex.Logging;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Services.StorageData;
using CompanyDataModel = IxreNex.Models.Storage.Data.CompaniesData;
#pragma warning disable CS8600, CS8602, CS8604
#pragma warning disable SA1300, SX1309, CA1707, CA1303, CA1031, VSTHRD100, VSTHRD101, CA1852

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler : HandlerService, ICompanyRequestHandler
    {
        /// <summary>
        /// Passes the FIEL straight to the storage facade, with no GUID assignment or password
        /// handling.
        /// </summary>
        public async Task SaveFiel(FielRow fiel)
        {
            await _storageFacade.GuardarFielAsync(fiel);
        }

        public async Task<Guid> SaveCompanyData(
            FielRow fiel,
            CompanyDataModel company)
        {
            // The GUID is created up front so the company record and the FIEL below share the same
            // key.
            var companyGuid = Guid.NewGuid();
            // The 30-second token is passed only to GuardarEmpresaAsync; the FIEL steps after this
            // block run without a timeout.
            using (var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                var cancellationToken = cancellationTokenSource.Token;
                company.CompanyGuid = companyGuid;
                company.IncluyeRecibidos = true;
                company.IncluyeEmitidos = true;
                // The download folder is DbLocation joined with the trimmed RFC, so " ABC123 " and
                // "ABC123" map to the same folder; a missing DbLocation setting makes Path.Combine
                // throw ArgumentNullException.
                company.RutaDescargados = Path.Combine(
                    ConfigurationManager.AppSettings["DbLocation"],
                    company.RFC.Trim());
                // Records only whether a FIEL object was passed in; its contents are not checked
                // here.
                company.TieneFIEL = fiel != null;
                company.EsFavorita = false;
                company.FechaCreacion = DateTime.Now;
                company.AddSchemaVersion = CompanySchemaValidator.CurrentAddVersion;
                await _storageFacade.GuardarEmpresaAsync(company, cancellationToken);
            }

            if (fiel != null)
            {
                var companyFiles = await _storageQueryFacade.ObtenerTodasLasFielsAsync();
                // Must be set before the Any check, which compares stored rows against
                // fiel.CompanyGuid.
                fiel.CompanyGuid = companyGuid;
                var hayFielCompany = companyFiles.Any(_ => _.CompanyGuid == fiel.CompanyGuid);
                // No stored FIEL under this GUID means a full upsert; otherwise only the password
                // encryption step runs.
                if (!hayFielCompany)
                {
                    await UpsertFielCertificate(fiel);
                }
                else
                {
                    await EnsureFielPasswordIsEncrypted(fiel);
                }
            }

            return company.CompanyGuid;
        }

        public async Task SaveScrappRequest(DownloadScrappRequest scrappRequest)
        {
            await _storageFacade.GuardarScrappRequestAsync(scrappRequest);
        }

        public async Task SelectCompany(SelectedCompany Company, ICompanyServicePush client)
        {
            try
            {
                // A null Company or CompanyData throws here, is caught below, and the client is
                // never called.
                if (Company?.CompanyData == null)
                    throw new ArgumentNullException(nameof(Company.CompanyData));

                var companyGuid = Company.CompanyData.CompanyGuid;
                var downloads = await _queryService.GetAllRequestByCompany(Company.CompanyData.RFC, companyGuid);
                // GetCompanyRequestByType runs for all downloads at once; WhenAll keeps the input
                // order, and the per-download lists are flattened into one list. No downloads
                // yields an empty list.
                var allrequest = (await Task.WhenAll(
                    downloads.Select(item => GetCompanyRequestByType(item))))
                    .SelectMany(muna => muna)
                    .ToList();
                await client.ReceiveCompanyRequests(downloads, allrequest);
            }
            catch (Exception ex)
            {
                // Every exception is only written to the console, so the returned task completes
                // normally and the caller cannot see the failure.
                Console.WriteLine("Error en SelectCompany: " + ex.Message);
            }
        }

        public async Task<SelectCompanyAndValidate> SelectCompanyAndValidate(Guid companyGuid)
        {
            var result = new SelectCompanyAndValidate();
            var companiesData = await GetCompany(companyGuid);
            // companiesData is set even when it is null, so callers can test it; selectedCompany
            // is then left at its default.
            result.companiesData = companiesData;
            if (companiesData != null)
            {
                var selectedCompany = new SelectedCompany
                {
                    HasCompany = true,
                    CompanyData = companiesData
                };
                selectedCompany.CompanyFiel =
                    await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid);
                result.selectedCompany = selectedCompany;
            }
            return result;
        }

        public async Task<SelectedCompany?> GetCompanyByDslId(Guid dslid)
        {
            // The FIEL is then looked up by the found company's GUID, not by the DSL id.
            var companiesData = await _storageQueryFacade.ObtenerEmpresaPorDSLIDAsync(dslid);
            if (companiesData != null)
            {
                var selectedCompany = new SelectedCompany
                {
                    HasCompany = true,
                    CompanyData = companiesData
                };
                selectedCompany.CompanyFiel =
                    await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companiesData.CompanyGuid);
                return selectedCompany;
            }
            return null;
        }

        public async Task<SelectedCompany?> GetSelectedCompany(Guid guid)
        {
            // Same lookup as SelectCompanyAndValidate, but it returns null instead of a wrapper
            // when no company exists.
            var companiesData = await GetCompany(guid);
            if (companiesData != null)
            {
                var selectedCompany = new SelectedCompany
                {
                    HasCompany = true,
                    CompanyData = companiesData
                };
                selectedCompany.CompanyFiel =
                    await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companiesData.CompanyGuid);
                return selectedCompany;
            }
            return null;
        }
    }
}
