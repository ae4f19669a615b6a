using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Lucene.Net;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using System.Text.RegularExpressions;
using Lucene.Net.Store;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.QueryParsers;
using DalrirenEntities.Indexer;
using DalrirenLog = LogLib.LogApplication;
using Indexer.Implement.Index.Viewer;
using Newtonsoft.Json;
using Indexer.Implement.Index.etc;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// This class can search results in the index files.
    /// </summary>
    public class IndexSearchDAO : Index
    {
        /// <summary>
        /// Index Scope for points indexes.
        /// </summary>
        public IndexScope indexScope;

        /// <summary>
        /// The cloud providers storage connection
        /// </summary>
        public string cloudProvidersStorageConnection;

        /// <summary>
        /// Shared by every instance; nothing below reads it.
        /// </summary>
        private static readonly SimpleFSLockFactory _LockFactory = new SimpleFSLockFactory();

        /// <summary>
        /// Process-wide cache of open searchers keyed by the index directory's full path, compared
        /// case-insensitively. Entries are created, replaced, flushed and removed under thisLock.
        /// </summary>
        private static Dictionary<string, IndexSearcher> _ListSearchers = new Dictionary<string, IndexSearcher>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Day of month when the searcher cache was last flushed; starts at 0 so the first search
        /// always flushes.
        /// </summary>
        private static int _Day = 0;

        /// <summary>
        /// Row limit for unpaged searches; the unpaged loop returns at most this many rows even
        /// when totalHits is larger.
        /// </summary>
        public int defaultPaging = 25;

        /// <summary>
        /// Guards searcher creation, replacement and use, so only one search runs at a time across
        /// all instances.
        /// </summary>
        private static object thisLock = new object();

        public IndexSearchDAO(string indexLocationPath, string indexName)
        {
            this.locationPath = indexLocationPath;
            this.name = indexName;
        }

        public IndexSearchDAO(string indexLocationPath, string indexName, int defaultPaging)
        {
            this.locationPath = indexLocationPath;
            this.name = indexName;
            this.defaultPaging = defaultPaging;
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="index">Index file to be read.</param>
        public IndexSearchDAO(Index index)
        {
            this.locationPath = index.locationPath;
            this.name = index.name;
        }

        /// <summary>
        /// The search result.
        /// </summary>
        /// <param name="keyword">keyword to be searched.</param>
        /// <returns>file list that result from the search.</returns>
        public QueryViewerRows Search(string keyword)
        {
            return Search(keyword, null, false, "path", null, (int)SortField.STRING);
        }

        /// <summary>
        /// The search result.
        /// </summary>
        /// <param name="keyword">keyword to be searched.</param>
        /// <param name="keywordSort">keyword for sorting the search result.</param>
        /// <param name="fieldToReturn">string with the name of the field that will be used for retorn the result.</param>
        /// <returns>file list that result from the search.</returns>
        public QueryViewerRows Search(string keyword, string keywordSort, bool SortReverse, string fieldToReturn)
        {
            return Search(keyword, keywordSort, SortReverse, fieldToReturn, null, (int)SortField.STRING);
        }

        /// <summary>
        /// The search result.
        /// </summary>
        /// <param name="keyword">keyword to be searched.</param>
        /// <param name="keywordSort">keyword for sorting the search result.</param>
        /// <param name="fieldToReturn">string with the name of the field that will be used for retorn the result.</param>
        /// <returns>file list that result from the search.</returns>
        public QueryViewerRows Search(string keyword, string keywordSort, bool SortReverse, string fieldToReturn, int sortFieldType)
        {
            return Search(keyword, keywordSort, SortReverse, fieldToReturn, null, sortFieldType);
        }

        /// <summary>
        /// The search result.
        /// </summary>
        /// <param name="keyword">keyword to be searched.</param>
        /// <param name="keywordSort">keyword for sorting the search result.</param>
        /// <param name="fieldToReturn">string with the name of the field that will be used for retorn the result.</param>
        /// <param name="paging">object with the paging configuration.</param>
        /// <returns>file list that result from the search.</returns>
        public QueryViewerRows Search(string keyword, string keywordSort, bool SortReverse, string fieldToReturn, Paging paging, int sortFieldType)
        {
            bool multipleValuesReturn = false;
            return Search(keyword, keywordSort, SortReverse, fieldToReturn, paging, sortFieldType, multipleValuesReturn);
        }

        /// <summary>
        /// The search result.
        /// </summary>
        /// <param name="keyword">keyword to be searched.</param>
        /// <param name="keywordSort">keyword for sorting the search result.</param>
        /// <param name="fieldToReturn">string with the name of the field that will be used for retorn the result.</param>
        /// <param name="paging">object with the paging configuration.</param>
        /// <returns>file list that result from the search.</returns>
        public QueryViewerRows Search(string keyword, string keywordSort, bool SortReverse, string fieldToReturn, Paging paging, int sortFieldType, bool multipleValuesReturn)
        {
            QueryViewerRows result = new QueryViewerRows();
            IndexSearcher searcher = null;

            // Compares only the day of month, so the cache is flushed at least when the date
            // changes, and on every search if the day of month keeps changing between calls.
            DateTime dt = DateTime.Now;
            lock (thisLock)
            {
                if (dt.Day != _Day)
                {
                    foreach (KeyValuePair<string, IndexSearcher> record in _ListSearchers)
                    {
                        record.Value.Dispose();
                    }

                    _ListSearchers.Clear();
                    dt = DateTime.Now;
                    _Day = dt.Day;
                }
            }

            IndexFileDAO indexFile = new IndexFileDAO();
            indexFile.cloudProvidersStorageConnection = this.cloudProvidersStorageConnection;
            indexFile.indexScope = this.indexScope;
            indexFile.name = this.name;
            indexFile.locationPath = this.locationPath;
            IndexDirectoryDAO indexDirectory = new IndexDirectoryDAO(this);
            Lucene.Net.Store.Directory directory = indexDirectory.GetLuceneDirectory();
            // No Lucene directory for this index gives an empty result with totalHits left at its
            // default.
            if(directory == null)
            {
                return result;
            }

            lock (thisLock)
            {
                // The cache key assumes the directory is an FSDirectory; any other Directory type
                // makes this cast throw.
                if (!_ListSearchers.ContainsKey(((FSDirectory)directory).Directory.FullName))
                {
                    _ListSearchers.Add(((FSDirectory)directory).Directory.FullName, new IndexSearcher(directory, true));
                }
                else
                {
                    // A reader opened read-only keeps its snapshot, so once the index has been
                    // written to, the old searcher is disposed and a new one opened to see the
                    // changes.
                    if (!_ListSearchers[((FSDirectory)directory).Directory.FullName].IndexReader.IsCurrent())
                    {
                        _ListSearchers[((FSDirectory)directory).Directory.FullName].Dispose();
                        _ListSearchers[((FSDirectory)directory).Directory.FullName] = new IndexSearcher(directory, true);
                    }
                }

                searcher = _ListSearchers[((FSDirectory)directory).Directory.FullName];
                QueryParser parser = IndexSearchDAO.BuildQueryParser();
                // Lets a query start with * or ?, such as "*abc".
                parser.AllowLeadingWildcard = true;

                BooleanQuery query = new BooleanQuery();
                IndexSearchDAO.CreateQuery(ref keyword, parser, ref query);

                ScoreDoc[] hits;
                int countHits = -1;
                // Sorted and unsorted searches both stop at 100000 hits; TotalHits can still be
                // larger than the hits array.
                if (keywordSort != null && paging == null)
                {
                    Lucene.Net.Search.Sort sort = new Sort(new SortField(GetSortableTerm(keywordSort), sortFieldType, SortReverse));
                    TopFieldDocs results = searcher.Search(query, null, 100000, sort);
                    hits = results.ScoreDocs;
                    countHits = results.TotalHits;
                }
                else
                {
                    if (paging != null)
                    {
                        Lucene.Net.Search.Sort sort = null;
                        if (keywordSort != null) // sorted paggins
                        {
                            sort = new Sort(new SortField(GetSortableTerm(keywordSort), sortFieldType, SortReverse));
                            TopFieldDocs results = searcher.Search(query, null, 100000, sort);
                            hits = results.ScoreDocs;
                            countHits = results.TotalHits;
                        }
                        else // not sorted paggins
                        {
                            TopDocs results = searcher.Search(query, 100000);
                            hits = results.ScoreDocs;
                            countHits = results.TotalHits;
                        }

                        // Only a negative start whose end lies below the hit count is rejected; a
                        // negative start with an end past the count reaches hits[i] with a
                        // negative i.
                        if (paging.beginRange < 0 && countHits > paging.endRange)
                        {
                            throw new Exception("No such page");
                        }

                        result.totalHits = countHits;

                        // Rows are taken from beginRange up to but not including endRange,
                        // skipping positions past the hit count; beginRange 25 and endRange 50
                        // give rows 25 to 49.
                        for (int i = paging.beginRange; i < paging.endRange; i++)
                        {
                            if (i < countHits)
                            {
                                Document hitDoc = searcher.Doc(hits[i].Doc);
                                IndexReader reader = searcher.IndexReader;
                                if (!multipleValuesReturn)
                                {
                                    result.rows.Add(hitDoc.Get(fieldToReturn));
                                }
                                else
                                {
                                    result.rows.Add(ListTermsAndValues(hitDoc, reader));
                                }
                            }
                        }
                        
                        return result;
                    }

                    // Logs each top-level clause and its occurrence before an unpaged, unsorted
                    // search.
                    foreach (BooleanClause booleanClause in query.Clauses)
                    {
                        DalrirenLog.Logger.Write(booleanClause.Query.ToString() + " " + booleanClause.Occur.ToString(), LogLib.TraceEventType.Information);
                    }

                    TopDocs results2 = searcher.Search(query, 100000);
                    hits = results2.ScoreDocs;
                    countHits = results2.TotalHits;
                }

                result.totalHits = countHits;

                // Returns at most defaultPaging rows; 40 hits with the default 25 gives 25 rows
                // and totalHits 40.
                for (int i = 0; i < Math.Min(this.defaultPaging, countHits); i++)
                {
                    Document hitDoc = searcher.Doc(hits[i].Doc);
                    IndexReader reader = searcher.IndexReader;
                    if (!multipleValuesReturn)
                    {
                        result.rows.Add(hitDoc.Get(fieldToReturn));
                    }
                    else
                    {
                        result.rows.Add(ListTermsAndValues(hitDoc, reader));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every field name the reader knows, except "contents", as a JSON list of
        /// IndexTerm; fields absent from this document get null values.
        /// </summary>
        private string ListTermsAndValues(Document doc, IndexReader reader)
        {
            // Field names come from the whole index, not from this document alone.
            List<string> retornFieldNames = reader.GetFieldNames(IndexReader.FieldOption.ALL).Cast<string>().ToList();
            List<IndexTerm> termsValues = new List<IndexTerm>();
            foreach (string term in retornFieldNames)
            {
                if (term != "contents")
                {
                    termsValues.Add(new IndexTerm(term, doc.Get(term)));
                }
            }
            return JsonConvert.SerializeObject(termsValues);
        }

        /// <summary>
        /// Uses the sortable copy of a field (name plus FORCESORTABLE_POSTFIX) when the index has
        /// such a term; otherwise sorts on the plain field.
        /// </summary>
        private string GetSortableTerm(string keywordSort)
        {
            IndexFileDAO idfDAO = new IndexFileDAO(luceneWriterLock, this.locationPath, this.name);
            string sortable_keyword = keywordSort + IndexFileDAO.FORCESORTABLE_POSTFIX;
            List<string> indexTerms = idfDAO.GetIndexTerms();
            foreach (string term in indexTerms)
            {
                if (sortable_keyword == term)
                {
                    keywordSort = sortable_keyword;
                    break;
                }
            }

            return keywordSort;
        }

        /// <summary>
        /// Splits the keyword into quoted phrases and single words followed by whitespace, and adds
        /// one clause per token to the query. A word at the very end of the string needs no trailing
        /// space.
        /// </summary>
        public static void CreateQuery(ref string keyword, QueryParser parser, ref BooleanQuery query)
        {
            List<TempTerm> tempTerms = new List<TempTerm>();
            string expression = keyword;
            Regex regex = new Regex(@"""[^""]+""|\s?\w+?(?:\s|$)");
            Occur defaultOcur = Occur.MUST;
            int termNumber = 0;
            foreach (Match match in regex.Matches(expression))
            {
                // An OR token adds no clause; it makes the next token SHOULD and also turns the
                // token before it into SHOULD.
                if (!isOR(ref defaultOcur, match))
                {
                    string matchValue = match.Value.Replace("\"", "").Trim();
                    // A token that contains a colon is treated as field:value; any other token is
                    // parsed against the default "contents" field.
                    if (matchValue.Split(':').Length > 1)
                    {
                        ParserByTerm(matchValue, ref tempTerms, defaultOcur, termNumber);
                    }
                    else
                    {
                        ParceByQuery(parser, ref tempTerms, defaultOcur, termNumber, matchValue);
                    }

                    // OR applies to one pair of tokens only; the next token goes back to MUST.
                    defaultOcur = Occur.MUST;
                    // termNumber follows the number of clauses added so far, so termNumber - 1
                    // points at the previous clause.
                    termNumber = tempTerms.Count;
                }
            }

            foreach (TempTerm tmp in tempTerms)
            {
                query.Add(tmp.query, tmp.occur);
            }
        }

        /// <summary>
        /// Commas, colons and semicolons become spaces and runs of whitespace collapse to one,
        /// before parsing against the default field.
        /// </summary>
        private static void ParceByQuery(QueryParser parser, ref List<TempTerm> tempTerms, Occur defaultOcurrency, int keywords, string _matchValue)
        {
            Occur ocur = defaultOcurrency;
            Regex characterscolonandcomma = new Regex(@"[,:;]");
            _matchValue = Regex.Replace(characterscolonandcomma.Replace(_matchValue, " "), @"\s+", " ");
            if (ocur == Occur.SHOULD)
            {
                if (keywords > 0)
                {
                    // Turns the clause before an OR into SHOULD, so "a OR b" needs either side
                    // rather than both.
                    tempTerms[(keywords - 1)].occur = ocur;
                }
            }

            SearchNOT(ref _matchValue, ref ocur);

            tempTerms.Add(new TempTerm(parser.Parse(_matchValue), ocur));
        }

        private static bool isOR(ref Occur defaultOcurrency, Match match)
        {
            if (match.Value.Trim() == "OR")
            {
                defaultOcurrency = Occur.SHOULD;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only a leading "NOT " followed by more text negates the term. Every "NOT " inside the
        /// value is then removed, not just the first.
        /// </summary>
        private static void SearchNOT(ref string _matchValue, ref Occur ocur)
        {
            if (_matchValue.Length > 4)
            {
                if (_matchValue.Substring(0, 4) == "NOT ")
                {
                    _matchValue = _matchValue.Replace("NOT ", "");
                    ocur = Occur.MUST_NOT;
                }
            }
        }

        /// <summary>
        /// Handles one field:value token. A field name containing # becomes a numeric range; any
        /// other value is split into parts, and each part becomes a clause on that field. Only the
        /// text after the first colon is used as the value.
        /// </summary>
        private static string ParserByTerm(string keyword, ref List<TempTerm> tempTerms, Occur defaultOcurr, int keywords)
        {
            Occur ocur = defaultOcurr;
            if (ocur == Occur.SHOULD)
            {
                if (keywords > 0)
                {
                    tempTerms[(keywords - 1)].occur = ocur;
                }
            }

            string[] terms = keyword.Split(':');
            string term = terms[0];
            string value = terms[1];
            string nextTerm = string.Empty;

            SearchNOT(ref value, ref ocur);
            if (GetTermType(term) == TermType.NUMERIC)
            {
                Query numRange = GetNumericRangeTerm(ref term, value);
                tempTerms.Add(new TempTerm(numRange, ocur));
            }
            else
            {
                List<string> termValues = GetParams(ref value, ref nextTerm);

                // Builds a parser whose default field is the term. The analyzer is built with an
                // empty stop-word list.
                QueryParser parserByTerm = new QueryParser(Lucene.Net.Util.Version.LUCENE_30, term.Trim(), new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30, Utils.GenerateStreamFromString(String.Empty)));
                parserByTerm.AllowLeadingWildcard = true;

                foreach (string termValue in termValues)
                {
                    // Phrase parts after the first are added as separate clauses on the field, and
                    // the first part is kept as the value.
                    IndexSearchFixes indexSearchFixes = new IndexSearchFixes(parserByTerm);
                    string tempValue = indexSearchFixes.ExpandTermValue(term, termValue, ref tempTerms, ref parserByTerm, ocur);

                    Occur tempOcur = ocur;

                    string binarySearch = IndexSearchFixes.FixSpecialCharsInRangeTerm(term, tempValue, ref tempTerms, ref parserByTerm, ref tempOcur);
                    binarySearch = FixWildcard(binarySearch);

                    // Parts that end up empty, such as the ones between two separators, add no
                    // clause.
                    if (binarySearch.Length > 0)
                    {
                        tempTerms.Add(new TempTerm(parserByTerm.Parse(binarySearch), tempOcur));
                    }

                    tempOcur = ocur;
                }
            }

            // Position just after "term:value" in the token, used to return any text that follows
            // it.
            int indexKeyWord = (term + value).Length;

            if (indexKeyWord >= keyword.Length)
            {
                return string.Empty;
            }
            else
            {
                return keyword = keyword.Substring(indexKeyWord + 1, keyword.Length - indexKeyWord - 1);
            }
        }

        /// <summary>
        /// Make compex search inside an index file.
        /// </summary>
        /// <param name="keyword">java script with the search configuration.</param>
        /// <returns>search result as java script.</returns>
        public List<String> ComplexSearch(String keyword)
        {
            return null;
        }

        /// <summary>
        /// The key must match the full directory path used by Search (case does not matter). This
        /// method takes thisLock.
        /// </summary>
        public static void RemoveSearcherFromList(string aIndexLocationPath)
        {
            lock (thisLock)
            {
                if (_ListSearchers.ContainsKey(aIndexLocationPath))
                {
                    _ListSearchers[aIndexLocationPath].Dispose();
                    _ListSearchers.Remove(aIndexLocationPath);
                }
            }
        }

        private static string FixWildcard(string value)
        {
            return value;
        }

        /// <summary>
        /// Builds a query parser for a single field.
        /// </summary>
        /// <param name="term">Default field of the parser.</param>
        /// <returns>query parser.</returns>
        public static QueryParser BuildQueryParser(string term = "contents")
        {
            return new QueryParser(Lucene.Net.Util.Version.LUCENE_CURRENT, term, new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_CURRENT))
            {
                DefaultOperator = QueryParser.Operator.AND,
                AllowLeadingWildcard = true
            };
        }

        /// <summary>
        /// Builds a query parser for several fields.
        /// </summary>
        /// <param name="terms">Fields of the parser.</param>
        /// <returns>query parser.</returns>
        public static MultiFieldQueryParser BuildQueryParser(string[] terms)
        {
            return new MultiFieldQueryParser(Lucene.Net.Util.Version.LUCENE_CURRENT, terms, new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_CURRENT))
            {
                DefaultOperator = QueryParser.Operator.AND,
                AllowLeadingWildcard = true
            };
        }

        /// <summary>
        /// get numeric range term
        /// </summary>
        /// <param name="_term">term</param>
        /// <param name="_value">value "0 to 1000", "10"</param>
        /// <returns>numeric range value</returns>
        static Query GetNumericRangeTerm(ref string _term, string _value)
        {
            _term = _term.Replace("#", "");
            // The range split is case-insensitive, so "10 to 20" also works.
            string[] values = Regex.Split(_value.ToLowerInvariant(), " to ");
            double firstValue;
            double lastValue;
            if (values.Count() == 2)
            {
                firstValue = Double.Parse(values[0].Replace("[", ""));
                lastValue = Double.Parse(values[1].Replace("]", ""));
            }
            else
            {
                firstValue = lastValue = Double.Parse(_value);
            }

            return NumericRangeQuery.NewDoubleRange(_term.Trim(), firstValue, lastValue, true, true);
        }

        /// <summary>
        /// In some cases we need to convert the value in to single values
        /// For example: 
        ///     pdfs_status:available, -> 1 param -> available
        ///     pdfs_id_ref:[00000001 TO 00000100], -> 1 param -> [00000001 TO 00000100]
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="nextTerm">Next Term</param>
        /// <returns>list with string contining the params</returns>
        static List<string> GetParams(ref string value, ref string nextTerm)
        {
            List<string> listParam = new List<string>();

            // A value holding ']' keeps everything up to and including the first ']' as one range
            // parameter, and the rest goes to nextTerm. Any other value is split on space, comma,
            // period, colon and semicolon, which can produce empty parts.
            string[] temp = value.Split(']');
            if (temp.Length > 1)
            {
                value = value.Substring(0, temp[0].Length + 1);
                listParam.Add(value);
                nextTerm = temp[1];
            }
            else
            {
                char[] characters = { ' ', ',', '.', ':', ';' };
                temp = value.Split(characters);

                foreach (string str in temp)
                {
                    listParam.Add(str);
                }
            }

            return listParam;
        }


        static TermType GetTermType(string term)
        {
            // A # anywhere in the field name marks it as numeric.
            if (term.Contains("#"))
            {
                return TermType.NUMERIC;
            }

            return TermType.UNKNOWN;
        }
    }
}
