using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using IxreNex.Logger;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using DataAccess = IxreNex.Models.DataAccess;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Estado global del programa que leen el visor y las descargas: la empresa seleccionada, los
    /// valores de la configuración y las banderas de la descarga.
    /// </summary>
    public static class Global
    {
        public static GlobalDataStore DataStore { get; } = new GlobalDataStore();

        /// <summary>
        /// Empresa activa en el ADD.
        /// </summary>
        public static ActiveCompany ActiveCompanyRow { get; } = new ActiveCompany();

        /// <summary>
        /// El usuario que abre el visor.
        /// </summary>
        public static string DefaultClientIdentifier => Environment.UserName;

        /// <summary>
        /// Carpeta de las plantillas de documentos, junto al programa.
        /// </summary>
        public static string TemplatePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");

        /// <summary>
        /// Hay una descarga en el servidor remoto; aquí no hay servidor remoto.
        /// </summary>
        public static bool dummyAuth_WithCloudSuccess { get; set; }

        /// <summary>
        /// Las filas de descargas sin conexión se marcan como cancelables.
        /// </summary>
        public static bool DownloadOfflineIsEnabled { get; set; }

        /// <summary>
        /// Un valor de la configuración del programa (appSettings); default si no está.
        /// </summary>
        public static T Get<T>(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (value == null)
            {
                return default;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static void Log(string message)
        {
            Logger.Logger.WriteLog(LoggerType.Informacion, message, MethodBase.GetCurrentMethod(), null);
        }

        /// <summary>
        /// Deja en la bitácora las aperturas del visor de la empresa seleccionada.
        /// </summary>
        public static void Save()
        {
            DataAccess.Company company = DataStore.SelectedCompanyRow;
            if (company != null)
            {
                Log($"Visor abierto para {company.TaxCode}: {company.Launched.Count} vez/veces.");
            }
        }
    }

    public class ActiveCompany
    {
        public object IdADD { get; set; }
        public string IdAdd { get; set; }
    }

    /// <summary>
    /// Los datos de la empresa seleccionada en la ventana y de su FIEL.
    /// </summary>
    public class GlobalDataStore
    {
        private SelectedCompany _selected;

        public Guid SelectedCompanyGUID { get; private set; }

        public DataAccess.Company SelectedCompanyRow { get; private set; }

        public DataAccess.Company selectedCompanyRow => SelectedCompanyRow;

        public void Select(SelectedCompany company)
        {
            _selected = company;
            CompaniesData data = company?.CompanyData;
            SelectedCompanyGUID = data?.CompanyGuid ?? Guid.Empty;
            SelectedCompanyRow = data == null ? null : new DataAccess.Company
            {
                CompanyGuid = data.CompanyGuid,
                TaxCode = data.RFC,
                GuidFIEL = data.CompanyGuid,
                DbPath = data.RutaDescargados
            };
        }

        public DataAccess.Company RecoverCompany(Guid companyGuid)
        {
            return SelectedCompanyRow != null && SelectedCompanyRow.CompanyGuid == companyGuid ? SelectedCompanyRow : null;
        }

        /// <summary>
        /// La FIEL de la empresa seleccionada: número de serie del certificado, RFC y si es de
        /// persona física (RFC de 13 caracteres); null si no tiene.
        /// </summary>
        public FielData RecoverFromFielGuid(Guid fielGuid)
        {
            FielRow fiel = _selected?.CompanyFiel;
            if (fiel == null || SelectedCompanyGUID != fielGuid || !File.Exists(fiel.CertificateFullPath))
            {
                return null;
            }
            var certificate = new X509Certificate2(File.ReadAllBytes(fiel.CertificateFullPath));
            string rfc = fiel.RFC ?? _selected.CompanyData?.RFC ?? string.Empty;
            return new FielData
            {
                SerialNumber = certificate.SerialNumber,
                RFC = rfc,
                RepresentativeType = rfc.Length == 13 ? ERepresentativeType.Pronoun : ERepresentativeType.Moral
            };
        }
    }

    public class FielData
    {
        public string SerialNumber { get; set; }
        public string RFC { get; set; }
        public ERepresentativeType RepresentativeType { get; set; }
    }
}
