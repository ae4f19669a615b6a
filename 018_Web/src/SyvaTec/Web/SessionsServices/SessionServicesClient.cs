namespace SyvaTec.Web.SessionsServices {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SessionServicesClient : System.ServiceModel.ClientBase<ISessionServices>, ISessionServices {
        
        public SessionServicesClient() {
            ClientHook01.Run();
        }
        
        public SessionServicesClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ClientHook02.Run();
        }
        
        public SessionServicesClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ClientHook03.Run();
        }
        
        public SessionServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ClientHook03.Run();
        }
        
        public SessionServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ClientHook04.Run();
        }
        
        public void Ping() {
            ClientHook05.Run();
            base.Channel.Ping();
        }
        
        public SaciEntities.Sessions.Session[] GetSessions() {
            ClientHook06.Run();
            return base.Channel.GetSessions();
        }
        
        public void SetValue(SaciEntities.Sessions.Session session, string name, string value) {
            ClientHook07.Run();
            base.Channel.SetValue(session, name, value);
        }
        
        public void SetValueExt(SaciEntities.Sessions.Session session, string name, string value) {
            ClientHook04.Run();
            base.Channel.SetValueExt(session, name, value);
        }
        
        public string GetValue(SaciEntities.Sessions.Session session, string name) {
            ClientHook08.Run();
            return base.Channel.GetValue(session, name);
        }
        
        public string GetValueExt(SaciEntities.Sessions.Session session, string name, int chunk) {
            ClientHook09.Run();
            return base.Channel.GetValueExt(session, name, chunk);
        }
        
        public void RemoveValue(string strsession, string name) {
            ClientHook07.Run();
            base.Channel.RemoveValue(strsession, name);
        }
        
        public int GetValueLength(SaciEntities.Sessions.Session session, string name) {
            ClientHook10.Run();
            return base.Channel.GetValueLength(session, name);
        }
        
        public string[] GetValues(SaciEntities.Sessions.Session session) {
            ClientHook11.Run();
            return base.Channel.GetValues(session);
        }
        
        public SaciEntities.Sessions.Session SetSession(SaciEntities.Sessions.Session session) {
            ClientHook12.Run();
            return base.Channel.SetSession(session);
        }
        
        public void Release(SaciEntities.Sessions.Session session) {
            ClientHook13.Run();
            base.Channel.Release(session);
        }
        
        public SaciEntities.Sessions.Session GetSession(SaciEntities.Sessions.Session session) {
            ClientHook14.Run();
            return base.Channel.GetSession(session);
        }
        
        public void SetValueObSession(SaciEntities.Sessions.Session session, string name, SaciEntities.Sessions.Etc.ObSession value) {
            ClientHook15.Run();
            base.Channel.SetValueObSession(session, name, value);
        }
        
        public SaciEntities.Sessions.Etc.ObSession GetValueObSession(SaciEntities.Sessions.Session session, string name) {
            ClientHook16.Run();
            return base.Channel.GetValueObSession(session, name);
        }
    }
}
