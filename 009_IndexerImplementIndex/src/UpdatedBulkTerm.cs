/*
 * Holds a guid, a keyword and a Lucene Term as one record; its members only store the values they
 * are given.
 */
namespace Indexer.Implement.Index
{
    using Lucene.Net.Index;

    public class UpdatedBulkTerm
    {
        #region Auto-Implemented Properties

        public string guid { get; set; }

        public string keyword { get; set; }

        public Term term { get; set; }

        #endregion

        #region Constructors and Destructors

        public UpdatedBulkTerm()
        {
        }

        public UpdatedBulkTerm(string guid, string keyword, Term term)
        {
            this.guid = guid;
            this.keyword = keyword;
            this.term = term;
        }

        #endregion
    }
}
