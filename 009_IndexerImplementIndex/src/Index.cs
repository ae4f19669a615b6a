/*
 * Holds an index's description (location, name, document count, fields, metadata, security
 * members) as a serializable object that the DAO classes derive from or copy fields out of. The
 * transactional writer is excluded from both XML and binary serialization, so it lives only in
 * memory on the object that was given it.
 */
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Util;
using Org.Oblevel.MetaDb.Oai;
using Org.Oblevel.MetaDb.Sql.Relations;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Version = Lucene.Net.Util.Version;
using Indexer.Implement.Index.Persistence;

namespace Indexer.Implement.Index
{
    [Serializable]
    public class Index
    {
        /// <summary>
        /// UNDEFINED is the first member, so a scope field never assigned holds it; directory
        /// lookup treats only WINDOWS_AZURE_CLOUD specially and any other value as a local folder.
        /// </summary>
        public enum IndexScope
        {
            UNDEFINED, LOCAL, WINDOWS_AZURE_CLOUD, AMAZON
        }

        public IndexScope indexScope;
        public string cloudProvidersStorageConnection;
        public StringLock luceneWriterLock;

        public string locationPath { get; set; }

        public string name { get; set; }

        public int numDocs { get; set; }

        public string alias { get; set; }

        public string timeStamp { get; set; }

        public string accessibility { get; set; }

        public List<string> fieldNames { get; set; }

        public IndexMetadata metadata { get; set; }

        public List<IndexSecurityMember> securityMembers { get; set; }

        public string uri { get; set; }

        public string indexDirectory = null;

        [XmlIgnore]
        [field: NonSerialized]
        public IndexWriter transactionalWriter { get; set; }

        public bool hasTransactionalWriter()
        {
            return transactionalWriter != null;
        }
    }
}
