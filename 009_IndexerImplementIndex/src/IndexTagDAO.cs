/*
 * Stores, lists and removes tags kept inside a named index: each tag is serialized into the "tag"
 * field of its own entry and found again by wildcard queries on that field. SetTagIndex first
 * deletes any earlier entry with the same guid, then writes the new one. Both the write and the
 * delete end by calling UpdateISMBack for the affected index, so one save triggers it twice.
 */
using Indexer.Implement.Index.etc;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;
using SaciLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Indexer.Implement.Index
{

    public class IndexTagDAO : Indexer.Implement.Index.Index
    {
        /// <summary>
        /// Field name shared by the list, write and delete queries; every stored tag lives under
        /// it.
        /// </summary>
        private string TAG = "tag";


        public IndexTagDAO(StringLock luceneWriterLock, string indexDirectory)
        {
            this.luceneWriterLock = luceneWriterLock;
            this.indexDirectory = indexDirectory;
        }

        public List<IndexTag> GetTagsIndex(string index)
        {
            List<IndexTag> indexTags = new List<IndexTag>();

            IndexSearchDAO searcher = new IndexSearchDAO(indexDirectory, index, 100000);
            searcher.cloudProvidersStorageConnection = cloudProvidersStorageConnection;
            searcher.indexScope = this.indexScope;

            // Builds the quoted query "tag:<*", whose wildcard matches stored tag text beginning
            // with '<'; each returned row is one serialized tag, deserialized in the loop below.
            StringBuilder query = new StringBuilder("\"").Append(TAG).Append(":<*\"");

            //Search
            DocumentsAndDistance result = searcher.Search(query.ToString(), null, true, TAG);

            foreach (string x in result.rows)
            {
                IndexTag indexTag = x.Deserialize<IndexTag>();
                indexTags.Add(indexTag);
            }

            return indexTags;
        }

        public void SetTagIndex(IndexTag indexTag)
        {
            try
            {
                //Delete previous term  
                string index = indexTag.index;
                // Runs to completion before the writer below is opened, so the entry for this guid
                // is gone before the new one is added; without it each save would leave another
                // copy of the tag.
                DeleteTagIndex(indexTag);


                //Get directory to work on it
                IndexFileDAO indexFile = new IndexFileDAO(luceneWriterLock) { cloudProvidersStorageConnection = cloudProvidersStorageConnection, indexScope = this.indexScope, name = index, locationPath = indexDirectory };
                IndexDirectoryDAO indexDirectoryDAO = new IndexDirectoryDAO(indexFile);
                Lucene.Net.Store.Directory directory = indexDirectoryDAO.GetLuceneDirectory();

                //Open for write in index
                using (IndexWriter writer = indexFile.CreateIndexWrite(directory))
                {
                    // Same merge policy and merge factor as the metadata writers in IndexTermDAO.
                    writer.SetMergePolicy(new LogDocMergePolicy(writer));
                    writer.MergeFactor = 5;

                    indexTag.index = null; //el index no debe ir en contents
                    // The local index variable still names the target index, so the field is
                    // written there even though the serialized tag no longer carries it.
                    IndexFileDAO.WriteField(writer, TAG, indexTag.Serialize(), this.luceneWriterLock, index);
                    writer.Commit();
                    writer.Dispose();
                }
                ReindexDAO reindexDAO = new ReindexDAO(this);
                reindexDAO.UpdateISMBack(index);
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        public void DelTagIndex(IndexTag indexTag)
        {
            DeleteTagIndex(indexTag);
        }

        /// <summary>
        /// Don't called this time from client
        /// </summary>
        /// <param name="indexTag"></param>
        internal bool DeleteTagIndex(IndexTag indexTag)
        {
            IndexFileDAO indexFile = new IndexFileDAO(this.luceneWriterLock, indexDirectory, indexTag.index)
            { cloudProvidersStorageConnection = cloudProvidersStorageConnection, indexScope = this.indexScope };
            // For guid "g1" this yields tag:<*g1*, which matches any stored tag text containing
            // that guid; unlike the query in GetTagsIndex it is not wrapped in quotes.
            StringBuilder query = new StringBuilder(TAG).Append(":<*")
                                                                .Append(indexTag.guid).Append("*");
            var rslt = indexFile.DeleteFile(query.ToString());

            ReindexDAO reindexDAO = new ReindexDAO(this);
            reindexDAO.UpdateISMBack(indexTag.index);
            // Returns whatever DeleteFile reported; UpdateISMBack has already run whatever that
            // result was.
            return rslt;
        }
    }
}
