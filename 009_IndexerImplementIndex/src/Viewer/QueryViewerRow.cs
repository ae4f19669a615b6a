/*
 * Declares QueryViewerRow as an internal, serializable class with an empty constructor.
 */
using System;

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    class QueryViewerRow
    {
        public QueryViewerRow()
        {

        }
    }
}
