using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using IxreNex.Common.Extensions;
using IxreNex.Common.Logger;
using IxreNex.Common.Security;
using IxreNex.Connect.ProccessRequest;
using IxreNex.Connect.UserProccess.UserManagers;
using IxreNex.Connect.UserProccess.SessionHandler;
using IxreNex.DataStorage.QueryCommandFacade;
using IxreNex.DataStorage.StorageFacade;
using IxreNex.DataStorage.StorageFacade.WriteCommands;
using IxreNex.Infrastructure.Abstractions.Monitoring;
using IxreNex.Models.Connect.HubCompanyRequest;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubCompany
{
	public partial class CompanyRequestHandler
	{
		public async Task<string> UndeleteCompanyAsync(Guid guidCompany)
		{
			string result = string.Empty;

			CompaniesData company = await GetCompany(guidCompany);

			// An unknown guid yields an empty string rather than the company list.
			if (company is null)
				return result;

			_companyManager.EnableCompany(company);
			InvalidateCompaniesCache();

			// Started without awaiting, so the returned list does not wait for it and any
			// exception it throws is not observed here.
			Task.Run(manyOne);

			result = await GetAllCompaniesWithStatus();
			return result;
		}
	}
}
