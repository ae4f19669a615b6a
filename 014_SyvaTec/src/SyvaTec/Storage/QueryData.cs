/*
 * Reads and writes query records in the "DataQuery" collection through LiteDB's untyped
 * BsonDocument API, returning each record as a boxed value tuple of its fields. Reads open their
 * own connection through the inherited cstring. Save first stamps a new id from CreateNextId and
 * then hands the object to the base class. Callers must unbox to exactly the tuple shape each
 * reader builds, because GetAllData and GetData build different shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C = IxreNex.Models;
using LiteDB;
using SyvaTec.Storage.Interfaces;

namespace SyvaTec.Storage
{
    public class QueryData : DataManager, ILocalStorage
    {
        public QueryData()
            : base("DataQuery")
        { }

        /// <summary>
        /// Returns one boxed 15-field tuple per stored document, in FindAll order. Each tuple holds
        /// the int _id followed by fourteen string fields, ending with ModificationDate. An empty
        /// collection yields an empty list.
        /// </summary>
        public List<object> GetAllData()
        {
            List<object> data = new List<object>();
            using (var db = new LiteDB.LiteDatabase(cstring))
            {
                var col = db.GetCollection("DataQuery");

                var queryData = col.FindAll();
                if (queryData != null)
                {
                    foreach (var value in queryData)
                    {
                        (int, string, string, string, string, string,
                                string, string, string, string, string,
                                string, string, string, string) calendarInfo =
                            ((int)value["_id"].AsInt32,
                                                            value["Rfc"].AsString,
                                                            value["DownloadGUID"].AsString,
                                                            (value["Fecha"].AsString),
                                                            value["Hora"].AsString,
                                                            value["FechaInicial"].AsString,
                                                            value["FechaFinal"].AsString,
                                                            value["Estado"].AsString,
                                                            value["TipoDocumento"].AsString,
                                                            value["Error"].AsString,
                                                            value["RfcReceptor"].AsString,
                                                            value["EstadoComprobante"].AsString,
                                                            value["TipoComprobante"].AsString,
                                                            value["Directorio"].AsString,
                                                            value["ModificationDate"].AsString);

                        data.Add(calendarInfo);
                    }
                }
            }

            return data;
        }

        public object GetData(string Id)
        {
            object calendarInfo = null;
            using (var db = new LiteDB.LiteDatabase(cstring))
            {
                var col = db.GetCollection("DataQuery");
                // Id must be integer text, since int.Parse throws on anything else. When nothing
                // matches, the result stays null.
                var queryData = col.FindOne(Query.EQ("_id", int.Parse(Id)));

                if (queryData != null)
                {
                    // This shape has 14 fields and leaves out ModificationDate, so casting the
                    // result to GetAllData's 15-field tuple type fails.
                    calendarInfo = ((int)queryData["_id"].AsInt32,
                                                            queryData["Rfc"].AsString,
                                                            queryData["DownloadGUID"].AsString,
                                                            (queryData["Fecha"].AsString),
                                                            queryData["Hora"].AsString,
                                                            queryData["FechaInicial"].AsString,
                                                            queryData["FechaFinal"].AsString,
                                                            queryData["Estado"].AsString,
                                                            queryData["TipoDocumento"].AsString,
                                                            queryData["Error"].AsString,
                                                            queryData["RfcReceptor"].AsString,
                                                            queryData["EstadoComprobante"].AsString,
                                                            queryData["TipoComprobante"].AsString,
                                                            queryData["Directorio"].AsString);
                }
            }

            return calendarInfo;
        }

        /// <summary>
        /// Because the parameter is dynamic, any object with a writable Id member is accepted. The
        /// member is only bound when this line runs.
        /// </summary>
        public void Save(dynamic dataToInsert)
        {
            dataToInsert.Id = CreateNextId();
            base.Save(dataToInsert);
        }

        /// <summary>
        /// Gives 1 for an empty collection and otherwise the largest _id plus one. With ids 1, 2
        /// and 5 stored, the result is 6, so ids freed by deletions are not reused.
        /// </summary>
        public int CreateNextId()
        {
            int nMaxId = 1;
            using (var db = new LiteDB.LiteDatabase(cstring))
            {
                var col = db.GetCollection("DataQuery");
                var countQ = col.Count();
                if (countQ > 0)
                {
                    nMaxId = (int)col.Max("_id").AsInt32 + 1;
                }
            }

            return nMaxId;
        }
    }
}
