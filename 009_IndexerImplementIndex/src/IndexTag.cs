using System.Runtime.Serialization;
using System.ServiceModel;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// This class representes a structure for including a tag filter for a index.
    /// </summary>
    [DataContract()]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc)]
    public class IndexTag
    {
        [DataMember(Name = "index")]
        private string _index;
        /// <summary>
        /// index file name that will include a tag filter.
        /// </summary>
        public string index
        {
            get
            {
                return this._index;
            }
            set
            {
                // Null is kept as null instead of throwing, unlike the other index setters.
                if (value != null) this._index = value.ToLower();
                else this._index = null;
            }
        }

        /// <summary>
        /// tag filter type.
        /// </summary>
        [DataMember(Name = "type")]
        public TagType type { get; set; }

        /// <summary>
        /// value that will be filtered.
        /// </summary>
        [DataMember(Name = "text")]
        public string text { get; set; }

        private string _guid;
        
        /// <summary>
        /// The PDF GUID that will have the tag saved.
        /// </summary>
        [DataMember(Name = "guid")]
        public string guid
        {
            get
            {
                return this._guid;
            }
            set
            {
                // Lower-cased; a null value throws.
                this._guid = value.ToLower();
            }
        }
    }
}
