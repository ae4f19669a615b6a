/*
 * Creates and deletes index folders under locationPath, one subfolder per guid. Create checks the
 * guid, makes either the docs folder structure or a bare folder, runs a writer over it through
 * IndexFileDAO and closes it, then records version and time through IndexMetadataDAO. DeleteIndex
 * drops the cached searcher for a path before removing its files and folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Indexer.Implement.Index.Persistence;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.Store;
using SaciLog;
using Microsoft.WindowsAzure.Storage;

namespace Indexer.Implement.Index
{
    public class IndexDAO : Index
    {
        /// <summary>
        /// Create hands these fields to the metadata DAO; the constructors set only the lock, so
        /// indexScope stays UNDEFINED unless a caller assigns it.
        /// </summary>
        private StringLock luceneWriterLock;
        public Index.IndexScope indexScope;
        public string cloudProvidersStorageConnection;
        private string DOCUMENTS_DIRECTORY_NAME = "docs";

        private string INDEXER_VERSION = "1.0.3.0";

        public IndexDAO()
            : base()
        {

        }

        public IndexDAO(StringLock luceneWriterLock, string indexLocationPath)        
        {
            this.luceneWriterLock = luceneWriterLock;
            this.locationPath = indexLocationPath;
        }

        public IndexDAO(Index index)
        {
            this.luceneWriterLock = index.luceneWriterLock;
            this.locationPath = index.locationPath;
            this.name = index.name;
        }

        public void DeleteIndex(string indexLocationPath)
        {
            DirectoryInfo dir = null;

            try
            {
                dir = new DirectoryInfo(indexLocationPath);

                // Dropping the cached searcher first keeps later searches from reusing one built
                // over the files about to be deleted.
                IndexSearchDAO.RemoveSearcherFromList(indexLocationPath);

                // Top-level files are removed in parallel; the recursive Delete then removes
                // subfolders such as docs together with whatever they hold.
                Parallel.ForEach(dir.GetFiles(), (file) =>
                {
                    file.Delete();
                });

                dir.Delete(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static readonly Lucene.Net.Store.SimpleFSLockFactory _LockFactory = new SimpleFSLockFactory();

        public void Create(string guid, bool createFolderStructure = true)
        {
            try
            {
                // An empty guid is rejected before any folder is made, since Path.Combine would
                // otherwise place the index directly in locationPath.
                if (guid == null || guid.Length < 1)
                {
                    throw new Exception("Guid is not valid.");
                }

                
                if (createFolderStructure) {
                    FolderStructure folderStructure = new FolderStructure(Path.Combine(this.locationPath, guid, DOCUMENTS_DIRECTORY_NAME));
                    CreateFolder(guid, folderStructure);
                } else {
                    System.IO.Directory.CreateDirectory(Path.Combine(this.locationPath, guid));
                }

                IndexMetadataDAO indexMetadataDAO = new IndexMetadataDAO(luceneWriterLock, locationPath);
                indexMetadataDAO.indexScope = indexScope;
                indexMetadataDAO.cloudProvidersStorageConnection = cloudProvidersStorageConnection;
 
                Lucene.Net.Index.IndexWriter iw = null;
                // The writer opened on locationPath/guid is closed and disposed right away, so no
                // writer stays open on the new index.
                IndexFileDAO.CreateIndexWriterUpdate(ref iw, Path.Combine(this.locationPath, guid), null);
                iw.Close();
                iw.Dispose();

                // Metadata carrying INDEXER_VERSION and the local time is written only with the
                // full folder structure; a bare folder gets none.
                if (createFolderStructure)
                {
                    indexMetadataDAO.SetMetadataIndex(new IndexMetadata { guid = guid, version = INDEXER_VERSION, timeStamp = DateTime.Now });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only builds and returns a relative path: for guid "a1" and lesser directory "7" it gives
        /// a1/docs/7 with the platform separator, without locationPath and without touching the
        /// disk.
        /// </summary>
        public string CreateFolder(string guid, FolderStructure folderStructure)
        {
            string documentDirectoryName = Path.Combine(guid, DOCUMENTS_DIRECTORY_NAME);
            string lesserDirectoryName = folderStructure.GetLesserDirectoryName();
            string documnetIndexDirectoryName = Path.Combine(documentDirectoryName, lesserDirectoryName);
            return documnetIndexDirectoryName;
        }
    }
}
