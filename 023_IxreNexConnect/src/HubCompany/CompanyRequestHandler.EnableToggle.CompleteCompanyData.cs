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
					HttpUtility.HtmlEncode(c.RFC),
					c.CompanyGuid,
					c.EsActiva ? " " : "disabled",
					HttpUtility.HtmlEncode(c.RFC),
					c.CompanyGuid),
				isActive = c.EsActiva,
				fielStatus = !String.IsNullOrWhiteSpace(c.RFC) ? fielHTML : "<span class=\"EstatusInfo\">" + "Por Validar" + "</span>",
				isFielLoaded = c.TieneFIEL
			};
		}
    }
}
