/*
 * Contract for a store with string keys that takes dynamic payloads for Save and Update.
 */
using System.Collections.Generic;

namespace SyvaTec.Storage.Interfaces
{
    public interface ILocalStorage
    {
        object GetData (string Id);
        void Save(dynamic dataToSave);
        void Delete(string RFC);
        void Update(dynamic dataToUpdate);

        List<dynamic> GetAllData();
    }
}
