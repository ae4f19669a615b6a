/*
 * Keeps each index's IndexMetadata inside the index itself, as one document whose "metadata" field
 * holds "meta" followed by the DataContract XML. Reading searches that field with a wildcard and
 * deserializes the hit. Writing first reads the old record, deletes it, writes the new one through
 * an IndexWriter, then updates the IndexManagement index so it lists the guid. For a guid seen for
 * the first time, it also refreshes the stored folder hash. indexScope and
 * cloudProvidersStorageConnection are copied onto each helper DAO, so they all reach the same
 * storage.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Lucene.Net.Analysis.Standard;
using SaciLog;


namespace Indexer.Implement.Index
{
    public class IndexMetadataDAO : Index
    {
        /// <summary>
        /// Field name and value prefix of the metadata document. Reading strips the prefix before
        /// deserializing, and the delete pattern is built from the same pair.
        /// </summary>
        private string METADATA = "metadata";
        private string PREFIX = "meta";
        public IndexMetadataDAO(StringLock luceneWriterLock, string indexDirectory)
        {
            this.luceneWriterLock = luceneWriterLock;
            this.indexDirectory = indexDirectory;
        }

        public IndexMetadata GetMetadataIndex(string guid)
        {
            return GetMetadataIndexByPath(indexDirectory, guid);
        }
        /// <summary>
        /// Runs the quoted query "metadata:meta*" against the index named guid under IndexPath and
        /// deserializes each row after dropping the prefix. For example, "meta&lt;IndexMetadata…"
        /// becomes "&lt;IndexMetadata…". If several rows come back, the last one wins. No match or
        /// any error gives null, and errors are logged as warnings.
        /// </summary>
        public IndexMetadata GetMetadataIndexByPath(string IndexPath, string guid)
        {

            IndexMetadata indexMetadata = null;
            IndexSearchDAO indexSearchDAO = new IndexSearchDAO(IndexPath, guid);
            indexSearchDAO.indexScope = indexScope;
            indexSearchDAO.cloudProvidersStorageConnection = cloudProvidersStorageConnection;
            string q = "\"" + METADATA + ":" + PREFIX + "*\"";
            try
            {
                foreach (string str in indexSearchDAO.Search(q, null, true, METADATA).rows)
                {
                    indexMetadata = str.Substring(PREFIX.Length, str.Length - PREFIX.Length).Deserialize<IndexMetadata>();
                }
            }
            catch (Exception ex)
            {
                SaciLog.Logger.Write(new SaciLog.LogEntry("GetMetadataIndex:" + ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Warning, "Indexer", null));
            }
       

            return indexMetadata;
        }

        public void SetMetadataIndex(IndexMetadata indexMetadata)
        {
            try
            {
                // Must be read before DelMetadataIndex removes the record, because the old version
                // and synchronized values are carried over below.
                IndexMetadata im = GetMetadataIndex(indexMetadata.guid);
               
                // DelMetadataIndex logs and swallows its own errors, so a failed delete does not
                // stop the new record from being written.
                DelMetadataIndex(indexMetadata);
                IndexFileDAO indexFileDao = new IndexFileDAO(luceneWriterLock);
                indexFileDao.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;
                indexFileDao.indexScope = indexScope;
                indexFileDao.name = indexMetadata.guid;
                indexFileDao.locationPath = indexDirectory;

                Lucene.Net.Store.Directory indexDir = new IndexDirectoryDAO(indexFileDao).GetLuceneDirectory();
                using (IndexWriter writer = indexFileDao.CreateIndexWrite(indexDir))
                {
                    writer.SetMergePolicy(new LogDocMergePolicy(writer));
                    writer.MergeFactor = 5;
                  
                    indexMetadata.timeStamp = DateTime.Now;
                    // For a new record synchronized starts at the default DateTime, and it is
                    // inherited only when an old record exists; timeStamp always records this
                    // write.
                    indexMetadata.synchronized = new DateTime();
                    if (im != null)
                    {
                        if (indexMetadata.version == null || indexMetadata.version == "" || indexMetadata.version == "0.0.0.0")
                        {
                            indexMetadata.version = im.version;
                        }
                        indexMetadata.synchronized = im.synchronized;
                    }
                    // The "meta" prefix makes this value match the wildcard used both for reading
                    // and for deleting.
                    IndexFileDAO.WriteField(writer, METADATA, PREFIX + indexMetadata.Serialize(), luceneWriterLock, indexFileDao.name);
                    writer.Commit();
                    writer.Dispose();
                }

                // Runs only after the commit above, once the new record has been written.
                ReindexDAO reindexDAO = new ReindexDAO(this);
                reindexDAO.UpdateISMBack(indexMetadata.guid);

                UpdateIndexManagement(indexMetadata);


            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Switches this instance's locationPath and name to the IndexManagement index, so the term
        /// DAOs created here write there, and the change stays on the instance after the call. For
        /// a guid that is already listed, it rewrites the alias (when set), version and
        /// accessibility one term at a time, then returns early without touching the folder hash. A
        /// new guid is added as a document holding only its guid. The folder hash is then
        /// recomputed and stored on the document that carries the hash field.
        /// </summary>
        private void UpdateIndexManagement(IndexMetadata indexMetadata)
        {

            this.locationPath = indexDirectory;
            this.name = IndexManager.NAME;

            IndexTermDAO indexTermDAO = new IndexTermDAO(this);

            List<UpdatedBulkTerm> term = new List<UpdatedBulkTerm>();

            if (HasIndex(indexMetadata))
            {
                if (indexMetadata.alias != null)
                {
                    UpdatedBulkTerm oddGuid = new UpdatedBulkTerm("guid", indexMetadata.guid, new Term("alias", indexMetadata.alias));
                    term.Add(oddGuid);
                    indexTermDAO.UpdateTerms(term, "IndexManagement");
                    term.Clear();
                }
                if (indexMetadata.version != null)
                {
                    UpdatedBulkTerm oddGuid = new UpdatedBulkTerm("guid", indexMetadata.guid, new Term("version", indexMetadata.version));
                    term.Add(oddGuid);
                    indexTermDAO.UpdateTerms(term, "IndexManagement");
                    term.Clear();
                }
                // Written on every update, since an enum always has a value.
                string accessibility = indexMetadata.accessibility.ToString();
                UpdatedBulkTerm odd = new UpdatedBulkTerm("guid", indexMetadata.guid, new Term("accessibility", accessibility));
                term.Add(odd);
                indexTermDAO.UpdateTerms(term, "IndexManagement");
                term.Clear();
                return;
            }
            else
            {
                List<IndexTerm> lstTerm = new List<IndexTerm>();
                lstTerm.Add(new IndexTerm("guid", indexMetadata.guid));
                List<List<IndexTerm>> lstTerms = new List<List<IndexTerm>>();
                lstTerms.Add(lstTerm);
                indexTermDAO.SetTerms(lstTerms);
            }



            // Reached only for newly registered guids. IndexManagerDAO reads indexDirectory, the
            // root that holds the index folders.
            IndexManagerDAO indexManagerDAO = new IndexManagerDAO(this);
            IndexTermDAO indexTermHashDAO = new IndexTermDAO(this);
            string directoryHash = indexManagerDAO.GetFolderHash();
            List<UpdatedBulkTerm> term2 = new List<UpdatedBulkTerm>();
            string exeptedGuid = GetIndexManagerGuid();
            term2.Add(new UpdatedBulkTerm("guid", exeptedGuid, new Term(IndexManager.HASH_TERM_NAME, directoryHash)));
            indexTermHashDAO.UpdateTerms(term2, "IndexManagement");

        }

        /// <summary>
        /// Finds the management document that carries the hash field. Rows are JSON arrays of
        /// IndexTerm, and the guid from the last row seen is returned.
        /// </summary>
        private string GetIndexManagerGuid()
        {
            IndexSearchDAO iISMDAO = new IndexSearchDAO(this);
            // ver se o documento jah existe
            var lst1 = iISMDAO.Search("\"" + IndexManager.HASH_TERM_NAME + ":*\"",null,false);

            string exeptedGuid = "";

            foreach (string str in lst1.rows)
            {

                List<IndexTerm> lstTerms = Newtonsoft.Json.JsonConvert.DeserializeObject<List<IndexTerm>>(str);
                foreach (IndexTerm term in lstTerms)
                {
                    if (term.Name == "guid")
                    { 
                        exeptedGuid = term.Value;
                    }
                }
            }
            return exeptedGuid;
        }

        /// <summary>
        /// Searches the management index for an exact guid term; any hit means the guid is already
        /// listed.
        /// </summary>
        private bool HasIndex(IndexMetadata indexMetadata)
        {
            IndexSearchDAO indexISMDAO = new IndexSearchDAO(this);
            var lst = indexISMDAO.Search("\"guid:" + indexMetadata.guid + "\"",null,false);
            return lst.rows.Count > 0;
        }

        /// <summary>
        /// Removes the metadata document, then calls UpdateISMBack. Exceptions from either step are
        /// logged as warnings and not rethrown.
        /// </summary>
        public void DelMetadataIndex(IndexMetadata indexMetadata)
        {
            try
            {
                _deleteMetadataIndex(indexMetadata);
                ReindexDAO reindexDAO = new ReindexDAO(this.luceneWriterLock, this.indexDirectory);
                reindexDAO.UpdateISMBack(indexMetadata.guid);
            }
            catch (Exception ex)
            {
                SaciLog.Logger.Write(new SaciLog.LogEntry("DelMetadataIndex:" + ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Warning, "Indexer", null));
            }
        }
        /// <summary>
        /// Deletes through IndexFileDAO using the unquoted pattern "metadata:meta*", built from the
        /// same field and prefix used when writing.
        /// </summary>
        internal bool _deleteMetadataIndex(IndexMetadata indexMetadata)
        {
            IndexFileDAO indexFileDao = new IndexFileDAO(luceneWriterLock, indexDirectory, indexMetadata.guid);
            indexFileDao.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;
            indexFileDao.indexScope = indexScope;
            var metaLne = new System.Text.StringBuilder(METADATA).Append(":").Append(PREFIX).Append("*").ToString();
            return indexFileDao.DeleteFile(metaLne, false,false);
        }
    }
}
