// Stand-in for the FiscalServices proxy of SaciReferences.dll (the maker's WCF client library for
// its SACI services), which is not in the repository. The fiscal service's client in 020_IxreNexADD
// is another version of it (there SetDocuments_out answers an array), so this one is written from
// the importer's calls: only the operations it calls, with the types they carry. The address comes
// from the program's settings (App.config, contract "FiscalServices.IStampService").
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SaciReferences.FiscalServices
{
    [ServiceContract(ConfigurationName = "FiscalServices.IStampService")]
    public interface IStampService
    {
        /// <summary>Queues the documents listed in the file at objectPath; answers the queue's guid.</summary>
        [OperationContract(Action = "http://tempuri.org/IStampService/SetDocumentsWithStatus", ReplyAction = "http://tempuri.org/IStampService/SetDocumentsWithStatusResponse")]
        string SetDocumentsWithStatus(string guidSession, string objectPath, string metadataStatus);

        [OperationContract(Action = "http://tempuri.org/IStampService/GetProgressSetDocuments", ReplyAction = "http://tempuri.org/IStampService/GetProgressSetDocumentsResponse")]
        QueueProgress GetProgressSetDocuments(string guidSession, string guidQueue);

        /// <summary>Ends the queue; its results stay with the session service under the queue's guid.</summary>
        [OperationContract(Action = "http://tempuri.org/IStampService/SetDocuments_out", ReplyAction = "http://tempuri.org/IStampService/SetDocuments_outResponse")]
        string SetDocuments_out(string guid);
    }

    public class StampServiceClient : ClientBase<IStampService>, IStampService
    {
        public StampServiceClient()
        {
        }

        public string SetDocumentsWithStatus(string guidSession, string objectPath, string metadataStatus)
        {
            return Channel.SetDocumentsWithStatus(guidSession, objectPath, metadataStatus);
        }

        public QueueProgress GetProgressSetDocuments(string guidSession, string guidQueue)
        {
            return Channel.GetProgressSetDocuments(guidSession, guidQueue);
        }

        public string SetDocuments_out(string guid)
        {
            return Channel.SetDocuments_out(guid);
        }
    }

    /// <summary>The state of an upload queue.</summary>
    [DataContract]
    public class QueueProgress
    {
        [DataMember]
        public StatusQueue Status { get; set; }
        [DataMember]
        public int Percentage { get; set; }
        [DataMember]
        public string GuidQueue { get; set; }
    }

    [DataContract]
    public enum StatusQueue
    {
        [EnumMember]
        Working,
        [EnumMember]
        Failed,
        [EnumMember]
        Finished
    }

    /// <summary>The service's verdict on one uploaded document (read from JSON).</summary>
    public class ValidationDocument
    {
        public ValidationResult Result { get; set; }
    }

    public class ValidationResult
    {
        public bool IsDuplicated { get; set; }
        public string Serial { get; set; }
        public string Number { get; set; }
        public string DateIssue { get; set; }
    }
}
