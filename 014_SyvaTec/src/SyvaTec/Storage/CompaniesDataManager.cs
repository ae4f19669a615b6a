/*
 * Lists company records from the "Companies" collection of the shared Data.db file, which
 * GenericDataManager picks for the "Data" key, opening a new LiteDB connection on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C = IxreNex.Models.Storage.Datam;
using LiteDB;
using D = IxreNex.Models;
using SyvaTec.Models;

namespace SyvaTec.Storage
{
    public class CompaniesDataManager : GenericDataManager<C.CompaniesData>
    {
        public CompaniesDataManager()
        : base("Companies", "Data")
        { }

        public List<C.CompaniesData> GetAllData()
        {
            List<C.CompaniesData> data = new List<C.CompaniesData>();
            using (var db = new LiteDB.LiteDatabase(cstring))
            {
                var col = db.GetCollection<C.CompaniesData>(_tableName);
                var queryData = col.FindAll();

                if (queryData != null)
                {
                    // Records with a null, empty or whitespace RFC are dropped, so callers only
                    // see companies that have an RFC.
                    data = queryData.Where(x => !String.IsNullOrWhiteSpace(x.RFC)).ToList();
                }
            }

            return data;
        }
    }
}
