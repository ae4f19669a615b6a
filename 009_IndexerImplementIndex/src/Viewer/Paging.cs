/*
 * Serializable pair of integers, beginRange and endRange, set together by the two-argument
 * constructor or left at 0 by the empty one.
 */
using System;

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class Paging
    {
        public Paging()
        {

        }

        public Paging(int beginRange, int endRange)
        {
            this.beginRange = beginRange;
            this.endRange = endRange;
        }


        public int beginRange { get; set; }
        public int endRange { get; set; }
    }
}
