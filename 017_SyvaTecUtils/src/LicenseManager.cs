/*
 * Builds a licence record from a hardware serial, a token from AppKeyGenerator and a
 * remaining-days count from CShellApi, and hands it to an ILicenseStore; reading simply returns
 * what that store holds. The constructor without a store uses a file store whose path comes from
 * the DbLocation setting and the application base directory. Saving gathers the serial, sets the
 * generator's static Cco and isXML values, fetches the token and days, derives a status and writes
 * once. A placeholder record is written instead when the save call throws.
 */
using IxreNex.Models;
using IxreNex.Models.Cliente;
using com.appkey.api;
using System;
using System.Configuration;
using System.Reflection;
using System.Threading.Tasks;
using SyvaTec.Utils.Licensing;

namespace SyvaTec.Utils
{
    public class LicenseManager
    {
        private readonly bool _contabilidad;
        private readonly ProductType _productType;
        private readonly ILicenseStore _store;

        private const string DEMO_SERIAL = "DEMO";

        public LicenseManager(eAcceso acceso, ProductType type, ILicenseStore store)
        {
            // Only eAcceso.Contabilidad sets this flag; it later decides the generator's isXML
            // value.
            _contabilidad = acceso == eAcceso.Contabilidad;
            _productType = type;
            // A null store is rejected here, so every later read or write can use _store without a
            // check.
            _store = store ?? throw new ArgumentNullException(nameof(store));
        }

        /// <summary>
        /// Keeps the licence in the file that ResolveLicensePath gives for the DbLocation setting.
        /// </summary>
        public LicenseManager(eAcceso acceso, ProductType type)
            : this(acceso, type, new LicenseFileStore(ResolveLicensePath(ConfigurationManager.AppSettings["DbLocation"], AppDomain.CurrentDomain.BaseDirectory)))
        {
        }

        public void Crear(string version)
        {
            try
            {
                // Only an exception raised by this call itself reaches the catch below and turns
                // into the placeholder record.
                SaveLicenseData(version);
            }
            catch
            {
                WriteDummy();
            }
        }

        public async Task<LicenseInfo> ReadLicenseAsync()
        {
            return await _store.ReadAsync();  // Usa el store abstraído
        }

        private async Task SaveLicenseData(string version)
        {
            try
            {
                string serial = GetHardwareSerial();
                // These static generator settings are assigned just before UpdateToken is called,
                // so they hold the values of the most recent save.
                AppKeyGenerator.Cco = version;
                AppKeyGenerator.isXML = (_contabilidad ? 1 : 0) == 1;
                string token = await AppKeyGenerator.UpdateToken(_productType);
                int days = GetLicenseDays();
                // A null or empty token gives "EXPIRED" and is stored as "", while any other token
                // gives "ACTIVE".
                string status = string.IsNullOrEmpty(token) ? "EXPIRED" : "ACTIVE";

                LicenseInfo info = new LicenseInfo
                {
                    Token = token ?? "",
                    Serial = serial,
                    DaysRemaining = days,
                    LastUpdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    Status = status,
                    Version = version
                };

                _store.Write(info);  // Usa el store abstraído
            }
            catch (Exception ex)
            {
                // The failure is logged with the method name and message, then rethrown so the
                // caller sees it.
                IxreNex.Common.ExceptionManager.ManageException(ex,
                    MethodBase.GetCurrentMethod()?.ToString() + $"SaveLicenseData" + ex.Message, "");
                throw;
            }
        }

        private void WriteDummy()
        {
            try
            {
                // The placeholder has no serial, version "0.0.0" and the same -9999 days value
                // that GetLicenseDays returns on failure; any error while writing it is ignored.
                LicenseInfo info = new LicenseInfo
                {
                    Token = "",
                    DaysRemaining = -9999,
                    LastUpdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    Status = "DUMMY",
                    Version = "0.0.0"
                };

                _store.Write(info);  // Usa el store abstraído
            }
            catch
            {

            }
        }

        private string GetHardwareSerial()
        {
            try
            {
                CShellApi api = new CShellApi();
                string serial;
                int result = api.querySerial(out serial);
                // The serial counts only when the query returns 0 and the text is non-empty;
                // otherwise, or on an exception, "DEMO" is used.
                if (result == 0 && !string.IsNullOrEmpty(serial))
                    return serial;
            }
            catch { }
            return DEMO_SERIAL;
        }

        private int GetLicenseDays()
        {
            try
            {
                CShellApi api = new CShellApi();
                // Any exception from the API gives -9999 rather than failing the save.
                return api.getLicenseRemainingDays();
            }
            catch
            {
                return -9999;
            }
        }


        /// <summary>
        /// Resuelve la ruta absoluta del archivo de licencia.
        /// </summary>
        /// <param name="dbLocation">
        /// Ubicación de la base de datos configurada.
        /// </param>
        /// <param name="baseDirectory">
        /// Directorio base de la aplicación.
        /// </param>
        /// <returns>Ruta absoluta del archivo de licencia.</returns>

        internal static string ResolveLicensePath(string dbLocation, string baseDirectory)

        {

            // The path rules themselves live in LicensePathResolver; this method only passes both
            // inputs on.
            var resolver = new SyvaTec.Utils.Licensing.LicensePathResolver(dbLocation, baseDirectory);

            return resolver.Resolve();

        }
    }
}
