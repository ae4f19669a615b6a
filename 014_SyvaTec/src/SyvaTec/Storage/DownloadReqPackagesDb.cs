/*
 * Reads every download-request package stored in one company's own database file.
 * GenericDataManager names that file Descargas_{companyGuid}.db, or Descargas.db for an empty or
 * all-zero GUID, and each call opens its own connection.
 */
using System.Collections.Generic;
using System.Linq;
using SyvaTec.Storage;
using C = IxreNex.Models.Storage.Descargasm;

namespace SyvaTec.Storage
{
    public class DownloadReqPackagesDb : GenericDataManager<C.DownloadReqPackage>
    {
        public DownloadReqPackagesDb(string companyGuid)
            : base("DownloadReqPackages", companyGuid)
                { }

        public List<C.DownloadReqPackage> GetAll()
        {
            var requests = new List<C.DownloadReqPackage>();
            // When the file does not exist yet, an empty list is returned without opening LiteDB
            // at all.
            if (System.IO.File.Exists(cstring.Filename))
            {
                using (var db = new LiteDB.LiteDatabase(cstring))
                {
                    var col = db.GetCollection<C.DownloadReqPackage>(_tableName);
                    var queriesNew = col.FindAll();
                    if (queriesNew != null)
                    {
                        requests = queriesNew.ToList();
                    }
                }
            }

            return requests;
        }
    }
}
