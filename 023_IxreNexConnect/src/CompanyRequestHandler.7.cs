using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Connect
{
    public partial class CompanyRequestHandler
    {
        public async Task GuardarFiel(FielRow fiel)
        {
            await _storageFacade.GuardarFielAsync(fiel);
        }
        /// <summary>
        /// Assigns a fresh GUID and default flags to the caller's own company object, saves it,
        /// then attaches the FIEL to that GUID if one was given, and returns the GUID.
        /// </summary>
        public async Task<Guid> GuardarEmpresa(FielRow fiel, CompaniesData company)
        {
            Guid companyGuuid = Guid.NewGuid();
            // The 30-second timeout covers only the company save; the source is disposed in the
            // finally block before the FIEL steps, so those run without it.
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));

            try
            {
                var token = cts.Token;


                company.CompanyGuid = companyGuuid;
                company.IncluyeRecibidos = true;
                company.IncluyeEmitidos = true;
                // The RFC is trimmed before being used as the folder name. If it would resolve
                // outside DbLocation, CombinarRutaDescarga throws here, before anything is saved.
                company.RutaDescargados = CombinarRutaDescarga(System.Configuration.ConfigurationManager.AppSettings["DbLocation"], company.RFC.Trim());
                // Records only whether a FIEL object was passed in, not whether it is valid.
                company.TieneFIEL = fiel != null;
                company.EsFavorita = false;
                company.FechaCreacion = DateTime.Now;

                await _storageFacade.GuardarEmpresaAsync(company, token);


            }
            finally
            {
                cts.Dispose();
            }

            if (fiel != null)
            {
                // Checks whether any stored FIEL already carries the new company GUID. If none
                // does, the certificate is upserted; otherwise only the password encryption is
                // ensured.
                var fieles = await _storageQueryFacade.ObtenerTodasLasFielsAsync();
                fiel.CompanyGuid = companyGuuid;
                if (!fieles.Any(f => f.CompanyGuid == fiel.CompanyGuid))
                {
                    await UpsertFielCertificate(fiel);
                }
                else
                {
                    await EnsureFielPasswordIsEncrypted(fiel);
                }
            }

            
            return company.CompanyGuid;
        }
        /// <summary>
        /// Joins nombre under baseDir and rejects any result that lands outside baseDir once the
        /// paths are resolved. An empty baseDir resolves to the current directory.
        /// </summary>
        private static string CombinarRutaDescarga(string baseDir, string nombre)
        {
            var ruta = Path.Combine(baseDir, nombre);
            // The trailing separator keeps a sibling such as C:\DataX from passing as inside
            // C:\Data. Example: base C:\Data with nombre ABC010101XYZ gives C:\Data\ABC010101XYZ,
            // which passes; nombre ..\Other resolves to C:\Other and throws.
            var baseCompleta = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var rutaCompleta = Path.GetFullPath(string.IsNullOrEmpty(ruta) ? "." : ruta);
            if (!rutaCompleta.StartsWith(baseCompleta, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("El RFC no es un nombre de carpeta válido.", nameof(nombre));
            }
            // Returns the joined path as built, not the resolved full path.
            return ruta;
        }
        public async Task GuardarDescargaSolicitadaPorLLave(DownloadScrappRequest scrappRequest)
        {
            await _storageFacade.GuardarScrappRequestAsync(scrappRequest);
        }
        /// <summary>
        /// Loads every request for the company plus all of their packages and pushes them to the
        /// client in one call. Any error is written to the console and swallowed, so on failure the
        /// client receives nothing.
        /// </summary>
        public async Task SelectCompany(SelectedCompany Company, ICompanyServicePush client)
        {
            try
            {
                // Validar que la empresa y sus datos no sean nulos
                if (Company?.CompanyData == null)
                {
                    throw new ArgumentNullException(nameof(Company.CompanyData));
                }

                Guid companyGuid = Company.CompanyData.CompanyGuid;

                var xd = await _orchestrator.GetAllRequestByCompany(Company.CompanyData.RFC, companyGuid);

                // Obtener los paquetes de cada solicitud en paralelo
                var tasks = xd.Select(async x =>
                {
                    try
                    {
                        return await GetPackagesInRequest(x);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Error en GetPackagesInRequest: {ex.Message}");
                        return new List<DownloadReqPackage>();
                    }
                });

                // WhenAll returns the results in the same order as the requests in xd.
                var results = await Task.WhenAll(tasks);

                // Combinar todas las listas de paquetes
                var allPackages = results.SelectMany(p => p).ToList();

                // Llamar a la función una vez con todos los resultados
                await client.ReceiveCompanyRequests(xd, allPackages);

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error en SelectCompany: " + ex.Message);
            }
        }
        /// <summary>
        /// selectedCompany is only filled when GetCompany returns a result; otherwise it keeps its
        /// default value.
        /// </summary>
        public async Task<SelectCompanyAndValidate> SelectAndValidateCompany(Guid companyGuid)
        {
            var selectedData = new SelectCompanyAndValidate();
            var companies = await GetCompany(companyGuid);

            selectedData.companiesData = companies;
            if (companies != null)
            {
                selectedData.selectedCompany = await SelectCompanyByGuid(companyGuid);
            }

            return selectedData;
        }
        /// <summary>
        /// When no company matches, this returns an object with HasCompany false and no data.
        /// CompanyFiel can be null for a company without a FIEL.
        /// </summary>
        public async Task<SelectedCompany> SelectCompanyByGuid(Guid guid)
        {
            var selected = new SelectedCompany();
            var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(guid);
            if(company != null)
            {
                selected.HasCompany = true;
                selected.CompanyData = company;
                selected.CompanyFiel = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(guid);
            }

            return selected;
        }
        public async Task<SelectedCompany> SelectCompanyByDslid(Guid dslid)
        {
            var selected = new SelectedCompany();
            var company = await _storageQueryFacade.ObtenerEmpresaPorDSLIDAsync(dslid);
            if (company != null)
            {
                selected.HasCompany = true;
                selected.CompanyData = company;
                // The FIEL is looked up by the company's own GUID, not by the DSLID used to find
                // the company.
                selected.CompanyFiel = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(company.CompanyGuid);
            }

            return selected;
        }
    }
}
