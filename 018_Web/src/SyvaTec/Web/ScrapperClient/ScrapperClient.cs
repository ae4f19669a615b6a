namespace SyvaTec.Web.ScrapperClient {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ScrapperClient : System.ServiceModel.ClientBase<IScrapper>, IScrapper {
        
        public ScrapperClient() {
            ClientHook24.Run();
        }
        
        public ScrapperClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
            ClientHook25.Run();
        }
        
        public ScrapperClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ClientHook26.Run();
        }
        
        public ScrapperClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
            ClientHook27.Run();
        }
        
        public ScrapperClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
            ClientHook28.Run();
        }
        
        public string GetDocumentTypes() {
            ClientHook29.Run();
            return base.Channel.GetDocumentTypes();
        }
        
        public System.Threading.Tasks.Task<string> GetDocumentTypesAsync() {
            ClientHook30.Run();
            return base.Channel.GetDocumentTypesAsync();
        }
        
        public string GetParams() {
            ClientHook25.Run();
            return base.Channel.GetParams();
        }
        
        public System.Threading.Tasks.Task<string> GetParamsAsync() {
            ClientHook31.Run();
            return base.Channel.GetParamsAsync();
        }
        
        public string GetVersion() {
            ClientHook23.Run();
            return base.Channel.GetVersion();
        }
        
        public System.Threading.Tasks.Task<string> GetVersionAsync() {
            ClientHook32.Run();
            return base.Channel.GetVersionAsync();
        }
    }
}
