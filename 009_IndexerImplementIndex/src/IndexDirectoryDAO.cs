/*
 * Resolves the Lucene directory for a named index: an Azure storage directory when the scope is
 * WINDOWS_AZURE_CLOUD, otherwise a file-system directory at locationPath/name, but only if that
 * folder exists and already holds an index. When the local check fails it logs a critical entry
 * and returns null, so callers must handle a missing directory.
 */
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Store;
using Lucene.Net.Util;
using System;
using System.IO;
using SaciLog;
using Microsoft.WindowsAzure.Storage;

namespace Indexer.Implement.Index
{
    class IndexDirectoryDAO: Index
    {
        public IndexDirectoryDAO(Index index)
        {
            this.luceneWriterLock = index.luceneWriterLock;
            this.locationPath = index.locationPath;
            this.name = index.name;
        }

        public IndexDirectoryDAO(StringLock luceneWriterLock, string indexName, string indexLocationPath)        
        {
            this.luceneWriterLock = luceneWriterLock;
            this.locationPath = indexLocationPath;
            this.name = indexName;
        }

        public Lucene.Net.Store.Directory GetLuceneDirectory()
        {
            Lucene.Net.Store.Directory results = null;

            if (this.indexScope == Index.IndexScope.WINDOWS_AZURE_CLOUD)
            {
                // The index name serves as the Azure directory name, and the connection string is
                // parsed here, so a malformed one throws rather than yielding null.
                results = new Lucene.Net.Store.Azure.AzureDirectory(CloudStorageAccount.Parse(cloudProvidersStorageConnection), name);  
            }
            else
            {
                string indexPath = Path.Combine(locationPath, name);

                // SearchIndexPath is checked first, so IndexExists is only called on a folder that
                // exists.
                if (SearchIndexPath() != null && Lucene.Net.Index.IndexReader.IndexExists(Lucene.Net.Store.FSDirectory.Open(indexPath)))                
                {
                    results = Lucene.Net.Store.FSDirectory.Open(SearchIndexPath());

                }
                else
                    Logger.Write(new LogEntry("Error: Index not Exists " + indexPath, "Exception", 1, 1, SaciLog.TraceEventType.Critical, "Indexer.GetLuceneDirectory", null));

            }
            return results;
        }

        /// <summary>
        /// Returns null when locationPath/name is missing, which GetLuceneDirectory uses as its
        /// first check.
        /// </summary>
        public DirectoryInfo SearchIndexPath()
        {
            string indexPath = Path.Combine(locationPath, name);
            DirectoryInfo rootIndexPath = new DirectoryInfo(indexPath);

            if (!System.IO.Directory.Exists(indexPath))
                return null;

            return rootIndexPath;
        }

    }
}
