namespace IxreNex.ADD.DigitalStorageServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetActualDocumentStatusResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetActualDocumentStatusResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.ActualStatus GetActualDocumentStatusResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.ActualStatus GetActualDocumentStatusResult {
            get {
                return this.GetActualDocumentStatusResultField;
            }
            set {
                this.GetActualDocumentStatusResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetActualDocumentStatus", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetActualDocumentStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidDocument", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidDocument;
        
        public GetActualDocumentStatusRequest() {
        }
        
        public GetActualDocumentStatusRequest(string guidSession, string guidDocument) {
            this.guidSession = guidSession;
            this.guidDocument = guidDocument;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetDocumentStatusResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetDocumentStatusResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.GetDocumentStatusResponseGetDocumentStatusResult GetDocumentStatusResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.GetDocumentStatusResponseGetDocumentStatusResult GetDocumentStatusResult {
            get {
                return this.GetDocumentStatusResultField;
            }
            set {
                this.GetDocumentStatusResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDocumentStatus", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetDocumentStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidDocument", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidDocument;
        
        public GetDocumentStatusRequest() {
        }
        
        public GetDocumentStatusRequest(string guidSession, string guidDocument) {
            this.guidSession = guidSession;
            this.guidDocument = guidDocument;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetAssociatedDocumentsRPCResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetAssociatedDocumentsRPCResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsRPCResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsRPCResult {
            get {
                return this.GetAssociatedDocumentsRPCResultField;
            }
            set {
                this.GetAssociatedDocumentsRPCResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAssociatedDocumentsRPC", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetAssociatedDocumentsRPCRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidReference", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidReference;
        
        public GetAssociatedDocumentsRPCRequest() {
        }
        
        public GetAssociatedDocumentsRPCRequest(string guidSession, string guidReference) {
            this.guidSession = guidSession;
            this.guidReference = guidReference;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="RemoveMetadataAppsResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class RemoveMetadataAppsResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RemoveMetadataApps", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class RemoveMetadataAppsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidDocuments", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public string[] guidDocuments;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="type", Namespace="Telerik.Documental.WebServices", Order=2)]
        public IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type;
        
        public RemoveMetadataAppsRequest() {
        }
        
        public RemoveMetadataAppsRequest(string guidSession, string[] guidDocuments, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            this.guidSession = guidSession;
            this.guidDocuments = guidDocuments;
            this.type = type;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SetDocumentsResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SetDocumentsResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] SetDocumentsResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] SetDocumentsResult {
            get {
                return this.SetDocumentsResultField;
            }
            set {
                this.SetDocumentsResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDocuments", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SetDocumentsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="objectPath", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string objectPath;
        
        public SetDocumentsRequest() {
        }
        
        public SetDocumentsRequest(string guidSession, string objectPath) {
            this.guidSession = guidSession;
            this.objectPath = objectPath;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SetMetadataAppsResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SetMetadataAppsResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetMetadataApps", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SetMetadataAppsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="apps", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.MetadataAppObj[] apps;
        
        public SetMetadataAppsRequest() {
        }
        
        public SetMetadataAppsRequest(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppObj[] apps) {
            this.guidSession = guidSession;
            this.apps = apps;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SetReferencesResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SetReferencesResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReferences", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SetReferencesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="references", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references;
        
        public SetReferencesRequest() {
        }
        
        public SetReferencesRequest(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references) {
            this.guidSession = guidSession;
            this.references = references;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchTextDocumentResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SearchTextDocumentResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] SearchTextDocumentResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] SearchTextDocumentResult {
            get {
                return this.SearchTextDocumentResultField;
            }
            set {
                this.SearchTextDocumentResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchTextDocument", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SearchTextDocumentRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="indexName", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string indexName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="keyword", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string keyword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="searcherParamType", Namespace="Telerik.Documental.WebServices", Order=2)]
        public IxreNex.ADD.DigitalStorageServiceReference.SearcherParamType searcherParamType;
        
        public SearchTextDocumentRequest() {
        }
        
        public SearchTextDocumentRequest(string indexName, string keyword, IxreNex.ADD.DigitalStorageServiceReference.SearcherParamType searcherParamType) {
            this.indexName = indexName;
            this.keyword = keyword;
            this.searcherParamType = searcherParamType;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="IndexQueryResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class IndexQueryResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] IndexQueryResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] IndexQueryResult {
            get {
                return this.IndexQueryResultField;
            }
            set {
                this.IndexQueryResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IndexQuery", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class IndexQueryRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="IndexComplexQueryResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class IndexComplexQueryResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] IndexComplexQueryResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] IndexComplexQueryResult {
            get {
                return this.IndexComplexQueryResultField;
            }
            set {
                this.IndexComplexQueryResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IndexComplexQuery", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class IndexComplexQueryRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSecurityIndexResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetSecurityIndexResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexResult {
            get {
                return this.GetSecurityIndexResultField;
            }
            set {
                this.GetSecurityIndexResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSecurityIndex", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetSecurityIndexRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="index", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string index;
        
        public GetSecurityIndexRequest() {
        }
        
        public GetSecurityIndexRequest(string index) {
            this.index = index;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetSecurityIndexSessionResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetSecurityIndexSessionResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexSessionResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexSessionResult {
            get {
                return this.GetSecurityIndexSessionResultField;
            }
            set {
                this.GetSecurityIndexSessionResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSecurityIndexSession", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetSecurityIndexSessionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="index", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string index;
        
        public GetSecurityIndexSessionRequest() {
        }
        
        public GetSecurityIndexSessionRequest(string guidSession, string index) {
            this.guidSession = guidSession;
            this.index = index;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetTagsIndexResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetTagsIndexResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.IndexTag[] GetTagsIndexResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.IndexTag[] GetTagsIndexResult {
            get {
                return this.GetTagsIndexResultField;
            }
            set {
                this.GetTagsIndexResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTagsIndex", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetTagsIndexRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="index", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string index;
        
        public GetTagsIndexRequest() {
        }
        
        public GetTagsIndexRequest(string index) {
            this.index = index;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetIndexTermsResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetIndexTermsResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] GetIndexTermsResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] GetIndexTermsResult {
            get {
                return this.GetIndexTermsResultField;
            }
            set {
                this.GetIndexTermsResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIndexTerms", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetIndexTermsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="index", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string index;
        
        public GetIndexTermsRequest() {
        }
        
        public GetIndexTermsRequest(string index) {
            this.index = index;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetIndexTermsValuesResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetIndexTermsValuesResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] GetIndexTermsValuesResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] GetIndexTermsValuesResult {
            get {
                return this.GetIndexTermsValuesResultField;
            }
            set {
                this.GetIndexTermsValuesResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIndexTermsValues", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetIndexTermsValuesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="index", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string index;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="field", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string field;
        
        public GetIndexTermsValuesRequest() {
        }
        
        public GetIndexTermsValuesRequest(string index, string field) {
            this.index = index;
            this.field = field;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchByPageViwerResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SearchByPageViwerResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.PageViewer SearchByPageViwerResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.PageViewer SearchByPageViwerResult {
            get {
                return this.SearchByPageViwerResultField;
            }
            set {
                this.SearchByPageViwerResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchByPageViwer", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SearchByPageViwerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="terms", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="QueryTerms", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.QueryTerm[] QueryTerms;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="range", Namespace="Telerik.Documental.WebServices", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.Range[] range;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="pageInfo", Namespace="Telerik.Documental.WebServices", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public IxreNex.ADD.DigitalStorageServiceReference.PageInfo pageInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="sort", Namespace="Telerik.Documental.WebServices", Order=4)]
        public IxreNex.ADD.DigitalStorageServiceReference.SortOrder sort;
        
        public SearchByPageViwerRequest() {
        }
        
        public SearchByPageViwerRequest(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms, IxreNex.ADD.DigitalStorageServiceReference.QueryTerm[] QueryTerms, IxreNex.ADD.DigitalStorageServiceReference.Range[] range, IxreNex.ADD.DigitalStorageServiceReference.PageInfo pageInfo, IxreNex.ADD.DigitalStorageServiceReference.SortOrder sort) {
            this.terms = terms;
            this.QueryTerms = QueryTerms;
            this.range = range;
            this.pageInfo = pageInfo;
            this.sort = sort;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchTermsGroupByResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SearchTermsGroupByResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] SearchTermsGroupByResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] SearchTermsGroupByResult {
            get {
                return this.SearchTermsGroupByResultField;
            }
            set {
                this.SearchTermsGroupByResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchTermsGroupBy", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SearchTermsGroupByRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="terms", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms;
        
        public SearchTermsGroupByRequest() {
        }
        
        public SearchTermsGroupByRequest(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            this.terms = terms;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchRankingResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class SearchRankingResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] SearchRankingResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[] SearchRankingResult {
            get {
                return this.SearchRankingResultField;
            }
            set {
                this.SearchRankingResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchRanking", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class SearchRankingRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="terms", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms;
        
        public SearchRankingRequest() {
        }
        
        public SearchRankingRequest(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            this.terms = terms;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetDocumentFieldValuesResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetDocumentFieldValuesResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[][] GetDocumentFieldValuesResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string[][] GetDocumentFieldValuesResult {
            get {
                return this.GetDocumentFieldValuesResultField;
            }
            set {
                this.GetDocumentFieldValuesResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDocumentFieldValues", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetDocumentFieldValuesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="keyField", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string keyField;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="keyValueList", Namespace="Telerik.Documental.WebServices", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public string[] keyValueList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="fieldList", Namespace="Telerik.Documental.WebServices", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public string[] fieldList;
        
        public GetDocumentFieldValuesRequest() {
        }
        
        public GetDocumentFieldValuesRequest(string guidSession, string keyField, string[] keyValueList, string[] fieldList) {
            this.guidSession = guidSession;
            this.keyField = keyField;
            this.keyValueList = keyValueList;
            this.fieldList = fieldList;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetBackupRestoreStatusResponse", Namespace="Telerik.Documental.WebServices")]
    [System.SerializableAttribute()]
    public partial class GetBackupRestoreStatusResponse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private IxreNex.ADD.DigitalStorageServiceReference.GetBackupRestoreStatusResponseGetBackupRestoreStatusResult GetBackupRestoreStatusResultField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.GetBackupRestoreStatusResponseGetBackupRestoreStatusResult GetBackupRestoreStatusResult {
            get {
                return this.GetBackupRestoreStatusResultField;
            }
            set {
                this.GetBackupRestoreStatusResultField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetBackupRestoreStatus", WrapperNamespace="Telerik.Documental.WebServices", IsWrapped=true)]
    public partial class GetBackupRestoreStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidSession", Namespace="Telerik.Documental.WebServices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="guidProcess", Namespace="Telerik.Documental.WebServices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string guidProcess;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="progress", Namespace="Telerik.Documental.WebServices", Order=2)]
        public double progress;
        
        public GetBackupRestoreStatusRequest() {
        }
        
        public GetBackupRestoreStatusRequest(string guidSession, string guidProcess, double progress) {
            this.guidSession = guidSession;
            this.guidProcess = guidProcess;
            this.progress = progress;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DigitalStorageClient : System.ServiceModel.ClientBase<IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage>, IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage {
        
        public DigitalStorageClient() {
        }
        
        public DigitalStorageClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DigitalStorageClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DigitalStorageClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DigitalStorageClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Comprobante GetComprobanteCFDI(string guidSession, string guidDocument) {
            return base.Channel.GetComprobanteCFDI(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Comprobante> GetComprobanteCFDIAsync(string guidSession, string guidDocument) {
            return base.Channel.GetComprobanteCFDIAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Comprobante1 GetComprobanteCFD(string guidSession, string guidDocument) {
            return base.Channel.GetComprobanteCFD(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Comprobante1> GetComprobanteCFDAsync(string guidSession, string guidDocument) {
            return base.Channel.GetComprobanteCFDAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Acuse GetAcuse(string guidSession, string guidDocument) {
            return base.Channel.GetAcuse(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Acuse> GetAcuseAsync(string guidSession, string guidDocument) {
            return base.Channel.GetAcuseAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.GetDocumentStatusResponseGetDocumentStatusResult GetDocumentStatus(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentStatus(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetDocumentStatusResponseGetDocumentStatusResult> GetDocumentStatusAsync(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentStatusAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.ActualStatus GetActualDocumentStatus(string guidSession, string guidDocument) {
            return base.Channel.GetActualDocumentStatus(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.ActualStatus> GetActualDocumentStatusAsync(string guidSession, string guidDocument) {
            return base.Channel.GetActualDocumentStatusAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo GetCertificateInfo(string guidSession, string guidCertificate) {
            return base.Channel.GetCertificateInfo(guidSession, guidCertificate);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo> GetCertificateInfoAsync(string guidSession, string guidCertificate) {
            return base.Channel.GetCertificateInfoAsync(guidSession, guidCertificate);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo[] GetCertificateList(string guidSession) {
            return base.Channel.GetCertificateList(guidSession);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo[]> GetCertificateListAsync(string guidSession) {
            return base.Channel.GetCertificateListAsync(guidSession);
        }
        
        public string GetXMLDocument(string guidSession, string guidDocument) {
            return base.Channel.GetXMLDocument(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<string> GetXMLDocumentAsync(string guidSession, string guidDocument) {
            return base.Channel.GetXMLDocumentAsync(guidSession, guidDocument);
        }
        
        public string GetXMLString(string guidDSL, string guidDocument) {
            return base.Channel.GetXMLString(guidDSL, guidDocument);
        }
        
        public System.Threading.Tasks.Task<string> GetXMLStringAsync(string guidDSL, string guidDocument) {
            return base.Channel.GetXMLStringAsync(guidDSL, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Comprobante GetComprobanteCFDIByUUID(string guidSession, string uuidDocument) {
            return base.Channel.GetComprobanteCFDIByUUID(guidSession, uuidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Comprobante> GetComprobanteCFDIByUUIDAsync(string guidSession, string uuidDocument) {
            return base.Channel.GetComprobanteCFDIByUUIDAsync(guidSession, uuidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Metadata GetMetadata(string guidSession, string guidDocument) {
            return base.Channel.GetMetadata(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Metadata> GetMetadataAsync(string guidSession, string guidDocument) {
            return base.Channel.GetMetadataAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Metadata GetMetadataWOSession(string guidDSL, string guidDocument) {
            return base.Channel.GetMetadataWOSession(guidDSL, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Metadata> GetMetadataWOSessionAsync(string guidDSL, string guidDocument) {
            return base.Channel.GetMetadataWOSessionAsync(guidDSL, guidDocument);
        }
        
        public string GetMetadataAppWOSession(string guidDSL, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            return base.Channel.GetMetadataAppWOSession(guidDSL, guidDocument, type);
        }
        
        public System.Threading.Tasks.Task<string> GetMetadataAppWOSessionAsync(string guidDSL, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            return base.Channel.GetMetadataAppWOSessionAsync(guidDSL, guidDocument, type);
        }
        
        public string GetMetadataApp(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            return base.Channel.GetMetadataApp(guidSession, guidDocument, type);
        }
        
        public System.Threading.Tasks.Task<string> GetMetadataAppAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            return base.Channel.GetMetadataAppAsync(guidSession, guidDocument, type);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.MetadataType1 GetDocumentType(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentType(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.MetadataType1> GetDocumentTypeAsync(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentTypeAsync(guidSession, guidDocument);
        }
        
        public bool IsAssociated(string guidSession, string guidDocument) {
            return base.Channel.IsAssociated(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<bool> IsAssociatedAsync(string guidSession, string guidDocument) {
            return base.Channel.IsAssociatedAsync(guidSession, guidDocument);
        }
        
        public int GetAssociatedDocumentsCount(string guidSession, string guidReference) {
            return base.Channel.GetAssociatedDocumentsCount(guidSession, guidReference);
        }
        
        public System.Threading.Tasks.Task<int> GetAssociatedDocumentsCountAsync(string guidSession, string guidReference) {
            return base.Channel.GetAssociatedDocumentsCountAsync(guidSession, guidReference);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocuments(string guidSession, string guidReference) {
            return base.Channel.GetAssociatedDocuments(guidSession, guidReference);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[]> GetAssociatedDocumentsAsync(string guidSession, string guidReference) {
            return base.Channel.GetAssociatedDocumentsAsync(guidSession, guidReference);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsWOSession(string guidDSL, string guidReference) {
            return base.Channel.GetAssociatedDocumentsWOSession(guidDSL, guidReference);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[]> GetAssociatedDocumentsWOSessionAsync(string guidDSL, string guidReference) {
            return base.Channel.GetAssociatedDocumentsWOSessionAsync(guidDSL, guidReference);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsPaging(string guidSession, string guidReference, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType) {
            return base.Channel.GetAssociatedDocumentsPaging(guidSession, guidReference, paging, sortKeyword, SortReverse, sortFieldType);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[]> GetAssociatedDocumentsPagingAsync(string guidSession, string guidReference, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType) {
            return base.Channel.GetAssociatedDocumentsPagingAsync(guidSession, guidReference, paging, sortKeyword, SortReverse, sortFieldType);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetAssociatedDocumentsRPC(IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest request) {
            return base.Channel.GetAssociatedDocumentsRPC(request);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsRPC(string guidSession, string guidReference) {
            IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest();
            inValue.guidSession = guidSession;
            inValue.guidReference = guidReference;
            IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetAssociatedDocumentsRPC(inValue);
            return retVal.GetAssociatedDocumentsRPCResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetAssociatedDocumentsRPCAsync(IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest request) {
            return base.Channel.GetAssociatedDocumentsRPCAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCResponse> GetAssociatedDocumentsRPCAsync(string guidSession, string guidReference) {
            IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest();
            inValue.guidSession = guidSession;
            inValue.guidReference = guidReference;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetAssociatedDocumentsRPCAsync(inValue);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef[] GetDocumentRefs(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentRefs(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef[]> GetDocumentRefsAsync(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentRefsAsync(guidSession, guidDocument);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader GetDocumentRefsView(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentRefsView(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader> GetDocumentRefsViewAsync(string guidSession, string guidDocument) {
            return base.Channel.GetDocumentRefsViewAsync(guidSession, guidDocument);
        }
        
        public void DeleteDocumentCFDI(string guidSession, string guidDocument) {
            base.Channel.DeleteDocumentCFDI(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task DeleteDocumentCFDIAsync(string guidSession, string guidDocument) {
            return base.Channel.DeleteDocumentCFDIAsync(guidSession, guidDocument);
        }
        
        public string DeleteDocumentsCFDI(string guidSession, string[] listado) {
            return base.Channel.DeleteDocumentsCFDI(guidSession, listado);
        }
        
        public System.Threading.Tasks.Task<string> DeleteDocumentsCFDIAsync(string guidSession, string[] listado) {
            return base.Channel.DeleteDocumentsCFDIAsync(guidSession, listado);
        }
        
        public string[] ValidateDeleteDocumentsCFDI(string guidSession, string[] listado) {
            return base.Channel.ValidateDeleteDocumentsCFDI(guidSession, listado);
        }
        
        public System.Threading.Tasks.Task<string[]> ValidateDeleteDocumentsCFDIAsync(string guidSession, string[] listado) {
            return base.Channel.ValidateDeleteDocumentsCFDIAsync(guidSession, listado);
        }
        
        public void RemoveMetadataApp(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            base.Channel.RemoveMetadataApp(guidSession, guidDocument, type);
        }
        
        public System.Threading.Tasks.Task RemoveMetadataAppAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            return base.Channel.RemoveMetadataAppAsync(guidSession, guidDocument, type);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.RemoveMetadataApps(IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest request) {
            return base.Channel.RemoveMetadataApps(request);
        }
        
        public void RemoveMetadataApps(string guidSession, string[] guidDocuments, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest();
            inValue.guidSession = guidSession;
            inValue.guidDocuments = guidDocuments;
            inValue.type = type;
            ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).RemoveMetadataApps(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.RemoveMetadataAppsAsync(IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest request) {
            return base.Channel.RemoveMetadataAppsAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsResponse> RemoveMetadataAppsAsync(string guidSession, string[] guidDocuments, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type) {
            IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest();
            inValue.guidSession = guidSession;
            inValue.guidDocuments = guidDocuments;
            inValue.type = type;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).RemoveMetadataAppsAsync(inValue);
        }
        
        public void RemoveReference(string guidSession, string guidDocument, string guidReference) {
            base.Channel.RemoveReference(guidSession, guidDocument, guidReference);
        }
        
        public System.Threading.Tasks.Task RemoveReferenceAsync(string guidSession, string guidDocument, string guidReference) {
            return base.Channel.RemoveReferenceAsync(guidSession, guidDocument, guidReference);
        }
        
        public void RemoveAllReferencesByGuid(string guidSession, string[] references) {
            base.Channel.RemoveAllReferencesByGuid(guidSession, references);
        }
        
        public System.Threading.Tasks.Task RemoveAllReferencesByGuidAsync(string guidSession, string[] references) {
            return base.Channel.RemoveAllReferencesByGuidAsync(guidSession, references);
        }
        
        public void RemoveAllReferenceByGuid(string guidSession, string guidReference) {
            base.Channel.RemoveAllReferenceByGuid(guidSession, guidReference);
        }
        
        public System.Threading.Tasks.Task RemoveAllReferenceByGuidAsync(string guidSession, string guidReference) {
            return base.Channel.RemoveAllReferenceByGuidAsync(guidSession, guidReference);
        }
        
        public void RemoveAllReferencesByApplication(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefApplicationType1 appType) {
            base.Channel.RemoveAllReferencesByApplication(guidSession, appType);
        }
        
        public System.Threading.Tasks.Task RemoveAllReferencesByApplicationAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefApplicationType1 appType) {
            return base.Channel.RemoveAllReferencesByApplicationAsync(guidSession, appType);
        }
        
        public string SetCertificate(string guidSession, string cer, string key, string password) {
            return base.Channel.SetCertificate(guidSession, cer, key, password);
        }
        
        public System.Threading.Tasks.Task<string> SetCertificateAsync(string guidSession, string cer, string key, string password) {
            return base.Channel.SetCertificateAsync(guidSession, cer, key, password);
        }
        
        public string SetCertificateBase(string guidSession, string cer, string key, string password) {
            return base.Channel.SetCertificateBase(guidSession, cer, key, password);
        }
        
        public System.Threading.Tasks.Task<string> SetCertificateBaseAsync(string guidSession, string cer, string key, string password) {
            return base.Channel.SetCertificateBaseAsync(guidSession, cer, key, password);
        }
        
        public string SetCertificateWithRFC(string guidSession, string cer, string key, string password, string rfc) {
            return base.Channel.SetCertificateWithRFC(guidSession, cer, key, password, rfc);
        }
        
        public System.Threading.Tasks.Task<string> SetCertificateWithRFCAsync(string guidSession, string cer, string key, string password, string rfc) {
            return base.Channel.SetCertificateWithRFCAsync(guidSession, cer, key, password, rfc);
        }
        
        public string SetPublicCertificate(string cer) {
            return base.Channel.SetPublicCertificate(cer);
        }
        
        public System.Threading.Tasks.Task<string> SetPublicCertificateAsync(string cer) {
            return base.Channel.SetPublicCertificateAsync(cer);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.RecordCSDStatus GetFullCSDStatus(string SerialNumber) {
            return base.Channel.GetFullCSDStatus(SerialNumber);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.RecordCSDStatus> GetFullCSDStatusAsync(string SerialNumber) {
            return base.Channel.GetFullCSDStatusAsync(SerialNumber);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.CertificadoPublico SearchPublicCertificateBySerie(string Serial) {
            return base.Channel.SearchPublicCertificateBySerie(Serial);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.CertificadoPublico> SearchPublicCertificateBySerieAsync(string Serial) {
            return base.Channel.SearchPublicCertificateBySerieAsync(Serial);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.ValidatePublicCerResponse ValidatePublicCertificate(string cer) {
            return base.Channel.ValidatePublicCertificate(cer);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.ValidatePublicCerResponse> ValidatePublicCertificateAsync(string cer) {
            return base.Channel.ValidatePublicCertificateAsync(cer);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.ListHeadersPublicCert SearchPublicCertificateDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType) {
            return base.Channel.SearchPublicCertificateDSL(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.ListHeadersPublicCert> SearchPublicCertificateDSLAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType) {
            return base.Channel.SearchPublicCertificateDSLAsync(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SetDocuments(IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest request) {
            return base.Channel.SetDocuments(request);
        }
        
        public string[] SetDocuments(string guidSession, string objectPath) {
            IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest();
            inValue.guidSession = guidSession;
            inValue.objectPath = objectPath;
            IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SetDocuments(inValue);
            return retVal.SetDocumentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SetDocumentsAsync(IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest request) {
            return base.Channel.SetDocumentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsResponse> SetDocumentsAsync(string guidSession, string objectPath) {
            IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest();
            inValue.guidSession = guidSession;
            inValue.objectPath = objectPath;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SetDocumentsAsync(inValue);
        }
        
        public void LockCertificate(string guidSession, string guidCertificate, bool lockDocument) {
            base.Channel.LockCertificate(guidSession, guidCertificate, lockDocument);
        }
        
        public System.Threading.Tasks.Task LockCertificateAsync(string guidSession, string guidCertificate, bool lockDocument) {
            return base.Channel.LockCertificateAsync(guidSession, guidCertificate, lockDocument);
        }
        
        public void SetMetadataApp(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type, string value) {
            base.Channel.SetMetadataApp(guidSession, guidDocument, type, value);
        }
        
        public System.Threading.Tasks.Task SetMetadataAppAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type, string value) {
            return base.Channel.SetMetadataAppAsync(guidSession, guidDocument, type, value);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SetMetadataApps(IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest request) {
            return base.Channel.SetMetadataApps(request);
        }
        
        public void SetMetadataApps(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppObj[] apps) {
            IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest();
            inValue.guidSession = guidSession;
            inValue.apps = apps;
            ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SetMetadataApps(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SetMetadataAppsAsync(IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest request) {
            return base.Channel.SetMetadataAppsAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsResponse> SetMetadataAppsAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppObj[] apps) {
            IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest();
            inValue.guidSession = guidSession;
            inValue.apps = apps;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SetMetadataAppsAsync(inValue);
        }
        
        public void SetMetadataAppNominas(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.AdditionalNominas value) {
            base.Channel.SetMetadataAppNominas(guidSession, guidDocument, value);
        }
        
        public System.Threading.Tasks.Task SetMetadataAppNominasAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.AdditionalNominas value) {
            return base.Channel.SetMetadataAppNominasAsync(guidSession, guidDocument, value);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.AdditionalNominas GetMetadataAppNominas(string guidSession, string guidDocument) {
            return base.Channel.GetMetadataAppNominas(guidSession, guidDocument);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.AdditionalNominas> GetMetadataAppNominasAsync(string guidSession, string guidDocument) {
            return base.Channel.GetMetadataAppNominasAsync(guidSession, guidDocument);
        }
        
        public void SetReference(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef reference) {
            base.Channel.SetReference(guidSession, guidDocument, reference);
        }
        
        public System.Threading.Tasks.Task SetReferenceAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef reference) {
            return base.Channel.SetReferenceAsync(guidSession, guidDocument, reference);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SetReferencesResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SetReferences(IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest request) {
            return base.Channel.SetReferences(request);
        }
        
        public void SetReferences(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references) {
            IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest();
            inValue.guidSession = guidSession;
            inValue.references = references;
            ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SetReferences(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetReferencesResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SetReferencesAsync(IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest request) {
            return base.Channel.SetReferencesAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetReferencesResponse> SetReferencesAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references) {
            IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest();
            inValue.guidSession = guidSession;
            inValue.references = references;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SetReferencesAsync(inValue);
        }
        
        public string SetReferencesByTerm(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term) {
            return base.Channel.SetReferencesByTerm(guidSession, references, term);
        }
        
        public System.Threading.Tasks.Task<string> SetReferencesByTermAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term) {
            return base.Channel.SetReferencesByTermAsync(guidSession, references, term);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.BooleanStatusResult[] SetReferencesByTermSync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term) {
            return base.Channel.SetReferencesByTermSync(guidSession, references, term);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.BooleanStatusResult[]> SetReferencesByTermSyncAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term) {
            return base.Channel.SetReferencesByTermSyncAsync(guidSession, references, term);
        }
        
        public double IndexDocument(string indexName, string fileToIndex) {
            return base.Channel.IndexDocument(indexName, fileToIndex);
        }
        
        public System.Threading.Tasks.Task<double> IndexDocumentAsync(string indexName, string fileToIndex) {
            return base.Channel.IndexDocumentAsync(indexName, fileToIndex);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchTextDocument(IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest request) {
            return base.Channel.SearchTextDocument(request);
        }
        
        public string[] SearchTextDocument(string indexName, string keyword, IxreNex.ADD.DigitalStorageServiceReference.SearcherParamType searcherParamType) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest();
            inValue.indexName = indexName;
            inValue.keyword = keyword;
            inValue.searcherParamType = searcherParamType;
            IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchTextDocument(inValue);
            return retVal.SearchTextDocumentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchTextDocumentAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest request) {
            return base.Channel.SearchTextDocumentAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentResponse> SearchTextDocumentAsync(string indexName, string keyword, IxreNex.ADD.DigitalStorageServiceReference.SearcherParamType searcherParamType) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest();
            inValue.indexName = indexName;
            inValue.keyword = keyword;
            inValue.searcherParamType = searcherParamType;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchTextDocumentAsync(inValue);
        }
        
        public bool DeleteFile(string indexName, string keyword, bool deleleFile) {
            return base.Channel.DeleteFile(indexName, keyword, deleleFile);
        }
        
        public System.Threading.Tasks.Task<bool> DeleteFileAsync(string indexName, string keyword, bool deleleFile) {
            return base.Channel.DeleteFileAsync(indexName, keyword, deleleFile);
        }
        
        public bool UpdateFileToStamp(string indexName, string keyword, string newfileName, string newStreamFileBase64) {
            return base.Channel.UpdateFileToStamp(indexName, keyword, newfileName, newStreamFileBase64);
        }
        
        public System.Threading.Tasks.Task<bool> UpdateFileToStampAsync(string indexName, string keyword, string newfileName, string newStreamFileBase64) {
            return base.Channel.UpdateFileToStampAsync(indexName, keyword, newfileName, newStreamFileBase64);
        }
        
        public bool UpdateFile(string indexName, string keyword, string newfileName, string newStreamFileBase64) {
            return base.Channel.UpdateFile(indexName, keyword, newfileName, newStreamFileBase64);
        }
        
        public System.Threading.Tasks.Task<bool> UpdateFileAsync(string indexName, string keyword, string newfileName, string newStreamFileBase64) {
            return base.Channel.UpdateFileAsync(indexName, keyword, newfileName, newStreamFileBase64);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocument(string indexName, string keyword) {
            return base.Channel.SearchDocument(indexName, keyword);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentAsync(string indexName, string keyword) {
            return base.Channel.SearchDocumentAsync(indexName, keyword);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentMultiReturn(string indexName, string keyword, string sortKeyword, bool SortReverse) {
            return base.Channel.SearchDocumentMultiReturn(indexName, keyword, sortKeyword, SortReverse);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentMultiReturnAsync(string indexName, string keyword, string sortKeyword, bool SortReverse) {
            return base.Channel.SearchDocumentMultiReturnAsync(indexName, keyword, sortKeyword, SortReverse);
        }
        
        public void SearchDocument2() {
            base.Channel.SearchDocument2();
        }
        
        public System.Threading.Tasks.Task SearchDocument2Async() {
            return base.Channel.SearchDocument2Async();
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentSort(string indexName, string keyword, string sortKeyword, bool SortReverse) {
            return base.Channel.SearchDocumentSort(indexName, keyword, sortKeyword, SortReverse);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentSortAsync(string indexName, string keyword, string sortKeyword, bool SortReverse) {
            return base.Channel.SearchDocumentSortAsync(indexName, keyword, sortKeyword, SortReverse);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentPaging(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType) {
            return base.Channel.SearchDocumentPaging(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentPagingAsync(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType) {
            return base.Channel.SearchDocumentPagingAsync(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentMultipleValues(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn) {
            return base.Channel.SearchDocumentMultipleValues(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType, multipleValuesReturn);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentMultipleValuesAsync(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn) {
            return base.Channel.SearchDocumentMultipleValuesAsync(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType, multipleValuesReturn);
        }
        
        public decimal SearchTotalFieldGetSum(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn) {
            return base.Channel.SearchTotalFieldGetSum(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType, multipleValuesReturn);
        }
        
        public System.Threading.Tasks.Task<decimal> SearchTotalFieldGetSumAsync(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn) {
            return base.Channel.SearchTotalFieldGetSumAsync(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType, multipleValuesReturn);
        }
        
        public string IndexDirectory(string indexName, string directoryPath) {
            return base.Channel.IndexDirectory(indexName, directoryPath);
        }
        
        public System.Threading.Tasks.Task<string> IndexDirectoryAsync(string indexName, string directoryPath) {
            return base.Channel.IndexDirectoryAsync(indexName, directoryPath);
        }
        
        public string IndexDirectory_out(string guid) {
            return base.Channel.IndexDirectory_out(guid);
        }
        
        public System.Threading.Tasks.Task<string> IndexDirectory_outAsync(string guid) {
            return base.Channel.IndexDirectory_outAsync(guid);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexQueryResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.IndexQuery(IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest request) {
            return base.Channel.IndexQuery(request);
        }
        
        public string[] IndexQuery() {
            IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest();
            IxreNex.ADD.DigitalStorageServiceReference.IndexQueryResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).IndexQuery(inValue);
            return retVal.IndexQueryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexQueryResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.IndexQueryAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest request) {
            return base.Channel.IndexQueryAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexQueryResponse> IndexQueryAsync() {
            IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest();
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).IndexQueryAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.IndexComplexQuery(IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest request) {
            return base.Channel.IndexComplexQuery(request);
        }
        
        public string[] IndexComplexQuery() {
            IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest();
            IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).IndexComplexQuery(inValue);
            return retVal.IndexComplexQueryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.IndexComplexQueryAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest request) {
            return base.Channel.IndexComplexQueryAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryResponse> IndexComplexQueryAsync() {
            IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest();
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).IndexComplexQueryAsync(inValue);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexInfo GetIndexInfos() {
            return base.Channel.GetIndexInfos();
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexInfo> GetIndexInfosAsync() {
            return base.Channel.GetIndexInfosAsync();
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexInfo GetIndexInfosNumber(bool getDocumentsNumber) {
            return base.Channel.GetIndexInfosNumber(getDocumentsNumber);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexInfo> GetIndexInfosNumberAsync(bool getDocumentsNumber) {
            return base.Channel.GetIndexInfosNumberAsync(getDocumentsNumber);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.Index GetIndexInfo(string index) {
            return base.Channel.GetIndexInfo(index);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Index> GetIndexInfoAsync(string index) {
            return base.Channel.GetIndexInfoAsync(index);
        }
        
        public bool NeedsIndexUpdateVersion(string index) {
            return base.Channel.NeedsIndexUpdateVersion(index);
        }
        
        public System.Threading.Tasks.Task<bool> NeedsIndexUpdateVersionAsync(string index) {
            return base.Channel.NeedsIndexUpdateVersionAsync(index);
        }
        
        public void IndexUpdateVersion(string index) {
            base.Channel.IndexUpdateVersion(index);
        }
        
        public System.Threading.Tasks.Task IndexUpdateVersionAsync(string index) {
            return base.Channel.IndexUpdateVersionAsync(index);
        }
        
        public string GetProcessStatus(string index) {
            return base.Channel.GetProcessStatus(index);
        }
        
        public System.Threading.Tasks.Task<string> GetProcessStatusAsync(string index) {
            return base.Channel.GetProcessStatusAsync(index);
        }
        
        public double IndexFile(string indexName, string fileName, string streamFileBase64) {
            return base.Channel.IndexFile(indexName, fileName, streamFileBase64);
        }
        
        public System.Threading.Tasks.Task<double> IndexFileAsync(string indexName, string fileName, string streamFileBase64) {
            return base.Channel.IndexFileAsync(indexName, fileName, streamFileBase64);
        }
        
        public bool DeleteIndex(string indexName) {
            return base.Channel.DeleteIndex(indexName);
        }
        
        public System.Threading.Tasks.Task<bool> DeleteIndexAsync(string indexName) {
            return base.Channel.DeleteIndexAsync(indexName);
        }
        
        public bool DeleteStorage(string name, string session) {
            return base.Channel.DeleteStorage(name, session);
        }
        
        public System.Threading.Tasks.Task<bool> DeleteStorageAsync(string name, string session) {
            return base.Channel.DeleteStorageAsync(name, session);
        }
        
        public void UnLocked(string indexName) {
            base.Channel.UnLocked(indexName);
        }
        
        public System.Threading.Tasks.Task UnLockedAsync(string indexName) {
            return base.Channel.UnLockedAsync(indexName);
        }
        
        public void Locked(string indexName) {
            base.Channel.Locked(indexName);
        }
        
        public System.Threading.Tasks.Task LockedAsync(string indexName) {
            return base.Channel.LockedAsync(indexName);
        }
        
        public void UnLockedBySession(string guidSession) {
            base.Channel.UnLockedBySession(guidSession);
        }
        
        public System.Threading.Tasks.Task UnLockedBySessionAsync(string guidSession) {
            return base.Channel.UnLockedBySessionAsync(guidSession);
        }
        
        public void LockedBySession(string guidSession) {
            base.Channel.LockedBySession(guidSession);
        }
        
        public System.Threading.Tasks.Task LockedBySessionAsync(string guidSession) {
            return base.Channel.LockedBySessionAsync(guidSession);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata GetMetadataIndex(string guid) {
            return base.Channel.GetMetadataIndex(guid);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata> GetMetadataIndexAsync(string guid) {
            return base.Channel.GetMetadataIndexAsync(guid);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata GetMetadataIndexSession(string guidSession, string guid) {
            return base.Channel.GetMetadataIndexSession(guidSession, guid);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata> GetMetadataIndexSessionAsync(string guidSession, string guid) {
            return base.Channel.GetMetadataIndexSessionAsync(guidSession, guid);
        }
        
        public void SetMetadataIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata) {
            base.Channel.SetMetadataIndex(indexMetadata);
        }
        
        public System.Threading.Tasks.Task SetMetadataIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata) {
            return base.Channel.SetMetadataIndexAsync(indexMetadata);
        }
        
        public void SetMetadataIndexSession(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata) {
            base.Channel.SetMetadataIndexSession(guidSession, indexMetadata);
        }
        
        public System.Threading.Tasks.Task SetMetadataIndexSessionAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata) {
            return base.Channel.SetMetadataIndexSessionAsync(guidSession, indexMetadata);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetSecurityIndex(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest request) {
            return base.Channel.GetSecurityIndex(request);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndex(string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest();
            inValue.index = index;
            IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetSecurityIndex(inValue);
            return retVal.GetSecurityIndexResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetSecurityIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest request) {
            return base.Channel.GetSecurityIndexAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexResponse> GetSecurityIndexAsync(string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest();
            inValue.index = index;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetSecurityIndexAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetSecurityIndexSession(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest request) {
            return base.Channel.GetSecurityIndexSession(request);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexSession(string guidSession, string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest();
            inValue.guidSession = guidSession;
            inValue.index = index;
            IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetSecurityIndexSession(inValue);
            return retVal.GetSecurityIndexSessionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetSecurityIndexSessionAsync(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest request) {
            return base.Channel.GetSecurityIndexSessionAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionResponse> GetSecurityIndexSessionAsync(string guidSession, string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest();
            inValue.guidSession = guidSession;
            inValue.index = index;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetSecurityIndexSessionAsync(inValue);
        }
        
        public void SetSecurityIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            base.Channel.SetSecurityIndex(indexSecurity);
        }
        
        public System.Threading.Tasks.Task SetSecurityIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            return base.Channel.SetSecurityIndexAsync(indexSecurity);
        }
        
        public void SetSecurityIndexMetadata(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            base.Channel.SetSecurityIndexMetadata(guidSession, indexSecurity);
        }
        
        public System.Threading.Tasks.Task SetSecurityIndexMetadataAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            return base.Channel.SetSecurityIndexMetadataAsync(guidSession, indexSecurity);
        }
        
        public void DelSecurityIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            base.Channel.DelSecurityIndex(indexSecurity);
        }
        
        public System.Threading.Tasks.Task DelSecurityIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            return base.Channel.DelSecurityIndexAsync(indexSecurity);
        }
        
        public void DelSecurityIndexMetadata(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            base.Channel.DelSecurityIndexMetadata(guidSession, indexSecurity);
        }
        
        public System.Threading.Tasks.Task DelSecurityIndexMetadataAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity) {
            return base.Channel.DelSecurityIndexMetadataAsync(guidSession, indexSecurity);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetTagsIndex(IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest request) {
            return base.Channel.GetTagsIndex(request);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexTag[] GetTagsIndex(string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest();
            inValue.index = index;
            IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetTagsIndex(inValue);
            return retVal.GetTagsIndexResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetTagsIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest request) {
            return base.Channel.GetTagsIndexAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexResponse> GetTagsIndexAsync(string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest();
            inValue.index = index;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetTagsIndexAsync(inValue);
        }
        
        public void SetTagIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag) {
            base.Channel.SetTagIndex(indexTag);
        }
        
        public System.Threading.Tasks.Task SetTagIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag) {
            return base.Channel.SetTagIndexAsync(indexTag);
        }
        
        public void DelTagIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag) {
            base.Channel.DelTagIndex(indexTag);
        }
        
        public System.Threading.Tasks.Task DelTagIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag) {
            return base.Channel.DelTagIndexAsync(indexTag);
        }
        
        public void Create(string guid) {
            base.Channel.Create(guid);
        }
        
        public System.Threading.Tasks.Task CreateAsync(string guid) {
            return base.Channel.CreateAsync(guid);
        }
        
        public void CreateIndex(string guidSession, string guid, string optionalDestinyDirectory) {
            base.Channel.CreateIndex(guidSession, guid, optionalDestinyDirectory);
        }
        
        public System.Threading.Tasks.Task CreateIndexAsync(string guidSession, string guid, string optionalDestinyDirectory) {
            return base.Channel.CreateIndexAsync(guidSession, guid, optionalDestinyDirectory);
        }
        
        public bool Reindex(string index) {
            return base.Channel.Reindex(index);
        }
        
        public System.Threading.Tasks.Task<bool> ReindexAsync(string index) {
            return base.Channel.ReindexAsync(index);
        }
        
        public string getReindexStatus() {
            return base.Channel.getReindexStatus();
        }
        
        public System.Threading.Tasks.Task<string> getReindexStatusAsync() {
            return base.Channel.getReindexStatusAsync();
        }
        
        public bool IndexExists(string index) {
            return base.Channel.IndexExists(index);
        }
        
        public System.Threading.Tasks.Task<bool> IndexExistsAsync(string index) {
            return base.Channel.IndexExistsAsync(index);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetIndexTerms(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest request) {
            return base.Channel.GetIndexTerms(request);
        }
        
        public string[] GetIndexTerms(string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest();
            inValue.index = index;
            IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetIndexTerms(inValue);
            return retVal.GetIndexTermsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetIndexTermsAsync(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest request) {
            return base.Channel.GetIndexTermsAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsResponse> GetIndexTermsAsync(string index) {
            IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest();
            inValue.index = index;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetIndexTermsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetIndexTermsValues(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest request) {
            return base.Channel.GetIndexTermsValues(request);
        }
        
        public string[] GetIndexTermsValues(string index, string field) {
            IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest();
            inValue.index = index;
            inValue.field = field;
            IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetIndexTermsValues(inValue);
            return retVal.GetIndexTermsValuesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetIndexTermsValuesAsync(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest request) {
            return base.Channel.GetIndexTermsValuesAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesResponse> GetIndexTermsValuesAsync(string index, string field) {
            IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest();
            inValue.index = index;
            inValue.field = field;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetIndexTermsValuesAsync(inValue);
        }
        
        public bool Optimize(string index) {
            return base.Channel.Optimize(index);
        }
        
        public System.Threading.Tasks.Task<bool> OptimizeAsync(string index) {
            return base.Channel.OptimizeAsync(index);
        }
        
        public void SetManagerIndex(string session, IxreNex.ADD.DigitalStorageServiceReference.Index index) {
            base.Channel.SetManagerIndex(session, index);
        }
        
        public System.Threading.Tasks.Task SetManagerIndexAsync(string session, IxreNex.ADD.DigitalStorageServiceReference.Index index) {
            return base.Channel.SetManagerIndexAsync(session, index);
        }
        
        public void GetManagerIndexByGuid(string session, string indexGuid) {
            base.Channel.GetManagerIndexByGuid(session, indexGuid);
        }
        
        public System.Threading.Tasks.Task GetManagerIndexByGuidAsync(string session, string indexGuid) {
            return base.Channel.GetManagerIndexByGuidAsync(session, indexGuid);
        }
        
        public void GetManagerIndexByAlias(string session, string alias) {
            base.Channel.GetManagerIndexByAlias(session, alias);
        }
        
        public System.Threading.Tasks.Task GetManagerIndexByAliasAsync(string session, string alias) {
            return base.Channel.GetManagerIndexByAliasAsync(session, alias);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.IndexManager GetManagerIndexes(string session) {
            return base.Channel.GetManagerIndexes(session);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexManager> GetManagerIndexesAsync(string session) {
            return base.Channel.GetManagerIndexesAsync(session);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchByPageViwer(IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest request) {
            return base.Channel.SearchByPageViwer(request);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.PageViewer SearchByPageViwer(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms, IxreNex.ADD.DigitalStorageServiceReference.QueryTerm[] QueryTerms, IxreNex.ADD.DigitalStorageServiceReference.Range[] range, IxreNex.ADD.DigitalStorageServiceReference.PageInfo pageInfo, IxreNex.ADD.DigitalStorageServiceReference.SortOrder sort) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest();
            inValue.terms = terms;
            inValue.QueryTerms = QueryTerms;
            inValue.range = range;
            inValue.pageInfo = pageInfo;
            inValue.sort = sort;
            IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchByPageViwer(inValue);
            return retVal.SearchByPageViwerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchByPageViwerAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest request) {
            return base.Channel.SearchByPageViwerAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerResponse> SearchByPageViwerAsync(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms, IxreNex.ADD.DigitalStorageServiceReference.QueryTerm[] QueryTerms, IxreNex.ADD.DigitalStorageServiceReference.Range[] range, IxreNex.ADD.DigitalStorageServiceReference.PageInfo pageInfo, IxreNex.ADD.DigitalStorageServiceReference.SortOrder sort) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest();
            inValue.terms = terms;
            inValue.QueryTerms = QueryTerms;
            inValue.range = range;
            inValue.pageInfo = pageInfo;
            inValue.sort = sort;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchByPageViwerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchTermsGroupBy(IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest request) {
            return base.Channel.SearchTermsGroupBy(request);
        }
        
        public string[] SearchTermsGroupBy(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest();
            inValue.terms = terms;
            IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchTermsGroupBy(inValue);
            return retVal.SearchTermsGroupByResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchTermsGroupByAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest request) {
            return base.Channel.SearchTermsGroupByAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByResponse> SearchTermsGroupByAsync(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest();
            inValue.terms = terms;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchTermsGroupByAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchRankingResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchRanking(IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest request) {
            return base.Channel.SearchRanking(request);
        }
        
        public string[] SearchRanking(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest();
            inValue.terms = terms;
            IxreNex.ADD.DigitalStorageServiceReference.SearchRankingResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchRanking(inValue);
            return retVal.SearchRankingResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchRankingResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.SearchRankingAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest request) {
            return base.Channel.SearchRankingAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchRankingResponse> SearchRankingAsync(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest();
            inValue.terms = terms;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).SearchRankingAsync(inValue);
        }
        
        public void Restore() {
            base.Channel.Restore();
        }
        
        public System.Threading.Tasks.Task RestoreAsync() {
            return base.Channel.RestoreAsync();
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader SearchDocumentDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType) {
            return base.Channel.SearchDocumentDSL(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader> SearchDocumentDSLAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType) {
            return base.Channel.SearchDocumentDSLAsync(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public decimal GetSumTotalField(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType) {
            return base.Channel.GetSumTotalField(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public System.Threading.Tasks.Task<decimal> GetSumTotalFieldAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType) {
            return base.Channel.GetSumTotalFieldAsync(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public bool canProcessIndex(string aIndex, int aTypeProcess) {
            return base.Channel.canProcessIndex(aIndex, aTypeProcess);
        }
        
        public System.Threading.Tasks.Task<bool> canProcessIndexAsync(string aIndex, int aTypeProcess) {
            return base.Channel.canProcessIndexAsync(aIndex, aTypeProcess);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader SearchDocumentDSLDocument(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType) {
            return base.Channel.SearchDocumentDSLDocument(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader> SearchDocumentDSLDocumentAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType) {
            return base.Channel.SearchDocumentDSLDocumentAsync(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public string ExportDocumentDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType, IxreNex.ADD.DigitalStorageServiceReference.ExportDocumentDSLDocumentType documentType) {
            return base.Channel.ExportDocumentDSL(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType, documentType);
        }
        
        public System.Threading.Tasks.Task<string> ExportDocumentDSLAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType, IxreNex.ADD.DigitalStorageServiceReference.ExportDocumentDSLDocumentType documentType) {
            return base.Channel.ExportDocumentDSLAsync(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType, documentType);
        }
        
        public string BackupIndex(string guidSession, string backUpPath, bool addBakFile, string configFilePath) {
            return base.Channel.BackupIndex(guidSession, backUpPath, addBakFile, configFilePath);
        }
        
        public System.Threading.Tasks.Task<string> BackupIndexAsync(string guidSession, string backUpPath, bool addBakFile, string configFilePath) {
            return base.Channel.BackupIndexAsync(guidSession, backUpPath, addBakFile, configFilePath);
        }
        
        public string ExtractZip(string guidSession, string pathSource, string restorePath) {
            return base.Channel.ExtractZip(guidSession, pathSource, restorePath);
        }
        
        public System.Threading.Tasks.Task<string> ExtractZipAsync(string guidSession, string pathSource, string restorePath) {
            return base.Channel.ExtractZipAsync(guidSession, pathSource, restorePath);
        }
        
        public string RestoreIndex(string guidSession, string sourceIndexPath) {
            return base.Channel.RestoreIndex(guidSession, sourceIndexPath);
        }
        
        public System.Threading.Tasks.Task<string> RestoreIndexAsync(string guidSession, string sourceIndexPath) {
            return base.Channel.RestoreIndexAsync(guidSession, sourceIndexPath);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.GetBackupRestoreStatusResponseGetBackupRestoreStatusResult GetBackupRestoreStatus(string guidSession, string guidProcess, double progress) {
            return base.Channel.GetBackupRestoreStatus(guidSession, guidProcess, progress);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetBackupRestoreStatusResponseGetBackupRestoreStatusResult> GetBackupRestoreStatusAsync(string guidSession, string guidProcess, double progress) {
            return base.Channel.GetBackupRestoreStatusAsync(guidSession, guidProcess, progress);
        }
        
        public string IndexMerger(string guidSession, string indexSource, string indexDestination, bool includeMetadata) {
            return base.Channel.IndexMerger(guidSession, indexSource, indexDestination, includeMetadata);
        }
        
        public System.Threading.Tasks.Task<string> IndexMergerAsync(string guidSession, string indexSource, string indexDestination, bool includeMetadata) {
            return base.Channel.IndexMergerAsync(guidSession, indexSource, indexDestination, includeMetadata);
        }
        
        public string IndexMerger_out(string guid) {
            return base.Channel.IndexMerger_out(guid);
        }
        
        public System.Threading.Tasks.Task<string> IndexMerger_outAsync(string guid) {
            return base.Channel.IndexMerger_outAsync(guid);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[] GetListStorageInfo(string guidSession) {
            return base.Channel.GetListStorageInfo(guidSession);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[]> GetListStorageInfoAsync(string guidSession) {
            return base.Channel.GetListStorageInfoAsync(guidSession);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[] GetListStorageInfoCached(string guidSession) {
            return base.Channel.GetListStorageInfoCached(guidSession);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[]> GetListStorageInfoCachedAsync(string guidSession) {
            return base.Channel.GetListStorageInfoCachedAsync(guidSession);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesResponse IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetDocumentFieldValues(IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest request) {
            return base.Channel.GetDocumentFieldValues(request);
        }
        
        public string[][] GetDocumentFieldValues(string guidSession, string keyField, string[] keyValueList, string[] fieldList) {
            IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest();
            inValue.guidSession = guidSession;
            inValue.keyField = keyField;
            inValue.keyValueList = keyValueList;
            inValue.fieldList = fieldList;
            IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesResponse retVal = ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetDocumentFieldValues(inValue);
            return retVal.GetDocumentFieldValuesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesResponse> IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage.GetDocumentFieldValuesAsync(IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest request) {
            return base.Channel.GetDocumentFieldValuesAsync(request);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesResponse> GetDocumentFieldValuesAsync(string guidSession, string keyField, string[] keyValueList, string[] fieldList) {
            IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest inValue = new IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest();
            inValue.guidSession = guidSession;
            inValue.keyField = keyField;
            inValue.keyValueList = keyValueList;
            inValue.fieldList = fieldList;
            return ((IxreNex.ADD.DigitalStorageServiceReference.IDigitalStorage)(this)).GetDocumentFieldValuesAsync(inValue);
        }
        
        public IxreNex.ADD.DigitalStorageServiceReference.MetadataField[] GetDocFieldsUniqueInPeriod(string guidSession, string[] fieldList, string query) {
            return base.Channel.GetDocFieldsUniqueInPeriod(guidSession, fieldList, query);
        }
        
        public System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.MetadataField[]> GetDocFieldsUniqueInPeriodAsync(string guidSession, string[] fieldList, string query) {
            return base.Channel.GetDocFieldsUniqueInPeriodAsync(guidSession, fieldList, query);
        }
        
        public string[] GetDocFieldsInPeriod(string guidSession, string fieldName, string query, int fromDoc, int toDoc) {
            return base.Channel.GetDocFieldsInPeriod(guidSession, fieldName, query, fromDoc, toDoc);
        }
        
        public System.Threading.Tasks.Task<string[]> GetDocFieldsInPeriodAsync(string guidSession, string fieldName, string query, int fromDoc, int toDoc) {
            return base.Channel.GetDocFieldsInPeriodAsync(guidSession, fieldName, query, fromDoc, toDoc);
        }
        
        public string[] GetUsuariosResponsables(string guidSession, int limite) {
            return base.Channel.GetUsuariosResponsables(guidSession, limite);
        }
        
        public System.Threading.Tasks.Task<string[]> GetUsuariosResponsablesAsync(string guidSession, int limite) {
            return base.Channel.GetUsuariosResponsablesAsync(guidSession, limite);
        }
    }
}
