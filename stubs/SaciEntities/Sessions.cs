// Stand-in for the session entities of SaciEntities.dll (namespace SaciEntities.Sessions), a library
// of the maker's SACI services that is not in the repository. Only the members that built code uses;
// they travel as data contracts to the SACI security and session services.
using System.Runtime.Serialization;

namespace SaciEntities.Sessions
{
    /// <summary>
    /// A SACI session: the caller fills user and aplication, the security service's Login answers
    /// with the guid that every later call names.
    /// </summary>
    [DataContract]
    public class Session
    {
        [DataMember]
        public string guid { get; set; }
        [DataMember]
        public User user { get; set; }
        [DataMember]
        public Aplication aplication { get; set; }
    }

    /// <summary>The credentials of a session.</summary>
    [DataContract]
    public class User
    {
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string password { get; set; }
    }

    /// <summary>The kind of application that opens the session.</summary>
    [DataContract]
    public class Aplication
    {
        [DataMember]
        public Type type { get; set; }
    }

    /// <summary>Application kinds.</summary>
    [DataContract]
    public enum Type
    {
        [EnumMember]
        Standard
    }
}
