/*
 * Reads and writes index metadata and per-document terms in the Lucene indexes under one
 * directory. Some writes go through the writer from IndexWriterDAO, which may be a shared
 * transactional writer that is left open for its owner to commit. Others use a writer opened and
 * committed here under the named writer lock. The bulk update path loads each matching document,
 * replaces one field, rebuilds the numeric and contents fields and writes the document back with
 * UpdateDocument, reporting progress to IndexDiccionary under the index name and process guid.
 */
using Indexer.Implement.Index.etc;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;
using SaciLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// Name/value pair passed to IndexFileDAO.WriteFields; one list of these is written together in
    /// a single call.
    /// </summary>
    [Serializable]
    public class IndexTerm
    {
        public String Name { get; set; }
        public String Value { get; set; }

        public IndexTerm(String name, String value)
        {
            Name = name;
            Value = value;
        }
    }
    /// <summary>
    /// Holds a field's name and stored text. Numeric fields are collected first and replaced after
    /// the loop, because removing fields while enumerating the document's field list would change
    /// that list mid-loop.
    /// </summary>
    public class Campo
    {

        public String Nombre;
        public String Valor;
        public Campo(String nombre, String valor)
        {
            Nombre = nombre;
            Valor = valor;
        }
    }


    public class IndexTermDAO : Indexer.Implement.Index.Index
    {
        private string METADATA = "metadata";
        private string PREFIX = "meta";

        public IndexTermDAO(StringLock luceneWriterLock, string indexDirectory, string name)
        {
            this.luceneWriterLock = luceneWriterLock;
            this.indexDirectory = indexDirectory;
            this.name = name;
            this.locationPath = indexDirectory;
        }

        /// <summary>
        /// Copies location, lock, name and any transactional writer from another index, so the
        /// writes here that use IndexWriterDAO join the same transaction.
        /// </summary>
        public IndexTermDAO(Indexer.Implement.Index.Index index)
        {
            this.luceneWriterLock = index.luceneWriterLock;
            this.indexDirectory = index.indexDirectory;
            this.name = index.name; // Do not set to null
            this.locationPath = index.locationPath;
            this.transactionalWriter = index.transactionalWriter;
        }

        /// <summary>
        /// guid is used as the index name to search. The result is the last matching row, or null
        /// when nothing matches or any step throws, since every exception is swallowed.
        /// </summary>
        public IndexMetadata GetMetadataIndex(string guid)
        {
            IndexMetadata indexTerm = null;

            IndexSearchDAO searcher = new IndexSearchDAO(indexDirectory, guid);
            searcher.indexScope = this.indexScope;
            searcher.cloudProvidersStorageConnection = cloudProvidersStorageConnection;
            string query = "\"" + METADATA + ":" + PREFIX + "*\"";

            try
            {
                DocumentsAndDistance result = searcher.Search(query, null, true, METADATA);

                //And extract metadata
                foreach (string x in result.rows)
                {
                    // Rows hold "meta" followed by the serialized metadata: for "meta{...}" the
                    // first four characters are dropped and "{...}" is deserialized. Each row
                    // overwrites the one before.
                    indexTerm = x.Substring(PREFIX.Length, x.Length - PREFIX.Length).Deserialize<IndexMetadata>();
                }
            }
            catch (System.Exception)
            {
            }
            return indexTerm;
        }

        /// <summary>
        /// Writes each inner list through WriteFields on one writer and commits once at the end; an
        /// exception while writing means the commit is never reached.
        /// </summary>
        public void SetMetadataIndex(List<List<IndexTerm>> fields)
        {
            try
            {
                //Get directory to work on it
                IndexFileDAO indexFile = new IndexFileDAO(luceneWriterLock) { cloudProvidersStorageConnection = cloudProvidersStorageConnection, indexScope = this.indexScope, name = name, locationPath = indexDirectory };
                IndexDirectoryDAO indexDirectoryDAO = new IndexDirectoryDAO(indexFile);
                Lucene.Net.Store.Directory directory = indexDirectoryDAO.GetLuceneDirectory();

                //Open for write in index
                using (IndexWriter writer = indexFile.CreateIndexWrite(directory))
                {
                    writer.SetMergePolicy(new LogDocMergePolicy(writer));
                    writer.MergeFactor = 5;
                    foreach (List<IndexTerm> terms in fields)
                    {
                        IndexFileDAO.WriteFields(writer, terms, this.luceneWriterLock, name);
                    }
                    // Merges segments before the commit; the single-list overload below skips this
                    // step.
                    writer.Optimize();
                    writer.Commit();
                    writer.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void SetMetadataIndex(List<IndexTerm> terms)
        {
            try
            {
                //Get directory to work on it
                IndexFileDAO indexFile = new IndexFileDAO(luceneWriterLock) { cloudProvidersStorageConnection = cloudProvidersStorageConnection, indexScope = this.indexScope, name = name, locationPath = indexDirectory };
                IndexDirectoryDAO indexDirectoryDAO = new IndexDirectoryDAO(indexFile);
                Lucene.Net.Store.Directory directory = indexDirectoryDAO.GetLuceneDirectory();

                //Open for write in index
                using (IndexWriter writer = indexFile.CreateIndexWrite(directory))
                {
                    writer.SetMergePolicy(new LogDocMergePolicy(writer));
                    writer.MergeFactor = 5;
                    IndexFileDAO.WriteFields(writer, terms, this.luceneWriterLock, name);
                    writer.Commit();
                    writer.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Don't called this time from client
        /// </summary>
        /// <param name="indexMetadata"></param>
        internal bool _deleteMetadataIndex(IndexMetadata indexMetadata)
        {
            // Targets the index named by the metadata guid and deletes with the unquoted query
            // metadata:meta*, which matches every metadata entry in it rather than one record.
            IndexFileDAO indexFile = new IndexFileDAO(this.luceneWriterLock, indexDirectory, indexMetadata.guid)
            { cloudProvidersStorageConnection = cloudProvidersStorageConnection, indexScope = this.indexScope };
            string query = new StringBuilder(METADATA).Append(":").Append(PREFIX).Append("*").ToString();
            var rslt = indexFile.DeleteFile(query);
            return rslt;
        }


        /// <summary>
        /// Opens its own writer under the named lock, finds the document in the committed index,
        /// swaps one field and commits. Failures, including no matching document, are only logged.
        /// </summary>
        public void UpdateTerms(UpdatedBulkTerm bulkTerm)
        {
            try
            {
                Lucene.Net.Store.Directory dir = new IndexDirectoryDAO(this).GetLuceneDirectory();
                if (dir != null)
                {
                    using (luceneWriterLock.AcquireLock(name))
                    {
                        IndexWriter writer = null;
                        IndexFileDAOSequence indexFileDAOSequence = new IndexFileDAOSequence();
                        indexFileDAOSequence.IndexWriterSequence(ref writer, dir, new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30),
                            false, IndexWriter.MaxFieldLength.UNLIMITED);
                        using (writer)
                        {
                            QueryParser queryParser = IndexSearchDAO.BuildQueryParser("contents");
                            Lucene.Net.Search.BooleanQuery bq = new Lucene.Net.Search.BooleanQuery();
                            // bulkTerm.guid acts as a field name and keyword as its value: guid
                            // "folio" with keyword "12" gives the phrase "folio:12", and the same
                            // pair forms the Term that UpdateDocument replaces.
                            string strQuery = "\""+bulkTerm.guid+":"+bulkTerm.keyword+"\"";

                            IndexSearchDAO.CreateQuery(ref strQuery, queryParser, ref bq);

                            Lucene.Net.Documents.Document doc;
                            // This read-only searcher sees only committed data, not changes
                            // pending in the writer. An empty result makes ScoreDocs[0] throw, and
                            // that exception is caught and logged below.
                            using (Lucene.Net.Search.IndexSearcher searcher = new Lucene.Net.Search.IndexSearcher(dir, true/*R.O*/))
                            {
                                int docId = searcher.Search(bq, 1).ScoreDocs[0].Doc;
                                doc = searcher.Doc(docId);
                            }
                            doc.RemoveFields(bulkTerm.term.Field);
                            doc.Add(new Field(bulkTerm.term.Field, bulkTerm.term.Text, Field.Store.YES, Field.Index.ANALYZED) { OmitTermFreqAndPositions = IndexFileDAO.OMIT_TERM_FREQ_AND_POSITIONS, OmitNorms = true });
                            Term t = new Term(bulkTerm.guid, bulkTerm.keyword);
                            // UpdateDocument deletes every document containing the term and then
                            // adds this one. If several documents share the guid/keyword pair,
                            // only the first hit survives, in its updated form.
                            writer.UpdateDocument(t, doc);
                            writer.Commit();
                            writer.Dispose();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SaciLog.Logger.Write(new LogEntry("UpdateTerms " + ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Error, "IndexTermDAO", (IDictionary<string, object>)null));
            }
        }


        /// <summary>
        /// Deletes every document that has a guid field but no value in the field named by
        /// terms[1]; terms needs at least two entries.
        /// </summary>
        public void DeleteTerms(string[] terms, string keyword)
        {
            IndexWriter writer = null;
            IndexWriterDAO.GetWriter(this, ref writer);

            // The writer is obtained before the lock is taken, so only the delete and commit run
            // under the lock. A transactional writer is left open so its owner decides when to
            // commit.
            using (luceneWriterLock.AcquireLock(this.name))
            {
                //WHERE CERTIFICADO IS NULL
                Query qry = IndexSearchDAO.BuildQueryParser(terms).Parse("guid:* AND NOT " + terms[1] + ":*");

                writer.DeleteDocuments(qry);
                if (!this.hasTransactionalWriter())
                {
                    writer.Commit();
                    writer.Dispose();
                }
            }
        }
        /// <summary>
        /// Writes one name/value pair through a fresh IndexTermDAO on the same location and name,
        /// so the write commits on its own and never uses a transactional writer.
        /// </summary>
        private void CreateTerm(String term, String value)
        {
            IndexTermDAO indexTerm = new IndexTermDAO(luceneWriterLock, this.locationPath, this.name);
            List<IndexTerm> nombres = new List<IndexTerm>();
            nombres.Add(new IndexTerm(term, value));
            indexTerm.SetMetadataIndex(nombres);
        }

        public void DeleteTerms(string term, string keyword)
        {
            IndexWriter writer = null;
            IndexWriterDAO.GetWriter(this, ref writer);

            // A keyword that carries its own field overrides term: a quoted "folio:12" loses its
            // quotes and becomes term folio, keyword 12. With more colons only the first two parts
            // are kept, so a:b:c yields a and b.
            if (keyword.Split(':').Length > 1)
            {
                string aux = keyword.Replace("\"", "").Trim();
                term = aux.Split(':')[0];
                keyword = aux.Split(':')[1];
            }
            using (luceneWriterLock.AcquireLock(this.name))
            {
                try
                {
                    Query qry = IndexSearchDAO.BuildQueryParser(term).Parse(keyword);

                    writer.DeleteDocuments(qry);
                }
                catch
                {
                    // If parsing or deleting fails, a locally opened writer is rolled back and
                    // disposed before the exception is rethrown; a transactional writer is left to
                    // its owner.
                    if (!this.hasTransactionalWriter())
                    {
                        writer.Rollback();
                        writer.Dispose();
                    }
                    throw;
                }
                if (!this.hasTransactionalWriter())
                {
                    writer.Commit();
                    writer.Dispose();
                }
            }
        }



        public bool UpdateTerms(List<Indexer.Implement.Index.UpdatedBulkTerm> bulkTerms)
        {
            return UpdateTerms(bulkTerms, "");
        }

        /// <summary>
        /// Applies every update through one writer and commits once at the end. Either all updates
        /// are committed, or on any exception Rollback discards them all and false is returned.
        /// Progress is recorded under the key name:processGuid.
        /// </summary>
        public bool UpdateTerms(List<Indexer.Implement.Index.UpdatedBulkTerm> bulkTerms, string processGuid)
        {
            string updateTerms = this.name + ":" + processGuid;
            DSLCommon.Reindexer.IndexDiccionary.WaitForIndex(processGuid);

            if (!string.IsNullOrEmpty(processGuid))
                DSLCommon.Reindexer.IndexDiccionary.setValueDictionaryRegIndex(updateTerms, bulkTerms.Count.ToString() + "|0|0|Actualizacion de términos|ACTUALIZATERMINOS|");
            IndexWriter writer = null;
            try
            {
                Lucene.Net.Store.Directory dir = new IndexDirectoryDAO(this).GetLuceneDirectory();
                if (dir != null)
                {
                    using (luceneWriterLock.AcquireLock(this.name))
                    {
                        IndexFileDAOSequence indexFileDAOSequence = new IndexFileDAOSequence();
                        indexFileDAOSequence.IndexWriterSequence(ref writer, dir,
                            new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30),
                            false, IndexWriter.MaxFieldLength.UNLIMITED);
                        int r=0;
                        foreach (Indexer.Implement.Index.UpdatedBulkTerm bulkTerm in bulkTerms)
                        {
                            QueryParser queryParser = IndexSearchDAO.BuildQueryParser("contents");
                            Lucene.Net.Search.BooleanQuery bq = new Lucene.Net.Search.BooleanQuery();
                            string strQuery = "\"" + bulkTerm.guid + ":" + bulkTerm.keyword + "\"";

                            IndexSearchDAO.CreateQuery(ref strQuery, queryParser, ref bq);

                            // Opened on the writer, so it also sees updates pending in this
                            // writer.
                            Lucene.Net.Documents.Document doc;
                            using (IndexReader reader = writer.GetReader())
                            using (Lucene.Net.Search.IndexSearcher searcher = new Lucene.Net.Search.IndexSearcher(reader))
                            {
                                // If no document matches, ScoreDocs[0] throws and the whole batch
                                // is rolled back. Because the reader comes from the writer, a
                                // second update to the same document in one batch starts from the
                                // result of the first.
                                int docId = searcher.Search(bq, 1).ScoreDocs[0].Doc;
                                doc = searcher.Doc(docId);
                            }
                            doc.RemoveFields(bulkTerm.term.Field);
                            doc.Add(new Field(bulkTerm.term.Field, bulkTerm.term.Text, Field.Store.YES, Field.Index.ANALYZED) 
                                { OmitTermFreqAndPositions = IndexFileDAO.OMIT_TERM_FREQ_AND_POSITIONS, OmitNorms = true });


                            // Fields loaded from storage come back without their original indexing
                            // setup, so contents and the numeric fields are re-added below with
                            // explicit options before the document is written back.
                            var campos = doc.GetFields();
                            List<Campo> camposNumericos = new List<Campo>();
                            string contenido = string.Empty;
                            foreach (var c in campos)
                            {
                                var cname = c.Name;
                                // Only these names are treated as numeric. If the field replaced
                                // above has one of these names, it is rebuilt here as well, so its
                                // new text must parse as a number.
                                if (cname == "folio" || cname == "total" || cname == "Nom Descuento" || cname == "Nom Retencion" || cname == "Nom Periodo" || cname == "Nom Ejercicio" || cname == "Nom SubTotal" || cname == "Nom NetoRecibo")
                                {
                                    camposNumericos.Add(new Campo(c.Name, c.StringValue));
                                }
                                if(cname == "contents")
                                {
                                    contenido = c.StringValue;
                                }
                            }
                            // When the loaded contents value is missing or empty, the field is
                            // left as it was loaded.
                            if (contenido != string.Empty)
                            {
                                doc.RemoveFields("contents");
                                doc.Add(new Field("contents", contenido, Field.Store.YES, Field.Index.ANALYZED)
                                { OmitTermFreqAndPositions = IndexFileDAO.OMIT_TERM_FREQ_AND_POSITIONS });
                            }
                            for (int i=0; i<camposNumericos.Count;i++)
                            {
                                doc.RemoveFields(camposNumericos[i].Nombre);
                                // Precision step 8, stored and indexed. Double.Parse throws on
                                // text that is not a number, and that rolls back the whole batch;
                                // "150" becomes the double 150.
                                Field f = new NumericField(camposNumericos[i].Nombre, 8, Field.Store.YES, true);
                                ((NumericField)f).SetDoubleValue(Double.Parse(camposNumericos[i].Valor));
                                doc.Add(f);
                                
                            }


                            Term t = new Term(bulkTerm.guid, bulkTerm.keyword);
                            writer.UpdateDocument(t, doc);
                            r++;
                            // Progress after each document: with 4 terms and r = 3 the percentage
                            // is (int)(3/4*100) = 75, giving 4|3|75|Actualizacion de
                            // términos|ACTUALIZATERMINOS|.
                            if (!string.IsNullOrEmpty(processGuid))
                                DSLCommon.Reindexer.IndexDiccionary.setValueDictionaryRegIndex(updateTerms, bulkTerms.Count.ToString() + "|" + r.ToString() + "|" + ((int)(((double)r / (double)bulkTerms.Count) * 100)).ToString() + "|Actualizacion de términos|ACTUALIZATERMINOS|");
                        }
                        writer.Commit();
                        writer.Dispose();
                        // Resets the record to 0|0|0||| after the commit, whether or not
                        // processGuid is empty.
                        DSLCommon.Reindexer.IndexDiccionary.setValueDictionaryRegIndex(updateTerms, "0|0|0|||");
                    }
                }
            }
            catch (System.Exception ex)
            {
                SaciLog.Logger.Write(new LogEntry("UpdateTerms " + ex.Message, "Exception", 1, 1, SaciLog.TraceEventType.Error, "IndexTermDAO", (IDictionary<string, object>)null));
                if (writer != null)
                {
                    // Rollback discards every update made since the last commit, so no part of the
                    // batch is kept.
                    writer.Rollback();
                    writer.Dispose();
                }
                if (!string.IsNullOrEmpty(processGuid))
                {
                    string err = ex.Message;
                    // Replaces the progress format's separators so the message cannot split into
                    // extra fields: "a|b:c;d" becomes "a b.c,d", and the record reads 1|0|0|||a
                    // b.c,d.
                    err = err.Replace('|', ' ');
                    err = err.Replace(':', '.');
                    err = err.Replace(';', ',');
                    DSLCommon.Reindexer.IndexDiccionary.setValueDictionaryRegIndex(updateTerms, "1|0|0|||" + err);
                }
                return false;
            }
            return true;
        }



        /// <summary>
        /// Same deletion as the two-argument string[] overload, but on the caller's writer with no
        /// lock and no commit; the caller is responsible for both.
        /// </summary>
        public void DeleteTerms(string[] terms, string keyword, IndexWriter writer) //Writer es el lucenewriter del directorio
        {
            Query qry = IndexSearchDAO.BuildQueryParser(terms).Parse("guid:* AND NOT " + terms[1] + ":*");

            writer.DeleteDocuments(qry); 
        }

        /// <summary>
        /// Writes each inner list through WriteFields on the writer from IndexWriterDAO. The commit
        /// happens here only when no transactional writer is set; otherwise the writes stay pending
        /// in the transaction.
        /// </summary>
        public void SetTerms(List<List<IndexTerm>> fields)
        {
            try
            {
                IndexWriter writer = null;
                IndexWriterDAO.GetWriter(this, ref writer);

                foreach (List<IndexTerm> terms in fields)
                {                    
                    //Write on it
                    IndexFileDAO.WriteFields(writer, terms, this.luceneWriterLock, name);
                }
                if (!this.hasTransactionalWriter())
                {
                    writer.Commit();
                    writer.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
