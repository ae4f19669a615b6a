/*
 * Returns every row of the FIELPath collection as a list of FielRow objects.
 */
using LiteDB;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Models.Storage.Datam;

namespace SyvaTec.Storage
{
    public class FIELData : GenericDataManager<FielRow>
    {
        public FIELData() : base("FIELPath", "Data") { }

        public List<FielRow> GetAllData()
        {
            var result = new List<FielRow>();

            // Unlike DownloadReqDb, there is no lock and no file check here; opening a missing
            // file creates an empty database.
            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<FielRow>(_tableName);
                var docs = col.FindAll();

                if (docs != null)
                {
                    result = docs.ToList();
                }
            }

            return result;
        }
    }
}
