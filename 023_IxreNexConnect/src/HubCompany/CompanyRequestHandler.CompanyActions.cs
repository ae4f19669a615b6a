/*
 * Handles company-level actions. Reads go through _storageQueryFacade and writes through
 * _storageFacade, while soft deletes and favorite flags go through _companyManager. Each
 * _companyManager change is followed by InvalidateCompaniesCache. Deleting a company that has a
 * FIEL first requires its decrypted FIEL password.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using IxreNex.Common.Security;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubCompany
{
	public partial class CompanyRequestHandler
	{
		#region Methods
		// Companies 

		public async Task<SelectedCompany> GetSelectedCompany(Guid guid)
		{
			// The result is returned even when no company matches, so callers check HasCompany
			// before reading CompanyData.
			SelectedCompany selectedCompany = new SelectedCompany();

			CompaniesData company = await _storageQueryFacade
										  .ObtenerEmpresaPorGuidAsync(guid)
										  ;
			if (company != null)
			{
				selectedCompany.HasCompany = true;
				selectedCompany.CompanyData = company;

				// The FIEL row is only looked up once the company is found.
				selectedCompany.CompanyFiel = await _storageQueryFacade
													.ObtenerFielPorCompanyGuidAsync(guid)
													;
			}
			return selectedCompany;
		}

		public async Task UpdateTieneFIELStatusForCompanyAsync(Guid CompanyGuid)
		{
			// This only ever sets the flag to true and never clears it.
			await _storageFacade
				.ActualizarTieneFIELAsync(CompanyGuid, true)
				;
		}


		public async Task<ToggleCompanyDelete> ToggleCompanyDeleteAsync(CompanyActionData companyActionData, Guid guidCompany)
		{
			ToggleCompanyDelete toggleCompanyDelete = new ToggleCompanyDelete();

			string password = companyActionData.password;
			SelectedCompany currentCompany = companyActionData.currentCompany;

			CompaniesData companyData = await GetCompany(guidCompany);
			FielRow companyFiel = await _storageQueryFacade
											.ObtenerFielPorCompanyGuidAsync(guidCompany)
											;
			string passwordDB = null;

			// A company without FIEL is disabled with no password check.
			if (companyData != null && companyData.TieneFIEL)
			{
				passwordDB = EncryptAndDecrypt.Decrypt(companyFiel.Password);

				// A wrong password returns early, so nothing is disabled and data stays unset.
				if (password != passwordDB)
				{
					toggleCompanyDelete.isOK = false;
					toggleCompanyDelete.error = "La contraseña de la FIEL es incorrecta.";
					return toggleCompanyDelete;
				}
			}

			if (companyData != null)
			{
				_companyManager.DisableCompany(companyData);
				// The cache is invalidated right after the change, so later reads of the company
				// list don't use stale entries.
				InvalidateCompaniesCache();

				// Si la empresa que se está borrando es la que está seleccionada, activar la bandera disableControl
				if (currentCompany != null && currentCompany.HasCompany && currentCompany.CompanyData.CompanyGuid == companyData.CompanyGuid)
					toggleCompanyDelete.disableControl = true;
			}

			// The list is rebuilt even when no company matched the guid.
			toggleCompanyDelete.data = await GetAllCompaniesWithStatus();

			return toggleCompanyDelete;
		}


		public async Task<bool> MakeFavoriteCompanyAsync(Guid companyGuid)
		{
			CompaniesData company = await GetCompany(companyGuid);

			if(company is null)
				return false;

			// Each call flips the current favorite state.
			if (!company.EsFavorita)
				_companyManager.MakeFavorite(company);
			else
				_companyManager.UnmakeFavorite(company);

			InvalidateCompaniesCache();

			// This reads the flag back from the same object after the manager call.
			return company.EsFavorita;
		}

		public async Task ActualizarCompany(CompaniesData company)
		{
			await _storageFacade
				.ActualizarEmpresaAsync(company)
				;
		}

		public async Task ActualizarFiel(FielRow fiel)
		{
			await _storageFacade
				.ActualizarFielAsync(fiel)
				;
		}

		public async Task ActualizarScrapp(DownloadScrappRequest scrappRequest)
		{
			await _storageFacade
				.ActualizarScrappRequestAsync(scrappRequest)
				;
		}
		#endregion
	}
}
