/*
 * Serializable data holders for a list of custom document filters, each described by type, node,
 * attribute and name strings. The four-argument constructor fills these in that order, and the
 * empty constructor leaves them null.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Indexer.Implement.Index.Viewer
{
    [Serializable]
    public class CustomIndexDocumentFilters
    {        
        public List<CustomIndexDocumentFilter> customIndexDocumentFilters { get; set; }
    }

    [Serializable]
    public class CustomIndexDocumentFilter
    {
        public CustomIndexDocumentFilter() { }

        public CustomIndexDocumentFilter(string type, string node, string attribute, string name)
        {
            this.type = type;
            this.node = node;
            this.attribute = attribute;
            this.name = name;
        }

        public string type { get; set; }

        public string node { get; set; }

        public string attribute { get; set; }

        public string name { get; set; }
    }
}
