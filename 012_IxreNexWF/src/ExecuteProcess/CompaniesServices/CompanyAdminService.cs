/*
 * Creates company records and the FIEL credential rows tied to them in the shared DataRepoManager
 * store. A company comes either from a FIEL, whose Id becomes the RFC, or from an ADD Company, and
 * its download folder is DbLocation joined with the trimmed RFC. FIEL passwords are encrypted only
 * when decryption fails, and saving a FIEL through InsertFiel flags every company with that RFC as
 * having one. CreateXMLCompany records each handled DSLID in the ADD list, which
 * ReviewMissingADDCompany uses with stored DSLIDs to leave out companies already handled.
 */
namespace IxreNex.WF.ExecuteProcess.CompaniesServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Configuration;
    using SyvaTec.Storage;
    using IxreNex.ADD;
    using IxreNex.ADD.Entities;
    using IxreNex.Common;
    using IxreNex.Common.Enums;
    using IxreNex.Logger;
    using IxreNex.Schemas;
    using IxreNex.Schemas.Storage;
    using IxreNex.XmlDownload;
    using IxreNex.XmlDownload.PlatformCFDI.Entities;
    using SyvaTec.Utils;
    using SyvaTec.Utils.Extensions;
    using IxreNex.WF.ExecuteProcess.Logger;

    public class CompanyAdminService
    {
        public event NewCompanyAddedEventHandler NewCompanyAdded;

        protected virtual void OnNewCompanyAdded(NewCompanyAddedEventArgs e)
        {
            NewCompanyAdded?.Invoke(this, e);
        }

        /// <summary>
        /// True only when no stored company has exactly this RFC; the comparison is case-sensitive,
        /// so "abc" and "ABC" count as different.
        /// </summary>
        private bool IsValidNewCompany(CompaniesData company)
        {
            var exist = DataRepoManager.Instance.GetAllCompanies().Exists(c => c.RFC == company.RFC);
            return exist == false;
        }

        /// <summary>
        /// Overwrites any CompanyGuid already set, forces both download directions and sets
        /// TieneFIEL by whether a FIEL was passed. A FIEL Id not yet stored goes through
        /// InsertFiel, which also flags same-RFC companies; a known one only gets its password
        /// encrypted if still plain.
        /// </summary>
        private Guid InsertCompanyXML(CompaniesData company, FielRow fiel)
        {
            company.CompanyGuid = Guid.NewGuid();
            company.IncluyeRecibidos = true;
            company.IncluyeEmitidos = true;
            // Example: DbLocation C:\Data and RFC " ABC " give C:\Data\ABC; a null RFC throws on
            // Trim.
            company.RutaDescargados = Path.Combine(ConfigurationManager.AppSettings["DbLocation"], company.RFC.Trim());
            company.EsActiva = true;
            company.TieneFIEL = fiel != null;
            company.EsFavorita = false;
            DataRepoManager.Instance.SaveCompany(company);

            if (fiel != null)
            {
                if (DataRepoManager.Instance.GetAllFiels().Where(f => f.Id == fiel.Id).Any() == false)
                {
                    InsertFiel(fiel);
                }
                else
                {
                    EncryptFielPassword(fiel);
                }
            }

            return company.CompanyGuid;
        }

        /// <summary>
        /// Re-raises an ADD creation event as NewCompanyAdded, passing its CompanyData through
        /// unchanged.
        /// </summary>
        private void AddManager_CompanyCreated(object sender, CompanyCreatedEventArgs e)
        {
            OnNewCompanyAdded(new NewCompanyAddedEventArgs(e.CompanyData));
        }

        /// <summary>
        /// Encrypts the password only if Decrypt fails on it, so an encrypted value isn't encrypted
        /// twice. If a FIEL with this Id is stored, that row is updated and the passed object keeps
        /// its original password; otherwise the passed object itself is filled and saved. Both
        /// branches read the certificate and key files into Base64 from the given paths.
        /// </summary>
        private void InsertFiel(FielRow Fiel)
        {
            string encryptedPassword = Fiel.Password;
            bool encrypted = IsEncrypted(Fiel.Password);
            if (!encrypted)
            {
                encryptedPassword = EncryptAndDecrypt.Encrypt(Fiel.Password);
            }
            var dbFiel = DataRepoManager.Instance.GetFiel(Fiel.Id);
            if (dbFiel != null)
            {
                dbFiel.Password = encryptedPassword;
                dbFiel.CertificateFullPath = Fiel.CertificateFullPath;
                dbFiel.CertificateName = Path.GetFileName(Fiel.CertificateFullPath);
                dbFiel.CertificateB64 = FileExtensions.LoadFileToB64(Fiel.CertificateFullPath);
                dbFiel.KeyFullPath = Fiel.KeyFullPath;
                dbFiel.KeyName = Path.GetFileName(Fiel.KeyFullPath);
                dbFiel.KeyB64 = FileExtensions.LoadFileToB64(Fiel.KeyFullPath);
                DataRepoManager.Instance.UpdateFiel(dbFiel);
            }
            else
            {
                Fiel.CertificateName = Path.GetFileName(Fiel.CertificateFullPath);
                Fiel.KeyName = Path.GetFileName(Fiel.KeyFullPath);
                Fiel.CertificateB64 = FileExtensions.LoadFileToB64(Fiel.CertificateFullPath);
                Fiel.KeyB64 = FileExtensions.LoadFileToB64(Fiel.KeyFullPath);
                Fiel.Password = encryptedPassword;
                DataRepoManager.Instance.SaveFiel(Fiel);
            }

            //Una vez que se guardó el nuevo FIEL, tenemos que actualizar las empresas que compartían el mismo RFC
            UpdateCompaniesWithSameRFC(Fiel.Id);
        }

        /// <summary>
        /// A successful Decrypt is taken to mean the password is already encrypted, and then
        /// nothing is written. Only when decryption throws are the password encrypted, certificate
        /// and key reloaded and the row updated; companies sharing the RFC are not touched here.
        /// </summary>
        private void EncryptFielPassword(FielRow fiel)
        {
            try
            {
                var desencrypted = EncryptAndDecrypt.Decrypt(fiel.Password);
            }
            catch (Exception ex)
            {
                //significa que todavia no está encriptada
                var encryptedPassword = EncryptAndDecrypt.Encrypt(fiel.Password);
                fiel.Password = encryptedPassword;
                fiel.CertificateName = Path.GetFileName(fiel.CertificateFullPath);
                fiel.CertificateB64 = FileExtensions.LoadFileToB64(fiel.CertificateFullPath);
                fiel.KeyName = Path.GetFileName(fiel.KeyFullPath);
                fiel.KeyB64 = FileExtensions.LoadFileToB64(fiel.KeyFullPath);
                DataRepoManager.Instance.UpdateFiel(fiel);
            }
        }

        /// <summary>
        /// Any exception from Decrypt, whatever its cause, counts as not encrypted.
        /// </summary>
        private bool IsEncrypted(string password)
        {
            try
            {
                var decrypted = EncryptAndDecrypt.Decrypt(password);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null and saves nothing when fiel is null. The RFC is the FIEL Id as given, not
        /// upper-cased, and automatic download is on. The FIEL only goes through
        /// EncryptFielPassword, so it is updated rather than saved as new.
        /// </summary>
        public CompaniesData ConvertFIELToCompany(FielRow fiel, string companyName, Guid? dslId)
        {
            CompaniesData company = null;
            if (fiel != null)
            {
                company = new CompaniesData();
                company.CompanyGuid = Guid.NewGuid();
                company.RFC = fiel.Id;
                company.Nombre = companyName;
                company.EsDescargaAutomatica = true;
                company.IncluyeRecibidos = true;
                company.IncluyeEmitidos = true;
                company.RutaDescargados = Path.Combine(ConfigurationManager.AppSettings["DbLocation"], company.RFC.Trim());
                company.DSLID = dslId;
                company.EsActiva = true;
                company.TieneFIEL = true;
                company.EsFavorita = false;
                DataRepoManager.Instance.SaveCompany(company);
                EncryptFielPassword(fiel);
            }
            return company;
        }

        /// <summary>
        /// addCompany.Id must be a GUID string, or the Guid constructor throws before anything is
        /// saved. Without a FIEL the RFC is upper-cased, automatic download is off and TieneFIEL
        /// ends up false.
        /// </summary>
        public void CreateXMLCompany(Company addCompany, FielRow fiel)
        {
            Guid companyDsl = new Guid(addCompany.Id);
            if (fiel != null)
            {
                ConvertFIELToCompany(fiel, addCompany.Name, companyDsl);
            }
            else
            {
                CompaniesData company = new CompaniesData();
                company.RFC = addCompany.RFC.ToUpper();
                company.Nombre = addCompany.Name;
                company.DSLID = companyDsl;
                company.EsDescargaAutomatica = false;
                InsertCompanyXML(company, null);
            }
            // Recording the DSLID keeps ReviewMissingADDCompany from offering this company again.
            ADDList blackData = new ADDList { DSLID = companyDsl };
            DataRepoManager.Instance.SaveBlackList(blackData);
        }


        /// <summary>
        /// Keeps ADD companies whose Id, parsed as a GUID, is neither in the ADD list nor a stored
        /// company's DSLID. The query is deferred: it runs, and Guid.Parse can throw on a non-GUID
        /// Id, only when the caller enumerates it.
        /// </summary>
        internal IEnumerable<Company> ReviewMissingADDCompany()
        {
            var manager = new ADDManager();
            var blackListManager = new ADDListManager();
            var companies = manager.GetCompanies();
            var blackList = blackListManager.GetAllData();
            var xmlCompanies = DataRepoManager.Instance.GetAllCompanies();
            var companiesSelect = companies.Where(addc =>
                !blackList.Select(b => b.DSLID).Contains(Guid.Parse(addc.Id)) &&
                !xmlCompanies.Select(x => x.DSLID).Contains(Guid.Parse(addc.Id)));
            return companiesSelect;
        }

        /// <summary>
        /// Sets TieneFIEL and saves every stored company whose RFC equals rfc exactly
        /// (case-sensitive); with no match nothing is written.
        /// </summary>
        internal void UpdateCompaniesWithSameRFC(string rfc)
        {
            var companies = DataRepoManager.Instance.GetAllCompanies();
            var companiesWithSameRFC = companies.Where(c => c.RFC.Equals(rfc));
            if (companiesWithSameRFC != null && companiesWithSameRFC.Count() > 0)
            {
                foreach (var company in companiesWithSameRFC)
                {
                    company.TieneFIEL = true;
                    DataRepoManager.Instance.UpdateCompany(company);
                }
            }
        }
    }
}
