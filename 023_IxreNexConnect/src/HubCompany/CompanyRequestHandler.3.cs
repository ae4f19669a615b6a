using System.Collections.Generic;
using IxreNex.Models.Connect;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using System;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using System.Linq;
using team = IxreNex.Models.Teams.Team;
using System.Reflection;
using IxreNex.Models.Requests;
using IxreNex.Common;
using IxreNex.Infrastructure;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Web;
using System.IO;
using IxreNex.Models.WebHooks;
using IxreNex.Models.Storage.Descargas;
using SyvaTec.Add.Schemas;
using SyvaTec.Common;
using System.Collections.Concurrent;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {

		#region COMPANY
		public async Task<List<DownloadReqPackage>> GetRequestStatus(DownloadRequest request)
		{
			// Blocks the calling thread on the lookup before the async work starts; a null GUID
			// means the download request is unknown and yields an empty list rather than an error.
			var companyGuid = _storageFacade.GetCompanyGuidByDownloadGUIDAsync(request.DownloadGUID).Result;
			if (companyGuid == null)
			{
				return new List<DownloadReqPackage>();
			}

			try
			{
				return await _queryService.GetDownloadPackages(Company.CompanyData.RFC, companyGuid.Value, request.DownloadGUID);
			}
			catch (Exception ex)
			{
				// Failures are logged against the download GUID and reported to the caller as an
				// empty list, so an empty result does not distinguish "no packages" from "query
				// failed".
				ExceptionManager.ManageException(ex, $"Error en request {request.DownloadGUID}");
				return new List<DownloadReqPackage>();
			}
		}


		public async Task ToggleCompanyEnable(CompaniesData company)
		{
			// Validación de schema
			try
			{
				// The orchestrator is assigned on every call, before validation, so the validator
				// uses the current service locator instance.
				CompanySchemaValidator.SetOrchestrator(ServiceLocator.Orchestrator);
				await CompanySchemaValidator.ValidateSingleCompanyAsync(company);
			}
			catch (Exception ex)
			{
				// Validation errors are only written to the console; the caller is never told the
				// schema check failed.
				Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] ToggleCompanyEnable schema check error: {ex.Message}");
			}
		}
		#endregion COMPANY

		/// <summary>
		/// Construye los datos de una empresa para enviar al front.
		/// </summary>
		private object CompleteCompanyData(CompaniesData c, Dictionary<Guid, CompanyDownloadRequestStatus> statusCompanies)
		{
			string fielHTML;
			// A company flagged as having a FIEL but with no stored status is shown as invalid,
			// since its certificates are treated as missing from the referenced location.
			if (c.TieneFIEL && string.IsNullOrWhiteSpace(c.UltimoEstatusFiel))
			{
				fielHTML =
					"<span class=\"" + FielValidator.GetStatusFielColor(FielStatus.Invalid) + "\"><i class=\"fas fa-exclamation-triangle\" data-bs-toggle=\"tooltip\" title=\"Los certificados no se encuentran en la ubicación referenciada.\"></i> " +
					FielValidator.GetStatusFielText(FielStatus.Invalid) +
					"</span>";
			}
			else if (!String.IsNullOrWhiteSpace(c.UltimoEstatusFiel))
			{
				// The stored status is emitted as raw HTML, unlike Nombre and RFC, which are
				// HTML-encoded.
				fielHTML = c.UltimoEstatusFiel;
			}
			else
			{
				fielHTML = "<span class=\"EstatusRed\">" + FielValidator.GetStatusFielText(FielStatus.Unknown) + "</span>";
			}

			// A company with no entry in the dictionary gets a null status, shown as "Sin
			// solicitudes" with an empty date.
			statusCompanies.TryGetValue(c.CompanyGuid, out var status);

			// An empty or whitespace RFC overrides any FIEL status with "Por Validar".
			return new
			{
				c.Id,
				c.CompanyGuid,
				c.EsFavorita,
				Nombre = HttpUtility.HtmlEncode(c.Nombre),
				RFC = HttpUtility.HtmlEncode(c.RFC),
				c.DSLID,
				lastRequestOnProcess = status != null ? status.lastRequestOnProcess : "Sin solicitudes",
				lastRequestDate = status != null && status.lastRequestDate != DateTime.MinValue
					? status.lastRequestDate.ToString("dd/MM/yyyy")
					: "",
				actions = string.Format(@"<button title=""Abrir"" {0} data-providertype=""CompanySelectionProvider"" data-documenttype=""{1}"" id=""{2}"" onclick=""bootbox.hideAll();"" class=""transparent-button {3}""><img data-providertype=""CompanySelectionProvider"" data-documenttype=""{4}"" id=""{5}"" src=""content300/img/icon-company15.png"" alt="""" /></button>",
					c.EsActiva ? "" : "disabled",
					c.CompanyGuid,
					c.CompanyGuid,
					c.EsActiva ? "" : "disabled",
					c.CompanyGuid,
					c.CompanyGuid)
				+ string.Format(@"<button title=""Descargar"" {0}  data-providertype=""ManageDownloaderProvider"" data-documenttype=""{1}/{2}"" data-value=""1"" class = ""transparent-button {3}""> <img  data-providertype=""ManageDownloaderProvider"" data-documenttype=""{4}/{5}"" data-value=""1"" src=""content300/img/icon-cloud-download15.png"" />   </button>",
					c.EsActiva ? " " : "disabled",
					c.RFC,
					c.CompanyGuid,
					c.EsActiva ? " " : "disabled",
					c.RFC,
					c.CompanyGuid),
				isActive = c.EsActiva,
				fielStatus = !String.IsNullOrWhiteSpace(c.RFC) ? fielHTML : "<span class=\"EstatusInfo\">" + "Por Validar" + "</span>",
				isFielLoaded = c.TieneFIEL
			};
		}

		/// <summary>
		/// Verifica si existe una empresa por GUID.
		/// </summary>
		private async Task<bool> ExisteEmpresaAsync(Guid companyGuid)
		{
			var request = await _storageQueryFacade.ExisteEmpresaAsync(companyGuid);
			return request;
		}

		/// <summary>
		/// Crea una nueva empresa basada en un FIEL (modo "create from FIEL").
		/// </summary>
		private async Task<CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
		{
			try
			{
				// A null FIEL returns null without saving anything; callers must handle the null.
				if (fiel == null)
				{
					return await Task.FromResult<CompaniesData>(null);
				}

				var company = new CompaniesData
				{
					CompanyGuid = fiel.CompanyGuid,
					RFC = fiel.RFC,
					Nombre = companyName,
					EsDescargaAutomatica = false,
					IncluyeRecibidos = true,
					IncluyeEmitidos = true
				};

				// The download folder is the DbLocation setting joined with the trimmed RFC, e.g.
				// "C:\Data" and " ABC123 " give "C:\Data\ABC123"; a null RFC uses "SinRFC".
				company.RutaDescargados = Path.Combine(ConfigurationManager.AppSettings["DbLocation"], fiel.RFC?.Trim() ?? "SinRFC");
				company.DSLID = dslId;
				company.EsActiva = false;
				company.TieneFIEL = true;
				company.EsFavorita = true;

				var companyData = company;

				// The company is saved before the password step, so a failure there still leaves
				// the company stored while the method returns null.
				await _storageFacade.ActualizarEmpresaAsync(companyData);

				// Guarda la password del fiel cifrada
				await EnsureFielPasswordIsEncrypted(fiel);
				return await Task.FromResult(companyData);
			}
			catch (Exception ex)
			{

				Logger.Logger.WriteLog(Logger.LoggerType.IxreNexToDo, "Error al crear empresa desde FIEL", MethodBase.GetCurrentMethod(), ex);

				return null;
			}
		}

		/// <summary>
		/// Crea la empresa en el lado de XML en línea y la registra en los catálogos locales y ADDList.
		/// </summary>
		private async Task CreateCompanyInXML(Company addCompany, FielRow fiel)
		{
			try
			{
				// Throws if the Id is not a valid GUID, which the catch below logs; nothing is
				// then saved.
				var dslIdGuid = new Guid(addCompany.Id);
				if (fiel != null)
				{
					await CreateCompanyFromFiel(fiel, addCompany.Name, dslIdGuid);
				}
				else
				{
					var company = new CompaniesData();
					company.RFC = addCompany.RFC.ToUpper();
					company.Nombre = addCompany.Name;
					company.EsActiva = false;
					company.DSLID = dslIdGuid;
					company.EsDescargaAutomatica = false;

					await SaveLocalCompany(company);
				}

				// Registro en ADDList
				var addListItem = new ADDList
				{
					DSLID = dslIdGuid,
					RFC = addCompany.RFC.ToUpper()
				};

				// The ADDList entry is written after either branch, even when
				// CreateCompanyFromFiel returned null after logging its own failure.
				await _storageFacade.GuardarADDListItemAsync(addListItem);
			}
			catch (Exception ex)
			{
				Logger.Logger.WriteLog(Logger.LoggerType.IxreNexToDo, "Error al crear empresa en XML",MethodBase.GetCurrentMethod(),ex);
			}
		}

		/// <summary>
		/// Elimina una empresa por su GUID.
		/// </summary>
		private async Task ToggleCompanyEnableAsync(CompaniesData company)
		{
			// Despite the name, this deletes the company by GUID.
			await _storageFacade.EliminarEmpresaAsync(company.CompanyGuid);
		}

	}
}
