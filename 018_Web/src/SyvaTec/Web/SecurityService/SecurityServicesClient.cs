namespace SyvaTec.Web.SecurityService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SecurityServicesClient : System.ServiceModel.ClientBase<ISecurityServices>, ISecurityServices {
        
        public SecurityServicesClient() {
            ClientHook17.Run();
        }
        
        public SecurityServicesClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ClientHook18.Run();
        }
        
        public SecurityServicesClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ClientHook19.Run();
        }
        
        public SecurityServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ClientHook20.Run();
        }
        
        public SecurityServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ClientHook21.Run();
        }
        
        public SaciEntities.Sessions.Session Login(SaciEntities.Sessions.Session session) {
            ClientHook11.Run();
            return base.Channel.Login(session);
        }
        
        public void Release(SaciEntities.Sessions.Session session) {
            ClientHook22.Run();
            base.Channel.Release(session);
        }
        
        public bool Authorize(string guidSession, System.Guid guidFeature) {
            ClientHook23.Run();
            return base.Channel.Authorize(guidSession, guidFeature);
        }
    }
}
