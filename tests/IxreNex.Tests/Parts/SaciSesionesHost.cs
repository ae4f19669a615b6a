using System;
using System.Collections.Generic;
using System.ServiceModel;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;

namespace IxreNex.Tests
{
    /// <summary>
    /// Answers, on the address of the tests' App.config, the two SACI calls with which the importer
    /// opens a session (Login and SetValueObSession), and records what it was given. The session's
    /// guid is a new one for each login.
    /// </summary>
    internal sealed class SaciSesionesHost : IDisposable
    {
        [ServiceContract(Name = "ISecurityServices")]
        public interface ISeguridad
        {
            [OperationContract(Action = "http://tempuri.org/ISecurityServices/Login", ReplyAction = "http://tempuri.org/ISecurityServices/LoginResponse")]
            Session Login(Session session);
        }

        [ServiceContract(Name = "ISessionServices")]
        public interface ISesiones
        {
            [OperationContract(Action = "http://tempuri.org/ISessionServices/SetValueObSession", ReplyAction = "http://tempuri.org/ISessionServices/SetValueObSessionResponse")]
            void SetValueObSession(Session session, string name, ObSession value);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
        private sealed class Servicio : ISeguridad, ISesiones
        {
            public readonly List<string> Llamadas = new List<string>();
            public readonly Dictionary<string, ObSession> Valores = new Dictionary<string, ObSession>();

            public Session Login(Session session)
            {
                session.guid = Guid.NewGuid().ToString();
                Llamadas.Add("Login " + session.user.name);
                return session;
            }

            public void SetValueObSession(Session session, string name, ObSession value)
            {
                Llamadas.Add("SetValueObSession " + session.guid + " " + name);
                Valores[session.guid + "/" + name] = value;
            }
        }

        private readonly Servicio servicio = new Servicio();
        private readonly ServiceHost host;

        public SaciSesionesHost()
        {
            host = new ServiceHost(servicio, new Uri("http://localhost:18092/saci/"));
            host.AddServiceEndpoint(typeof(ISeguridad), new BasicHttpBinding(), "security");
            host.AddServiceEndpoint(typeof(ISesiones), new BasicHttpBinding(), "sessions");
            host.Open();
        }

        public List<string> Llamadas => servicio.Llamadas;
        public Dictionary<string, ObSession> Valores => servicio.Valores;

        public void Dispose()
        {
            host.Close();
        }
    }
}
