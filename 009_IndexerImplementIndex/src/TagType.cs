/*
 * Data-contract enum of tag kinds, serialized by member name.
 */
using System.Runtime.Serialization;

namespace Indexer.Implement.Index
{
    [DataContract(Name = "TagType")]
    public enum TagType
    {
        [EnumMember]
        STRING,
        [EnumMember]
        CUSTOMIZED,
        [EnumMember]
        INFORMATION_LIST
    }
}
