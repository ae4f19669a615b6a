using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Infrastructure;
using System.Net.Http;
using IxreNex.Logger;
using IxreNex.Models;
using mod = IxreNex.Models.Addenda;
using modCompanies = IxreNex.Models.Companies;
using SyvaTec.Common.Entities;
using IxreNex.Common;
using IxreNex.Models.Fiel;
using Newtonsoft.Json;
using IxreNex.ADD.Client;
using IxreNex.Connect.Services;
using System.Linq;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Data;
using IxreNex.Connect.ProcesadorDescargaMasiva;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// This is a direct pass-through to the query facade. The Guid is not checked here, so
        /// Guid.Empty is forwarded unchanged.
        /// </summary>
        public async Task<IxreNex.Models.Storage.Data.CompaniesData> GetCompany(Guid companyGuid)
        {
            return await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
        }
    }
}
