/*
 * Data contract describing one index: its lowercased guid, version, sync and change times,
 * accessibility and alias. IndexMetadataDAO stores it as serialized XML inside the index.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;


namespace Indexer.Implement.Index
{
    [DataContract, XmlSerializerFormat(Style = OperationFormatStyle.Rpc)]
    public class IndexMetadata
    {
        /// <summary>
        /// Not a data member, so it is never serialized; it only supplies the default that version
        /// returns.
        /// </summary>
        string VERSION_INIT = "0.0.0.0";
        public IndexMetadata() { }
        public IndexMetadata(string guid)
        {
            this.guid = guid;
        }
        string _guid;
        [DataMember(Name = "guid")]
        public string guid
        {
            get
            {
                return _guid;
            }

            // Stores the value lowercased, so "ABC" is kept and serialized as "abc"; a null value
            // throws here.
            set
            {
                this._guid = value.ToLower();
            }
        }

        string _version;
        [DataMember(Name = "version")]
        public string version
        {
            get
            {
                if (_version != null)
                {
                    return _version;
                } else
                {
                    return VERSION_INIT;
                }
                
            }

            set
            {
                this._version = value;
            }
        }
        [DataMember(Name = "synchronized")]
        public DateTime? synchronized
        { get; set; }
        [DataMember(Name = "accessibility")]
        public AccessibilityType accessibility
        { get; set; }
        [DataMember(Name = "timeStamp")]
        public DateTime? timeStamp
        {
            get
            ; set;
        }
        [DataMember(Name = "alias")]
        public string alias
        {
            get
            ;
            set;
        }
    }
}
