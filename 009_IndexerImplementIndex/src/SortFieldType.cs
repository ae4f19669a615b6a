/*
 * Lists sort and term value kinds; SortFieldType members carry explicit, non-sequential numbers
 * that casts to or from int depend on, and TermType has no data-contract attributes.
 */
using System.Runtime.Serialization;

namespace Indexer.Implement.Index
{
    [DataContract(Name = "SortFieldType")]
    public enum SortFieldType
    {
        [EnumMember]
        BYTE = 10,
        [EnumMember]
        INT = 4,
        [EnumMember]
        STRING = 3,
        [EnumMember]
        CUSTOM = 9,
        [EnumMember]
        FLOAT = 5,
        [EnumMember]
        LONG = 6,
        [EnumMember]
        DOUBLE = 7
    }

    public enum TermType
    {
        NUMERIC,
        STRING,
        FLOAT,
        UNKNOWN
    }
}
