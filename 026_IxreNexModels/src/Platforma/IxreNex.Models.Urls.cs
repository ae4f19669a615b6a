/*
 * Groups a request's string results into two lists, one for metadata and one for CFDIs.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.Models.Platforma
{
    public class RequestUrlsResults
    {
        private List<String> metadata;
        private List<String> cfdis;

        public List<String> Metadata { get { return metadata; } set { metadata = value; } }

        public List<String> CFDIs { get { return cfdis; } set { cfdis = value; } }
        
        /// <summary>
        /// Allocates neither list, so both properties read null until assigned.
        /// </summary>
        public RequestUrlsResults()
        {
        }
    }
}
