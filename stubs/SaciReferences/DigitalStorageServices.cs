// Stand-in for the DigitalStorageServices proxy of SaciReferences.dll (the maker's WCF client library
// for its SACI services), which is not in the repository. The document store's clients in 018_Web
// and 020_IxreNexADD are other versions of it (their MetadataDocumentRef enums hold other values),
// so this one is written from the importer's calls: only SetReference, with the types it carries.
// The address comes from the program's settings (App.config, contract
// "DigitalStorageServices.IDigitalStorage").
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SaciReferences.DigitalStorageServices
{
    [ServiceContract(ConfigurationName = "DigitalStorageServices.IDigitalStorage")]
    public interface IDigitalStorage
    {
        /// <summary>Links the stored document guidDocument to the document that reference names.</summary>
        [OperationContract(Action = "http://tempuri.org/IDigitalStorage/SetReference", ReplyAction = "http://tempuri.org/IDigitalStorage/SetReferenceResponse")]
        void SetReference(string guidSession, string guidDocument, MetadataDocumentRef reference);
    }

    public class DigitalStorageClient : ClientBase<IDigitalStorage>, IDigitalStorage
    {
        public DigitalStorageClient()
        {
        }

        public void SetReference(string guidSession, string guidDocument, MetadataDocumentRef reference)
        {
            Channel.SetReference(guidSession, guidDocument, reference);
        }
    }

    /// <summary>A reference from a stored document to a document of another application.</summary>
    [DataContract]
    public class MetadataDocumentRef
    {
        [DataMember]
        public MetadataDocumentRefAggregationType AggregationType { get; set; }
        [DataMember]
        public MetadataDocumentRefApplicationType ApplicationType { get; set; }
        [DataMember]
        public string Guid { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }

    [DataContract]
    public enum MetadataDocumentRefAggregationType
    {
        [EnumMember]
        none
    }

    [DataContract]
    public enum MetadataDocumentRefApplicationType
    {
        [EnumMember]
        comercial,
        [EnumMember]
        contabilidad,
        [EnumMember]
        bancos
    }
}
