/*
 * Groups two lists of URL strings, metadata and Cfdi, into one object.
 */
using System.Collections.Generic;

namespace IxreNex.Models.Platforma
{
    public class GetAllResult
    {
        /// <summary>
        /// Both lists stay null until a caller assigns them.
        /// </summary>
        public List<string> MetadataURLs { get; set; }
        public List<string> CfdiURLs { get; set; }
    }
}
