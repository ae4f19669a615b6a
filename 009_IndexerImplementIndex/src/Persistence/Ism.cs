/*
 * Groups an index's security members, metadata and tags into one serializable record; the
 * DataMember names fix the serialized keys, so the C# field names can change without altering
 * them.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Collections.Generic;
using Indexer.Implement.Index;

namespace Indexer.Implement.Index.Persistence
{
    [DataContract, System.SerializableAttribute(), XmlSerializerFormat(Style = OperationFormatStyle.Rpc)]
    public class Ism
    {
        [DataMember(Name = "securityIndexes")]
        public List<IndexSecurityMember> securityIndexes;

        [DataMember(Name = "indexMetadata")]
        public IndexMetadata indexMetadata;

        [DataMember(Name = "indexTag")]
        public List<IndexTag> indexTag;
    }
}
