using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Schemas.Storage;
using SyvaTec.Storage;
using IxreNex.ADD;
using IxreNex.ADD.Entities;
using IxreNex.Logger;
using SyvaTec.Add.Client.storageRestServices;

namespace IxreNex.WF.Services
{
    public class CompanyManagementService
    {
        /// <summary>
        /// Evento que se dispara si se da de alta una nueva compañía
        /// desde ADD web
        /// </summary>
        public event CompanyAddedEventHandler NewCompanyAdded;

        private bool IsValidNewCompany(CompaniesData company)
        {
            // Verificar si ya existe alguna compañía con ese RFC dentro de la lista
            var exists = DataRepoManager.Instance.GetAllCompanies().Exists(c => c.RFC == company.RFC);

            return exists == false;
        }

        /// <summary>
        /// Guarda la nueva compañía en la lista de compañías
        /// y se genera un directorio en disco en donde se van a almacenar 
        /// los archivos XML.
        /// </summary>
        /// <param name="company"></param>
        /// <param name="fiel"></param>
        /// <returns></returns>
        private Guid SaveLocalCompany(CompaniesData company, FielRow fiel)
        {
            // Any CompanyGuid already set by the caller is replaced.
            company.CompanyGuid = Guid.NewGuid();
            company.IncluyeRecibidos = true;
            company.IncluyeEmitidos = false;
            // The folder name is the trimmed RFC: DbLocation "C:\Data" and RFC " ABC1 " give
            // "C:\Data\ABC1". If DbLocation is missing from the config, Path.Combine throws.
            company.RutaDescargados = System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["DbLocation"], company.RFC.Trim());
            company.EsActiva = false;
            company.TieneFIEL = fiel is null ? false : true;
            company.EsFavorita = false;
            // The company is saved before the FIEL so that the sync run by UpsertFielCertificate
            // finds it.
            DataRepoManager.Instance.SaveCompany(company);

            // Si se proporcionó una FIEL, verificar si existe o guardarlo
            if (fiel != null)
            {
                // A FIEL that is new is stored with its files; one already stored only has its
                // password checked.
                var existingFiel = DataRepoManager.Instance.GetAllFiels().Where(f => f.Id == fiel.Id).Any();
                if (existingFiel == false)
                {
                    UpsertFielCertificate(fiel);
                }
                else
                {
                    // Si la FIEL ya existe, asegurarse de que la contraseña está encriptada correctamente
                    EnsureFielPasswordIsEncrypted(fiel);
                }
            }
            return company.CompanyGuid;
        }

        private void UpsertFielCertificate(FielRow Fiel)
        {
            var password = Fiel.Password;
            // A password counts as encrypted when Decrypt succeeds on it, so it is encrypted once
            // and never again on a later call.
            if (IsPasswordEncrypted(Fiel.Password) == false)
            {
                password = SyvaTec.Utils.EncryptAndDecrypt.Encrypt(Fiel.Password);
            }

            var fielFromStorage = DataRepoManager.Instance.GetFiel(Fiel.Id);
            if (fielFromStorage != null)
            {
                fielFromStorage.Password = password;
                fielFromStorage.CertificateFullPath = Fiel.CertificateFullPath;
                fielFromStorage.CertificateName = System.IO.Path.GetFileName(Fiel.CertificateFullPath);
                // Both the certificate and key files are read on every upsert, so they must still
                // exist at the stored paths.
                fielFromStorage.CertificateB64 = SyvaTec.Utils.Extensions.FileExtensions.LoadFileToB64(Fiel.CertificateFullPath);
                fielFromStorage.KeyFullPath = Fiel.KeyFullPath;
                fielFromStorage.KeyName = System.IO.Path.GetFileName(Fiel.KeyFullPath);
                fielFromStorage.KeyB64 = SyvaTec.Utils.Extensions.FileExtensions.LoadFileToB64(Fiel.KeyFullPath);

                DataRepoManager.Instance.UpdateFiel(fielFromStorage);
            }
            else
            {
                Fiel.CertificateName = System.IO.Path.GetFileName(Fiel.CertificateFullPath);
                Fiel.KeyName = System.IO.Path.GetFileName(Fiel.KeyFullPath);
                Fiel.CertificateB64 = SyvaTec.Utils.Extensions.FileExtensions.LoadFileToB64(Fiel.CertificateFullPath);
                Fiel.KeyB64 = SyvaTec.Utils.Extensions.FileExtensions.LoadFileToB64(Fiel.KeyFullPath);
                Fiel.Password = password;

                DataRepoManager.Instance.SaveFiel(Fiel);
            }

            // Sincronizar la FIEL con las compañías que la tengan asociada
            SyncFielStatusForCompanies(Fiel.Id);
        }

