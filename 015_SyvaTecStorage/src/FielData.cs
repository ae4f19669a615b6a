/*
 * Reads FielRow records through the cstring connection string from the collection named by
 * _tableName and returns them as typed objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using LiteDB;
using IxreNex.Models.Storage.Data;

namespace SyvaTec.Storage
{
    public class FIELData: GenericDataManager<FielRow>
    {

        /// <summary>
        /// Passes two fixed strings to the GenericDataManager base constructor.
        /// </summary>
        public FIELData() : base("FIELPath", "Data")
        {
        }

        /// <summary>
        /// This is marked Obsolete with the error flag, so any call is rejected at build time. It
        /// looks up the single row whose _id equals rfc and returns null when none matches.
        /// </summary>
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public FielRow GetData(String rfc)
        {

            FielRow locData = null;

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<FielRow>(_tableName);

                var res = col.FindOne(Query.EQ("_id", rfc));

                if(res != null) 
                {
                    locData = res;
                }

            }

            return locData;
        }

        public List<FielRow> GetAllData() {

            // Starts empty, so the caller gets an empty list rather than null when nothing is
            // read.
            List<FielRow> lstData = new List<FielRow>();

            using (var db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<FielRow>(_tableName);

                var res = col.FindAll();

                if (res != null)
                {
                    lstData = res.ToList();
                }

            }

            return lstData;
        }

    }

}
