/*
 * Gives subclasses one shared LiteDB file plus insert, update and delete helpers for a single
 * named collection. The constructor builds the connection string from the configured folder and
 * makes sure the folder and database file exist before any operation runs. Each helper then opens
 * its own LiteDatabase from that string, works on the collection named by _tableName and disposes
 * the database when the call ends.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace SyvaTec.Storage
{
    public abstract class DataManager
    {

        private string _location;
        private string _dbName;
        private string _password;
        private string _fullPath;

        /// <summary>
        /// Protected so subclasses can run their own queries against the same file with the same
        /// settings.
        /// </summary>
        protected ConnectionString cstring;
        protected string _tableName = String.Empty;

        public DataManager(string tableName)
        {
            _location = ConfigurationManager.AppSettings["DbLocation"];
            _dbName = "Data.db";
            _password = "<DB_PASSWORD>";

            // For example, a DbLocation of C:/data gives C:/data/Data.db. If the setting is absent
            // the location is null, Directory.Exists returns false and CreateDirectory then throws
            // ArgumentNullException.
            _fullPath = _location + "/" + _dbName;

            cstring = new ConnectionString(
                String.Concat(
                    "filename=\"",
                    _fullPath, "\";",
                    "password=\"", _password, "\";",
                    "upgrade=true;",
                    "Connection=Shared;"
                ));

            // The folder must exist first, because opening the database creates the file but not
            // its parent directory.
            if (!Directory.Exists(_location))
            {
                Directory.CreateDirectory(_location);
            }
            if (!File.Exists(_fullPath))
            {
                InitializeLocalStorage();
            }

            // Set last because the initialization above only touches the file, not any collection.
            _tableName = tableName;
        }

        public void Save(dynamic dataToInsert)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection<dynamic>(_tableName).Insert(dataToInsert);
            }
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void SaveBulk<T>(IEnumerable<T> dataToInsert) where T : class
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection<dynamic>(_tableName).InsertBulk(dataToInsert);
            }
        }

        public void Update(dynamic dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<dynamic>(_tableName);

                col.Update(dataToUpdate);
            }
        }

        public void Delete(string Id)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection(_tableName).Delete(Id);
            }
        }

        private void InitializeLocalStorage()
        {
            // Opening and disposing a database with no work in between is enough to create the
            // file on disk.
            using (var db = new LiteDatabase(cstring))
            {

            }
        }
    }
}
