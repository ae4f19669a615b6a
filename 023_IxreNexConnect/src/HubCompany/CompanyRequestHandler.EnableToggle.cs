/*
 * Validates a single company's schema through the service-locator orchestrator, logging any
 * failure to the console instead of rethrowing. Two private helpers pass a company GUID to storage
 * facades, one to check existence and one to delete.
 */
using System.Collections.Generic;
using IxreNex.Models.Connect;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using System;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using System.Linq;
using System.Reflection;
using IxreNex.Common;
using IxreNex.Infrastructure;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Web;
using System.IO;
using IxreNex.Models.Storage.Descargas;
using SyvaTec.Add.Schemas;
using SyvaTec.Common;
using System.Collections.Concurrent;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {

		#region COMPANY

		public async Task ToggleCompanyEnable(CompaniesData company)
		{
			// Validación de schema
			try
			{
				// The orchestrator is set on the validator on every call, before the validation
				// below runs.
				CompanySchemaValidator.SetOrchestrator(ServiceLocator.Orchestrator);
				await CompanySchemaValidator.ValidateSingleCompanyAsync(company);
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed, so callers always see a completed task.
				Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] ToggleCompanyEnable schema check error: {ex.Message}");
			}
		}
		#endregion COMPANY

		/// <summary>
		/// Verifica si existe una empresa por GUID.
		/// </summary>
		private async Task<bool> ExisteEmpresaAsync(Guid companyGuid)
		{
			var request = await _storageQueryFacade.ExisteEmpresaAsync(companyGuid);
			return request;
		}

		/// <summary>
		/// Elimina una empresa por su GUID.
		/// </summary>
		private async Task ToggleCompanyEnableAsync(CompaniesData company)
		{
			// Only the GUID is used, so a null company throws here.
			await _storageFacade.EliminarEmpresaAsync(company.CompanyGuid);
		}

	}
}
