/*
 * Base class for storing one named collection in a LiteDB file, Data.db, in the folder set by the
 * DbLocation app setting. The constructor builds the connection string and creates the folder, and
 * the file when it is missing. Save, Update and Delete each open and dispose their own
 * LiteDatabase on that string, so no connection stays open between calls.
 */
using LiteDB;
using System.Configuration;
using System.IO;
using SyvaTec.Storage.Interfaces;

namespace SyvaTec.Storage
{
    public abstract class DataManager 
    {
        private string _location;
        private string _dbName;
        private string _password;
        private string _fullPath;
        protected ConnectionString cstring;
        protected string _tableName = string.Empty;

        public DataManager(string tableName)
        {
            _location = ConfigurationManager.AppSettings["DbLocation"];
            _dbName = "Data.db";
            _password = "<DB_PASSWORD>";
            _fullPath = _location + "/"+ _dbName;
            // A Shared connection lets several LiteDatabase instances open the same file, and
            // Upgrade lets LiteDB upgrade an older file format when it opens it.
            cstring = new ConnectionString { Filename = $@"{_fullPath}", Password = _password, Upgrade = true, Connection = ConnectionType.Shared };

            if (!Directory.Exists(_location))
            {
                Directory.CreateDirectory(_location);
            }

            if (!File.Exists(_fullPath))
            {
                // Opening a LiteDatabase on a missing file creates that file, so this call only
                // has to open and dispose one.
                InitializeLocalStorage();
            }

            _tableName = tableName;
        }

        public void Save(dynamic dataToInsert)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<object>(_tableName);
                col.Insert(dataToInsert);
            }
        }

        public void Update(dynamic dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<object>(_tableName);
                col.Update(dataToUpdate);
            }
        }        

        public void Delete(string Id)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection(_tableName);
                // The string is converted to a BsonValue id, so only a document whose _id is that
                // same string will match.
                col.Delete(Id);
            }
        }

        private void InitializeLocalStorage()
        {
            using (var db = new LiteDatabase(cstring))
            {
                // Configuración inicial de la base de datos
            }
        }
    }
}
