/*
 * Declares member kinds (group or user) and member tag kinds as data-contract enums serialized by
 * member name, so those names must stay stable.
 */
using System.Runtime.Serialization;

namespace Indexer.Implement.Index
{
    [DataContract(Name = "MemberType")]
    public enum MemberType
    {
        [EnumMember]
        GROUP,
        [EnumMember]
        USER
    }

    [DataContract(Name = "MemberTagType")]
    public enum MemberTagType
    {
        [EnumMember]
        COMPANY_NAME,
        [EnumMember]
        RFC,
        [EnumMember]
        COMPANY_PATH
    }
}
