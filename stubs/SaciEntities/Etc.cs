// Stand-in for the session values of SaciEntities.dll (namespace SaciEntities.Sessions.Etc), a
// library of the maker's SACI services that is not in the repository. Only the members that built
// code uses.
using System.Runtime.Serialization;

namespace SaciEntities.Sessions.Etc
{
    /// <summary>
    /// The company a session works on, kept by the session service under a name ("ObSession").
    /// </summary>
    [DataContract]
    public class ObSession
    {
        [DataMember]
        public string Company { get; set; }
        [DataMember]
        public string CompanyPath { get; set; }
        [DataMember]
        public string IdCompany { get; set; }
        [DataMember]
        public ControlTagSaci ControlTagSaci { get; set; }
        [DataMember]
        public string Guid { get; set; }
        [DataMember]
        public string User { get; set; }
    }

    /// <summary>The company's document-store guid and its RFC.</summary>
    [DataContract]
    public class ControlTagSaci
    {
        [DataMember]
        public string GuidDSL { get; set; }
        [DataMember]
        public string Rfc { get; set; }
    }
}
