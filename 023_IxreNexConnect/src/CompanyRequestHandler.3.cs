using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using IxreNex.Logger;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect
{
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// Creates a company from FIEL data.
        /// </summary>
        /// <param name="fiel">The FIEL row.</param>
        /// <param name="companyName">The company name.</param>
        /// <param name="dslId">The DSL ID.</param>
        /// <returns>The created company data.</returns>
        private async Task<IxreNex.Models.Storage.Data.CompaniesData> CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
        {
            try
            {
                // A null FIEL yields null without writing anything to storage.
                if (fiel == null)
                    return await Task.FromResult<IxreNex.Models.Storage.Data.CompaniesData>(null);

                var newEmpresa = new IxreNex.Models.Storage.Data.CompaniesData
                {
                    CompanyGuid = fiel.CompanyGuid,
                    RFC = fiel.RFC,
                    Nombre = companyName,
                    EsDescargaAutomatica = false,
                    IncluyeRecibidos = false,
                    IncluyeEmitidos = false
                };
                
                // Asignar la ruta de descargas
                newEmpresa.RutaDescargados = Path.Combine(ConfigurationManager.AppSettings["DbLocation"], fiel.RFC?.Trim() ?? "SinRFC");
                
                // Asignar el DSLID
                newEmpresa.DSLID = dslId;
                
                // Configurar valores por defecto
                newEmpresa.EsActiva = true; // Activa
                // TieneFIEL is always true on this path because a FielRow was required to get
                // here.
                newEmpresa.TieneFIEL = true; // Con FIEL
                newEmpresa.EsFavorita = false; // No favorita por defecto

                // Actualizar la empresa en la base de datos
                await _storageFacade.ActualizarEmpresaAsync(newEmpresa);

                // Asegurar que la contraseña del FIEL esté encriptada antes de guardar
                await EnsureFielPasswordIsEncrypted(fiel);

                // Returned only after the FIEL password step, so a failure there makes the method
                // return null even though the company was already saved.
                return await Task.FromResult(newEmpresa);
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Error, 
                    "Error al crear empresa desde FIEL", 
                    System.Reflection.MethodBase.GetCurrentMethod(), ex);
                // Callers get null both for a missing FIEL and for any failure, so they cannot
                // tell the two apart.
                return null;
            }
        }

        /// <summary>
        /// Processes the creation of a company in ADD.
        /// </summary>
        /// <param name="addCompany">The created ADD company.</param>
        /// <param name="fiel">The FIEL row.</param>
        private async Task ProcessADDCompanyCreation(IxreNex.Models.ADD.Company addCompany, FielRow fiel)
        {
            try
            {
                // Guid(string) throws FormatException on a malformed Id and ArgumentNullException
                // on a null one; the catch below logs it and nothing is saved, neither the company
                // nor the list item.
                var dslId = new Guid(addCompany.Id);
                
                if (fiel != null)
                {
                    // The returned company is discarded here, and CreateCompanyFromFiel returns
                    // null instead of throwing, so a failed FIEL-based creation still falls
                    // through and adds the list item.
                    await CreateCompanyFromFiel(fiel, addCompany.Name, dslId);
                }
                else
                {
                    // This record has no CompanyGuid, RutaDescargados or FIEL flags; those are
                    // only filled in when a FIEL row is supplied.
                    var empresa = new IxreNex.Models.Storage.Data.CompaniesData
                    {
                        RFC = addCompany.RFC.ToUpper(),
                        Nombre = addCompany.Name,
                        EsActiva = true,
                        DSLID = dslId,
                        EsDescargaAutomatica = false
                    };
                    
                    await SaveLocalCompany(empresa);
                }

                // Add the company to the ADD list
                var addListItem = new IxreNex.Models.Storage.Data.ADDList
                {
                    DSLID = dslId,
                    RFC = addCompany.RFC.ToUpper()
                };

                // Runs for both branches, so every ADD company gets a list entry keyed by the same
                // dslId stored on the company.
                await _storageFacade.GuardarADDListItemAsync(addListItem);
            }
            catch (Exception ex)
            {
                Logger.Logger.WriteLog(LoggerType.Error, 
                    $"Error al crear empresa en XML", 
                    System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Deletes a company from local storage.
        /// </summary>
        /// <param name="company">The company to delete.</param>
        public async Task DeleteCompanyFromADD(IxreNex.Models.Storage.Data.CompaniesData company)
        {
            // Deletes by CompanyGuid, so a company with an unset CompanyGuid cannot be matched
            // here.
            await _storageFacade.EliminarEmpresaAsync(company.CompanyGuid);
        }

        /// <summary>
        /// Deletes the company linked to a FIEL from local storage.
        /// </summary>
        /// <param name="fiel">The FIEL whose company is deleted.</param>
        public async Task DeleteFielFromADD(IxreNex.Models.Storage.Data.FielRow fiel)
        {
            await _storageFacade.EliminarEmpresaAsync(fiel.CompanyGuid);
        }

        /// <summary>
        /// Deletes the FIEL of a company from local storage.
        /// </summary>
        /// <param name="companyGuid">The company GUID.</param>
        public async Task DeleteFielByCompany(Guid companyGuid)
        {
            await _storageFacade.EliminarFielAsync(companyGuid);
        }

        /// <summary>
        /// Deletes a download request from local storage.
        /// </summary>
        /// <param name="scrappRequest">The download request to delete.</param>
        public async Task DeleteScrappRequest(DownloadScrappRequest scrappRequest)
        {
            await _storageFacade.EliminarScrappRequestAsync(scrappRequest.Id);
        }

        /// <summary>
        /// Asynchronously checks whether a RFC exists.
        /// </summary>
        /// <param name="companyGuid">The company GUID.</param>
        /// <returns>True if the RFC exists; otherwise, false.</returns>
        public async Task<bool> ValidateExistRfc(System.Guid companyGuid)
        {
            // Comparing with true maps a null or false answer to false.
            return ((await _storageQueryFacade.ExisteEmpresaAsync(companyGuid)) == true);
        }
    }
}
