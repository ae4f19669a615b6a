/*
 * Reads every stored download request for a company under a process-wide lock. It returns an empty
 * list when the database file doesn't exist yet.
 */
using LiteDB;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxreNex.Models.Storage.Descargasm;

namespace SyvaTec.Storage
{
    public class DownloadReqDb : GenericDataManager<DownloadRequest>
    {
        // Static object to lock database
        private static readonly object _dbLock = new object();

        public DownloadReqDb(string companyGuid) : base("DownloadRequests", companyGuid) { }

        public List<DownloadRequest> GetAllData()
        {
            var result = new List<DownloadRequest>();

            // The lock is static, so calls to this method are serialized across all DownloadReqDb
            // instances, but it guards only this method.
            lock (_dbLock)
            {
                if (File.Exists(cstring.Filename))
                {
                    using (var db = new LiteDatabase(cstring))
                    {
                        var col = db.GetCollection<DownloadRequest>(_tableName);
                        var docs = col.FindAll();

                        if (docs != null)
                        {
                            // ToList runs the query before the using block disposes the database.
                            result = docs.ToList();
                        }
                    }
                }
            }

            return result;

        }
    }
}
