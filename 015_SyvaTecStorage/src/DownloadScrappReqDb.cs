/*
 * Lists the scraping download requests kept in the DownloadScrappRequests collection of Data.db.
 * The generic base supplies the connection string, the table name and the insert, update and
 * delete operations.
 */
using LiteDB;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Models.Storage.Data;

namespace SyvaTec.Storage
{
    public class DownloadScrappReqDb : GenericDataManager<DownloadScrappRequest>
    {
        public DownloadScrappReqDb() :base("DownloadScrappRequests", "Data") { }

        public List<DownloadScrappRequest> GetAll()
        {
            List<DownloadScrappRequest> data = new List<DownloadScrappRequest>();

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<DownloadScrappRequest>(_tableName, BsonAutoId.Int32);
                IEnumerable<DownloadScrappRequest> results = null;
                results = col.FindAll();

                if (results != null)
                {
                    // The rows are materialized before the database is disposed at the end of the
                    // using block. An empty collection returns an empty list, not null.
                    data = results.ToList();
                }
            }

            return data;
        }

        
        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public DownloadScrappRequest GetData(int id)
        {
            DownloadScrappRequest data = null;
            using (var db = new LiteDatabase(cstring))
            {
                DownloadScrappRequest result = null;

                var col = db.GetCollection<DownloadScrappRequest>(_tableName, BsonAutoId.Int32);
                result = col.FindById(id);

                if (result != null)
                {
                    data = result;
                } 
            }
            return data;        
        }
    }
}
