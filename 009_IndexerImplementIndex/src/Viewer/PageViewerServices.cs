/*
 * SearchByPageViwer builds and returns a new PageViewer whose currentPage is 666 and whose
 * queryViewerHeaders is a new empty list; the other counters stay at 0.
 */
using System;
using System.Collections.Generic;


namespace Indexer.Implement.Index.Viewer
{
    public class PageViewerServices
    {
        public PageViewer SearchByPageViwer(TermViewer[] terms, QueryTerm[] QueryTerms, Range[] range,PageInfo pageInfo, SortOrder sort)
        {
            PageViewer result = new PageViewer() { currentPage = 666 };


            List<QueryViewerHeader> queryViewerHeaders = new List<QueryViewerHeader>();
            result.queryViewerHeaders= queryViewerHeaders;

            return result;

        }



    }
}
