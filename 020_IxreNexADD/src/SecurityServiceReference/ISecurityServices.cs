using SaciEntities.Sessions;
using System.Threading.Tasks;

namespace IxreNex.ADD.SecurityServiceReference
{
    /// <summary>
    /// The contract of the SACI service that SecurityServicesClient calls; no file of the first
    /// commit held it. Its operations are those of the same service's contract in 018_Web
    /// (SyvaTec.Web.SecurityService.ISecurityServices), each with the Task form that the client also calls.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContract(ConfigurationName="SecurityServiceReference.ISecurityServices")]
    public interface ISecurityServices
    {
        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISecurityServices/Login", ReplyAction="http://tempuri.org/ISecurityServices/LoginResponse")]
        Session Login(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISecurityServices/Login", ReplyAction="http://tempuri.org/ISecurityServices/LoginResponse")]
        Task<Session> LoginAsync(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISecurityServices/Release", ReplyAction="http://tempuri.org/ISecurityServices/ReleaseResponse")]
        void Release(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISecurityServices/Release", ReplyAction="http://tempuri.org/ISecurityServices/ReleaseResponse")]
        Task ReleaseAsync(Session session);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISecurityServices/Authorize", ReplyAction="http://tempuri.org/ISecurityServices/AuthorizeResponse")]
        bool Authorize(string guidSession, System.Guid guidFeature);

        [System.ServiceModel.OperationContract(Action="http://tempuri.org/ISecurityServices/Authorize", ReplyAction="http://tempuri.org/ISecurityServices/AuthorizeResponse")]
        Task<bool> AuthorizeAsync(string guidSession, System.Guid guidFeature);
    }
}
