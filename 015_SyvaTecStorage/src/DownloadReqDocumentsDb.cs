/*
 * Stores download-request documents for one company in a LiteDB collection and reads them back,
 * filtered by download GUID, package id or UUID. Every method opens its own database from the
 * inherited connection string and disposes it before returning, so no connection is kept between
 * calls. GetAllData first rewrites stored Monto values as strings, then loads the typed documents.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Models.Storage.Descargas;

namespace SyvaTec.Storage
{
    public class DownloadReqDocumentsDb : GenericDataManager<DownloadReqDocument>
    {
        /// <summary>
        /// Passes the fixed collection name and the company GUID to the base class; the methods
        /// below use the inherited _tableName as the collection and cstring to open the database.
        /// </summary>
        public DownloadReqDocumentsDb(string companyGuid) : base("DownloadReqDocuments", companyGuid)
        {
        }

        public List<DownloadReqDocument> GetAllData()
        {
            using (var db = new LiteDatabase(cstring))
            {
                // The untyped BsonDocument collection is read here so that a numeric or null Monto
                // can be changed before the typed mapping to DownloadReqDocument is attempted.
                var toUpdate = db.GetCollection(_tableName).FindAll();
                foreach (var item in toUpdate)
                {
                    bool needUpdate = false;
                    if (item.ContainsKey("Monto"))
                    {
                        var monto = item["Monto"];
                        // A number is saved as its double text, so a stored 1500 becomes "1500"; a
                        // null becomes an empty string. A Monto of any other type is kept as it is
                        // but still written back, because needUpdate is set whenever the key
                        // exists.
                        if (monto.IsNumber)
                        {
                            item["Monto"] = monto.AsDouble.ToString();
                        }
                        else if (monto.IsNull)
                        {
                            item["Monto"] = string.Empty;
                        }
                        needUpdate = true;
                    }
                    if (needUpdate) db.GetCollection(_tableName).Update(item);
                }
                // A second read, taken after the updates, so the typed list shows the converted
                // Monto values.
                return db.GetCollection<DownloadReqDocument>(_tableName).FindAll().ToList();
            }
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<DownloadReqDocument> GetAllDataForADD(int count)
        {
            List<DownloadReqDocument> response = new List<DownloadReqDocument>();
            using (var db = new LiteDatabase(cstring))
            {
                // Keeps documents that are PENDIENTE or have ADD set, in the order FindAll yields
                // them, and stops after count items; zero gives an empty list.
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName).FindAll().
                    Where(x => x.EstatusDescarga == IxreNex.Models.ECFDIDownloadStatus.PENDIENTE || x.ADD == true).Take(count);
                if (reponseData != null)
                {
                    response = reponseData.ToList();
                }
            }

            return response;
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<DownloadReqDocument> GetAllDataByGuid(Guid guid)
        {
            var response = new List<DownloadReqDocument>();
            using (var db = new LiteDatabase(cstring))
            {
                // All documents are loaded and filtered in memory, then sorted by emission date
                // with the earliest first.
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName).FindAll().Where(x => x.DownloadGuid == guid).
                    OrderBy(d => d.FechaEmision.Ticks);
                if (reponseData != null)
                {
                    response = reponseData.ToList();
                }
            }

            return response;
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<DownloadReqDocument> GetAllByPackageId(int id)
        {
            var response = new List<DownloadReqDocument>();
            using (var db = new LiteDatabase(cstring))
            {
                // Here the filter goes to LiteDB's Find, and the sorting by emission date runs in
                // memory afterwards.
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName).Find(x => x.PackageId == id).
                    OrderBy(d => d.FechaEmision.Ticks);
                if (reponseData != null)
                {
                    response = reponseData.ToList();
                }
            }
            return response;
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public DownloadReqDocument GetByPackageId(int id, DownloadReqDocument lastDocu = null)
        {
            var response = new DownloadReqDocument();
            using (var db = new LiteDatabase(cstring))
            {
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName).Find(x => x.PackageId == id).
                    OrderBy(d => d.FechaEmision.Ticks);
                if (reponseData != null)
                {
                    // Returns the first document whose FechaEmision is strictly later than
                    // lastDocu's, so documents with the same date are skipped. Returns null when
                    // none is later or the package has no documents, despite the initial new
                    // instance.
                    if (lastDocu != null) response = reponseData.Where(x => DateTime.Compare(x.FechaEmision,lastDocu.FechaEmision)>0).FirstOrDefault();
                    else response = reponseData.FirstOrDefault();
                }
            }
            return response;
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public void UpdateByDynamic(DownloadReqDocument dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName).
                    Update(dataToUpdate);
            }
        }

        public void DeleteDetails(Guid guid)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName);
                // Removes every document for the download GUID; it does nothing when none match.
                reponseData.DeleteMany(x => x.DownloadGuid == guid);
            }
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public Guid CreateNextId()
        {
            // Produces a random GUID without touching the database.
            return Guid.NewGuid();
        }
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public DownloadReqDocument GetByUUID(Guid uuid)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var reponseData = db.GetCollection<DownloadReqDocument>(_tableName).Find(x => x.Uuid == uuid);
                if (reponseData != null)
                {
                    // Returns the first document with the UUID, or null when none matches.
                    return reponseData.FirstOrDefault();
                }
                return null;
            }
        }
    }
}
