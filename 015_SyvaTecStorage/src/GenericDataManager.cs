/*
 * Wraps a LiteDB file as a typed collection store, which concrete managers subclass with a table
 * name and a company key. The constructor resolves the file path from the DbLocation app setting
 * and the key, builds one connection string, ensures the folder exists, and creates the file if it
 * is absent. Every later method opens a fresh LiteDatabase with that string, works on the
 * _tableName collection, and disposes it. Errors during setup are rethrown as
 * InvalidOperationException, with the original error as the inner exception.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace SyvaTec.Storage
{
    public class GenericDataManager<T> where T : class
    {
        private string _location;
        private string _dbName;
        private string _password;
        private string _fullPath;

        /// <summary>
        /// Built once in the constructor and reused by every subclass query. It opens the file in
        /// direct mode with journaling, and upgrade=true lets LiteDB upgrade an older file format
        /// when it opens it.
        /// </summary>
        protected ConnectionString cstring;
        protected string _tableName;
        protected string _companyName;

        public GenericDataManager(string tableName, string companyGuid = "")
        {
            _tableName = string.Empty;
            _companyName = string.Empty;

            try
            {
                _location = ConfigurationManager.AppSettings["DbLocation"];
                _companyName = companyGuid;

                // A null key makes Equals throw, and the outer catch wraps that error. A key of
                // "Data" reaches the second branch only because it is neither blank nor the
                // empty-GUID string.
                if (_companyName.Equals(Guid.Empty.ToString()) || _companyName.Equals(""))
                {
                    _dbName = "Descargas.db";
                    _password = "<DESCARGAS_DB_PASSWORD>";
                }
                else if (_companyName == "Data")
                {
                    _dbName = "Data.db";
                    _password = "<DATA_DB_PASSWORD>";
                }
                else
                {
                    _dbName = $"Descargas_{_companyName}.db";
                    _password = "<DESCARGAS_DB_PASSWORD>";
                }

                _fullPath = $"{_location}/{_dbName}";

                cstring = new ConnectionString($"filename=\"{_fullPath}\";password=\"{_password}\";upgrade=true;Connection=direct;journal=true;");

                try
                {
                    // A missing or empty DbLocation skips folder creation. A failure here is
                    // wrapped once with the directory message and then again by the outer catch.
                    if (!string.IsNullOrEmpty(_location) && !Directory.Exists(_location))
                    {
                        Directory.CreateDirectory(_location);
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException($"No se pudo crear/acceder al directorio: {_location}", ex);
                }

                // Opening LiteDatabase creates the file, so this step runs only when the file is
                // absent and leaves an existing database untouched.
                if (!File.Exists(_fullPath))
                {
                    InitializeLocalStorage();
                }

                _tableName = tableName; 
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Error inicializando GenericDataManager para {tableName}", ex);
            }
        }

        public void Save(T dataToInsert)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection<T>(_tableName, BsonAutoId.Int32).Insert(dataToInsert);
            }
        }

        /// <summary>
        /// This method declares its own type parameter T, which hides the class's T. Items of any
        /// type are therefore accepted and inserted into the same table.
        /// </summary>
        public void SaveBulk<T>(IEnumerable<T> dataToInsert)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection<T>(_tableName, BsonAutoId.Int32).InsertBulk(dataToInsert);
            }
        }

        public void Update(T dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection<T>(_tableName, BsonAutoId.Int32).Update(dataToUpdate);
            }
        }

        /// <summary>
        /// All items are updated through one open database. Each Update is a separate call whose
        /// bool result is ignored, so an item with no matching _id is skipped silently and is not
        /// inserted.
        /// </summary>
        public void UpdateBulk(List<T> dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<T>(_tableName, BsonAutoId.Int32);
                foreach (var item in dataToUpdate)
                {
                    col.Update(item);
                }
            }
        }

        /// <summary>
        /// Each overload deletes the document whose _id equals the given value. A Guid or string
        /// matches only documents whose _id was stored as that same type.
        /// </summary>
        public void Delete(Guid Id)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection(_tableName, BsonAutoId.Int32).Delete(Id);
            }
        }
        public void Delete(int Id)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection(_tableName, BsonAutoId.Int32).Delete(Id);
            }
        }
        public void Delete(string Id)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection(_tableName, BsonAutoId.Int32).Delete(Id);
            }
        }

        private void InitializeLocalStorage()
        {
            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                // Esto se hace para inicializar el archivo
            }
        }

        /// <summary>
        /// Errors while deleting are written to the console and not rethrown, so callers get no
        /// signal about the outcome. The next LiteDatabase opened with cstring creates a new, empty
        /// file.
        /// </summary>
        public void DeleteDatabase()
        {
            try 
            {
                if (File.Exists(_fullPath))
                {
                    File.Delete(_fullPath);
                }
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
        }
    }
}
