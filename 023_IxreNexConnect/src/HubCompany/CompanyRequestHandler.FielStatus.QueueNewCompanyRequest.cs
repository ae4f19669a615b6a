using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.ADD.ClientOnline;
using IxreNex.Common;
using IxreNex.Configuration;
using IxreNex.Data.Helper;
using IxreNex.DataStorage;
using IxreNex.Models;
using IxreNex.Models.Models;
using IxreNex.Models.Storage.Data;
using IxreNex.Services.Storage;
using SyvaTec.Common;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// The company is saved before addID is read. A null addID therefore throws only after the
        /// save has already happened.
        /// </summary>
        public async Task<Guid?> QueueNewCompanyRequest(CompaniesData company, Helper.ADDSOptions addID)
        {
            await _storageFacade.GuardarEmpresaAsync(company);
            // The returned Guid comes from the options, not from the saved company.
            return addID.Guid;
        }
    }
}
