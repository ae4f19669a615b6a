/*
 * Holds one extracted index field: its source node and attribute, the field name, its text value,
 * its type, whether it is analyzed and whether sorting is forced. No constructor sets
 * forceSortable, so it starts false; indexAnalyzed defaults to ANALYZED, and the first constructor
 * always sets type STRING.
 */
using System;
using Lucene.Net.Documents;

namespace Indexer.Implement.Index.Viewer
{
    class FilterField
    {
        public FilterField(string node, string attribute, string name, string value, Field.Index indexAnalyzed = Field.Index.ANALYZED)
        {
            this.name = name;
            this.node = node;
            this.attribute = attribute;
            this.value = value;
            this.type = Type.STRING;
            this.indexAnalyzed = indexAnalyzed;

        }

        public FilterField(string node, string attribute, string name, string value, Type type, Field.Index indexAnalyzed = Field.Index.ANALYZED)
        {
            this.name = name;
            this.node = node;
            this.attribute = attribute;
            this.value = value;
            this.type = type;
            this.indexAnalyzed = indexAnalyzed;
        }

        public FilterField()
        {
            indexAnalyzed = Field.Index.ANALYZED;
        }


        public string name { get; set; }
        public string node { get; set; }
        public string attribute { get; set; }
        public string value { get; set; }
        public Type type { get; set; }
        public bool forceSortable { get; set; }
        public Field.Index indexAnalyzed { get; set; }

    }
}
