/*
 * Adjusts single field-query values before IndexSearchDAO parses them: ExpandTermValue splits a
 * value the field parser turns into a phrase into separate clauses, and FixSpecialCharsInRangeTerm
 * rewrites "x TO y" ranges by their first letters. The caller makes one instance per value around
 * the field's parser and runs ExpandTermValue first, then this fix, then the final parse.
 */
using Lucene.Net.Search;
using Lucene.Net.QueryParsers;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text.RegularExpressions;
using DalrirenLog = LogLib.LogApplication;

namespace Indexer.Implement.Index
{
    class IndexSearchFixes : Index
    {
        private QueryParser queryParser;

        public IndexSearchFixes(QueryParser queryParser)
        {
            this.queryParser = queryParser;
        }

        /// <summary>
        /// Range ends are found on a lowercase copy with the brackets removed; a value without " to
        /// " comes back unchanged. Any failure, such as an end that is blank after trimming so
        /// reading its first character throws, is logged and the value is returned as changed so
        /// far.
        /// </summary>
        public static string FixSpecialCharsInRangeTerm(string term, string value, ref List<TempTerm> tempTerms, ref QueryParser parserByTerm, ref Occur occur)
        {
            try
            {
                string _value = value.Replace("[", "").Replace("]", "");

                string[] values = Regex.Split(_value.ToLowerInvariant(), " to ");

                if (values.Count() > 1)
                {
                    char specialChar = 'ñ';

                    int startingChar = (int)values[0].ToLower().Trim()[0];
                    int endingChar = (int)values[1].ToLower().Trim()[0];

                    value = value.Replace('*', '{'); // Lucene 2.x trick

                    // On a match the range is rebuilt from the two first letters only, so "[a TO
                    // z]" becomes "[a TO z{]ñ*" and the rest of each end is dropped.
                    if (HasEspecialCharacter(_value, startingChar, endingChar))
                    {
                        value = "[" + ((char)startingChar).ToString() + " TO " + ((char)endingChar).ToString() + "{]" + specialChar.ToString() + "*";
                    }
                }
            }
            catch (Exception)
            {
                DalrirenLog.Logger.Write("Error: FixSpecialCharsInRangeTerm = " + value + ", Special Char.", LogLib.TraceEventType.Error);
            }

            return value;
        }

        /// <summary>
        /// When parsing gives a phrase, the string form of its first term is returned and each
        /// later term is added to tempTerms as its own clause with the given occur; any other query
        /// leaves the value as it was after the plus replacement.
        /// </summary>
        public string ExpandTermValue(string term, string termValue, ref List<TempTerm> tempTerms, ref QueryParser parserByTerm, Occur occur)
        {
            termValue = termValue.Replace("+", "//"); // Parser is a pain to consider + as valid character. We need to deal with them later.
            string temPValue = termValue;

            Query qy = queryParser.Parse(termValue);

            if (qy is PhraseQuery)
            {
                bool first = true;
                foreach (Lucene.Net.Index.Term t in ((PhraseQuery)qy).GetTerms())
                {
                    if (first)
                    {
                        temPValue = t.ToString();
                        first = false;
                    }
                    else
                    {
                        tempTerms.Add(new TempTerm(parserByTerm.Parse(t.ToString()), occur));
                    }
                }
            }

            return temPValue;
        }

        /// <summary>
        /// Returns false only when the value lacks 'ñ' and neither end code passes any of the three
        /// fixed-bound tests.
        /// </summary>
        private static bool HasEspecialCharacter(string tempValue, int specialCharacterBegin, int specialCharacterEnding)
        {
            char specialChar = 'ñ';
            if (!tempValue.ToUpper().Contains(specialChar))
            {
                if (specialCharacterBegin <= 110 && specialCharacterEnding <= 122 && specialCharacterEnding >= 111)
                {
                }
                else if (specialCharacterEnding > 110 && specialCharacterEnding < 111)
                {
                }
                else if (specialCharacterBegin == specialChar || specialCharacterEnding == specialChar)
                {
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
