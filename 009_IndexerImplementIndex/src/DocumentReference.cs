/*
 * Defines application and accessibility categories as data-contract enums; each [EnumMember]
 * serializes under its member name, so renaming a member changes the serialized value.
 */
using System.Runtime.Serialization;

namespace Indexer.Implement.Index
{
    [DataContract(Name = "ApplicationType")]
    public enum ApplicationType
    {
        [EnumMember]
        COMERCIAL,
        [EnumMember]
        CONTABILIDAD,
        [EnumMember]
        BANCOS,
        [EnumMember]
        OTHER,
        [EnumMember]
        NOMINAS
    }

    [DataContract(Name = "AccessibilityType")]
    public enum AccessibilityType
    {
        [EnumMember]
        PUBLIC,
        [EnumMember]
        PRIVATE,
        [EnumMember]
        OTHER
    }
}
