/*
 * Saves file text under the index's docs folder, indexes it with Lucene.Net, and also deletes,
 * updates, inspects, optimizes and rebuilds those indexes. Each file becomes one document through
 * _writerAddDocument, holding its path relative to locationPath, its full text unless its Metadata
 * Type says Other, and filter fields parsed from the text. Indexing and writer-based deletes hold
 * the luceneWriterLock entry for the index name and build their IndexWriter through
 * IndexFileDAOSequence. Indexing commits once per batch and returns MaxDoc. The index scope
 * decides whether files are saved locally and how the writer is created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Indexer.Implement.Index.Persistence;
using Indexer.Implement.Index.Viewer;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using SaciLog;
using Version = Lucene.Net.Util.Version;
using DSLCommon.Reindexer;
using Indexer.Implement.Index.etc;
using Lucene.Net.Store.Azure;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// </summary>
    public class IndexFileDAO : Index
    {
        #region Constructors and Destructors

        /// <summary>
        /// </summary>
        public IndexFileDAO()
        {
        }

        /// <summary>
        /// </summary>
        /// <param name="luceneWriterLock">
        /// </param>
        public IndexFileDAO(StringLock luceneWriterLock)
        {
            this.luceneWriterLock = luceneWriterLock;
        }

        /// <summary>
        /// </summary>
        /// <param name="index">
        /// </param>
        public IndexFileDAO(Index index)
        {
            // Copies the lock, location, name and transactional writer from another index; scope
            // and cloud storage connection are not copied and start as this new object starts
            // them.
            this.luceneWriterLock = index.luceneWriterLock;
            this.locationPath = index.locationPath;
            this.name = index.name;
            this.transactionalWriter = index.transactionalWriter;
        }
        /// <summary>
        /// </summary>
        /// <param name="luceneWriterLock">
        /// </param>
        /// <param name="indexLocationPath">
        /// </param>
        /// <param name="indexName">
        /// </param>
        public IndexFileDAO(StringLock luceneWriterLock, string indexLocationPath, string indexName)
        {
            this.luceneWriterLock = luceneWriterLock;
            // An empty location leaves locationPath as it was; any other value is resolved to an
            // absolute path, with relative ones resolved against the process's current directory.
            if (indexLocationPath.Length > 0)
            {
                this.locationPath = Path.GetFullPath(indexLocationPath);
            }

            this.name = indexName;
        }

        #endregion

        /// <summary>
        /// Shared by the FSDirectory.Open calls that pass it, so IsLocked and UnLocked check locks
        /// through the same factory that indexing uses.
        /// </summary>
        private static readonly SimpleFSLockFactory _LockFactory = new SimpleFSLockFactory();
        
        /// <summary>
        /// Round-robin position for SaveFile's next letter subfolder. It is static, so every
        /// instance and every index share it; -1 means no file has been saved yet in this process.
        /// It is read and changed only under thisLock.
        /// </summary>
        private static int nextDirectory = -1;

        private static object thisLock = new Object();
        
        /// <summary>
        /// Folder under locationPath/name that holds the saved copies of indexed files.
        /// </summary>
        private string DOCUMENTS_DIRECTORY_NAME = "docs";

        /// <summary>
        /// Suffix of the extra untokenized field that _writerAddDocument adds for a forced-sortable
        /// analyzed term.
        /// </summary>
        public static string FORCESORTABLE_POSTFIX = "_sort";

        /// <summary>
        /// Maximum number of characters copied into that sortable field; longer values are cut.
        /// </summary>
        public static int MAX_SORTABLE_FIELD = 10;

        /// <summary>
        /// Public and mutable: changing these flags alters every field this class builds
        /// afterwards.
        /// </summary>
        public static bool OMIT_TERM_FREQ_AND_POSITIONS = true;

        public static bool OMIT_NORMS = true;

        /// <summary>
        /// Set on each writer together with LogDocMergePolicy; with 5, segments of a similar size
        /// are merged once five of them exist.
        /// </summary>
        public static int WRITER_MERGE_FACTOR = 5;
        
        #region Public Methods and Operators

        /// <summary>
        /// </summary>
        /// <param name="filesInfo">
        /// </param>
        public double IndexFiles(List<FileInfo> filesInfo)
        {
            // Reads each file as UTF-8, saves a copy under the docs folder and queues the copy's
            // relative path with the text. All files are then indexed in one writer session with
            // one commit. The result is the writer's MaxDoc, which counts all documents in the
            // index, including deleted ones not yet merged away, not only the new ones.
            FolderStructure folderStructure = new FolderStructure(Path.Combine(this.locationPath, this.name, DOCUMENTS_DIRECTORY_NAME));
            
            List<FileIndexInfo> fileIndexInfos = new List<FileIndexInfo>();

            foreach (FileInfo file in filesInfo)
            {
                string fileBody;
                string fileName = Path.GetFileName(file.FullName);
                StreamReader sr = new StreamReader(file.FullName, Encoding.UTF8);
                fileBody = sr.ReadToEnd();
                sr.Close();

                // SaveFile returns name/docs/<letter>, so the stored path is relative to
                // locationPath, for example "myIndex/docs/B/a.xml".
                string fileLocation = Path.Combine(SaveFile(fileName, fileBody, folderStructure), fileName);
                fileIndexInfos.Add(new FileIndexInfo(fileLocation, fileBody));
            }
            
            // The index itself lives in locationPath/name, beside the docs folder.
            Lucene.Net.Store.Directory indexDirectory = Lucene.Net.Store.FSDirectory.Open(
                    new DirectoryInfo(Path.Combine(locationPath, name)), _LockFactory);
            
            return _indexFile(indexDirectory, fileIndexInfos);
        }

        /// <summary>
        /// </summary>
        /// <param name="fileName">
        /// </param>
        /// <param name="streamFileBase64">
        /// </param>
        /// <param name="decode">
        /// </param>
        public double IndexFile(string fileName, string streamFileBase64, bool decode = true)
        {
            // With decode true the body arrives as base64 and is decoded through
            // Utils.DecodeFrom64; with false it is stored as given.
            string fileBody = streamFileBase64;
            
            if (decode)
                fileBody = Utils.DecodeFrom64(streamFileBase64);
            
            string filepath = null;

            IndexDirectoryDAO indexDirDAO = new IndexDirectoryDAO(this);
            object indexDirectory = indexDirDAO.GetLuceneDirectory();
            
            
            // In the cloud scope nothing is written to disk here, and the path is name/docs with
            // no letter subfolder. In the other scopes the text is saved and the chosen letter
            // subfolder becomes part of the path.
            if (indexScope == Index.IndexScope.WINDOWS_AZURE_CLOUD)
            {
                // if deployed to azure, the file will managed by the "Save Provider"
                filepath = Path.Combine(name, DOCUMENTS_DIRECTORY_NAME);
            }
            else
            {
                FolderStructure folderStructure = new FolderStructure(Path.Combine(this.locationPath, name, DOCUMENTS_DIRECTORY_NAME));
                
                filepath = SaveFile(fileName, fileBody, folderStructure);
            }
            
            //obtiene path
            string fileLocation = Path.Combine(filepath, fileName);

            // Indexes the single document in its own writer session; the result is the whole
            // index's MaxDoc.
            return _indexFile(indexDirectory, new List<FileIndexInfo>() { new FileIndexInfo(fileLocation, fileBody) });
        }

        /// <summary>
        /// </summary>
        /// <param name="fileName">
        /// </param>
        /// <param name="fileBody">
        /// </param>
        /// <returns>
        /// </returns>
        public string SaveFile(string fileName, string fileBody, FolderStructure folderStructure)
        {
            // The returned path is relative, name/docs/<letter>; the file itself is written under
            // locationPath.
            string directory = Path.Combine(this.name, DOCUMENTS_DIRECTORY_NAME);

            string subDirectory;
            // The subfolder is chosen under the static lock so concurrent saves cannot read and
            // bump nextDirectory at the same time. The first save in the process uses the folder
            // returned by the FolderStructure's GetLesserDirectoryName; each later save takes the
            // next letter from A to Z and wraps. Example: the first call gets the reported folder
            // and sets nextDirectory to 0; the second gets 'A' (65+0) and sets it to 1; the call
            // that gets 'Z' (65+25) moves it to 26, which resets it to 0.
            lock (thisLock)
            {
                //Si es la primera vez que se procesa, busca el lugar donde guardar el archivo
                if (nextDirectory == -1)
                {
                    subDirectory = folderStructure.GetLesserDirectoryName();

                    nextDirectory = 0;
                }
                else
                {
                    subDirectory = ((char)(65 + nextDirectory)).ToString(CultureInfo.InvariantCulture);

                    nextDirectory++;
                    
                    if (nextDirectory >= 26)
                    {
                        nextDirectory = 0;                        
                    }
                }
            }

            // fileName is combined as given, so separators or ".." in it could lead out of the
            // letter folder. The check below resolves both paths and rejects any file that does
            // not sit inside that folder.
            string fileLocation = Path.Combine(directory, subDirectory, fileName);

            // The trailing separator is forced so that a sibling folder such as "AB" cannot pass a
            // prefix test meant for "A"; the comparison ignores case.
            string targetFolder = Path.GetFullPath(Path.Combine(this.locationPath, directory, subDirectory))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string targetFile = Path.GetFullPath(Path.Combine(this.locationPath, fileLocation));

            if (!targetFile.StartsWith(targetFolder, StringComparison.OrdinalIgnoreCase))
                throw new IndexFileDAOException("Nombre de archivo no válido");

            // Overwrites any existing file of that name and writes it as UTF-8. The letter folder
            // must already exist, because the writer does not create it.
            using (StreamWriter sw = new StreamWriter(targetFile))
            {
                sw.Write(fileBody);
            }

            return Path.Combine(directory, subDirectory);
        }

        public void SaveExistingFile(string fullFileName, string fileBody)
        {
            // Overwrites the file at the full path given, with no subfolder choice and no path
            // check.
            using (StreamWriter sw = new StreamWriter(fullFileName))
            {
                sw.Write(fileBody);
            }

        }
                

        public double _indexFile(object luceneDirectory, List<FileIndexInfo> fileIndexInfos)
        {
            int maxdoc = 0;
            // The lock is keyed by the index name, so writers that acquire the same name wait on
            // each other. CreateIndexWrite opens the index in create mode only when no index
            // exists yet in that directory.
            using (this.luceneWriterLock.AcquireLock(name))
            {
                try
                {                    
                    using (global::Lucene.Net.Index.IndexWriter writer = CreateIndexWrite((Lucene.Net.Store.Directory)luceneDirectory))
                    {
                        // Policy and merge factor are settings of this writer session, so they are
                        // applied to each new writer.
                        writer.SetMergePolicy(new LogDocMergePolicy(writer));
                        writer.MergeFactor = WRITER_MERGE_FACTOR;

                        foreach (FileIndexInfo fileInfo in fileIndexInfos)
                        {
                            _writerAddDocument(writer, fileInfo.path, fileInfo.document);
                        }
                        
                        writer.Commit();
                        // MaxDoc is read after Commit, so it includes the documents just added.
                        maxdoc = writer.MaxDoc();
                        writer.Dispose();
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return maxdoc;
        }

        public double _indexFileReindex(object luceneDirectory, List<FileIndexInfo> fileIndexInfos)
        {
            int maxdoc = 0;
            // The writer is opened with rewrite true, so the index is created anew and, once
            // committed, holds only the documents given here.
            using (this.luceneWriterLock.AcquireLock(name))
            {

                try
                {
                    using (global::Lucene.Net.Index.IndexWriter writer = CreateIndexWriteTransac((Lucene.Net.Store.Directory)luceneDirectory, true))
                    {
                        try
                        {
                            int _5 = (int)(fileIndexInfos.Count / 4);
                            int cantdirectories = 0;
                            int indice = 1;
                            writer.SetMergePolicy(new LogDocMergePolicy(writer));
                            writer.MergeFactor = WRITER_MERGE_FACTOR;

                            foreach (FileIndexInfo fileInfo in fileIndexInfos)
                            {
                                _writerAddDocument(writer, fileInfo.path, fileInfo.document);
                                cantdirectories = cantdirectories + 1;
                                if (cantdirectories == _5 || cantdirectories == _5 * 2 || cantdirectories == _5 * 3 || cantdirectories == _5 * 4)
                                {
                                    indice = indice + 1;
                                }
                                
                            }

                            writer.Commit();
                            maxdoc = writer.MaxDoc();
                            writer.Dispose();
                        }
                        catch (Exception e)
                        {
                            if (writer != null)
                            {
                                // Rollback drops everything added in this session and keeps the
                                // previous commit in place.
                                writer.Rollback();
                                writer.Dispose();
                            }
                            throw e;
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return maxdoc;
        }
        
        private static void _writerAddDocument(IndexWriter writer, string path, string viewerHeader)
        {
            try
            {
                // Builds one Lucene document from a stored path and a file's text and adds it to
                // the writer without committing. The path is stored untokenized, so it can be
                // matched as one exact term.
                Lucene.Net.Documents.Document doc = new Lucene.Net.Documents.Document();

                doc.Add(new Lucene.Net.Documents.Field("path", path, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.NOT_ANALYZED)
                {
                    OmitTermFreqAndPositions = OMIT_TERM_FREQ_AND_POSITIONS,
                    OmitNorms = OMIT_NORMS
                });
                
                // Takes the rest of the line from the first Metadata tag, with or without a
                // namespace prefix, then pulls its Type attribute, quoted or bare. Example:
                // <Metadata Type="Other" ...> yields Type="Other".
                Match metadataType = Regex.Match(Regex.Match(viewerHeader, @"<(\w*:)?Metadata.*").Value, @"Type\s*=\s*(?:""(?<1>[^""]*)""|(?<1>\S+))");
                
                // Keeps the text from the first quote, strips the quotes and upper-cases it:
                // "Other" becomes OTHER, and the full text is then not added as contents. A bare
                // Type=Other has no quote and yields an empty string, so contents is kept; the
                // same happens for text with no Metadata tag.
                if (Regex.Match(metadataType.Value, "\".*").Value.Replace("\"", "").ToUpper() != "OTHER")
                {
                    // The full text is stored and analyzed for free-text search; term frequencies
                    // and positions are not recorded for it.
                    doc.Add(new Lucene.Net.Documents.Field("contents", viewerHeader, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED)
                    {
                        OmitTermFreqAndPositions = OMIT_TERM_FREQ_AND_POSITIONS
                    });
                }

                DocumentFields documentFields = new DocumentFields();
                // Filter terms come from DocumentFields parsing the same text; null entries are
                // skipped.
                foreach (FilterField term in documentFields.GetFilterTerms(viewerHeader))
                {
                    if (term != null)
                    {
                        if (term.type == FilterField.Type.Datetime)
                        {
                            // Datetime terms become numeric fields with precision step 8, stored
                            // and indexed for range queries. The value must parse as a double in
                            // the current culture; otherwise the FormatException ends this
                            // document and the whole batch.
                            NumericField field = new NumericField(term.name, 8, Lucene.Net.Documents.Field.Store.YES, true);

                            field.SetDoubleValue(double.Parse(term.value));
                            
                            doc.Add(field);
                        }
                        else
                        {
                            // Other terms use the index option that the term itself carries,
                            // analyzed or not.
                            doc.Add(new Lucene.Net.Documents.Field(term.name, term.value, Lucene.Net.Documents.Field.Store.YES, term.indexAnalyzed)
                            {
                                OmitTermFreqAndPositions = OMIT_TERM_FREQ_AND_POSITIONS                                
                            });

                            if (term.forceSortable && term.indexAnalyzed == Lucene.Net.Documents.Field.Index.ANALYZED)
                            {
                                //Crea campo dateSort
                                //Lucene 3.0.3 ordenaba los campos numericos como si fuesen string por lo tanto se forza a que se cree un campo nuevo sortable forzandolo a que utilice NOT_ANALYZED
                                string dateSort = term.value;
                                // Example: a 13-character value keeps only its first 10
                                // characters.
                                if(term.value.Length > MAX_SORTABLE_FIELD)
                                {
                                    dateSort = term.value.Substring(0, MAX_SORTABLE_FIELD);
                                }

                                // The copy goes into the term name plus "_sort", for example
                                // price_sort, as a single untokenized term that can be sorted on.
                                doc.Add(new Lucene.Net.Documents.Field(term.name + FORCESORTABLE_POSTFIX, dateSort, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.NOT_ANALYZED)
                                {
                                    OmitTermFreqAndPositions = OMIT_TERM_FREQ_AND_POSITIONS                                    
                                });
                            }
                        }
                    }
                }

                writer.AddDocument(doc);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Lucene.Net.Index.IndexWriter CreateIndexWrite(string indexDirectory)
        {
            // Always takes the file-system path, whatever the scope, and creates the index only if
            // none exists at that path.
            Lucene.Net.Index.IndexWriter writer = null;
            CreateIndexWriterUpdate(ref writer, indexDirectory, null);
            return writer;
        }

        /// <summary>
        /// </summary>
        /// <returns>
        /// </returns>
        public Lucene.Net.Index.IndexWriter CreateIndexWrite()
        {
            Lucene.Net.Index.IndexWriter writer = null;

            // The directory comes from a new IndexFileDAO that copies scope, connection, name and
            // location but not the transactional writer.
            IndexDirectoryDAO indexDirDAO = new IndexDirectoryDAO(new IndexFileDAO(luceneWriterLock) { cloudProvidersStorageConnection = this.cloudProvidersStorageConnection, indexScope = this.indexScope, name = this.name, locationPath = this.locationPath });
            Lucene.Net.Store.Directory indexDirectory = (Lucene.Net.Store.Directory)indexDirDAO.GetLuceneDirectory();
            
            if (indexScope == Index.IndexScope.WINDOWS_AZURE_CLOUD)
            {
                CreateIndexWriterUpdateAzure(ref writer, indexDirectory);
            }
            else {
                CreateIndexWriterUpdate(ref writer, null, indexDirectory);
            }
            return writer;
        }

        public Lucene.Net.Index.IndexWriter CreateIndexWrite(Lucene.Net.Store.Directory indexDir)
        {
            Lucene.Net.Index.IndexWriter writer = null;

            // Makes the same scope choice for a directory the caller already holds; both branches
            // create the index only when none exists in it.
            if (indexScope == Index.IndexScope.WINDOWS_AZURE_CLOUD)
            {
                CreateIndexWriterUpdateAzure(ref writer, indexDir);
            }
            else {
                CreateIndexWriterUpdate(ref writer, null, indexDir);
            }
            return writer;
        }

        public static void CreateIndexWriterUpdateAzure(ref Lucene.Net.Index.IndexWriter writer, Lucene.Net.Store.Directory indexDir)
        {
            //Crear el indice SPC
            //Analizador de texto. Es necesario crear uno si el documento donde se guarda no es estandar
            Version version = Version.LUCENE_CURRENT;

            // Uses the default StandardAnalyzer stop words and creates the index only when none
            // exists. Each field keeps at most 10,000 terms, and terms beyond that are dropped.
            Analyzer analyzer  =  new StandardAnalyzer(version);
            bool create =  !IndexReader.IndexExists(indexDir);
            int maxFieldLen =  10000;

            IndexFileDAOSequence instanciaSequence = new IndexFileDAOSequence();
            instanciaSequence.IndexWriterSequence(ref writer, indexDir, analyzer, create, new IndexWriter.MaxFieldLength(maxFieldLen));
            

        }

        public static bool CreateIndexWriterUpdate(ref Lucene.Net.Index.IndexWriter writer, string indexPath, Lucene.Net.Store.Directory directory = null)
        {
            StreamReader stopWordsReader = Utils.GenerateStreamFromString("");

            // When only a path is given, the directory is opened from it without _LockFactory. The
            // two branches below differ only in the create flag: append to an existing index, or
            // create a new one. Field length is unlimited, errors are logged and rethrown, and
            // success always returns true.
            if (directory == null && indexPath != null)
            {
                directory = Lucene.Net.Store.FSDirectory.Open(indexPath);
            }

            try
            {
                if (Lucene.Net.Index.IndexReader.IndexExists(directory))
                {
                    IndexFileDAOSequence instanciaSequence = new IndexFileDAOSequence();
                    instanciaSequence.IndexWriterSequence(ref writer, directory,
                new StandardAnalyzer(Version.LUCENE_CURRENT, stopWordsReader), false, IndexWriter.MaxFieldLength.UNLIMITED);
                }
                else
                {
                    IndexFileDAOSequence instanciaSequence = new IndexFileDAOSequence();
                    instanciaSequence.IndexWriterSequence(ref writer, directory,
                new StandardAnalyzer(Version.LUCENE_CURRENT, stopWordsReader), true, IndexWriter.MaxFieldLength.UNLIMITED);
                }
            }
            catch (Exception e)
            {
                Logger.Write(new LogEntry(e.Message, "Exception", 1, 1, TraceEventType.Error, "Indexer.CreateIndexWriterUpdate"));
                throw e;
            }

            return true;
        }

        /// <summary>
        /// </summary>
        /// <param name="indexPath">
        /// </param>
        public void DeleteIndex(string indexPath)
        {
            // Delegates the whole deletion to IndexDAO, using the path it is given.
            IndexDAO indexDAO = new IndexDAO();
            indexDAO.DeleteIndex(indexPath);
        }

        /// <summary>
        /// </summary>
        /// <param name="keyword">
        /// </param>
        /// <param name="deleleFile">
        /// </param>
        /// <returns>
        /// </returns>
        public bool DeleteFile(string keyword, bool deleleFile, bool useReaderDeleteMethod = false)
        {
            // Plain keywords are matched against the contents field unless they carry their own
            // field prefix, which the overload splits off.
            string term = "contents";

            return DeleteFile(keyword, deleleFile, term, useReaderDeleteMethod);
        }

        /// <summary>
        /// </summary>
        /// <param name="keyword">
        /// </param>
        /// <param name="deleleFile">
        /// </param>
        /// <param name="term">
        /// </param>
        /// <param name="useReaderDeleteMethod">
        /// </param>
        /// <returns>
        /// </returns>
        public bool DeleteFile(string keyword, bool deleleFile, string term, bool useReaderDeleteMethod = false)
        {
            bool aBool = false;
            try
            {
                //Busca el archivo y lo elimina
                string filePath = GetFilePath(keyword);

                if (deleleFile && filePath.Length == 0)
                    throw new IndexFileDAOException("No se encontró archivo a eliminar");

                //elimina indice apuntan al arhivo
                bool bdelete = false;
                IndexDirectoryDAO indexDirDAO = new IndexDirectoryDAO(this);
                using (Lucene.Net.Store.Directory indexDirectory = indexDirDAO.GetLuceneDirectory())
                {

                    // A keyword such as "path:myIndex/docs/A/a.xml" has its quotes removed and is
                    // split at ':' into the field path and the value myIndex/docs/A/a.xml. Only
                    // the first two pieces are used, so a value that itself contains ':' keeps
                    // just the text before that colon.
                    if (keyword.Split(':').Length > 1)
                    {

                        string trimKeyword = keyword.Replace("\"", "").Trim();
                        term = trimKeyword.Split(':')[0];
                        keyword = trimKeyword.Split(':')[1];
                    }

                    // Reader mode deletes the documents that hold the exact term and sets bdelete
                    // only when at least one was removed; it runs outside luceneWriterLock.
                    if (useReaderDeleteMethod)
                    {

                        using (IndexReader reader = IndexReader.Open(indexDirectory, false))
                        {
                            Term oTerm = new Term(term, keyword);
                            var delDoc = reader.DeleteDocuments(oTerm);
                            if (delDoc > 0)
                            {
                                bdelete = true;
                            }
                            reader.Commit();
                            reader.Dispose();
                        }
                    }
                    else
                    {
                        if (null != indexDirectory)
                        {
                            using (this.luceneWriterLock.AcquireLock(name))
                            {
                                global::Lucene.Net.Index.IndexWriter writer = null;
                                IndexFileDAOSequence instanciaSequence = new IndexFileDAOSequence();
                                instanciaSequence.IndexWriterSequence(ref writer, indexDirectory, 
                                    new StandardAnalyzer(Version.LUCENE_CURRENT), false, global::Lucene.Net.Index.IndexWriter.MaxFieldLength.UNLIMITED);
                                using (writer)
                                {
                                    // Writer mode parses the value with the field's query parser,
                                    // so analysis applies and one keyword may match many
                                    // documents. bdelete is set after the commit even when nothing
                                    // matched.
                                    Query query = IndexSearchDAO.BuildQueryParser(term).Parse(keyword);
                                    writer.DeleteDocuments(query);
                                    writer.Commit();
                                    writer.Dispose();
                                    bdelete = true;
                                }
                            }
                        }
                    }
                }
                //Se elimina el archivo solo si se borraron los indices
                if (deleleFile && bdelete &&  indexScope != Index.IndexScope.WINDOWS_AZURE_CLOUD)
                {
                    // filePath is relative to locationPath, as SaveFile stored it. The cloud scope
                    // keeps no local copy, so it only reports success.
                    File.Delete(Path.Combine(this.locationPath, filePath));
                    aBool = true;
                }
                else if (deleleFile && bdelete)
                {
                    aBool = true;
                }
            }
            catch (Exception e)
            {
                aBool = false;
                throw e;
            }

            // True only when deleleFile was set and the index deletion went ahead; with deleleFile
            // false the result is false even when documents were removed.
            return aBool;
        }

        private string GetFilePath(string keyword)
        {
            // Searches with the keyword and keeps the last row returned; an empty string means
            // nothing matched.
            string filePath = string.Empty;

            IndexSearchDAO indexSearchDAO = new IndexSearchDAO(this.locationPath, this.name);
            indexSearchDAO.indexScope = this.indexScope;
            indexSearchDAO.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;

            IndexSearchResponse searchRes = indexSearchDAO.Search(keyword);

            foreach (string row in searchRes.rows)
            {
                filePath = row;
            }
            return filePath;
        }
        /// <summary>
        /// </summary>
        /// <param name="keyword">
        /// </param>
        /// <param name="fileName">
        /// </param>
        /// <param name="streamFileBase64">
        /// </param>
        /// <returns>
        /// </returns>
        public bool UpdateFile(string keyword, string fileName, string streamFileBase64)
        {
            // Deletes, then adds. The old document and its stored file are removed first, through
            // DeleteFile on the contents field, and the new body is then indexed as base64. If
            // deletion returns false nothing is added and false is returned; a MaxDoc of zero
            // after adding is only logged.
            bool aBool = false;

            //se valida si el keyword es valido
            if (keyword.Trim().Length > 0)
            {
                //se elimina el archivo
                if (DeleteFile(keyword, true))
                {
                    //se agrega el archivo actualizado
                    int maxDoc = (int)IndexFile(fileName, streamFileBase64);
                    if (maxDoc > 0)
                    {
                        return true;
                    }
                    else
                    {
                        Logger.Write(new LogEntry("Es posible que se cree una incosistencia", "Exception", 1, 1, TraceEventType.Error, "Indexer"));
                    }
                }
            }
            else
            {
                throw new Exception("Not keyword to delete");
            }

            return aBool;
        }

        /// <summary>
        /// </summary>
        /// <param name="indexPath">
        /// </param>
        public void UnLocked(string indexPath)
        {
            // Forces the write lock of locationPath/name open through the shared lock factory when
            // one is present.
            Lucene.Net.Store.Directory directory = FSDirectory.Open(new DirectoryInfo(Path.Combine(this.locationPath, this.name)), _LockFactory);

            if (IndexWriter.IsLocked(directory))
            {
                IndexWriter.Unlock(directory);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="indexPath">
        /// </param>
        public void Locked(string indexPath)
        {
            FSDirectory.Open(new DirectoryInfo(Path.Combine(this.locationPath, this.name)), _LockFactory);
        }

        /// <summary>
        /// </summary>
        /// <param name="indexPath">
        /// </param>
        /// <returns>
        /// </returns>
        public bool IsLocked(string indexPath)
        {
            // Checks the write lock of locationPath/name through the shared lock factory.
            return IndexWriter.IsLocked(FSDirectory.Open(new DirectoryInfo(Path.Combine(this.locationPath, this.name)), _LockFactory));
        }
       
        /// <summary>
        /// </summary>
        /// <param name="writer">
        /// </param>
        /// <param name="field">
        /// </param>
        /// <param name="body">
        /// </param>
        public static void WriteField(IndexWriter writer, string field, string body, StringLock luceneWriterLock, string name)
        {
            try
            {
                // Adds one document with a single stored, untokenized field while holding the lock
                // for the given index name. Nothing is committed, so the caller owns commit and
                // disposal of the writer.
                using (luceneWriterLock.AcquireLock(name))
                {
                    Document doc = new Document();

                    doc.Add(new Field(field, body, Field.Store.YES, Field.Index.NOT_ANALYZED)
                    {
                        OmitTermFreqAndPositions = OMIT_TERM_FREQ_AND_POSITIONS
                    });

                    writer.AddDocument(doc);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="writer">
        /// </param>
        /// <param name="terms">
        /// </param>
        public static void WriteFields(IndexWriter writer, List<IndexTerm> terms, StringLock luceneWriterLock, string name)
        {
            try
            {
                // All terms go into one document, with norms omitted as well; as in WriteField,
                // nothing is committed.
                using (luceneWriterLock.AcquireLock(name))
                {
                    Document doc = new Document();

                    foreach (IndexTerm term in terms)
                    {
                        doc.Add(new Field(term.Name, term.Value, Field.Store.YES, Field.Index.NOT_ANALYZED)
                        {
                            OmitTermFreqAndPositions = OMIT_TERM_FREQ_AND_POSITIONS,
                            OmitNorms = OMIT_NORMS
                        });
                    }

                    writer.AddDocument(doc);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="filesInfo">
        /// </param>
        public double IndexFilesReindex(List<string> filesInfo)
        {
            // Paths are relative to locationPath and are stored as given; the files are read but
            // not copied again. The documents are appended through _indexFile, so the existing
            // index content is kept.
            FolderStructure folderStructure = new FolderStructure(Path.Combine(this.locationPath, this.name, DOCUMENTS_DIRECTORY_NAME));

            List<FileIndexInfo> fileIndexInfos = new List<FileIndexInfo>();

            foreach (string file in filesInfo)
            {
                StreamReader sr = new StreamReader(Path.Combine(this.locationPath, file), Encoding.UTF8);
                string fileBody = sr.ReadToEnd();
                sr.Close();

                fileIndexInfos.Add(new FileIndexInfo(file, fileBody));
            }

            Lucene.Net.Store.Directory indexDirectory = Lucene.Net.Store.FSDirectory.Open(
                     new DirectoryInfo(Path.Combine(locationPath, name)), _LockFactory);

            return _indexFile(indexDirectory, fileIndexInfos);
        }

        /// <summary>
        /// </summary>
        /// <returns>
        /// </returns>
        public List<string> GetIndexTerms()
        {
            // Opens a read-only reader and lists every field name in the index, not the term
            // values.
            List<string> results = new List<string>();

            IndexDirectoryDAO indexDirDAO = new IndexDirectoryDAO(this);

            IndexReader reader = IndexReader.Open(indexDirDAO.GetLuceneDirectory(), true);

            foreach (string item in reader.GetFieldNames(IndexReader.FieldOption.ALL))
            {
                results.Add(item);
            }
            reader.Dispose();
            return results;
        }

        /// <summary>
        /// </summary>
        /// <param name="field">
        /// </param>
        /// <returns>
        /// </returns>
        public List<string> GetIndexTermsValues(string field)
        {
            List<string> results = new List<string>();

            
            IndexDirectoryDAO indexDirDAO = new IndexDirectoryDAO(this);
            Lucene.Net.Store.Directory indexDirectory = indexDirDAO.GetLuceneDirectory();

            IndexReader reader = IndexReader.Open(indexDirectory, true);

            Term oTerm = new Term(field);

            // The enumeration starts at the first term of the field in sort order. It returns at
            // most 202 terms: i is tested before it is incremented, so the break comes after the
            // 202nd term is added (201 > 200).
            TermEnum termEnum = reader.Terms(oTerm);
            int i = 0;
            while (termEnum.Term != null)
            {
                String term = termEnum.Term.Text;
                results.Add(term);
                if (i++ > 200)
                {
                    break;
                }
                if (!termEnum.Next())
                {
                    break;
                }
            }
            reader.Dispose();
            return results;
        }

        public bool Optimize()
        {
            IndexDirectoryDAO indexDirDAO = new IndexDirectoryDAO(this);
            object indexDirectory = indexDirDAO.GetLuceneDirectory();

            // Merges segments through writer.Optimize and commits; any exception is swallowed and
            // reported as false.
            try
            {
                using (IndexWriter writer = CreateIndexWrite((Lucene.Net.Store.Directory)indexDirectory))
                {
                    writer.Optimize();

                    writer.Commit();
                    writer.Dispose();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private static void GetStringTerm(ref string term, ref string keyword)
        {
            string trimKeyword = keyword.Replace("\"", "").Trim();
            term = trimKeyword.Split(':')[0];
            keyword = trimKeyword.Split(':')[1];
        }
        public bool IsIndexExists()
        {
            FSDirectory fsDirectory = null;
            // With a transactional writer, that writer's directory is checked and must be an
            // FSDirectory; otherwise locationPath/name is opened.
            if (hasTransactionalWriter())
            {
                fsDirectory = (FSDirectory)transactionalWriter.Directory;
            }
            else {
                fsDirectory = FSDirectory.Open(Path.Combine(this.locationPath, this.name));
            }
                        
            return IndexReader.IndexExists(fsDirectory);
        }
        #endregion

        #region Metodos AREA

        //Optimizado
        public double IndexFilesReindexOptimized(List<string> filesInfo)
        {
            FolderStructure folderStructure = new FolderStructure(Path.Combine(this.locationPath, this.name, DOCUMENTS_DIRECTORY_NAME));

            List<FileIndexInfo> fileIndexInfos = new List<FileIndexInfo>();

            // Files are read in parallel and collected under a lock on the list, so their order in
            // the index need not match the input order. The batch then goes to _indexFileReindex,
            // which rebuilds the index from these documents only.
            Parallel.ForEach(filesInfo,
                    fileInfo =>
                    {
                        StreamReader sr = new StreamReader(Path.Combine(this.locationPath, fileInfo), Encoding.UTF8);
                        string fileBody = sr.ReadToEnd();
                        sr.Close();
                        lock (fileIndexInfos)
                        {
                            fileIndexInfos.Add(new FileIndexInfo(fileInfo, fileBody));
                        }
                    }
            );

            Lucene.Net.Store.Directory indexDirectory = Lucene.Net.Store.FSDirectory.Open(
                        new DirectoryInfo(Path.Combine(locationPath, name)), _LockFactory);

            return _indexFileReindex(indexDirectory, fileIndexInfos);
        }

        public double IndexFilesReindexOptimized2(List<string> files)
        {
            // Rebuilds the index from absolute file paths under locationPath and publishes
            // progress through IndexDiccionary. The whole run holds luceneWriterLock for the index
            // name, and the writer is opened with rewrite true, so a successful commit replaces
            // the previous contents.
            int maxdoc = 0;
            int saveTerminado = 0;
            int cantarchivos = 0;
            int porcentaje2 = 0;
            string key_dictionary = "";
            bool rewriteindex = true;
            string extrapara_dictionary = "|Indexación|INDEXACION|";
            IndexWriter writer = null;
            try
            {
                IndexDiccionary.canProcessIndexException(name, 1);

                Lucene.Net.Store.Directory indexDirectory = FSDirectory.Open(
                    new DirectoryInfo(Path.Combine(locationPath, name)), _LockFactory);

                using (this.luceneWriterLock.AcquireLock(name))
                {
                    writer = CreateIndexWriteTransac(indexDirectory, rewriteindex);

                    // The progress key is the last folder name of locationPath/name, which is the
                    // index name.
                    key_dictionary = ((FSDirectory)indexDirectory).Directory.Name;
                    string pathlocation = this.locationPath;
                    writer.SetMergePolicy(new LogDocMergePolicy(writer));
                    writer.MergeFactor = WRITER_MERGE_FACTOR;

                    cantarchivos = files.Count;
                    saveTerminado = 0;
                    foreach (string file in files)
                    {
                        saveTerminado = saveTerminado + 1;
                        StreamReader sr = new StreamReader(file, Encoding.UTF8);
                        string fileBody = sr.ReadToEnd();
                        sr.Close();
                        // Strips locationPath and one separator to get the relative path that is
                        // stored; each file must lie under locationPath. Example: locationPath
                        // "/idx" (4 characters) and file "/idx/n/docs/A/f.xml" give media 1, a
                        // substring from index 5, and "n/docs/A/f.xml".
                        int media = ((pathlocation.EndsWith(Path.DirectorySeparatorChar.ToString())) ? 0 : 1);
                        string fileDir = ((file).Substring(pathlocation.Length + media, file.Length - pathlocation.Length - media));
                        _writerAddDocument(writer, fileDir, fileBody);
                        // Progress is published every third file as
                        // total|done|percent|Indexación|INDEXACION|. Example: with 10 files, the
                        // 9th gives 900/10 = 90 and the record "10|9|90|...". The integer percent
                        // rounds down.
                        if (saveTerminado % 3 == 0)
                        {
                            porcentaje2 = ((saveTerminado * 100) / cantarchivos);
                            IndexDiccionary.setValueDictionaryRegIndex(key_dictionary, cantarchivos + "|" + saveTerminado + "|" + porcentaje2 + extrapara_dictionary);
                        }


                    }

                    writer.Commit();
                    maxdoc = writer.MaxDoc();
                    writer.Dispose();
                    // After the commit, the last record reports 100 percent, and the thread then
                    // sleeps 500 ms before the lock is released.
                    IndexDiccionary.setValueDictionaryRegIndex(key_dictionary, cantarchivos + "|" + saveTerminado + "|" + 100 + extrapara_dictionary);
                    Thread.Sleep(500);
                }
            }
            catch (Exception e)
            {
                // The writer is null if opening it failed. Otherwise rollback drops this session's
                // changes and keeps the last commit.
                if (writer != null) {
                    writer.Rollback();
                    writer.Dispose();
                }
                string error = e.Message;
                // '|' would split the pipe-delimited record, and ':' and ';' are replaced as well;
                // the error text follows three empty slots.
                error = error.Replace('|', ' ');
                error = error.Replace(':', '.');
                error = error.Replace(';', ',');
                IndexDiccionary.setValueDictionaryRegIndex(key_dictionary, cantarchivos + "|" + saveTerminado + "|" + porcentaje2 + "|||" + error);
                Thread.Sleep(500);
                
                throw e;
            }
            return maxdoc;

        }

        public IndexWriter CreateIndexWriteTransac(Lucene.Net.Store.Directory indexDir, bool rewriteindex)
        {
            Lucene.Net.Index.IndexWriter writer = null;

            // In the cloud scope, rewrite gives a new index with the default analyzer and fields
            // capped at 10,000 terms, and no rewrite creates an index only if none exists. In the
            // file scope, rewriteindex is passed on as the create flag, so false opens the
            // existing index.
            if (indexScope == Index.IndexScope.WINDOWS_AZURE_CLOUD)
            {
                if (rewriteindex)
                {
                    IndexFileDAOSequence instanciaSequence = new IndexFileDAOSequence();
                    instanciaSequence.IndexWriterSequence(ref writer, indexDir, new StandardAnalyzer(Version.LUCENE_CURRENT), true, new IndexWriter.MaxFieldLength(10000));
                }
                else
                {
                    CreateIndexWriterUpdateAzure(ref writer, indexDir);
                }
            }
            else
            {
                CreateIndexWriterUpdateTransac(ref writer, null, rewriteindex, indexDir);
            }
            return writer;
        }

        public static bool CreateIndexWriterUpdateTransac(ref IndexWriter writer, string indexPath, bool rewriteindex, Lucene.Net.Store.Directory directory = null)
        {
            // Works like CreateIndexWriterUpdate, except that the create flag is the caller's
            // rewriteindex rather than whether an index already exists.
            StreamReader stopWordsReader = Utils.GenerateStreamFromString("");

            if (directory == null && indexPath != null)
            {
                directory = Lucene.Net.Store.FSDirectory.Open(indexPath);
            }

            try
            {
                IndexFileDAOSequence instanciaSequence = new IndexFileDAOSequence();
                instanciaSequence.IndexWriterSequence(ref writer, directory,
               new StandardAnalyzer(Version.LUCENE_CURRENT, stopWordsReader), rewriteindex, IndexWriter.MaxFieldLength.UNLIMITED);
                
            }
            catch (Exception e)
            {
                Logger.Write(new LogEntry(e.Message, "Exception", 1, 1, TraceEventType.Error, "Indexer.CreateIndexWriterUpdate"));
                throw e;
            }

            return true;
        }
        #endregion Area
    }
}
