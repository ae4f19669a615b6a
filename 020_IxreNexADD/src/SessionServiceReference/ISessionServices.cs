using SaciEntities.Sessions;
using System.Threading.Tasks;

namespace IxreNex.ADD.SessionServiceReference
{
    /// <summary>
    /// The contract of the SACI service that SessionServicesClient calls; no file of the first
    /// commit held it. Its operations are those of the same service's contract in 018_Web
    /// (SyvaTec.Web.SessionsServices.ISessionServices), each with the Task form that the client also calls.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(ConfigurationName="SessionServiceReference.ISessionServices")]
    public interface ISessionServices
    {
        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/Ping", ReplyAction="http://tempuri.org/ISessionServices/PingResponse")]
        void Ping();

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/Ping", ReplyAction="http://tempuri.org/ISessionServices/PingResponse")]
        Task PingAsync();

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetSessions", ReplyAction="http://tempuri.org/ISessionServices/GetSessionsResponse")]
        Session[] GetSessions();

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetSessions", ReplyAction="http://tempuri.org/ISessionServices/GetSessionsResponse")]
        Task<Session[]> GetSessionsAsync();

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetValue", ReplyAction="http://tempuri.org/ISessionServices/SetValueResponse")]
        void SetValue(Session session, string name, string value);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetValue", ReplyAction="http://tempuri.org/ISessionServices/SetValueResponse")]
        Task SetValueAsync(Session session, string name, string value);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetValueExt", ReplyAction="http://tempuri.org/ISessionServices/SetValueExtResponse")]
        void SetValueExt(Session session, string name, string value);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetValueExt", ReplyAction="http://tempuri.org/ISessionServices/SetValueExtResponse")]
        Task SetValueExtAsync(Session session, string name, string value);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValue", ReplyAction="http://tempuri.org/ISessionServices/GetValueResponse")]
        string GetValue(Session session, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValue", ReplyAction="http://tempuri.org/ISessionServices/GetValueResponse")]
        Task<string> GetValueAsync(Session session, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValueExt", ReplyAction="http://tempuri.org/ISessionServices/GetValueExtResponse")]
        string GetValueExt(Session session, string name, int chunk);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValueExt", ReplyAction="http://tempuri.org/ISessionServices/GetValueExtResponse")]
        Task<string> GetValueExtAsync(Session session, string name, int chunk);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/RemoveValue", ReplyAction="http://tempuri.org/ISessionServices/RemoveValueResponse")]
        void RemoveValue(string strsession, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/RemoveValue", ReplyAction="http://tempuri.org/ISessionServices/RemoveValueResponse")]
        Task RemoveValueAsync(string strsession, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValueLength", ReplyAction="http://tempuri.org/ISessionServices/GetValueLengthResponse")]
        int GetValueLength(Session session, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValueLength", ReplyAction="http://tempuri.org/ISessionServices/GetValueLengthResponse")]
        Task<int> GetValueLengthAsync(Session session, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValues", ReplyAction="http://tempuri.org/ISessionServices/GetValuesResponse")]
        string[] GetValues(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValues", ReplyAction="http://tempuri.org/ISessionServices/GetValuesResponse")]
        Task<string[]> GetValuesAsync(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetSession", ReplyAction="http://tempuri.org/ISessionServices/SetSessionResponse")]
        Session SetSession(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetSession", ReplyAction="http://tempuri.org/ISessionServices/SetSessionResponse")]
        Task<Session> SetSessionAsync(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/Release", ReplyAction="http://tempuri.org/ISessionServices/ReleaseResponse")]
        void Release(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/Release", ReplyAction="http://tempuri.org/ISessionServices/ReleaseResponse")]
        Task ReleaseAsync(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetSession", ReplyAction="http://tempuri.org/ISessionServices/GetSessionResponse")]
        Session GetSession(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetSession", ReplyAction="http://tempuri.org/ISessionServices/GetSessionResponse")]
        Task<Session> GetSessionAsync(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetValueObSession", ReplyAction="http://tempuri.org/ISessionServices/SetValueObSessionResponse")]
        void SetValueObSession(Session session, string name, SaciEntities.Sessions.Etc.ObSession value);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/SetValueObSession", ReplyAction="http://tempuri.org/ISessionServices/SetValueObSessionResponse")]
        Task SetValueObSessionAsync(Session session, string name, SaciEntities.Sessions.Etc.ObSession value);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValueObSession", ReplyAction="http://tempuri.org/ISessionServices/GetValueObSessionResponse")]
        SaciEntities.Sessions.Etc.ObSession GetValueObSession(Session session, string name);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISessionServices/GetValueObSession", ReplyAction="http://tempuri.org/ISessionServices/GetValueObSessionResponse")]
        Task<SaciEntities.Sessions.Etc.ObSession> GetValueObSessionAsync(Session session, string name);
    }
}
