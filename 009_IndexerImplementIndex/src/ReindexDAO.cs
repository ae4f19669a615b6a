/*
 * Rebuilds an index folder in place while keeping its metadata, tag and security settings across
 * the rebuild. Do first backs up the index's top-level files into a tempIndex subfolder and
 * ism.bak into a timestamped copy under ISMBacktempIndex. It then reindexes every other file in
 * the tree and restores from those copies if a step throws. ism.bak holds a serialized Ism
 * snapshot: UpdateISMBack writes it from the current metadata, tag and security DAOs, and
 * RestoreISMBack replays it into the rebuilt index and then rewrites it. All these DAOs share one
 * writer lock and index root, which the constructors take as arguments or copy from another DAO.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using Indexer.Implement.Index.etc;
using Indexer.Implement.Index.Persistence;
using Lucene.Net.Documents;
using SaciLog;

#endregion

namespace Indexer.Implement.Index
{
    public class ReindexDAO
    {
        /// <summary>
        /// Name of the snapshot file kept in each index folder; the copy, delete and restore
        /// helpers skip it or target it by this exact name.
        /// </summary>
        private String ISM_FILE_NAME = "ism.bak";

        /// <summary>
        /// Root folder holding one subfolder per index; paths are built as root/index/file.
        /// </summary>
        private String indexDirectory;

        private StringLock luceneWriterLock;

        /// <summary>
        /// Read by UpdateISMBack, where the WINDOWS_AZURE_CLOUD scope skips writing ism.bak.
        /// </summary>
        public IndexScope indexScope;

        public String cloudProvidersStorageConnection;

        public ReindexDAO()
        {
        }

        public ReindexDAO(StringLock luceneWriterLock, String indexDirectory)
        {
            this.luceneWriterLock = luceneWriterLock;
            this.indexDirectory = indexDirectory;
        }

        /// <summary>
        /// Copies the shared lock, root folder, scope and storage connection, so this DAO works on
        /// the same index as the given DAO.
        /// </summary>
        public ReindexDAO(IndexMetadataDAO indexMetadaDAO)
        {
            luceneWriterLock = indexMetadaDAO.luceneWriterLock;
            indexDirectory = indexMetadaDAO.indexDirectory;
            indexScope = indexMetadaDAO.indexScope;
            cloudProvidersStorageConnection = indexMetadaDAO.cloudProvidersStorageConnection;
        }

        public ReindexDAO(IndexTagDAO indexTagDAO)
        {
            luceneWriterLock = indexTagDAO.luceneWriterLock;
            indexDirectory = indexTagDAO.indexDirectory;
            indexScope = indexTagDAO.indexScope;
            cloudProvidersStorageConnection = indexTagDAO.cloudProvidersStorageConnection;
        }

        public ReindexDAO(IndexSecurityDAO indexSecurityDAO)
        {
            luceneWriterLock = indexSecurityDAO.luceneWriterLock;
            indexDirectory = indexSecurityDAO.indexDirectory;
            indexScope = indexSecurityDAO.indexScope;
            cloudProvidersStorageConnection = indexSecurityDAO.cloudProvidersStorageConnection;
        }

        /// <summary>
        /// Builds a log message about ism.bak under indexDirectory/index, tagged with the caller's
        /// method text. A size of -1 marks a missing file and 1 gets singular wording. Any other
        /// length, 0 included, is printed in bytes.
        /// </summary>
        public String GetIsmBackFileStatusMessage(String indexDirectory, String index, String method)
        {
            long size = -1;
            String message = "";
            FileInfo fileInfo = new FileInfo(Path.Combine(indexDirectory, index, ISM_FILE_NAME));
            if (fileInfo.Exists)
            {
                size = fileInfo.Length;
            }

            if (size == -1)
            {
                message = "File ism.bak not found. Method: " + method;
            }
            else if (size == 1)
            {
                message = "The length of ism.bak file is 1 byte. Method: " + method;
            }
            else
            {
                message = "The length of ism.bak file is " + size + " bytes. Method: " + method;
            }

            return message;
        }

        /// <summary>
        /// Reindexes one index in place and returns true, or restores its backups and throws. Stale
        /// tempIndex contents are deleted first because CopyIndexFilesTemp copies without
        /// overwrite. Backups are taken before any index writes, and ism.bak is replayed only after
        /// the rebuild so the settings land in the new index. The lock and path are stored in
        /// fields because RestoreISMBack reads them from there.
        /// </summary>
        public bool Do(String index, String indexPath, StringLock luceneWriterLock)
        {
            this.luceneWriterLock = luceneWriterLock;
            indexDirectory = indexPath;
            DeleteIndexFilesTemp(Path.Combine(indexPath, index));

            CopyIndexFilesTemp(Path.Combine(indexPath, index));

            CopyISMBackTemp(Path.Combine(indexPath, index));

            try
            {
                // Lists every file in the index tree, then drops those sitting directly in either
                // backup folder, so the copies made above are not reindexed as documents.
                List<String> files = Utils.WalkDirectoryTree(new DirectoryInfo(Path.Combine(indexPath, index)));
                String tempIndexDir = Path.GetFullPath(Path.Combine(indexPath, index, "tempIndex"));
                String ismTempIndexDir = Path.GetFullPath(Path.Combine(indexPath, index, "ISMBacktempIndex"));
                files.RemoveAll(f =>
                {
                    String dir = Path.GetDirectoryName(Path.GetFullPath(f));
                    return String.Equals(dir, tempIndexDir, StringComparison.OrdinalIgnoreCase)
                           || String.Equals(dir, ismTempIndexDir, StringComparison.OrdinalIgnoreCase);
                });
                Logger.Write(String.Join("\n", files.ToArray()));
                Logger.Write("Reindexing " + files.Count + " documents.");
                IndexFilesReindex2(luceneWriterLock, files, index, indexPath);
            }
            catch (Exception e)
            {
                // Moves the pre-reindex top-level files back and removes tempIndex before the
                // error propagates.
                RestoreIndexFilesTemp(Path.Combine(indexPath, index));
                throw e;
            }

            // The rebuild succeeded, so the backup of the top-level files is discarded.
            DeleteIndexFilesTemp(Path.Combine(indexPath, index));
            // Calls WaitForIndex on indexmanagement before the settings are replayed. This is
            // skipped when the current index is indexmanagement itself, compared in lower case.
            if (index.ToLower() != "indexmanagement")
            {
                DSLCommon.Reindexer.IndexDiccionary.WaitForIndex("indexmanagement");
            }

            try
            {
                RestoreISMBack(indexPath, index);
            }
            catch (Exception e)
            {
                // Brings ism.bak back from the timestamped copy taken before the rebuild, then
                // rethrows.
                RestoreISMBackTemp(Path.Combine(indexPath, index));
                throw e;
            }
            return true;
        }


        public String getReindexStatus()
        {
            return DSLCommon.Reindexer.IndexDiccionary.getStatusDictionaryRegIndex();
        }

        private void RestoreISMBack(String indexPath, String index)
        {
            String method = "";

            try
            {
                String ismBackupLocation = Path.Combine(indexPath, index, ISM_FILE_NAME);
                if (File.Exists(ismBackupLocation))
                {
                    Ism ism = File.ReadAllText(ismBackupLocation).Deserialize<Ism>();

                    if (ism.indexMetadata != null)
                    {
                        IndexMetadata indexMetadata = ism.indexMetadata;
                        IndexMetadataDAO indexMetadataDAO = new IndexMetadataDAO(luceneWriterLock, indexDirectory);
                        indexMetadataDAO.SetMetadataIndex(indexMetadata);
                    }

                    method = "I";
                    //tags
                    foreach (IndexTag tagIndex in ism.indexTag)
                    {
                        IndexTagDAO indexTagdao = new IndexTagDAO(luceneWriterLock, indexDirectory);
                        tagIndex.index = index;
                        indexTagdao.SetTagIndex(tagIndex);
                    }
                    method = "II";
                    //security
                    foreach (IndexSecurityMember securityIndex in ism.securityIndexes)
                    {
                        IndexSecurityDAO indexSecurityDAO = new IndexSecurityDAO(luceneWriterLock, indexDirectory);
                        indexSecurityDAO.WriteField(securityIndex, index);
                    }
                    // This DAO gets only the lock and root, so its indexScope is the enum's
                    // default value, not this instance's scope.
                    ReindexDAO reindexDAO = new ReindexDAO(luceneWriterLock, indexDirectory);
                    reindexDAO.UpdateISMBack(index);
                    method = "III";
                }
            }
            catch (Exception e)
            {
                Logger.Write(new LogEntry("RestoreISMBack:" + method + " " + e.Message, "Exception", 1, 1,
                        TraceEventType.Error, "Indexer"));
                throw e;
            }
        }

        /// <summary>
        /// Copies the index's top-level files into sourceDir/tempIndex, leaving out ism.bak and
        /// subfolder contents. File.Copy runs without overwrite, so a leftover file with the same
        /// name makes it throw.
        /// </summary>
        private void CopyIndexFilesTemp(String sourceDir)
        {
            try
            {
                String targetDir = Path.Combine(sourceDir, "tempIndex");
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }

                foreach (String fileSource in Directory.GetFiles(sourceDir, "*.*"))
                {
                    if (Path.GetFileName(fileSource) != ISM_FILE_NAME)
                    {
                        File.Copy(fileSource, Path.Combine(targetDir, Path.GetFileName(fileSource)));
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Empties ISMBacktempIndex, then copies ism.bak into it with a suffix built from the local
        /// time parts joined by underscores, in the form _Y_M_D_h_m_s_ms with unpadded numbers. Any
        /// failure, including a missing ism.bak, is caught and ignored, so reindexing goes on.
        /// </summary>
        private void CopyISMBackTemp(String sourceDir)
        {
            try
            {
                String targetDir = Path.Combine(sourceDir, "ISMBacktempIndex");
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }

                foreach (String fileSource in Directory.GetFiles(targetDir, "*.*"))
                {
                    File.Delete(Path.Combine(targetDir, Path.GetFileName(fileSource)));
                }
                DateTime now = DateTime.Now;

                string timestamp = "";
                timestamp = "_" + now.Year + "_" + now.Month + "_" + now.Day
                            + "_" + now.Hour + "_" + now.Minute + "_" + now.Second + "_" + now.Millisecond;

                File.Copy(Path.Combine(sourceDir, ISM_FILE_NAME), Path.Combine(targetDir, ISM_FILE_NAME) + timestamp);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves each file from tempIndex back over its namesake in sourceDir, deleting the current
        /// file first, then removes tempIndex.
        /// </summary>
        private void RestoreIndexFilesTemp(String sourceDir)
        {
            try
            {
                String tempDir = Path.Combine(sourceDir, "tempIndex");
                string[] filesCopy = Directory.GetFiles(tempDir, "*.*");
                String destination = "";
                foreach (string file in filesCopy)
                {
                    destination = Path.Combine(sourceDir, Path.GetFileName(file));
                    File.Delete(destination);
                    File.Copy(file, destination);
                    File.Delete(file);
                }
                Directory.Delete(tempDir, true);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Copies each backup back as sourceDir/ism.bak. Everything after the last dot counts as
        /// the extension, so a name like ism.bak_1_2_3 loses .bak_1_2_3 and becomes ism plus .bak.
        /// The backup copies themselves are kept.
        /// </summary>
        private void RestoreISMBackTemp(String sourceDir)
        {
            try
            {
                String tempDir = Path.Combine(sourceDir, "ISMBacktempIndex");
                string[] filesCopy = Directory.GetFiles(tempDir, "*.*");
                String destination = "";
                foreach (string file in filesCopy)
                {
                    destination = Path.Combine(sourceDir, Path.GetFileNameWithoutExtension(file) + ".bak");
                    File.Delete(destination);
                    File.Copy(file, destination);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Removes tempIndex and its contents when the folder exists; otherwise does nothing.
        /// </summary>
        private void DeleteIndexFilesTemp(String sourceDir)
        {
            try
            {
                String tempDir = Path.Combine(sourceDir, "tempIndex");
                if (Directory.Exists(tempDir))
                {
                    foreach (string file in Directory.GetFiles(tempDir, "*.*"))
                    {
                        File.Delete(file);
                    }
                    Directory.Delete(tempDir, true);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Deletes the index's top-level files except ism.bak; subfolders are left alone.
        /// </summary>
        private void DeleteIndexFiles(String sourceDir)
        {
            try
            {
                foreach (String fileSource in Directory.GetFiles(sourceDir, "*.*"))
                {
                    if (Path.GetFileName(fileSource) != ISM_FILE_NAME)
                    {
                        File.Delete(fileSource);
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Converts each full path into one relative to indexPath and sends them to
        /// IndexFilesReindex in batches of 1000. Each path must start with the full form of
        /// indexPath.
        /// </summary>
        public static Boolean IndexFiles(StringLock luceneWriterLock, List<String> files, String index,
            String indexPath)
        {
            String fullPath = System.IO.Path.GetFullPath(indexPath);
            bool result = false;
            IndexFileDAO indexFileDAO = new IndexFileDAO(luceneWriterLock, fullPath, index);
            try
            {
                List<string> filesBuffer = new List<string>();
                int i = 0;
                foreach (String file in files)
                {
                    // i counts the current file before the check, so the flush happens when the
                    // 1001st file arrives with 1000 buffered. The last partial batch is sent after
                    // the loop, even if it is empty.
                    if ((++i) > 1000)
                    {
                        indexFileDAO.IndexFilesReindex(filesBuffer);
                        filesBuffer.Clear();
                        i = 0;
                    }
                    // Strips the root plus one separator, unless the root already ends with a
                    // separator. Example: root C:\idx (6 chars) and file C:\idx\a\b.txt (14 chars)
                    // give Substring(7, 7), which is a\b.txt.
                    string relativeFile =
                        file.Substring(fullPath.Length + (fullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ?  0 : 1), file.Length - fullPath.Length - (fullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ?  0 : 1 ));
                    filesBuffer.Add(relativeFile);
                }
                indexFileDAO.IndexFilesReindex(filesBuffer);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Unlike the other two helpers, passes the paths unchanged and all at once to
        /// IndexFilesReindexOptimized2; Do uses this one.
        /// </summary>
        public static Boolean IndexFilesReindex2(StringLock luceneWriterLock, List<String> files, String index,
           String indexPath)
        {
            string fullPath = System.IO.Path.GetFullPath(indexPath);
            bool result = false;
            IndexFileDAO indexFileDAO = new IndexFileDAO(luceneWriterLock, fullPath, index);
            try
            {
                indexFileDAO.IndexFilesReindexOptimized2(files);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Uses the same relative-path conversion as IndexFiles, but the flush threshold is
        /// Int32.MaxValue - 10. In effect the whole list goes in one IndexFilesReindexOptimized
        /// call after the loop.
        /// </summary>
        public static Boolean IndexFilesReindex(StringLock luceneWriterLock, List<String> files, String index,
            String indexPath)
        {
            String fullPath = System.IO.Path.GetFullPath(indexPath);
            bool result = false;
            IndexFileDAO indexFileDAO = new IndexFileDAO(luceneWriterLock, fullPath, index);
            try
            {
                List<string> filesBuffer = new List<string>();
                int i = 0;

                foreach (String file in files)
                {
                    if ((++i) > (Int32.MaxValue-10))
                    {
                        indexFileDAO.IndexFilesReindexOptimized(filesBuffer);
                        filesBuffer.Clear();
                        i = 0;
                    }
                    string relativeFile =
                        file.Substring(fullPath.Length + (fullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? 0 : 1), file.Length - fullPath.Length - (fullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? 0 : 1));
                    filesBuffer.Add(relativeFile);
                }
                indexFileDAO.IndexFilesReindexOptimized(filesBuffer);
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Writes a fresh snapshot of the index's metadata, tags and security members to
        /// indexDirectory/index/ism.bak, replacing any existing file. Under WINDOWS_AZURE_CLOUD
        /// scope it writes nothing. Errors are logged and rethrown.
        /// </summary>
        public void UpdateISMBack(String index)
        {
            try
            {
                switch (indexScope)
                {
                    case IndexScope.WINDOWS_AZURE_CLOUD:
                        break;
                    default:
                        {
                            using (StreamWriter sw = File.CreateText(Path.Combine(indexDirectory, index, ISM_FILE_NAME)))
                            {
                                Ism ism = new Ism();

                                IndexMetadataDAO indexMetadataDAO = new IndexMetadataDAO(luceneWriterLock, indexDirectory);
                                ism.indexMetadata = indexMetadataDAO.GetMetadataIndex(index);

                                IndexTagDAO indexTagDAO = new IndexTagDAO(luceneWriterLock, indexDirectory);
                                ism.indexTag = indexTagDAO.GetTagsIndex(index);

                                IndexSecurityDAO indexSecurityDAO = new IndexSecurityDAO(luceneWriterLock, indexDirectory);
                                ism.securityIndexes = indexSecurityDAO.GetSecurityIndex(index);

                                sw.WriteLine(ism.Serialize());
                                sw.Close();
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Write(new LogEntry("UpdateISMBack:" + e.Message, "Exception", 1, 1, TraceEventType.Error,
                        "Indexer"));
                throw e;
            }
        }
    }
}
