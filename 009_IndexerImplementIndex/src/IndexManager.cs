/*
 * Names shared by the index code: the management index's name and the field that holds the folder
 * hash.
 */
using System;

namespace Indexer.Implement.Index
{
    public class IndexManager
    {
        public static string NAME = "IndexManagement";
        public static string HASH_TERM_NAME = "indexesHashManagement";
    }
}
