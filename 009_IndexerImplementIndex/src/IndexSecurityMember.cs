using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Indexer.Implement.Index
{
    /// <summary>
    /// This class representes a member that can have access do a specific index.
    /// </summary>
    [DataContract()]
    [Serializable()]
    public class IndexSecurityMember
    {
        [DataMember(Name = "index")]
        private string _index;
        /// <summary>
        /// index identification name.
        /// </summary>
        public string index
        {
            get
            {
                return this._index;
            }
            set
            {
                // Always stored lower case so lookups by index name do not depend on case; null
                // throws.
                this._index = value.ToLower();
            }
        }

        /// <summary>
        /// classe with the member structure.
        /// </summary>
        [DataMember(Name = "member")]
        public Member member { get; set; }

        /// <summary>
        /// Application identification that will be use the system.
        /// </summary>
        [DataMember(Name = "application")]
        public ApplicationType application { get; set; }
        /// <summary>
        /// Permission to see the file content.
        /// </summary>
        [DataMember(Name = "read")]
        public bool read { get; set; }
        /// <summary>
        /// Permission to change the file content.
        /// </summary>
        [DataMember(Name = "write")]
        public bool write { get; set; }
    }

    /// <summary>
    /// This class representes a member.
    /// </summary>
    [DataContract()]
    [Serializable()]
    public class Member
    {
        private string _guid;

        /// <summary>
        /// Member identification.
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
                // Lower-cased so guid matching in delete queries does not depend on case.
                this._guid = value.ToLower();
            }
        }

        /// <summary>
        /// list of tags, in each tag is specified a member information or value.
        /// </summary>
        [DataMember(Name = "MemberTags")]
        public List<MemberTag> MemberTags { get; set; }

        /// <summary>
        /// Member Type: servic or company.
        /// </summary>
        [DataMember(Name = "type")]
        public MemberType type { get; set; }
    }

    /// <summary>
    /// This class representes a modal of meta key access to a member.
    /// </summary>
    [DataContract()]
    [Serializable()]
    public class MemberTag
    {
        /// <summary>
        /// member tag type
        /// </summary>
        [DataMember(Name = "type")]
        public MemberTagType type { get; set; }
        /// <summary>
        /// type text value.
        /// </summary>
        [DataMember(Name = "text")]
        public string text { get; set; }
    }
}
