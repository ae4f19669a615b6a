/*
 * Serializable wrapper around a single QueryViewerHeaderDocument. The one-argument constructor
 * sets it, and the parameterless one leaves it null.
 */
using System;


namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class QueryViewerHeader
    {
        public QueryViewerHeader()
        {

        }

        public QueryViewerHeader(QueryViewerHeaderDocument queryViewerHeaderDocument)
        {
            this.queryViewerHeaderDocument = queryViewerHeaderDocument;
        }

        public QueryViewerHeaderDocument queryViewerHeaderDocument { get; set; }




    }
}
