/*
 * Opens a Lucene IndexWriter on a file-system directory and retries until it succeeds. Before each
 * attempt it deletes the folder's write.lock file, and it builds the writer only once that file is
 * gone. If the file remains, or construction throws anything other than FileNotFoundException, it
 * waits 500 ms and tries again, for up to 1000 attempts (about 500 seconds of waiting).
 */
using System;
using DSLCommon.Reindexer;
using Lucene.Net.Analysis;
using Lucene.Net.Index;

namespace Indexer.Implement.Index
{
    public class IndexFileDAOSequence
    {
        public void IndexWriterSequence(ref IndexWriter aIndexWriter, Lucene.Net.Store.Directory directory,
                Analyzer analyser, bool boolean, Lucene.Net.Index.IndexWriter.MaxFieldLength maxleng)
        {
            int sw_0 = 1;
            int count_ok = 0;
            int tiempoEsparsion = 500; //milisegundos   
            int intentos = 1000;
            // The directory must be an FSDirectory; the cast runs before the loop, so any other
            // kind fails at once.
            string nameDirectory = ((Lucene.Net.Store.FSDirectory)directory).Directory.FullName;


            while (sw_0 == 1 && count_ok < intentos)
            {
                try
                {
                    System.IO.File.Delete(System.IO.Path.Combine(nameDirectory, "write.lock"));
                    if (!System.IO.File.Exists(System.IO.Path.Combine(nameDirectory, "write.lock")))
                    {
                        // boolean is the create flag: true creates a new index, false opens the
                        // existing one.
                        aIndexWriter = new IndexWriter(directory, analyser, boolean, maxleng);
                        sw_0 = 0;
                    }
                    else {
                        count_ok++;
                        System.Threading.Thread.Sleep(tiempoEsparsion);

                    }

                }
                catch (System.IO.FileNotFoundException)
                {
                    throw;
                }
                catch (Exception)
                {
                    count_ok++;
                    System.Threading.Thread.Sleep(tiempoEsparsion);
                    
                }
            }
            // A missing index is rethrown at once above; any other failure throws only once every
            // try has failed.
            if (count_ok == intentos)
            {
                throw new Exception("Error en la creacion de IndexWriter");
            }
        }
    }
}
