/*
 * Serializable carrier of four integer paging counters and a list of QueryViewerHeader entries,
 * with no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class PageViewer
    {

        public int currentPage { get; set; }
        public int pagesLength { get; set; }
        public int documentsLength { get; set; }
        public int maxDocumentsByPages { get; set; }


        public List<QueryViewerHeader> queryViewerHeaders { get; set; }


    }
}
