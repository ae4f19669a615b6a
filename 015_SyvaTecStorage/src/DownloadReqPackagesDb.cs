/*
 * Stores download request packages in a per-company LiteDB file, chosen by the company key given
 * to the base constructor. Callers can read every package, remove the packages that share a
 * download GUID, or compute the next free integer id from the largest stored one. Each method
 * opens and disposes its own LiteDatabase, so no handle stays open between calls.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace SyvaTec.Storage
{
    public class DownloadReqPackagesDb : GenericDataManager<DownloadReqPackage>
    {
        /// <summary>
        /// The base maps this key to a file. A blank key or the string form of Guid.Empty gives
        /// Descargas.db, "Data" gives Data.db, and any other key such as "abc" gives
        /// Descargas_abc.db.
        /// </summary>
        public DownloadReqPackagesDb(string companyGuid) : base("DownloadReqPackages", companyGuid)
        {
        }

        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public List<DownloadReqPackage> GetByDownloadGuid(Guid guid)
        {
            List<DownloadReqPackage> data = new List<DownloadReqPackage>();

            using (var db = new LiteDatabase(cstring))
            {
                IEnumerable<DownloadReqPackage> results =
                    db.GetCollection<DownloadReqPackage>(_tableName, BsonAutoId.Int32)
                    .FindAll()
                    .Where(x => x.DownloadGuid == guid);

                if (results != null)
                {
                    data = results.ToList();
                }
            }

            return data;
        }

        [System.Obsolete("2025/09/11 No tiene referencia  parese que no se usa", true)]
        public DownloadReqPackage GetByStatus(EDownloadProgress status, DownloadReqPackage lastPackage = null)
        {
            List<DownloadReqPackage> data = new List<DownloadReqPackage>();

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<DownloadReqPackage>(_tableName, BsonAutoId.Int32);
                IEnumerable<DownloadReqPackage> results = null;
                if (lastPackage != null)
                {
                    results = col.FindAll().
                        Where(x => x.EstatusDescarga == (int)status && DateTime.Compare(x.FechaSolicitud, lastPackage.FechaSolicitud) > 0);
                }
                else
                {
                    results = col.FindAll().
                        Where(x => x.EstatusDescarga == (int)status);
                }

                if (results != null)
                {
                    data = results.ToList();
                }
            }

            return data.FirstOrDefault();
        }

        public List<DownloadReqPackage> GetAll()
        {
            List<DownloadReqPackage> data = new List<DownloadReqPackage>();

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<DownloadReqPackage>(_tableName, BsonAutoId.Int32);
                IEnumerable<DownloadReqPackage> results = null;                
                // FindAll is lazy, so ToList must run inside the using block. If it ran after the
                // block, the query would read from a database that has already been disposed.
                results = col.FindAll();

                if (results != null)
                {
                    data = results.ToList();
                }
            }

            return data;
        }

        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public void UpdateByDynamic(DownloadReqPackage dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                db.GetCollection<DownloadReqPackage>(_tableName, BsonAutoId.Int32)
                    .Update(dataToUpdate);
            }
        }

        public void DeletePackage(Guid guid)
        {
            using (var db = new LiteDatabase(cstring))
            {
                // Every package whose DownloadGuid equals the given GUID is removed, so one call
                // can delete several rows. A GUID with no matches deletes nothing.
                db.GetCollection<DownloadReqPackage>(_tableName, BsonAutoId.Int32)
                    .DeleteMany(x => x.DownloadGuid == guid);
            }
        }

        /// <summary>
        /// Returns one more than the largest _id, or 1 when the collection is empty. With ids 1, 2
        /// and 7 stored it returns 8, so gaps left by deletes are not reused.
        /// </summary>
        public int CreateNextId()
        {
            int nextId = 1;

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<DownloadReqPackage>(_tableName, BsonAutoId.Int32);

                // The Count check sends an empty collection straight to the default of 1, so Max
                // is only read when at least one _id exists.
                if (col.Count() != 0)
                {
                    var maxId = col.Max("_id");
                    nextId = maxId.AsInt32 + 1;
                }
            }

            return nextId;
        }
    }
}
