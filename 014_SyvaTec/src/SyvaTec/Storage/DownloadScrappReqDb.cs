/*
 * Reads every scraping download request from the "DownloadScrappRequests" collection of the shared
 * Data.db file, opening a fresh LiteDB connection on each call and returning the results as a
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using SyvaTec.Storage;
using C = IxreNex.Models.Storage.Datam;
using D = IxreNex.Models.Storage.Descargasm;

namespace SyvaTec.Storage
{
    public class DownloadScrappReqDb : GenericDataManager<C.DownloadScrappRequest>
    {
        public DownloadScrappReqDb()
            : base("DownloadScrappRequests", "Data")
                { }

        public List<C.DownloadScrappRequest> GetAll()
        {
            var requests = new List<C.DownloadScrappRequest>();
            // No file-existence check is made first, so this opens LiteDB even when Data.db is
            // absent.
            using (var db = new LiteDB.LiteDatabase(cstring))
            {
                var col = db.GetCollection<C.DownloadScrappRequest>(_tableName);
                var queriesNew = col.FindAll();
                if (queriesNew != null)
                {
                    requests = queriesNew.ToList();
                }
            }

            return requests;
        }
    }
}
