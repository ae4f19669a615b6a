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
    }
}