        private void EnsureFielPasswordIsEncrypted(FielRow fiel)
        {
            // Only a failed decrypt leads to re-encryption, reloading the files and UpdateFiel; a
            // password that decrypts leaves the stored FIEL untouched.
            try
            {
                // Verificar si la contraseña se puede desencriptar correctamente
                var decryptedPassword = SyvaTec.Utils.EncryptAndDecrypt.Decrypt(fiel.Password);
                // Si no se lanza excepción, la contraseña está encriptada correctamente
            }
            catch (Exception)
            {
                // Si falla el desencriptado, significa que no está encriptada o el algoritmo es diferente
                var encryptedPassword = SyvaTec.Utils.EncryptAndDecrypt.Encrypt(fiel.Password);
                fiel.Password = encryptedPassword;

                fiel.CertificateName = System.IO.Path.GetFileName(fiel.CertificateFullPath);
                fiel.CertificateB64 = SyvaTec.Utils.Extensions.FileExtensions.LoadFileToB64(fiel.CertificateFullPath);
                fiel.KeyName = System.IO.Path.GetFileName(fiel.KeyFullPath);
                fiel.KeyB64 = SyvaTec.Utils.Extensions.FileExtensions.LoadFileToB64(fiel.KeyFullPath);

                // Actualizar la FIEL con la contraseña encriptada
                DataRepoManager.Instance.UpdateFiel(fiel);
            }
        }

        private bool IsPasswordEncrypted(string password)
        {
            // Intentar desencriptar la contraseña
            try
            {
                var decryptedPassword = SyvaTec.Utils.EncryptAndDecrypt.Decrypt(password);
                return true; // Si se puede desencriptar, está encriptada
            }
            catch (Exception)
            {
                return false; // Si no se puede desencriptar, no está encriptada
            }
        }

        public CompaniesData CreateCompanyFromFiel(FielRow fiel, string companyName, Guid? dslId)
        {
            CompaniesData storageCompany = null;
            // With a null FIEL nothing is saved and null is returned.
            if (fiel != null)
            {
                storageCompany = new CompaniesData();
                storageCompany.CompanyGuid = Guid.NewGuid();
                storageCompany.RFC = fiel.Id;
                storageCompany.Nombre = companyName;
                storageCompany.EsDescargaAutomatica = false;
                storageCompany.IncluyeRecibidos = true;
                storageCompany.IncluyeEmitidos = false;
                storageCompany.RutaDescargados = System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["DbLocation"], storageCompany.RFC.Trim());
                storageCompany.DSLID = dslId;
                storageCompany.EsActiva = false;
                // TieneFIEL is set here directly, with no sync of other companies sharing the RFC.
                storageCompany.TieneFIEL = true;
                storageCompany.EsFavorita = false;

                DataRepoManager.Instance.SaveCompany(storageCompany);

                EnsureFielPasswordIsEncrypted(fiel);
            }

            return storageCompany;
        }

        public void CreateXMLCompany(Company addCompany, FielRow fiel)
        {
            // Throws if the cloud Id is not a GUID string, before anything is saved.
            var dslId = new Guid(addCompany.Id);
            if (fiel != null)
            {
                CreateCompanyFromFiel(fiel, addCompany.Name, dslId);
            }
            else
            {
                // Without a FIEL the RFC is stored in upper case; the FIEL path stores fiel.Id
                // unchanged.
                var storageCompany = new CompaniesData() 
                {
                    RFC = addCompany.RFC.ToUpper(),
                    Nombre = addCompany.Name,
                    DSLID = dslId,
                    EsDescargaAutomatica = false,
                };

                SaveLocalCompany(storageCompany, null);
            }
            
            // Si se guarda al mismo tiempo que se añade como compañía, 
            // la compañía no tendrá añadidos los datos necesarios
            var blackList = new ADDList()
            {
                DSLID = dslId,
            };
            // Saving the DSLID in the blacklist keeps FindCompaniesMissingInLocal from offering
            // this cloud company again.
            DataRepoManager.Instance.SaveBlackList(blackList);
        }

        internal IEnumerable<Company> FindCompaniesMissingInLocal()
        {
            IADDManager addManager = new ADDManager();
            ADDListManager blackListManager = new ADDListManager();
            var companies = addManager.GetCompanies(true);

            // Lista negra de ADDs
            var blackList = blackListManager.GetAllData();

            // Lista de compañías locales
            var xmlCompanies = DataRepoManager.Instance.GetAllCompanies();
            
            // The query is deferred, so the blacklist and local lists are searched, and each Id is
            // parsed with Guid.Parse, only when the caller enumerates it; an Id that is not a GUID
            // throws at that point. A cloud company is returned only if its Id is in neither list.
            var missingCompanies = companies
                .Where(
                    addc => !(blackList.Select(b => b.DSLID).Contains(System.Guid.Parse(addc.Id))
                    || xmlCompanies.Select(x => x.DSLID).Contains(System.Guid.Parse(addc.Id))));

            return missingCompanies;
        }

        internal void SyncFielStatusForCompanies(string rfc)
        {
            var allCompanies = DataRepoManager.Instance.GetAllCompanies();
            // RFC and FIEL Id are compared exactly and case-sensitively, so an upper-cased RFC
            // does not match a lower-case Id.
            var companiesWithFiel = allCompanies.Where(c => c.RFC == rfc);
            
            // With no matching company nothing is updated.
            if (companiesWithFiel?.Count() > 0)
            {
                foreach (var company in companiesWithFiel)
                {
                    company.TieneFIEL = true;
                    DataRepoManager.Instance.UpdateCompany(company);
                }
            }
        }

        /// <summary>
        /// Desde aquí notifico que se insertó una nueva compañía en la nube
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNewCompanyAdded(CompanyAddedEventArgs e)
        {
            NewCompanyAdded?.Invoke(this, e);
        }

        private void AddManager_CompanyCreated(object sender, CompanyCreatedEventArgs e)
        {
            // Invocar el nuevo evento
            OnNewCompanyAdded(new CompanyAddedEventArgs(e.CompanyData));
        }
    }
}
