/*
 * Serializable result of an index listing: the indexes found, a document count field and the root
 * path that was searched.
 */
using System;
using System.Collections.Generic;

namespace Indexer.Implement.Index
{
    [Serializable]
    public class IndexInfo
    {
        public List<Index> ListIndexDirectory;
        public int DocumentsNumber;
        public string indexPath = string.Empty;
        public IndexInfo() { }
    }
}
