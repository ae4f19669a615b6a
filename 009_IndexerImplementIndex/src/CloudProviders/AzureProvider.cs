/*
 * Stores documents as blobs in Azure Storage and lists the account's containers, all from the one
 * connection string kept by the constructor. Each method parses that string again and builds its
 * own blob client, so nothing is cached between calls and a malformed string only fails once a
 * method runs. UploadBlob first makes sure a container named after the index exists, then writes
 * the text into it under the DOCUMENTS_DIRECTORY_NAME prefix.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Indexer.Implement.Index.CloudProviders
{
    class AzureProvider
    {
        string storageConnectionString;
        string DOCUMENTS_DIRECTORY_NAME = "docs";

        /// <summary>
        /// Notes:
        /// https://github.com/Azure-Samples/storage-introduction-to-blob-storage-and-cdn/tree/master/C%23
        /// http://azure.microsoft.com/en-us/documentation/articles/storage-dotnet-how-to-use-blobs/
        /// </summary>
        public AzureProvider(string storageConnectionString)
        {
            this.storageConnectionString = storageConnectionString;            
        }


        public void UploadBlob(string indexName, string fileName, string body)
        {
            CloudBlobClient blobClient = CloudStorageAccount.Parse(storageConnectionString).CreateCloudBlobClient();
            // Runs before the blob reference is taken so the upload never targets a missing
            // container; when the container already exists this does nothing.
            containerCreateIfNotExists(indexName);
            // The blob name is DOCUMENTS_DIRECTORY_NAME, a backslash and fileName, so fileName
            // "a.txt" becomes "docs\a.txt" inside the index container.
            CloudBlockBlob blockBlob = blobClient.GetContainerReference(indexName).GetBlockBlobReference(DOCUMENTS_DIRECTORY_NAME + "\\" + fileName);
            // UTF-8 encoding keeps accented and other non-ASCII characters intact
            // on upload.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(body));

            blockBlob.UploadFromStream(stream);
        }

        /// <summary>
        /// Create New Container If Not Exists
        /// http://msdn.microsoft.com/en-us/library/azure/jj717762.aspx#container-properties
        /// </summary>
        public void containerCreateIfNotExists(string containerName)
        {
            CloudStorageAccount storageAccount = CloudStorageAccount.Parse(storageConnectionString);
            CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
            CloudBlobContainer container = blobClient.GetContainerReference(containerName);
            container.CreateIfNotExists();
        }


        public List<string> ListContainers()
        {
            List<string> containersNames = new List<string>();

            // Enumerates every container in the storage account and keeps only its name.
            foreach (var container in CloudStorageAccount.Parse(storageConnectionString).CreateCloudBlobClient().ListContainers())
            {
                containersNames.Add(container.Name);
            }

            return containersNames;
        }
    }
}
