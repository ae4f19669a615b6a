/*
 * Base for these storage classes. From a table name and a company key, it resolves which LiteDB
 * file and password to use and builds the connection string, and it makes sure the configured
 * folder exists. Subclasses use _tableName as their collection name and open cstring once per
 * operation.
 */
using System;
using System.IO;
using LiteDB;

namespace SyvaTec.Storage
{
    public class GenericDataManager<T> where T : class
    {
        protected ConnectionString cstring;
        protected string _tableName = string.Empty;
        protected string _companyName = string.Empty;
        private string _location;
        private string _dbName;
        private string _password;
        private string _fullPath;

        /// <summary>
        /// The company key picks the file. An empty string or the Guid.Empty text gives
        /// Descargas.db, "Data" gives Data.db, and any other value such as "abc" gives
        /// Descargas_abc.db. A null key throws on Equals and is rethrown wrapped, like every other
        /// failure here.
        /// </summary>
        public GenericDataManager(string tableName, string companyGuid = "")
        {
            try
            {
                _location = System.Configuration.ConfigurationManager.AppSettings["DbLocation"];
                _companyName = companyGuid;

                if (_companyName.Equals(Guid.Empty.ToString()) || _companyName.Equals(""))
                {
                    _dbName = "Descargas.db";
                    _password = "<DOWNLOADS_DB_PASSWORD>";
                }
                else if (_companyName == "Data")
                {
                    _dbName = "Data.db";
                    _password = "<DATA_DB_PASSWORD>";
                }
                else
                {
                    _dbName = $"Descargas_{_companyName}.db";
                    _password = "<DOWNLOADS_DB_PASSWORD>";
                }

                // The parts are joined with "/". If the DbLocation setting is missing, the null
                // interpolates as empty and the path becomes "/Descargas.db", and the folder check
                // below is skipped.
                _fullPath = $"{_location}/{_dbName}";

                cstring = new ConnectionString($"filename=\"{_fullPath}\";password=\"{_password}\";upgrade=true;Connection=direct;journal=true;");

                // Validar y crear directorio si no existe
                try
                {
                    if (!string.IsNullOrEmpty(_location) && !Directory.Exists(_location))
                    {
                        Directory.CreateDirectory(_location);
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException($"No se pudo crear/acceder al directorio: {_location}", ex);
                }

                var existsDB = File.Exists(_fullPath);

                // This is assigned only after every step above has succeeded. Any exception,
                // including the wrapped directory error, reaches the outer catch and is wrapped
                // again with the table name.
                _tableName = tableName;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Error inicializando GenericDataManager para {tableName}", ex);
            }
        }
        private void InitializeLocalStorage()
        {
            if (File.Exists(cstring.Filename))
            {
                // Open database (or create if doesn't exist)
                using (var db = new LiteDatabase(cstring))
                {
                }
            }
        }
    }
}
