using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Newtonsoft.Json;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// This class cointains a structure for securing a index.
    /// </summary>
    [DataContract()]
    [XmlSerializerFormat(Style = OperationFormatStyle.Rpc)]
    public class IndexSecurity
    {
        [DataMember(Name = "index")]
        private string _index;
        /// <summary>
        /// index file name that will be secured.
        /// </summary>
        public string index
        {
            get
            {
                return this._index;
            }
            set
            {
                // Always stored lower case; a null value makes ToLower throw.
                this._index = value.ToLower();
            }
        }

        [DataMember(Name = "items")]
        public List<IndexSecurityMember> items { get; set; }

    }
}
