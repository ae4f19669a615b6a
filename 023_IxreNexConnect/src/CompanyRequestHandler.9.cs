/*
 * Checks a company against storage through the query facade: one check delegates an RFC and name
 * to the facade's uniqueness test, the other loads all companies and looks for a match.
 */
using System.Linq;
using System.Threading.Tasks;
using SyvaTec.Add.Schemas;
using IxreNex.Connect.Common.Huellas;
using IxreNex.Connect.src.Security.Authorization.Services.Contracts;
using IxreNex.Connect.src.Security.Token.Services.Contracts;
using IxreNex.Models.Solicitud;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Data.Common.Excepciones;

namespace IxreNex.Connect {
    public partial class CompanyRequestHandler {
        /// <summary>
        /// Passes the facade's result through unchanged.
        /// </summary>
        private async Task<bool> CompanyValidation_NotExists(string rfc, string name) {
            var uniquenessValidation = await _storageQueryFacade.ValidateCompanyUniquenessAsync(rfc, name);

        return uniquenessValidation;
        }

        private async Task<bool> CompanyValidation_Exists(CompaniesData company) {
          var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();
          // A match needs both RFC and name to be equal, compared case-sensitively; an empty list
          // gives false.
          return companies.Any(c => c.Rfc == company.Rfc && c.NombreEmpresa == company.NombreEmpresa);
        }
       
    } 
}
