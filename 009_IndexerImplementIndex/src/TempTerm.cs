/*
 * Pairs a parsed query with its Occur, which a later OR may change to SHOULD.
 */
using Lucene.Net.Search;

namespace Indexer.Implement.Index
{
    public class TempTerm
    {
        public TempTerm(Query query, Occur occur)
        {
            this.query = query;
            this.occur = occur;
        }

        public Query query { get; set; }

        public Occur occur { get; set; }
    }
}
