/*
 * Hands out the writer an index should write through: the shared transactional writer when the
 * index has one, otherwise a new writer on the index's Lucene directory. Callers check
 * hasTransactionalWriter and commit and dispose only a writer that was opened for them.
 */
using Lucene.Net.Index;
using Lucene.Net.Store;
using System;
using System.IO;

namespace Indexer.Implement.Index
{
    internal class IndexWriterDAO : Indexer.Implement.Index.Index
    {
        public static void GetWriter(Indexer.Implement.Index.Index index, ref IndexWriter writer)
        {
            writer = index.transactionalWriter; //Write in memory, under transaction
            if (writer == null)
            {
                IndexDirectoryDAO indexDirectory = new IndexDirectoryDAO(index);
                Lucene.Net.Store.Directory dir = indexDirectory.GetLuceneDirectory();
                IndexFileDAOSequence indexFileDAOSequence = new IndexFileDAOSequence();
                

                indexFileDAOSequence.IndexWriterSequence(ref writer, dir, new Lucene.Net.Analysis.Standard.StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30), 
                    false, IndexWriter.MaxFieldLength.UNLIMITED);

            }
        }

    }
}
