/*
 * Serializable record of a guid, name, description and list of field strings. The constructors set
 * only the guid, or the guid and fields, so name and description stay null; the fields list
 * reference is stored as passed.
 */
using System;
using System.Collections.Generic;

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class QueryViewerHeaderDocument
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public List<string> fields { get; set; }


        public QueryViewerHeaderDocument()
        {

        }

        public QueryViewerHeaderDocument(string guid)
        {
            this.guid = guid;
        }

        public QueryViewerHeaderDocument(string guid, List<string> fields)
        {
            this.fields = fields;
            this.guid = guid;
        }

    }
}
