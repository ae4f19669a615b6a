/*
 * Reads company records from the shared Data.db store through the generic base class, which holds
 * the connection string and the table name. The constructor passes "Data", so the base opens
 * Data.db and uses the Companies collection. GetAllData opens its own short-lived database handle
 * on each call.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Models.Storage.Data;

namespace SyvaTec.Storage
{
    public class CompaniesDataManager : GenericDataManager<CompaniesData>
    {
        public CompaniesDataManager() : base("Companies", "Data")
        {
        }

        [System.Obsolete("2025/09/14 No tiene referencias ", true)]
        public CompaniesData GetData(int Id)
        {
            CompaniesData data = null;
            using (var db = new LiteDatabase(cstring))
            {
                CompaniesData result = null;

                var col = db.GetCollection<CompaniesData>(_tableName, BsonAutoId.Int32);
                result = col.FindOne(Query.EQ("_id", Id));

                if (result != null)
                {
                    data = result;
                }
            }
            return data;
        }

        public List<CompaniesData> GetAllData()
        {

            List<CompaniesData> data = new List<CompaniesData>();

            using (var db = new LiteDatabase(cstring))
            {
                IEnumerable<CompaniesData> results = null;

                var col = db.GetCollection<CompaniesData>(_tableName, BsonAutoId.Int32);
                results = col.FindAll();

                if (results != null)
                {
                    // Records whose RFC is null, empty or only whitespace are dropped. A
                    // collection of three companies where one has RFC "  " yields a list of two,
                    // and an empty collection yields an empty list.
                    data = results.Where(x => !string.IsNullOrWhiteSpace(x.RFC)).ToList();
                }
            }
            return data;
        }
    }
}
