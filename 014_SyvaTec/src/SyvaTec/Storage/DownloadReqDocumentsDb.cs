using LiteDB;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxreNex.Models.Storage.Descargasm;

namespace SyvaTec.Storage
{
    public class DownloadReqDocumentsDb : GenericDataManager<DownloadReqDocument>
    {
        public DownloadReqDocumentsDb(string companyGuid) : base("DownloadReqDocuments", companyGuid) { }

        public List<DownloadReqDocument> GetAllData()
        {
            if (File.Exists(cstring.Filename))
            {
                using (var db = new LiteDatabase(cstring))
                {
                    // Untyped collection so Monto can be read and rewritten whatever type it was
                    // stored as.
                    var col = db.GetCollection(_tableName);

                    // Change in V5.0.17, now LiteDB try to convert my 'monto' string into double, need to catch null values and convert them to string.Empty
                    var docs = col.FindAll();

                    foreach (var doc in docs)
                    {
                        bool updateNeeded = false;

                        // Convert and maintain monto as string: get the "Monto" field and convert to string if it's a number, or to empty string if it's null.
                        if (doc.ContainsKey("Monto"))
                        {
                            var montoValue = doc["Monto"];

                            // A numeric Monto is rewritten as text, so 1250.5 becomes "1250.5" in
                            // the current culture's format.
                            if (montoValue.IsNumber)
                            {
                                doc["Monto"] = montoValue.AsDouble.ToString();
                            }
                            else if (montoValue.IsNull)
                            {
                                doc["Monto"] = string.Empty;
                            }

                            // Every document carrying Monto is written back, even when it was
                            // already a string.
                            updateNeeded = true;
                        }

                        if (updateNeeded)
                        {
                            col.Update(doc);
                        }
                    }

                    // Typed read happens only after the rewrite, so every Monto it sees is text.
                    return db.GetCollection<DownloadReqDocument>(_tableName).FindAll().ToList();
                    
                }
            }
            else
            {
                var emptyResult = new List<DownloadReqDocument>();

                return emptyResult;
            }

        }


    }
}
