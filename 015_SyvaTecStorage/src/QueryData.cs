/*
 * Stores query records in the DataQuery collection of the shared database and reads them back as
 * anonymous objects. Save gives each new record an integer id one above the highest existing _id,
 * then hands it to the base insert. GetAllData and GetData read raw BsonDocuments and copy named
 * fields into anonymous types, so callers only receive object and need reflection or dynamic to
 * read the values. Members marked Obsolete with the error flag cannot be called from built code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using SyvaTec.Storage.Interfaces;


namespace SyvaTec.Storage
{
    /// <summary>
    /// The collection name is fixed to DataQuery through the base constructor.
    /// </summary>
    public class QueryData : DataManager, ILocalStorage
    {
        /// <summary>
        /// The constructor itself carries the error-level Obsolete flag, so code that writes new
        /// QueryData() does not build.
        /// </summary>
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public QueryData() : base("DataQuery") { }

        public List<object> GetAllData()
        {
            List<object> listRequestedData = new List<object>();

            using (var db = new LiteDatabase(cstring))
            {
                // The collection is untyped, so each row is a BsonDocument and its fields are read
                // by name.
                IEnumerable<BsonDocument> result = db.GetCollection(_tableName).FindAll();

                if (result != null)
                {
                    foreach (var doc in result)
                    {
                        // _id is read with AsInt32, which matches the integer ids that
                        // CreateNextId produces. The remaining fields are read as strings.
                        var newData = new
                        {
                            Id = doc["_id"].AsInt32,
                            Rfc = doc["Rfc"].AsString,
                            DownloadGUID = doc["DownloadGUID"].AsString,
                            Fecha = doc["Fecha"].AsString,
                            Hora = doc["Hora"].AsString,
                            FechaInicial = doc["FechaInicial"].AsString,
                            FechaFinal = doc["FechaFinal"].AsString,
                            Estado = doc["Estado"].AsString,
                            TipoDocumento = doc["TipoDocumento"].AsString,
                            Error = doc["Error"].AsString,
                            RfcReceptor = doc["RfcReceptor"].AsString,
                            EstadoComprobante = doc["EstadoComprobante"].AsString,
                            TipoComprobante = doc["TipoComprobante"].AsString,
                            Directorio = doc["Directorio"].AsString,
                            ModificationDate = doc["ModificationDate"].AsString
                        };

                        listRequestedData.Add(newData);
                    }
                }
            }

            return listRequestedData;
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<object> GetAllByRFC(string rfc)
        {
            List<object> listRequestedData = new List<object>();

            using (var db = new LiteDatabase(cstring))
            {
                IEnumerable<BsonDocument> result = db.GetCollection(_tableName).FindAll();

                if (result != null)
                {
                    foreach (var doc in result)
                    {
                        // This reads a different shape from GetAllData: RequestDate, From and To
                        // are read as DateTime and DownloadGuid as a Guid, and each is then turned
                        // into a string.
                        var newData = new
                        {
                            Id = doc["_id"].AsInt32,
                            Rfc = doc["Rfc"].AsString,
                            RequestDate = doc["RequestDate"].AsDateTime.ToString(),
                            From = doc["From"].AsDateTime.ToString(),
                            To = doc["To"].AsDateTime.ToString(),
                            EDownloadStatus = doc["EDownloadStatus"].AsString,
                            Type = doc["_type"].AsString,
                            DownloadGuid = doc["DownloadGuid"].AsGuid.ToString()
                        };

                        listRequestedData.Add(newData);
                    }
                }
            }

            return listRequestedData;
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<object> GetAllDataByRfc(string rfc)
        {
            List<object> listRequestedData = new List<object>();

            using (var db = new LiteDatabase(cstring))
            {
                IEnumerable<BsonDocument> result = db.GetCollection(_tableName).FindAll();

                if (result != null)
                {
                    foreach (var doc in result)
                    {
                        var newData = new
                        {
                            Id = doc["_id"].AsInt32,
                            Rfc = doc["Rfc"].AsString,
                            DownloadGUID = doc["DownloadGUID"].AsString,
                            Fecha = doc["Fecha"].AsString,
                            Hora = doc["Hora"].AsString,
                            FechaInicial = doc["FechaInicial"].AsString,
                            FechaFinal = doc["FechaFinal"].AsString,
                            Estado = doc["Estado"].AsString,
                            TipoDocumento = doc["TipoDocumento"].AsString,
                            Error = doc["Error"].AsString,
                            RfcReceptor = doc["RfcReceptor"].AsString,
                            EstadoComprobante = doc["EstadoComprobante"].AsString,
                            TipoComprobante = doc["TipoComprobante"].AsString,
                            Directorio = doc["Directorio"].AsString,
                            ModificationDate = doc["ModificationDate"].AsString
                        };

                        listRequestedData.Add(newData);
                    }
                }
            }

            return listRequestedData;
        }

        public object GetData(string Id)
        {
            object Data = null;

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection(_tableName);

                // int.Parse turns the string key into the integer form that _id is stored in. For
                // example, "12" becomes 12, a non-numeric string throws FormatException before the
                // lookup, and null throws ArgumentNullException.
                var res = col.FindOne(Query.EQ("_id", int.Parse(Id)));

                // When no document matches, Data stays null and the caller receives null.
                if (res != null)
                {
                    // This projection leaves out ModificationDate, which GetAllData includes.
                    Data = new
                    {
                        Id = res["_id"].AsInt32,
                        Rfc = res["Rfc"].AsString,
                        DownloadGUID = res["DownloadGUID"].AsString,
                        Fecha = res["Fecha"].AsString,
                        Hora = res["Hora"].AsString,
                        FechaInicial = res["FechaInicial"].AsString,
                        FechaFinal = res["FechaFinal"].AsString,
                        Estado = res["Estado"].AsString,
                        TipoDocumento = res["TipoDocumento"].AsString,
                        Error = res["Error"].AsString,
                        RfcReceptor = res["RfcReceptor"].AsString,
                        EstadoComprobante = res["EstadoComprobante"].AsString,
                        TipoComprobante = res["TipoComprobante"].AsString,
                        Directorio = res["Directorio"].AsString
                    };
                }
            }

            return Data;
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void UpdateByDynamic(dynamic dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<dynamic>(_tableName);

                col.Update(dataToUpdate);
            }
        }

        /// <summary>
        /// Save is not virtual in DataManager, so this method hides it instead of overriding it. A
        /// call made through a DataManager-typed reference skips the id assignment.
        /// </summary>
        public void Save(dynamic dataToInsert)
        {
            // The assignment is bound at runtime, so the object must accept an Id member or the
            // dynamic binder throws. The cast on the following call binds it to DataManager.Save;
            // without the cast, the dynamic argument would resolve back to this method and
            // recurse.
            dataToInsert.Id = CreateNextId();

            ((DataManager)this).Save(dataToInsert);
        }

        /// <summary>
        /// Create the next Id for insering the next data.
        /// </summary>
        /// <returns></returns>
        public int CreateNextId()
        {
            // This starting value covers an empty collection, so the first record gets id 1.
            int nextId = 1;

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<dynamic>(_tableName);
                // For example, with _id values 1, 2 and 5 the maximum is 5 and the next id is 6.
                // Gaps left by deletes are never reused.
                if (col.Count() > 0)
                { nextId = col.Max("_id").AsInt32 + 1; }
            }

            return nextId;
        }
    }
}
