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
    }
}
