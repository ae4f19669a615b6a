/*
 * Pairs the relative path of a stored file with its full text; the indexing code turns each pair
 * into one Lucene document.
 */
namespace Indexer.Implement.Index
{
    public class FileIndexInfo
    {
        #region Auto-Implemented Properties

        public string path { get; set; }

        public string document { get; set; }

        #endregion

        #region Constructors and Destructors

        public FileIndexInfo()
        {
        }

        public FileIndexInfo(string path, string document)
        {
            this.path = path;
            this.document = document;
        }

        #endregion
    }
}
