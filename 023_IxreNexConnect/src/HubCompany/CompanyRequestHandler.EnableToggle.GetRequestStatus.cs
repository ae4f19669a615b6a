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
    }
}
