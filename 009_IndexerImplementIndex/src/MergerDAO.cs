/*
 * Merges one index into another by copying every file under the source index folder to the
 * matching path under the destination folder, then indexing the copied files into the destination
 * index. Errors are logged and rethrown. The returned string is a new random GUID created after
 * the work and is not derived from the merge.
 */
using Indexer.Implement.Index.etc;
using SaciLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Indexer.Implement.Index
{
    public class MergerDAO : Indexer.Implement.Index.Index
    {

        public MergerDAO(StringLock luceneWriterLock, string indexDirectory)
        {
            this.luceneWriterLock = luceneWriterLock;
            this.indexDirectory = indexDirectory;
        }

        /// <summary>
        /// Obtiene la info del directorio origen y lo añade en el destino.
        /// </summary>
        /// <param name="indexSource"></param>
        /// <param name="indexDestination"></param>
        /// <returns></returns>
        public string Merge(string indexSource, string indexDestination, Boolean includeMetadata)
        {
            try
            {
                //Only files
                List<String> sourceFiles = Indexer.Implement.Index.etc.Utils.WalkDirectoryTree(new DirectoryInfo(Path.Combine(indexDirectory, indexSource)));
                Logger.Write("Merge adding " + sourceFiles.Count + " documents to index destination " + indexDestination + ".");
                List<String> destinationFiles = this.CopyIndexFiles(sourceFiles, indexSource, indexDestination);

                // Indexing starts only after every file has been copied, and it works from the
                // rewritten destination paths.
                ReindexDAO.IndexFiles(this.luceneWriterLock, destinationFiles, indexDestination, indexDirectory);
            }
            catch (Exception ex)
            {
                Logger.Write(new LogEntry("Merge:" + ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Error, "Indexer", (IDictionary<string, object>)null));
                throw ex;
            }

            return Guid.NewGuid().ToString();
        }

        private List<String> CopyIndexFiles(List<String> sourceFiles, string indexSource, string indexDestination)
        {
            Logger.Write("Merge.CopyIndexFiles: " + sourceFiles.Count);

            List<String> destinationFiles = new List<String>();
            foreach (String file in sourceFiles)
            {
                // The source index root at the start of the path is swapped for the destination
                // index root; indexSource is matched literally, and only once, otherwise.
                String fullFile = Path.GetFullPath(file);
                // With indexDirectory C:\idx, source A and destination B, the file
                // C:\idx\A\sub\f.xml becomes C:\idx\B\sub\f.xml. The regex branch handles paths
                // that do not resolve under C:\idx\A.
                String sourceRoot = Path.GetFullPath(Path.Combine(indexDirectory, indexSource));
                Regex regex = new Regex(Regex.Escape(indexSource));
                String newDestFile = fullFile.StartsWith(sourceRoot, StringComparison.OrdinalIgnoreCase)
                    ? Path.GetFullPath(Path.Combine(indexDirectory, indexDestination)) + fullFile.Substring(sourceRoot.Length)
                    : regex.Replace(file, indexDestination, 1);
                Indexer.Implement.Index.etc.Utils.SimpleFileCopy(file, newDestFile);
                // Rewritten paths are kept in source order; this list is exactly what Merge passes
                // to IndexFiles.
                destinationFiles.Add(newDestFile);
            }

            return destinationFiles;
        }
    }
}
