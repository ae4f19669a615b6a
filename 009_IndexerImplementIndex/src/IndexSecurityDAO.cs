/*
 * Keeps per-index access rules as Lucene documents, each one a "security" field holding "meta"
 * followed by the serialized IndexSecurityMember. GetSecurityIndex reads them back by prefix
 * search, DeleteSecurityIndex removes those matching a member guid, and SetSecurityIndex deletes,
 * writes, reindexes and then copies the full member list into the index-management index.
 * UpdateIndexManagement repoints this instance's locationPath and name at that management index,
 * so HasIndex and GetIndexManagerGuid, which copy them into a new IndexSearchDAO, search there,
 * while GetSecurityIndex still uses indexDirectory and the index name it is given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Index;
using Indexer.Implement.Index.Viewer;
using DalrirenUtility;
using DalrirenLog = LogLib.LogApplication;
using Newtonsoft.Json;
using Indexer.Implement.Index.etc;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// This class can list, save and delete security configuration for a index.
    /// </summary>
    public class IndexSecurityDAO : Index
    {
        #region Attribute's

        /// <summary>
        /// Field holding every security entry; it is also the field whose value GetSecurityIndex
        /// returns per hit.
        /// </summary>
        string SECURITY = "security";
        /// <summary>
        /// Marker written before each serialized member; GetSecurityIndex strips exactly this many
        /// characters, so writer and reader must use the same value.
        /// </summary>
        string PREFIX = "meta";

        #endregion

        #region Method's

        /// <summary>
        /// This cosntructor initialize the IndexSecurityDAO.
        /// </summary>
        /// <param name="luceneWriterLock">Lucene Write Locker.</param>
        /// <param name="indexDirectory">Index Direcotry location.</param>
        public IndexSecurityDAO(StringLock luceneWriterLock, string indexDirectory)
        {
            // The lock is kept for WriteField, which holds it per index name while a writer is
            // open.
            this.luceneWriterLock = luceneWriterLock;
            this.indexDirectory = indexDirectory;
        }

        /// <summary>
        /// This method get the index security configuration.
        /// </summary>
        /// <param name="guid">index identification.</param>
        /// <returns>list of security member.</returns>
        public List<IndexSecurityMember> GetSecurityIndex(string guid)
        {
            List<IndexSecurityMember> list = new List<IndexSecurityMember>();

            IndexSearchDAO isDAO = new IndexSearchDAO(this.indexDirectory, guid, 100000);
            isDAO.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;
            isDAO.indexScope = this.indexScope;
            // Prefix search on the security field. Paging raised to Search's own 100000-hit cap, so
            // every hit is returned, not only the first page.
            QueryViewerRows content = isDAO.Search("\"" + this.SECURITY + ":" + this.PREFIX + "*\"", null, true, this.SECURITY);

            foreach (var item in content.rows)
            {
                // A row "metaX" becomes "X", which is then deserialized into a member.
                var securityMember = ((string)item).Substring(this.PREFIX.Length, ((string)item).Length - this.PREFIX.Length).Deserialize<IndexSecurityMember>();
                list.Add(securityMember);
            }

            return list;
        }

        /// <summary>
        /// This method delete a index security configuration.
        /// </summary>
        /// <param name="indexSecurityMember">identification of file that will be deleted.</param>
        /// <returns>return with the result of the delete operation.</returns>
        public bool DeleteSecurityIndex(IndexSecurityMember indexSecurityMember)
        {
            IndexFileDAO idfDAO = new IndexFileDAO(luceneWriterLock, indexDirectory, indexSecurityMember.index);
            idfDAO.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;
            idfDAO.indexScope = this.indexScope;
            // Builds "security:meta*<guid>*", e.g. guid "abc" gives "security:meta*abc*", matching
            // any entry whose text holds the guid after the prefix; the guid is already lowercase
            // because Member's setter lowers it.
            string queryIndex = new StringBuilder(this.SECURITY).Append(":").Append(this.PREFIX).Append("*").Append(indexSecurityMember.member.guid).Append("*").ToString();

            bool result = idfDAO.DeleteFile(queryIndex, false, this.SECURITY, false);

            ReindexDAO reindex = new ReindexDAO(this);
            reindex.UpdateISMBack(indexSecurityMember.index);

            return result;
        }

        /// <summary>
        /// This method set the security configuration to a specific index.
        /// </summary>
        /// <param name="indexSecurity">configuration that will be set.</param>
        public void SetSecurityIndex(IndexSecurityMember indexSecurityMember)
        {
            try
            {
                // The delete must run before the write: its pattern matches any entry holding this
                // member's guid and would remove the new entry too. DeleteSecurityIndex also calls
                // UpdateISMBack, so that step runs twice per set.
                DeleteSecurityIndex(indexSecurityMember);

                WriteField(indexSecurityMember, indexSecurityMember.index);

                ReindexDAO reindex = new ReindexDAO(this.luceneWriterLock, this.indexDirectory);
                reindex.UpdateISMBack(indexSecurityMember.index);

                // Runs last so the member list it reads already includes the entry written above.
                UpdateIndexManagement(indexSecurityMember);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method writes a security configuration.
        /// </summary>
        /// <param name="indexSecurity">indexSecurity indexation that will be writed.</param>
        internal void WriteField(IndexSecurityMember indexSecurity, string index)
        {
            // The file DAO is configured for the target index only to get its Lucene directory and
            // a writer on it.
            IndexFileDAO idfDAO = new IndexFileDAO(luceneWriterLock);
            idfDAO.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;
            idfDAO.indexScope = this.indexScope;
            idfDAO.name = index;
            idfDAO.locationPath = indexDirectory;
            IndexDirectoryDAO indexDirectoryDAO = new IndexDirectoryDAO(idfDAO);
            Lucene.Net.Store.Directory directoryFile = indexDirectoryDAO.GetLuceneDirectory();

            try
            {
                // Writer creation, the field write and the commit all happen while the lock for
                // this index name is held.
                using (luceneWriterLock.AcquireLock(index))
                {
                    // Make a writer to create the new index
                    using (IndexWriter writer = idfDAO.CreateIndexWrite(directoryFile))
                    {
                        // Setup of Indexation
                        writer.SetMergePolicy(new LogDocMergePolicy(writer)); // Cross-platform policy
                        writer.MergeFactor = 5;

                        // Stored value is PREFIX plus the serialized member, the shape both
                        // GetSecurityIndex and the delete pattern expect.
                        IndexFileDAO.WriteField(writer, SECURITY, this.PREFIX + indexSecurity.Serialize(), this.luceneWriterLock, index);

                        writer.Commit();
                        writer.Dispose();
                    }
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Same prefix pattern that GetSecurityIndex searches for, without the surrounding quotes.
        /// </summary>
        internal string GetQuerySecurityMetadata()
        {
            return new StringBuilder(this.SECURITY).Append(":").Append(this.PREFIX).Append("*").ToString();
        }

        private void UpdateIndexManagement(IndexSecurityMember indexSecurity)
        {
            // Changes this instance's own target: everything built from this afterwards, including
            // the IndexTermDAO below, works on the management index.
            this.locationPath = this.indexDirectory;
            this.name = IndexManager.NAME;

            IndexTermDAO indexTermDAO = new IndexTermDAO(this);

            if (HasIndex(indexSecurity))
            {
                var indexSecurityMembers = new List<IndexSecurityMember>();
                indexSecurityMembers = GetSecurityIndex(indexSecurity.index);
                // With no members found, nothing in the management index is updated.
                if (indexSecurityMembers.Count > 0)
                {
                    string securityMembers = JsonConvert.SerializeObject(indexSecurityMembers);

                    // Replaces the securityMembers term on the management document whose guid
                    // equals the index name with a JSON array of all current members.
                    UpdatedBulkTerm updatedBulkTerm = new UpdatedBulkTerm("guid", indexSecurity.index, new Term("securityMembers", securityMembers));
                    indexTermDAO.UpdateTerms(updatedBulkTerm);
                }
            }
            else
            {
                // No management document yet, so one is created holding only the guid term.
                List<IndexTerm> indexTerms = new List<IndexTerm>();
                indexTerms.Add(new IndexTerm("guid", indexSecurity.index));

                List<List<IndexTerm>> indexTerm = new List<List<IndexTerm>>();
                indexTerm.Add(indexTerms);

                indexTermDAO.SetTerms(indexTerm);

                IndexManagerDAO indexManagerDAO = new IndexManagerDAO(this);
                IndexTermDAO indexTermDAOCloud = new IndexTermDAO(this);
                // The folder hash is then recomputed and written to the hash term of the document
                // found by GetIndexManagerGuid.
                string indexHash = indexManagerDAO.GetFolderHash();
                List<UpdatedBulkTerm> updatedBulkTerms = new List<UpdatedBulkTerm>();
                string guid = GetIndexManagerGuid();

                var indexSecurityMembers = new List<IndexSecurityMember>();
                indexSecurityMembers = GetSecurityIndex(indexSecurity.index);
                updatedBulkTerms.Add(new UpdatedBulkTerm("guid", guid, new Term(IndexManager.HASH_TERM_NAME, indexHash)));
                indexTermDAOCloud.UpdateTerms(updatedBulkTerms, "IndexManagement");
            }
        }

        private bool HasIndex(IndexSecurityMember indexSecurity)
        {
            IndexSearchDAO indexSearchDAO = new IndexSearchDAO(this);
            // The quoted "guid:<index>" stays one token, so CreateQuery builds a single field
            // query; only the row count matters here.
            QueryViewerRows result = indexSearchDAO.Search("\"guid:" + indexSecurity.index + "\"", null, false, null, null, 0, true); // Search for index exists.

            return (result.rows.Count > 0);
        }

        private string GetIndexManagerGuid()
        {
            string guid = "";

            IndexSearchDAO indexSearchDAOIndexManagement = new IndexSearchDAO(this);
            // Each row is a JSON list of name/value pairs; the guid of the last matching document
            // wins and no match leaves it empty. Only the first 25 hits are read, since this
            // searcher keeps the default paging.
            QueryViewerRows faux = indexSearchDAOIndexManagement.Search("\"" + IndexManager.HASH_TERM_NAME + ":*\"", null, false, null, null, 0, true);
            foreach (string result in faux.rows)
            {
                foreach(IndexTerm indexTerm in JsonConvert.DeserializeObject<List<IndexTerm>>(result))
                {
                    if(indexTerm.Name == "guid")
                    {
                        guid = indexTerm.Value;
                    }
                }

            }

            return guid;
        }

        #endregion
    }
}
