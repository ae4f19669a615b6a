using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Models.Cliente;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Services;

namespace IxreNex.WF.Communication
{
    /// <summary>
    /// Espera entre reconexiones y las consultas de una solicitud que la ventana arma sobre los
    /// métodos del hub.
    /// </summary>
    public partial class DownloadServiceProxy
    {
        /// <summary>
        /// base × factor^intento, sin pasar de maxDelay: con 1000, 2 y 60000 da 1000, 2000, 4000… 60000.
        /// </summary>
        private static int CalculateBackoffDelay(int attempt, int baseMs, int factor, int maxDelayMs)
        {
            double delay = baseMs * Math.Pow(factor, attempt);
            return (int)Math.Min(delay, maxDelayMs);
        }

        /// <summary>
        /// La empresa, del hub de empresas de la ventana dueña de este proxy.
        /// </summary>
        public async Task<CompaniesData> GetCompanyData(string rfc, Guid guidCompany)
        {
            if (!(_owner is IMainFormContext context) || context.CompanyProxy == null)
            {
                return null;
            }
            return await context.CompanyProxy.GetCompany(guidCompany);
        }

        public async Task<DownloadRequest> GetDownloadRequest(Guid guidCompany, Guid downloadGuid)
        {
            CompaniesData company = await GetCompanyData(null, guidCompany);
            IEnumerable<DownloadRequest> requests = await GetAllRequestByCompany(company?.RFC, guidCompany);
            return requests?.FirstOrDefault(r => r.DownloadGUID == downloadGuid);
        }

        public async Task<List<DownloadReqDocument>> GetDownloadRequestDocuments(string rfc, Guid guidCompany, Guid downloadGuid, CfdiSearchFilters filtros)
        {
            return await GetAllDownloadDetails(guidCompany, downloadGuid) ?? new List<DownloadReqDocument>();
        }
    }
}
