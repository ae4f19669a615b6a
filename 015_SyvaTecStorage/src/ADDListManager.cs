/*
 * Stores pairs of DSLID and RFC in a LiteDB collection, opening a new database from cstring on
 * every call. UpdateBlacklistItem is an upsert keyed on DSLID that trims and upper-cases the RFC
 * before saving it, while the other two methods are marked obsolete as errors, so code calling
 * them won't compile.
 */
using System;
using System.Linq;
using LiteDB;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;

namespace SyvaTec.Storage
{
    public class ADDListManager : DataManager
    {
        public ADDListManager() : base("ADDList")
        {
        }
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public Guid? FindById(Guid Id)
        {
            Guid? ret = null;

            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<ADDList>(_tableName);
                // FindOne returns the first document whose DSLID equals Id, or null if none does.
                ADDList? retValue = col.FindOne(Query.EQ(nameof(ADDList.DSLID), Id));

                if (retValue != null)
                {
                        ret = retValue.DSLID;
                }
            }
            // Returns null when nothing matched, otherwise the DSLID it was asked for.
            return ret;
        }
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void UpdateByDynamic(DownloadReqDocument dataToUpdate)

        {
            using (LiteDatabase db = new LiteDatabase(cstring))
            {
                var col = db.GetCollection<DownloadReqDocument>(_tableName);
                col.Update(dataToUpdate);
            }
        }
        public void UpdateBlacklistItem(ADDList item)
        {
            try
            {
                using (var db = new LiteDatabase(cstring))
                {
                    // Works on raw BsonDocuments, so each update writes back the whole stored
                    // document with only RFC changed.
                    var col = db.GetCollection<BsonDocument>(_tableName);

                    var existing = col.FindOne(Query.EQ(nameof(ADDList.DSLID), item.DSLID));

                    if (existing != null)
                    {
                        // Every document that shares the DSLID is loaded (skip 0, limit
                        // int.MaxValue), so duplicates all get the same RFC.
                        var newType = col.Find(
                            Query.EQ(nameof(ADDList.DSLID), item.DSLID),
                            0,
                            int.MaxValue
                        ).ToList();

                        if (newType.Count > 0)
                        {
                            foreach (var document in newType)
                            {
                                // Writes only when the normalized RFC differs: a stored "ABC"
                                // against the input " abc " becomes "ABC" == "ABC", so nothing is
                                // written.
                                if (document["RFC"] != item.RFC?.Trim().ToUpper())
                                {
                                    document["RFC"] = item.RFC?.Trim().ToUpper();
                                    col.Update(document);
                                }
                            }
                        }
                    }
                    else
                    {
                        var newDocument = new BsonDocument
                        {
                            { nameof(ADDList.DSLID),  item.DSLID },
                            {nameof(ADDList.RFC), item.RFC?.Trim().ToUpper()}
                        };
                        // No _id is supplied, so LiteDB generates one when inserting.
                        col.Insert(newDocument);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only printed, so the caller can't tell whether the upsert succeeded.
                Console.WriteLine("Error en UpdateBlacklistItem: " + ex.Message);
            }
        }

    }
}
