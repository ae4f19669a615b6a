/*
 * Builds a single-field Lucene index from a text file and searches it by wildcard. Indexing passes
 * whatever sits at locationPath/name to a delete, opens a writer there, and turns every line of
 * the given file into one document holding the line in a stored, untokenized "keyword" field. It
 * returns the elapsed milliseconds. SearchText opens the same directory, rewrites the keyword into
 * a wildcard pattern according to SearcherParamType, and returns up to 1000 matching lines. Both
 * paths use one static SimpleFSLockFactory, so every directory opened here shares the same lock
 * factory.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Documents;
using System.IO;
using Lucene.Net.Search;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.QueryParsers;
using Lucene.Net.Analysis;
using Newtonsoft.Json;
using System.Xml.XPath;
using Indexer.Implement.Index.Viewer;
using Indexer.Implement.Index.CloudProviders;
using System.Xml.Serialization;

namespace Indexer.Implement.Index
{
    public class IndexFileInsideDAO : Index
    {
        /// <summary>
        /// Shared by every FSDirectory this class opens; a SimpleFSLockFactory takes its locks as
        /// lock files on disk.
        /// </summary>
        private static readonly SimpleFSLockFactory _LockFactory = new SimpleFSLockFactory();
        /// <summary>
        /// Chooses how FixKeyWord turns the caller's keyword into a wildcard pattern.
        /// </summary>
        public enum SearcherParamType { RFC, SERIE };
        public IndexFileInsideDAO(string indexLocationPath, string indexName)
        {
            this.locationPath = indexLocationPath;
            this.name = indexName;
        }
        /// <summary>
        /// Returns the stored "keyword" values of the hits in score order. The index must already
        /// exist under locationPath/name, since the searcher is opened read-only (second argument
        /// true).
        /// </summary>
        public List<string> SearchText(string keyword, SearcherParamType searcherParam)
        {
            List<string> resutlList = new List<string>();

            Lucene.Net.Store.Directory directory = FSDirectory.Open(new DirectoryInfo(Path.Combine(locationPath, this.name)), _LockFactory); // IOException
            try
            {
                // Must run before the query is built, because the Term below takes the rewritten
                // pattern, not the raw keyword.
                FixKeyWord(searcherParam, ref keyword);
                Searcher searcher = new IndexSearcher(directory, true);// IOException

                TimeSpan dInicio = DateTime.Now.TimeOfDay;
                // A WildcardQuery matches whole terms, and each term here is a full line of the
                // source file, so the pattern must cover an entire line. Example: SERIE with
                // "AB12" becomes "AB12*", which matches any line starting with AB12.
                Query queryLucene = new WildcardQuery(new Term("keyword", keyword)); // ParseException
                // The hit count is capped at 1000; any further matches are dropped without notice.
                TopDocs topDocs = searcher.Search(queryLucene, 1000);// IOException
                TimeSpan dFim = DateTime.Now.TimeOfDay;
                foreach (ScoreDoc scoreDoc in topDocs.ScoreDocs)
                {
                    Document doc = searcher.Doc(scoreDoc.Doc); // IOException
                    resutlList.Add(doc.GetField("keyword").StringValue);
                }
                searcher.Close(); // IOException
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return resutlList;
        }

        /// <summary>
        /// Rewrites keyword in place. For RFC it prepends a fixed run of '?' wildcards, each
        /// matching exactly one character, so the keyword must begin at that offset within the
        /// line. For SERIE it only appends '*', giving a prefix match. Any other value leaves the
        /// keyword unchanged, so the query then matches a whole line exactly unless the caller
        /// supplied wildcards.
        /// </summary>
        private static void FixKeyWord(SearcherParamType searcherParamType, ref String keyword)
        {
            switch (searcherParamType)
            {
                case SearcherParamType.RFC:
                    keyword = "?????????????????????????????????????????????????????????????" + keyword + "*";
                    break;
                case SearcherParamType.SERIE:
                    keyword = keyword + "*";
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the index and returns how long writing the documents took, in milliseconds
        /// measured from the time of day. Example: a start at 1000 ms and a finish at 1350 ms gives
        /// 350. The document count from Index is not returned.
        /// </summary>
        public double Indexing(string fileToIndex)
        {
            Double deltaT = -1.0;
            try
            {
                string luceneIndexDir = Path.Combine(locationPath, name);
                string dataDir_prov = Path.GetDirectoryName(locationPath);

                IndexDAO indexDAO = new IndexDAO();

                // Whatever already occupies the index path, file or directory, goes to
                // IndexDAO.DeleteIndex before a writer is opened there.
                if (System.IO.File.Exists(luceneIndexDir) || System.IO.Directory.Exists(luceneIndexDir))
                {
                    //force delete index
                    indexDAO.DeleteIndex(luceneIndexDir);
                }
                DirectoryInfo indexDir = new DirectoryInfo(luceneIndexDir);
                DirectoryInfo dataDir = new DirectoryInfo(dataDir_prov);

                FSDirectory FSIndexDir = FSDirectory.Open(indexDir, _LockFactory);

                TimeSpan dtStart = DateTime.Now.TimeOfDay;

                // Add all documents to the index
                Index(FSIndexDir, dataDir, fileToIndex);

                TimeSpan dtFinish = DateTime.Now.TimeOfDay;
                deltaT = dtFinish.TotalMilliseconds - dtStart.TotalMilliseconds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return deltaT;
        }
        /// <summary>
        /// Returns the document count before optimizing; a failure to create the writer is logged and rethrown.
        /// The writer is closed on both the success and failure paths.
        /// </summary>
        static int Index(Lucene.Net.Store.Directory indexDir, DirectoryInfo dataInfo, string file)
        {
            IndexWriter writer = null;
            try
            {
                
                // CreateIndexWriterUpdate fills writer by reference. It first tries with its
                // boolean flag false and retries with true after a FileNotFoundException.
                CreateIndexWriterUpdate(ref writer, indexDir);
            }
            catch (System.Exception ex)
            {
                SaciLog.Logger.Write(new SaciLog.LogEntry(ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Error, "Indexer", null));
                throw;
       
            }
            // LogDocMergePolicy picks segments to merge by document count. A merge factor of 5
            // merges once five segments of a similar size accumulate, which keeps the segment
            // count low during the bulk add.
            writer.SetMergePolicy(new LogDocMergePolicy(writer));
            writer.MergeFactor = 5;
            try
            {
                FileInfo fileInfo = new FileInfo(file);
                IndexFile(writer, fileInfo); // IOException
            }
            catch (Exception ex)
            {
                writer.Close();
                throw ex;
            }
            // MaxDoc also counts deleted documents; it is read before Optimize, which purges them.
            int numDocs = writer.MaxDoc();
            writer.Optimize();
            writer.Close();
            return numDocs;
        }


        /// <summary>
        /// Fills writer by reference and returns true when an attempt succeeded. Only a
        /// FileNotFoundException from the first call, made with the flag false, triggers a second
        /// call with true. A failed retry is logged and returns false. Any other first-attempt
        /// error is logged and surfaced as a NullReferenceException, which Index logs again and
        /// rethrows.
        /// </summary>
        static bool CreateIndexWriterUpdate(ref IndexWriter writer, Lucene.Net.Store.Directory indexDir)
        {
            try
            {
                IndexFileDAOSequence indexFileDAOSequence = new IndexFileDAOSequence();
                indexFileDAOSequence.IndexWriterSequence(ref writer, indexDir, new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30), false, IndexWriter.MaxFieldLength.UNLIMITED);
            }

            catch (FileNotFoundException)
            {
                try
                {
                    IndexFileDAOSequence indexFileDAOSequence = new IndexFileDAOSequence();
                    indexFileDAOSequence.IndexWriterSequence(ref writer, indexDir, new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30), true, IndexWriter.MaxFieldLength.UNLIMITED);
                    return true;
                }
                catch (Exception ex)
                {
                    SaciLog.Logger.Write(new SaciLog.LogEntry(ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Error, "Indexer", null));
                    return false;

                }
            }
            catch (Exception ex)
            {
                SaciLog.Logger.Write(new SaciLog.LogEntry(ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Error, "Indexer", null));
                throw new NullReferenceException();
            }
            return true;
        }

        /// <summary>
        /// Adds one document per line of the file, read by a StreamReader with its default encoding
        /// detection. A missing file adds nothing and raises no error, and blank lines still become
        /// documents with an empty keyword. The finally block closes the reader even when
        /// AddDocument throws.
        /// </summary>
        static void IndexFile(IndexWriter writer, FileInfo file)
        {
            if (!file.Exists)
            {
                return;
            }
            TextReader textReaderTxt = new StreamReader(file.FullName);

            string line = null;
            try
            {
                while ((line = textReaderTxt.ReadLine()) != null)
                {
                    Document doc = new Document();
                    // Stored so SearchText can read the line back; NOT_ANALYZED keeps the whole
                    // line as a single term.
                    doc.Add(new Field("keyword", line, Field.Store.YES, Field.Index.NOT_ANALYZED));
                    writer.AddDocument(doc);
                }
            }
            finally
            {
                if (textReaderTxt != null)
                {
                    textReaderTxt.Close();
                }
            }
        }
        }
}
