/*
 * Checks whether a company is unique before it is used, either with one store query on RFC and
 * name or by scanning every stored company for an RFC match.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SyvaTec.Common;
using System.IO;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {

        public async Task<bool> ValidateCompanyUniquenessAsync(string rfc, string name)
        {
            return await _storageQueryFacade.ValidateCompanyUniquenessAsync(rfc, name);
        }

        public async Task<bool> ValidateExistRFCAsync(IxreNex.Models.Storage.Data.CompaniesData company)
        {
            // Every stored company is loaded and compared in memory, and the RFC match is exact
            // and case-sensitive, so an RFC that differs only in case or spacing counts as unused.
            var resultados = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
            // Returns true when no stored company already has this RFC, and false when one does.
            return resultados.Any(item => item.RFC == company.RFC) == true ? false : true;
        }
    }
}
