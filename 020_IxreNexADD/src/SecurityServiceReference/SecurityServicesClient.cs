using SaciEntities.Sessions;
using System.Threading.Tasks;

namespace IxreNex.ADD.SecurityServiceReference
{
    /// <summary>
    /// Classe que provê comunicação com WCF de Security.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class SecurityServicesClient : System.ServiceModel.ClientBase<ISecurityServices>, ISecurityServices
    {
        /// <summary>
        /// Construtor simples.
        /// </summary>
        public SecurityServicesClient()
        {
        }

        /// <summary>
        /// Construtor com nome de serviço.
        /// </summary>
        public SecurityServicesClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Construtor com nome de serviço e endereço remoto.
        /// </summary>
        public SecurityServicesClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Construtor com nome de serviço e endereço remoto.
        /// </summary>
        public SecurityServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Construtor com nome de serviço e endereço remoto.
        /// </summary>
        public SecurityServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Faz o login.
        /// </summary>
        /// <param name="session">
        /// Sessão <see cref="Session"/> a recuperar.
        /// </param>
        /// <returns>
        /// Sessão <see cref="Session"/> recuperada.
        /// </returns>
        public Session Login(Session session)
        {
            return Channel.Login(session);
        }
        /// <summary>
        /// Descrição:
        /// ⚫ Faz o login.
        /// </summary>
        /// <param name="session">
        /// Sessão <see cref="Session"/> a recuperar.
        /// </param>
        /// <returns>
        /// Sessão <see cref="Session"/> recuperada.
        /// </returns>
        public Task<Session> LoginAsync(Session session)
        {
            return Channel.LoginAsync(session);
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Libera uma sessão.
        /// </summary>
        /// <param name="session">
        /// Sessão <see cref="Session"/> a liberar.
        /// </param>
        public void Release(Session session)
        {
            Channel.Release(session);
        }
        /// <summary>
        /// Descrição:
        /// ⚫ Libera uma sessão.
        /// </summary>
        /// <param name="session">
        /// Sessão <see cref="Session"/> a liberar.
        /// </param>
        public Task ReleaseAsync(Session session)
        {
            return Channel.ReleaseAsync(session);
        }

        /// <summary>
        /// Autoriza acesso de um determinado usuário a uma funcionalidade 
        /// sistêmica.
        /// </summary>
        /// <param name="guidSession">
        /// Uuid da sessão.
        /// </param>
        /// <param name="guidFeature">
        /// Uuid da funcionalidade do sistema.
        /// </param>
        /// <returns>Booleano.</returns>
        public bool Authorize(string guidSession, System.Guid guidFeature)
        {
            return Channel.Authorize(guidSession, guidFeature);
        }
        /// <summary>
        /// Autoriza acesso de um determinado usuário a uma funcionalidade 
        /// sistêmica.
        /// </summary>
        /// <param name="guidSession">
        /// Uuid da sessão.
        /// </param>
        /// <param name="guidFeature">
        /// Uuid da funcionalidade do sistema.
        /// </param>
        /// <returns>Booleano.</returns>
        public Task<bool> AuthorizeAsync(string guidSession, System.Guid guidFeature)
        {
            return Channel.AuthorizeAsync(guidSession, guidFeature);
        }
    }
}
