using SaciEntities.Sessions;
using System;
using System.Threading.Tasks;

namespace IxreNex.ADD.SessionServiceReference
{
    /// <summary>
    /// Classe que provê comunicação com WCF de Session.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough]
    public class SessionServicesClient : System.ServiceModel.ClientBase<ISessionServices>, ISessionServices
    {
        /// <summary>
        /// Construtor simples.
        /// </summary>
        public SessionServicesClient()
        {
        }

        /// <summary>
        /// Construtor com nome de serviço.
        /// </summary>
        public SessionServicesClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Construtor com nome de serviço e endereço remoto.
        /// </summary>
        public SessionServicesClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Construtor com nome de serviço e endereço remoto.
        /// </summary>
        public SessionServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Construtor com nome de serviço e endereço remoto.
        /// </summary>
        public SessionServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Faz ping de solicitação a serviço via WCF.
        /// </summary>
        public void Ping()
        {
            Channel.Ping();
        }
        /// <summary>
        /// Descrição:
        /// ⚫ Faz ping de solicitação a serviço via WCF.
        /// </summary>
        public Task PingAsync()
        {
            return Channel.PingAsync();
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Retorna lista com todas as sessões ativas.
        /// </summary>
        /// <returns>Vetor de objetos do tipo Session.</returns>
        public Session[] GetSessions()
        {
            return Channel.GetSessions();
        }
        /// <summary>
        /// Descrição:
        /// ⚫ Retorna lista com todas as sessões ativas.
        /// </summary>
        /// <returns>Vetor de objetos do tipo Session.</returns>
        public Task<Session[]> GetSessionsAsync()
        {
            return Channel.GetSessionsAsync();
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Recupera o valor relacionado ao nome da variável passada como
        /// parâmetro e relacionado à sessão que também é passada como parâmetro.
        /// Não acompanha <see cref="SetValueExt"/>/<see cref="GetValueExt"/>!
        /// ⚫ Retorna System.String os caracteres relacionados a variável.
        /// </summary>
        /// <param name="session">Sessão <see cref="Session"/>.</param>
        /// <param name="name">Nome da variável.</param>
        /// <returns>String os caracteres relacionados a variável.</returns>
        public string GetValue(Session session, string name)
        {
            return Channel.GetValue(session, name);
        }
        /// <summary>
        /// Descrição:
        /// ⚫ Recupera o valor relacionado ao nome da variável passada como
        /// parâmetro e relacionado à sessão que também é passada como parâmetro.
        /// Não acompanha <see cref="SetValueExt"/>/<see cref="GetValueExt"/>!
        /// ⚫ Retorna System.String com o valor relacionado a variável.
        /// </summary>
        /// <param name="session">Sessão <see cref="Session"/>.</param>
        /// <param name="name">Nome da variável.</param>
        /// <returns>String com o valor relacionado a variável.</returns>
        public Task<string> GetValueAsync(Session session, string name)
        {
            return Channel.GetValueAsync(session, name);
        }

        public string GetValueExt(Session session, string name, int chunk)
        {
            return Channel.GetValueExt(session, name, chunk);
        }

        public Task<string> GetValueExtAsync(Session session, string name, int chunk)
        {
            return Channel.GetValueExtAsync(session, name, chunk);
        }

        public void RemoveValue(string strsession, string name)
        {
            Channel.RemoveValue(strsession, name);
        }

        public Task RemoveValueAsync(string strsession, string name)
        {
            return Channel.RemoveValueAsync(strsession, name);
        }

        public int GetValueLength(Session session, string name)
        {
            return Channel.GetValueLength(session, name);
        }

        public Task<int> GetValueLengthAsync(Session session, string name)
        {
            return Channel.GetValueLengthAsync(session, name);
        }

        public string[] GetValues(Session session)
        {
            return Channel.GetValues(session);
        }

        public Task<string[]> GetValuesAsync(Session session)
        {
            return Channel.GetValuesAsync(session);
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Serve para definir ou criar um objeto <see cref="Session"/> no 
        /// serviço.
        /// ⚫ Retorna o objeto <see cref="Session"/> criado ou definido.
        /// </summary>
        /// <param name="session">
        /// Objeto do tipo <see cref="Session"/>.
        /// </param>
        /// <returns>Retorna objeto <see cref="Session"/> criado.</returns>
        public Session SetSession(Session session)
        {
            return Channel.SetSession(session);
        }

        public Task<Session> SetSessionAsync(Session session)
        {
            return Channel.SetSessionAsync(session);
        }

        public void SetValue(Session session, string name, string value)
        {
            Channel.SetValue(session, name, value);
        }

        public Task SetValueAsync(Session session, string name, string value)
        {
            return Channel.SetValueAsync(session, name, value);
        }

        public void SetValueExt(Session session, string name, string value)
        {
            Channel.SetValueExt(session, name, value);
        }

        public Task SetValueExtAsync(Session session, string name, string value)
        {
            return Channel.SetValueExtAsync(session, name, value);
        }

        public void SetValueObSession(Session session, string name, SaciEntities.Sessions.Etc.ObSession value)
        {
            Channel.SetValueObSession(session, name, value);
        }

        public Task SetValueObSessionAsync(Session session, string name, SaciEntities.Sessions.Etc.ObSession value)
        {
            return Channel.SetValueObSessionAsync(session, name, value);
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Libera uma sessão especificada como parâmetro com objeto do tipo
        /// <see cref="Session"/> e faz a remoção dele no controlador de 
        /// sessões no serviço.
        /// ⚫ Retorna objeto <see cref="void"/>.
        /// </summary>
        /// <param name="session">
        /// Objeto <see cref="Session"/> relacionado a sessão.
        /// </param>
        public void Release(Session session)
        {
            Channel.Release(session);
        }
        /// <summary>
        /// Descrição:
        /// ⚫ Libera uma sessão especificada como parâmetro com objeto do tipo
        /// <see cref="Session"/> e faz a remoção dele no controlador de 
        /// sessões no serviço.
        /// ⚫ Retorna objeto <see cref="void"/>.
        /// </summary>
        /// <param name="session">
        /// Objeto <see cref="Session"/> relacionado a sessão.
        /// </param>
        public Task ReleaseAsync(Session session)
        {
            return Channel.ReleaseAsync(session);
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Recupera a sessão para se codificar os valores sobre a mesma.
        /// </summary>
        /// <param name="session">
        /// Sessão <see cref="Session"/> para recuperação.
        /// </param>
        /// <returns>
        /// Retorna objeto <see cref="Session"/> igual ao passado como 
        /// parâmetro.
        /// </returns>
        public Session GetSession(Session session)
        {
            return Channel.GetSession(session);
        }

        /// <summary>
        /// Descrição:
        /// ⚫ Recupera a sessão para se codificar os valores sobre a mesma.
        /// </summary>
        /// <param name="session">
        /// Sessão <see cref="Session"/> para recuperação.
        /// </param>
        /// <returns>
        /// Retorna objeto <see cref="Session"/> igual ao passado como 
        /// parâmetro.
        /// </returns>
        public Task<Session> GetSessionAsync(Session session)
        {
            return Channel.GetSessionAsync(session);
        }

        public SaciEntities.Sessions.Etc.ObSession GetValueObSession(Session session, string name)
        {
            return Channel.GetValueObSession(session, name);
        }

        public Task<SaciEntities.Sessions.Etc.ObSession> GetValueObSessionAsync(Session session, string name)
        {
            return Channel.GetValueObSessionAsync(session, name);
        }
    }
}
