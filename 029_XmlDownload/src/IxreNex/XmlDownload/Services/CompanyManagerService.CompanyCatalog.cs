using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using Newtonsoft.Json;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// El catálogo de empresas y sus FIEL que pide el hub de empresas (ICompanyManager), sobre el
    /// almacén; el ADD solo donde la empresa se crea ahí.
    /// </summary>
    internal partial class CompanyManagerService
    {
        /// <summary>
        /// El ADD con el que se crea una empresa nueva ahí (lo da el orquestador; puede faltar).
        /// </summary>
        internal Func<IxreNex.ADD.IADDManager> AddManager { get; set; }

        /// <summary>
        /// Al seleccionar una empresa, el cliente recibe sus solicitudes y paquetes.
        /// </summary>
        public async Task SelectCompanyAsync(SelectedCompany company, ICompanyServicePush client)
        {
            var data = company?.CompanyData;
            if (data == null || client == null)
                return;
            var requests = await _storageQueryFacade.ObtenerSolicitudesPorEmpresaAsync(data.RFC, data.CompanyGuid);
            var packages = (await _storageQueryFacade.ObtenerTodosPaquetesPorEmpresaAsync(data.RFC, data.CompanyGuid)).ToList();
            await client.ReceiveCompanyRequests(requests, packages);
        }

        /// <summary>
        /// Da de alta la empresa (en el ADD también cuando es nueva ahí) con su FIEL; el mensaje es
        /// el Guid de la empresa, o por qué no se creó.
        /// </summary>
        public async Task<CompanyOperationResult> CreateCompanyAsync(CompaniesData company, FielRow fiel, bool isNewAdd)
        {
            company.RFC = company.RFC?.Trim().ToUpper();
            if (!await _storageQueryFacade.ValidateCompanyUniquenessAsync(company.RFC, company.Nombre))
                return new CompanyOperationResult { IsSuccess = false, Message = $"Ya existe una empresa con RFC {company.RFC} y nombre {company.Nombre}." };

            if (company.CompanyGuid == Guid.Empty)
                company.CompanyGuid = Guid.NewGuid();
            if (company.FechaCreacion == default)
                company.FechaCreacion = DateTime.Now;
            var addManager = AddManager?.Invoke();
            if (isNewAdd && addManager != null)
            {
                var response = await addManager.CreateCompanyInADD(company);
                if (response?.addCompanyID != null)
                    company.DSLID = response.addCompanyID;
            }
            // Una empresa dada de alta queda activa, como al crearla en la ventana.
            company.EsActiva = true;
            company.TieneFIEL = fiel != null;
            await _storageFacade.GuardarEmpresaAsync(company);
            if (fiel != null)
                await SaveFielAsync(AsignarEmpresa(fiel, company));
            return new CompanyOperationResult { IsSuccess = true, Message = company.CompanyGuid.ToString() };
        }

        public async Task LinkCompanyToAddAsync(CompaniesData company, Guid? addID)
        {
            company.DSLID = addID;
            await _storageFacade.ActualizarEmpresaAsync(company);
        }

        public async Task<CompaniesData> CreateCompanyFromFielAsync(FielRow fiel, string companyName, Guid? dslId)
        {
            var company = NuevaEmpresa(fiel.RFC, companyName, dslId);
            var result = await CreateCompanyAsync(company, fiel, false);
            return result.IsSuccess ? company : null;
        }

        /// <summary>
        /// Crea localmente una empresa que ya existe en el ADD.
        /// </summary>
        public async Task CreateXmlCompanyAsync(IxreNex.Models.ADD.Company addCompany, FielRow fiel)
        {
            Guid? dslId = Guid.TryParse(addCompany.Id, out var id) ? id : (Guid?)null;
            await CreateCompanyAsync(NuevaEmpresa(addCompany.RFC, addCompany.Name, dslId), fiel, false);
        }

        public async Task<bool> ToggleCompanyFavoriteAsync(Guid companyGuid)
        {
            var company = await GetCompanyAsync(companyGuid) ?? throw new InvalidOperationException($"Empresa {companyGuid} no encontrada.");
            if (company.EsFavorita) await UnmakeFavorite(company);
            else await MakeFavorite(company);
            return company.EsFavorita;
        }

        public async Task<string> ToggleCompanyEnableAsync(Guid companyGuid)
        {
            var company = await GetCompanyAsync(companyGuid) ?? throw new InvalidOperationException($"Empresa {companyGuid} no encontrada.");
            if (company.EsActiva) await DisableCompany(company);
            else await EnableCompany(company);
            // La ventana redibuja la tabla con la lista completa.
            return await GetAllCompaniesWithStatusAsync();
        }

        /// <summary>
        /// Una empresa activa queda bloqueada (inactiva); una bloqueada se restablece y se le
        /// aplica onRestored.
        /// </summary>
        public async Task<ToggleCompanyDelete> ToggleCompanyDeleteAsync(Guid companyGuid, CompanyActionData companyActionData, Func<CompaniesData, Task> onRestored)
        {
            var result = new ToggleCompanyDelete();
            var company = await GetCompanyAsync(companyGuid);
            if (company == null)
            {
                result.error = $"Empresa {companyGuid} no encontrada.";
                return result;
            }
            if (company.EsActiva)
            {
                // As the company hub's handler does: a company with FIEL is deactivated with its password only.
                var fiel = company.TieneFIEL ? await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid) : null;
                if (fiel != null && companyActionData?.password != IxreNex.Common.Security.EncryptAndDecrypt.Decrypt(fiel.Password))
                {
                    result.error = "La contraseña de la FIEL es incorrecta.";
                    return result;
                }
                await DisableCompany(company);
                result.disableControl = true;
            }
            else
            {
                await EnableCompany(company);
                if (onRestored != null)
                    await onRestored(company);
            }
            result.isOK = true;
            result.data = await GetAllCompaniesWithStatusAsync();
            return result;
        }

        public async Task<List<CompaniesData>> FindBlockedCompanyByDslIdAsync(Guid dslid, string rfc)
        {
            return (await _storageQueryFacade.ObtenerTodasEmpresasAsync())
                .Where(c => c.DSLID == dslid && !c.EsActiva && (string.IsNullOrEmpty(rfc) || string.Equals(c.RFC, rfc, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }

        public Task<CompaniesData> GetCompanyAsync(Guid companyGuid) => _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);

        public async Task<List<CompaniesData>> GetAllCompaniesAsync() => (await _storageQueryFacade.ObtenerTodasEmpresasAsync()).ToList();

        /// <summary>
        /// Las empresas con su estado (FIEL, pendientes, último mensaje) como JSON para la tabla
        /// de la vista.
        /// </summary>
        public async Task<string> GetAllCompaniesWithStatusAsync() => JsonConvert.SerializeObject(await GetAllCompaniesAsync());

        public async Task<List<string>> GetAllCompaniesGuidAsync() => (await GetAllCompaniesAsync()).Select(c => c.CompanyGuid.ToString()).ToList();

        public async Task<Guid?> GetCompanyDSLIDAsync(Guid companyGuid) => (await GetCompanyAsync(companyGuid))?.DSLID;

        public async Task<bool> CompanyIsDeletedAsync(Guid companyGuid) => !await _storageQueryFacade.ExisteEmpresaAsync(companyGuid);

        public Task SaveCompanyAsync(CompaniesData company) => _storageFacade.GuardarEmpresaAsync(company);

        public Task UpdateCompanyAsync(CompaniesData company) => _storageFacade.ActualizarEmpresaAsync(company);

        public async Task DeleteCompanyAsync(CompaniesData company)
        {
            await _storageFacade.EliminarFielAsync(company.CompanyGuid);
            await _storageFacade.EliminarEmpresaAsync(company.CompanyGuid);
        }

        public async Task<SelectedCompany> SelectCompanyByGuidAsync(Guid companyGuid) => await Seleccionar(await GetCompanyAsync(companyGuid));

        public async Task<SelectedCompany> SelectCompanyByDslIdAsync(Guid dslid) => await Seleccionar(await _storageQueryFacade.ObtenerEmpresaPorDSLIDAsync(dslid));

        public async Task<SelectCompanyAndValidate> SelectCompanyAndValidateAsync(Guid companyGuid)
        {
            var selected = await SelectCompanyByGuidAsync(companyGuid);
            var company = selected.CompanyData;
            return new SelectCompanyAndValidate
            {
                companiesData = company,
                selectedCompany = selected,
                // Sin FIEL se niega el acceso; con el mes de recepción en curso, el mes está abierto.
                eAcceso = company == null || !company.TieneFIEL ? IxreNex.Models.eAcceso.Denegado
                    : company.MesRecepcion == DateTime.Now.Month ? IxreNex.Models.eAcceso.MesAbierto : IxreNex.Models.eAcceso.Permitido,
                // La lista que la ventana lee: la empresa seleccionada ({CompanyGuid, RFC, Alias, Data}).
                data = JsonConvert.SerializeObject(company == null ? new object[0] : new[] { new { company.CompanyGuid, company.RFC, company.Alias, company.Data } })
            };
        }

        public Task<bool> ValidateCompanyUniquenessAsync(string rfc, string name) => _storageQueryFacade.ValidateCompanyUniquenessAsync(rfc, name);

        public async Task<CompaniesAndFielData> GetCompanyAndFielAsync(Guid companyGuid, string rfc)
        {
            return new CompaniesAndFielData
            {
                companiesData = await GetCompanyAsync(companyGuid),
                fielRow = await GetFielAsync(companyGuid)
            };
        }

        public async Task<List<FielRow>> GetAllFielsAsync() => (await _storageQueryFacade.ObtenerTodasLasFielsAsync()).ToList();

        public Task<FielRow> GetFielAsync(Guid companyGuid) => _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid);

        public async Task SaveFielAsync(FielRow fiel)
        {
            await _storageFacade.GuardarFielAsync(fiel);
            await _storageFacade.ActualizarTieneFIELAsync(fiel.CompanyGuid, true);
        }

        public Task UpdateFielAsync(FielRow fiel) => _storageFacade.ActualizarFielAsync(fiel);

        public Task DeleteFielAsync(FielRow fiel) => DeleteFielByGuidAsync(fiel.CompanyGuid);

        public async Task DeleteFielByGuidAsync(Guid companyGuid)
        {
            await _storageFacade.EliminarFielAsync(companyGuid);
            await _storageFacade.ActualizarTieneFIELAsync(companyGuid, false);
        }

        public Task<bool> IsCertificateValidAsync(string certData) => SyvaTec.Common.FielValidator.IsCertificateValid(certData);

        private async Task<SelectedCompany> Seleccionar(CompaniesData company)
        {
            return new SelectedCompany
            {
                HasCompany = company != null,
                CompanyData = company,
                CompanyFiel = company == null ? null : await GetFielAsync(company.CompanyGuid)
            };
        }

        private static CompaniesData NuevaEmpresa(string rfc, string nombre, Guid? dslId) => new CompaniesData
        {
            CompanyGuid = Guid.NewGuid(),
            RFC = rfc?.Trim().ToUpper(),
            Nombre = nombre,
            Alias = nombre,
            DSLID = dslId,
            EsActiva = true,
            IncluyeEmitidos = true,
            IncluyeRecibidos = true,
            FechaCreacion = DateTime.Now
        };

        private static FielRow AsignarEmpresa(FielRow fiel, CompaniesData company)
        {
            fiel.CompanyGuid = company.CompanyGuid;
            fiel.RFC = company.RFC;
            // Los nombres de los archivos salen de sus rutas, como al dar de alta la FIEL en la ventana.
            if (string.IsNullOrEmpty(fiel.CertificateName))
                fiel.CertificateName = System.IO.Path.GetFileName(fiel.CertificateFullPath);
            if (string.IsNullOrEmpty(fiel.KeyName))
                fiel.KeyName = System.IO.Path.GetFileName(fiel.KeyFullPath);
            return fiel;
        }
    }
}
