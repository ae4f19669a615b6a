using LiteDB;
using IxreNex.Models.Storage.Datam;
using IxreNex.Models.Storage.Descargas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvaTec.Storage
{
    /// <summary>
    /// ADDList Manager
    /// </summary>
    public class ADDListManager :
       DataManager
    {
        /// <summary>
        /// All entries live in the collection named "ADDList".
        /// </summary>
        public ADDListManager()
            : base("ADDList")
        {
        }

        /// <summary>
        /// 2025/09/14 No tiene referencias
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public Guid? FindById(Guid Id)
        {
            Guid? itemFound = null;
            using (var db = new LiteDatabase(cstring))
            {
                var collection = db
                    .GetCollection<ADDList>(_tableName,
                    BsonAutoId.ObjectId);
                var existingItem = collection
                    .FindOne(Query.EQ("DSLID", Id));
                if (existingItem != null)
                {
                    itemFound = existingItem.DSLID;
                }
            }
            return itemFound;
        }

        /// <summary>
        /// 2025/09/14 No tiene referencias
        /// </summary>
        /// <param name="dataToUpdate"></param>
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void UpdateByDynamic(DownloadReqDocument dataToUpdate)
        {
            using (var db = new LiteDatabase(cstring))
            {
                var collection = db
                    .GetCollection<DownloadReqDocument>(_tableName,
                    BsonAutoId.ObjectId);
                collection.Update(dataToUpdate);
            }
        }

        /// <summary>
        /// Actualiza la ADD List para actualizar o agregar un DSLID
        /// Este método también valida que el item no tengo un RFC diferente en el mismo DSLID
        /// Esto es, varios RFC apuntando al mismo DSLID, si encontramos un RFC diferente al mismo DSLID, 
        /// lo sobreeescribe
        /// </summary>
        /// <param name="item">Blacklist Item</param>
        public void UpdateBlacklistItem(ADDList item)
        {
            // Failures are only written to the console, so the caller never learns that an update
            // was lost.
            try
            {
                using (var db = new LiteDatabase(cstring))
                {
                    var collection = db
                        .GetCollection<BsonDocument>(_tableName,
                        BsonAutoId.ObjectId);
                    var existingItem = collection
                        .FindOne(Query.EQ("DSLID", item.DSLID));

                    // When the DSLID exists, every document with that DSLID gets the new RFC, so
                    // one DSLID always ends up pointing to a single RFC.
                    if (existingItem != null)
                    {
                        // Buscar todos los elementos con el mismo DSLID
                        var itemsToUpdate = collection
                            .Find(Query.EQ("DSLID", item.DSLID))
                            .ToList();

                        if (itemsToUpdate.Count > 0)
                        {
                            foreach (var itemToUpdate in itemsToUpdate)
                            {
                                var currentRFC = itemToUpdate["RFC"];
                                // RFCs are stored trimmed and upper-case; documents already
                                // matching are skipped to avoid needless writes.
                                if (currentRFC == item.RFC?.Trim().ToUpper())
                                    continue;
                                
                                itemToUpdate["RFC"] = item.RFC?.Trim().ToUpper(); // Actualizar solo la mutable

                                collection.Update(itemToUpdate); // Actualiza el registro existente
                            }
                        }
                    }
                    else
                    {
                        // Insertar solo la inmutable si es nueva
                        var newItem = new BsonDocument
                        {
                            { "DSLID", item.DSLID },
                            {"RFC", item.RFC?.Trim().ToUpper() }
                        };

                        collection.Insert(newItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error en UpdateBlacklistItem: " + ex.Message);
            }
        }
    }
}
