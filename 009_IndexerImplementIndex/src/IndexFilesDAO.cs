/*
 * Indexes the top-level .xml files of a directory into the index at locationPath/name by handing
 * them in batches to IndexFileDAO, which receives the StringLock supplied at construction. The
 * instance method is a thin entry point to the static one, which reads locationPath and name from
 * the instance it is given.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Analysis;
using Lucene.Net.Index;
using System.IO;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Store;
using System.Xml.XPath;
using SaciLog;
using Indexer.Implement.Index.Viewer;
using Indexer.Implement.Index.CloudProviders;
using Newtonsoft.Json;

namespace Indexer.Implement.Index
{
    public class IndexFilesDAO : Index
    {
        private StringLock luceneWriterLock;
        private static readonly SimpleFSLockFactory _LockFactory = new SimpleFSLockFactory();

        public IndexFilesDAO(StringLock luceneWriterLock, string indexName, string indexLocationPath)
        {
            this.luceneWriterLock = luceneWriterLock;
            this.locationPath = indexLocationPath;
            this.name = indexName;
        }

        public bool IndexDirectory(string directoryPath)
        {

            return IndexDirectory(this.luceneWriterLock, directoryPath, this);
        }
        /// <summary>
        /// Returns true once every batch has been passed to IndexFileDAO.IndexFiles; failures
        /// surface as exceptions rather than as false.
        /// </summary>
        public static bool IndexDirectory(StringLock luceneWriterLock,string directoryPath, IndexFilesDAO indexFilesDAO)
        {
            bool flag = false;

            string indexDir = Path.Combine(indexFilesDAO.locationPath, indexFilesDAO.name);

            DirectoryInfo dataDirInfo = new DirectoryInfo(directoryPath);
            IndexFileDAO indexFileDao = new IndexFileDAO(luceneWriterLock,indexFilesDAO.locationPath, indexFilesDAO.name);

            try
            {
                // GetFiles searches only the top level, so .xml files in subfolders are not
                // indexed.
                FileInfo[] dataFilesInfo = dataDirInfo.GetFiles("*.xml");
                List<FileInfo> filesBuffer = new List<FileInfo>();
                int i = 0;
                foreach (FileInfo fileInfo in dataFilesInfo)
                {
                    // The counter is bumped before each add, so the first flush happens on the
                    // 51st file with 50 files buffered. After the reset, the file that triggered
                    // the flush is added while the counter is 0, so later flushes carry 51 files.
                    if ((i = i + 1) > 50) {
                        indexFileDao.IndexFiles(filesBuffer);
                     
                        filesBuffer.Clear();
                        i = 0;
                    }
                    filesBuffer.Add(fileInfo);
                }
                // Flushes the remainder; a directory with no .xml files leads to a call with an
                // empty list.
                indexFileDao.IndexFiles(filesBuffer);
                flag = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return flag;
        }
       
    }
}
