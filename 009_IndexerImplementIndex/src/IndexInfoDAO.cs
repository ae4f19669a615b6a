/*
 * Reports which indexes exist under a root path and describes a single one. GetInfo() switches on
 * indexScope. For LOCAL it walks each subdirectory, keeps those IndexFileDAO recognises as an
 * index, and attaches their security members and stored metadata. For WINDOWS_AZURE_CLOUD it lists
 * storage containers through AzureProvider and records only their names. GetInfo(string) opens one
 * index directory with Lucene readers to fill in its live document count and field names; those
 * reader helpers swallow errors and fall back to 0 or null.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Store;
using Lucene.Net.Index;
using System.IO;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using System.Linq;
using MetadataIndexPackage;
using Indexer.Implement.Index.CloudProviders;
using Newtonsoft.Json;
using Lucene.Net.Search;

namespace Indexer.Implement.Index
{
    public class IndexInfoDAO : Index
    {

        /// <summary>
        /// Read only for the Azure scope, where it is handed to AzureProvider.
        /// </summary>
        public string cloudProvidersStorageConnection;
        public IndexInfoDAO(string indexLocationPath)
        {
            this.locationPath = indexLocationPath;
        }
        /// <summary>
        /// Any value other than LOCAL or WINDOWS_AZURE_CLOUD leaves the listed indexes empty.
        /// </summary>
        public IndexScope indexScope = IndexScope.LOCAL;

        public IndexInfo GetInfo()
        {
            IndexInfo indexInfo = new IndexInfo();
            indexInfo.ListIndexDirectory = new List<Index>();

            try
            {

                switch (indexScope)
                {
                    case IndexScope.LOCAL:
                        {
                            // Each subdirectory name is treated as an index name. IndexFileDAO
                            // gets no writer lock here because it is only asked whether the index
                            // exists.
                            foreach (string directory in System.IO.Directory.GetDirectories(locationPath, "*.*"))
                            {
                                string directoryIndex = Path.GetFileName(directory);
                                IndexFileDAO indexFileDao1 = new IndexFileDAO(null, locationPath, directoryIndex);
                                if (indexFileDao1.IsIndexExists())
                                {
                                    Index index = new Index();
                                    index.name = directoryIndex;
                                    index.securityMembers = _getIndexMetadata(directoryIndex);
                                    IndexMetadataDAO indexMetadataDAO = new IndexMetadataDAO(null, locationPath);
                                    index.metadata = indexMetadataDAO.GetMetadataIndex(directoryIndex);
                                    indexInfo.ListIndexDirectory.Add(index);
                                }
                            }
                        }
                        break;
                    case IndexScope.WINDOWS_AZURE_CLOUD:
                        AzureProvider azureProvider = new AzureProvider(cloudProvidersStorageConnection);

                        foreach (var container in azureProvider.ListContainers())
                        {
                            Index index = new Index();
                            index.name = container;
                            indexInfo.ListIndexDirectory.Add(index);
                        }
                        break;
                }

               
                // Set only after the listing succeeds; on failure the exception propagates and no
                // IndexInfo is returned.
                indexInfo.indexPath = this.locationPath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return indexInfo;
        }

        /// <summary>
        /// Returns the security members that carry a tag of type MEMBER, and a member with several
        /// such tags is added once per tag. Any failure yields null rather than an empty list, so
        /// callers see both outcomes.
        /// </summary>
        private List<IndexSecurityMember> _getIndexMetadata(string directoryName)
        {
           
            List<IndexSecurityMember> retorno=null;          
            try
            {
                retorno = new List<IndexSecurityMember>();
                IndexSecurityDAO indexSecurityDAO = new IndexSecurityDAO(null, locationPath);
                List<IndexSecurityMember> members = indexSecurityDAO.GetSecurityIndex(directoryName);
                foreach (var member in members)
                {
                    foreach (MemberTag tag in member.member.MemberTags)
                    {
                        if (tag.type == MetadataEnumType.MEMBER)
                        {  //campi que podem visuallizar os dados
                            retorno.Add(member);
                        }
                    }
                }

            }
            catch(Exception) {
             return null;
            }

            return retorno;
        }

        /// <summary>
        /// indexGuid is combined with locationPath, and only its last path segment becomes the
        /// name; for example, a root of "C:\idx" and "abc" give the name "abc". The count and field
        /// names come from the directory itself, while the security members are looked up by that
        /// name.
        /// </summary>
        public Index  GetInfo(string indexGuid)
        {
            Index index = new Index();
            try
            {

               string location =   Path.Combine(locationPath, indexGuid);
               string nameIndex = Path.GetFileName(location);
               index.name = nameIndex;
               index.numDocs = this.GetNumDocs(location);
               index.fieldNames = this.GetFieldNames(location);
               index.securityMembers = _getIndexMetadata(nameIndex);
            }
            catch (Exception ex)
            {               
                throw  ex ;
            }
           return index;
        }
        /// <summary>
        /// The parameter shadows the field and is the full index directory, not the root. NumDocs
        /// excludes deleted documents. The reader is opened with readOnly false, and any failure,
        /// such as a missing directory, returns 0.
        /// </summary>
        private int GetNumDocs(string locationPath)
        {
            int numDocs = 0;
            try
            {
                using (FSDirectory dirIndex = FSDirectory.Open(locationPath))
                {
                    using (IndexReader indexReader = IndexReader.Open(dirIndex, false))
                    {
                        numDocs = indexReader.NumDocs();
                    }
                }
            }
            catch (Exception)
            {
                return numDocs;
            }

            return numDocs;
        }
        /// <summary>
        /// Gives the same count as GetNumDocs, exposed statically for callers without an instance;
        /// returns 0 on any failure.
        /// </summary>
        public static int GetDocumentsCount(string locationPath)
        {
            int numDocs = 0;
            try
            {
                using (FSDirectory dirIndex = FSDirectory.Open(locationPath))
                {
                    using (IndexReader indexReader = IndexReader.Open(dirIndex, false))
                    {
                        numDocs = indexReader.NumDocs();
                    }
                }
            }
            catch (Exception)
            {
                return numDocs;
            }

            return numDocs;
        }
        /// <summary>
        /// Lists every field name in the index through FieldOption.ALL. Returns null, not an empty
        /// list, when the index cannot be opened.
        /// </summary>
        private List<string> GetFieldNames(string locationPath)
        {
            List<string> fieldNames = null;
            try
            {
                using (FSDirectory dirIndex = FSDirectory.Open(locationPath))
                {
                    using (IndexReader indexReader = IndexReader.Open(dirIndex, false))
                    {
                        fieldNames = indexReader.GetFieldNames(IndexReader.FieldOption.ALL).Cast<string>().ToList();
                    }
                }
            }
            catch (Exception)
            {
               
                return fieldNames;
            }
            return fieldNames;
        }

    }
}
