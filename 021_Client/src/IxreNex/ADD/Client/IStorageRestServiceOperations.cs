/*
 * Declares the contract of a storage REST client: add or update documents from file paths, change
 * metadata and references, look documents up by identifier, list responsible applications and read
 * storage details. Zip export and the schema operations are asynchronous.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using SyvaTec.Add.Schemas;
using SyvaTec.Add.Schemas.AddDocument;
using SyvaTec.Add.Schemas.Reference;
using SyvaTec.Add.Schemas.Storage;

namespace IxreNex.ADD.Client
{
    public interface IStorageRestServiceOperations
    {
        Response AddDocument(string filePath);
        Response AddOtherDocument(string filePath);
        Task<string> GetExportUuidsToZip(string folderPath, List<Guid> guiddocs);
        void UpdateDocument(string guiddoc, string filePath);
        ResponseDocs GetDocumentInfo(string guiddoc);
        ResponseDocs GetDocumentGUID(string uuid);
        void UpdateReferences(InputArrayReference data);
        void UpdateMetadataDocument(string guiddoc, MetadataDocument metadata);
        List<string> GetListResponsibleApp();
        StorageInfo GetStorageInfo();
        /// <summary>
        /// The tuple pairs a value with an error response; progress arrives as an int, and a second
        /// callback receives a string.
        /// </summary>
        Task<(ActualizaresquemaAction value, storageRestServices.ErrorResponse error)> Actualizaresquema(string guidEmpresa, bool isUnique, Action<int> progressCallback, Action<string> DisableCompanyCallback);
        /// <summary>
        /// Returns the same value-and-error tuple shape, without a progress callback.
        /// </summary>
        Task<(ValidaesquemaAction value, storageRestServices.ErrorResponse error)> Validaesquema(string guidEmpresa, Action<string> DisableCompanyCallback);
    }
}
