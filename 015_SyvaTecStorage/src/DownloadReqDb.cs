/*
 * Stores and reads DownloadRequest records in a LiteDB collection named "DownloadRequests", built
 * on GenericDataManager. Each call opens its own LiteDatabase on the inherited connection string
 * and disposes it before returning. GetAllData and SaveData take one static lock shared by every
 * instance. All the other methods are marked Obsolete with error set to true, so any call to them
 * fails to compile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using IxreNex.Models.Storage.Descargas;

namespace SyvaTec.Storage
{
    public class DownloadReqDb : GenericDataManager<DownloadRequest>
    {
        /// <summary>
        /// Static, so reads and saves from different instances, even for different companies, wait
        /// on each other.
        /// </summary>
        private static readonly object _dbLock = new object();

        /// <summary>
        /// Passes the fixed collection name and the company key to the base class, which supplies
        /// cstring and _tableName.
        /// </summary>
        public DownloadReqDb(string companyGuid) : base("DownloadRequests", companyGuid)
        {
        }

        public List<DownloadRequest> GetAllData()
        {
            // Starts as an empty list so callers get an empty result rather than null when nothing
            // is stored.
            List<DownloadRequest> list = new List<DownloadRequest>();
            lock (_dbLock)
            {
                using (LiteDatabase db = new LiteDatabase(cstring))
                {
                    // With Int32 auto-id, inserted documents get sequential integer _id values.
                    var dataCollection = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32);
                    var values = dataCollection.FindAll();
                    if (values != null)
                    {
                        list = values.ToList(); ;
                    }
                }
            }
            return list;

        }
        public void SaveData(DownloadRequest request)
        {
            lock (_dbLock)
            {
                // Save is inherited; taking the lock here keeps it from overlapping a GetAllData
                // read in this process.
                this.Save(request);
            }
        }


        [Obsolete("2025/09/14 No tiene referencias ",true)]
        public List<DownloadRequest> GetAllByRFC(string rfc)
        {
            var list = new List<DownloadRequest>();

            using (var db = new LiteDatabase(cstring))
            {
                // Reads every document and filters in memory, then sorts by FechaSolicitud ticks
                // so the newest request comes first.
                var result = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32)
                    .FindAll()
                    .Where(x => x.Rfc == rfc)
                    .OrderByDescending(d =>
                    {
                        DateTime fecha = d.FechaSolicitud;
                        return fecha.Ticks;
                    });

                if (result != null)
                {
                    list = result.ToList();
                }
            }

            return list;
        }


        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<DownloadRequest> GetAllByCompany(string guidCompany)
        {
            var list = new List<DownloadRequest>();

            using (var db = new LiteDatabase(cstring))
            {
                // Compares against Guid.ToString(), which gives the lowercase hyphenated form, so
                // an uppercase or braced guidCompany string matches nothing.
                var result = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32)
                    .FindAll()
                    .Where(x => x.GuidCompany.ToString() == guidCompany)
                    .OrderByDescending(d =>
                    {
                        DateTime fecha = d.FechaSolicitud;
                        return fecha.Ticks;
                    });

                if (result != null)
                {
                    list = result.ToList();
                }
            }

            return list;
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public DownloadRequest GetRequestById(int id)
        {
            DownloadRequest result = null;
            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                var dataCollecction = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32);
                // FindById gives null for an unknown id, so result stays null in that case.
                var data = dataCollecction.FindById(id);
                if (data != null)
                {
                    result = data;
                }
            }
            return result;
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void UpdateByDynamic(DownloadRequest dataToUpdate)
        {
            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                var dataCollecction = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32);
                // Update matches on the document's _id; an item not already stored is not
                // inserted.
                dataCollecction.Update(dataToUpdate);
            }
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public int CreateNextId()
        {
            // Used only when the collection is empty; otherwise the highest stored _id plus one is
            // returned, e.g. 57 gives 58.
            Int32 _id = 2019;
            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                var dataCollecction = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32);
                if (dataCollecction.Count() > 0)
                {
                    _id = dataCollecction.Max("_id").AsInt32 + 1;

                }
            }

            return _id;
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public DownloadRequest GetData(Guid Id)
        {
            dynamic result = null;
            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                var dataCollecction = db.GetCollection<DownloadRequest>(_tableName, BsonAutoId.Int32);
                // Takes the first document whose DownloadGuid equals Id, leaving result null if
                // none matches.
                var data = dataCollecction.FindOne(Query.EQ("DownloadGuid", Id));
                if (data != null)
                {
                    result = data;
                }
            }
            return result;
        }


    }
}
