namespace IxreNex.ADD.DigitalStorageServiceReference {
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DigitalStorageServiceReference.IDigitalStorage")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IDigitalStorage {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetComprobanteCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/GetComprobanteCFDIResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Comprobante GetComprobanteCFDI(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetComprobanteCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/GetComprobanteCFDIResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Comprobante> GetComprobanteCFDIAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetComprobanteCFD", ReplyAction="http://tempuri.org/IDigitalStorage/GetComprobanteCFDResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Comprobante1 GetComprobanteCFD(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetComprobanteCFD", ReplyAction="http://tempuri.org/IDigitalStorage/GetComprobanteCFDResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Comprobante1> GetComprobanteCFDAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAcuse", ReplyAction="http://tempuri.org/IDigitalStorage/GetAcuseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Acuse GetAcuse(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAcuse", ReplyAction="http://tempuri.org/IDigitalStorage/GetAcuseResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Acuse> GetAcuseAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetDocumentStatusResponseGetDocumentStatusResult GetDocumentStatus(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentStatusResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetDocumentStatusResponseGetDocumentStatusResult> GetDocumentStatusAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetActualDocumentStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetActualDocumentStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.ActualStatus GetActualDocumentStatus(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetActualDocumentStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetActualDocumentStatusResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.ActualStatus> GetActualDocumentStatusAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetCertificateInfo", ReplyAction="http://tempuri.org/IDigitalStorage/GetCertificateInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo GetCertificateInfo(string guidSession, string guidCertificate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetCertificateInfo", ReplyAction="http://tempuri.org/IDigitalStorage/GetCertificateInfoResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo> GetCertificateInfoAsync(string guidSession, string guidCertificate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetCertificateList", ReplyAction="http://tempuri.org/IDigitalStorage/GetCertificateListResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo[] GetCertificateList(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetCertificateList", ReplyAction="http://tempuri.org/IDigitalStorage/GetCertificateListResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.CertificateInfo[]> GetCertificateListAsync(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetXMLDocument", ReplyAction="http://tempuri.org/IDigitalStorage/GetXMLDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetXMLDocument(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetXMLDocument", ReplyAction="http://tempuri.org/IDigitalStorage/GetXMLDocumentResponse")]
        System.Threading.Tasks.Task<string> GetXMLDocumentAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetXMLString", ReplyAction="http://tempuri.org/IDigitalStorage/GetXMLStringResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetXMLString(string guidDSL, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetXMLString", ReplyAction="http://tempuri.org/IDigitalStorage/GetXMLStringResponse")]
        System.Threading.Tasks.Task<string> GetXMLStringAsync(string guidDSL, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetComprobanteCFDIByUUID", ReplyAction="http://tempuri.org/IDigitalStorage/GetComprobanteCFDIByUUIDResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Comprobante GetComprobanteCFDIByUUID(string guidSession, string uuidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetComprobanteCFDIByUUID", ReplyAction="http://tempuri.org/IDigitalStorage/GetComprobanteCFDIByUUIDResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Comprobante> GetComprobanteCFDIByUUIDAsync(string guidSession, string uuidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadata", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Metadata GetMetadata(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadata", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Metadata> GetMetadataAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataWOSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataWOSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Metadata GetMetadataWOSession(string guidDSL, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataWOSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataWOSessionResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Metadata> GetMetadataWOSessionAsync(string guidDSL, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataAppWOSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataAppWOSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string GetMetadataAppWOSession(string guidDSL, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataAppWOSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataAppWOSessionResponse")]
        System.Threading.Tasks.Task<string> GetMetadataAppWOSessionAsync(string guidDSL, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataApp", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataAppResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetMetadataApp(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataApp", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataAppResponse")]
        System.Threading.Tasks.Task<string> GetMetadataAppAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentType", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentTypeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.MetadataType1 GetDocumentType(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentType", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentTypeResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.MetadataType1> GetDocumentTypeAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IsAssociated", ReplyAction="http://tempuri.org/IDigitalStorage/IsAssociatedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsAssociated(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IsAssociated", ReplyAction="http://tempuri.org/IDigitalStorage/IsAssociatedResponse")]
        System.Threading.Tasks.Task<bool> IsAssociatedAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsCount", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsCountResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int GetAssociatedDocumentsCount(string guidSession, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsCount", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsCountResponse")]
        System.Threading.Tasks.Task<int> GetAssociatedDocumentsCountAsync(string guidSession, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocuments", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocuments(string guidSession, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocuments", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[]> GetAssociatedDocumentsAsync(string guidSession, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsWOSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsWOSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsWOSession(string guidDSL, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsWOSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsWOSessionResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[]> GetAssociatedDocumentsWOSessionAsync(string guidDSL, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsPaging", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsPagingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[] GetAssociatedDocumentsPaging(string guidSession, string guidReference, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsPaging", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsPagingResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.DocumentRef[]> GetAssociatedDocumentsPagingAsync(string guidSession, string guidReference, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsRPC", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsRPCResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCResponse GetAssociatedDocumentsRPC(IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsRPC", ReplyAction="http://tempuri.org/IDigitalStorage/GetAssociatedDocumentsRPCResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCResponse> GetAssociatedDocumentsRPCAsync(IxreNex.ADD.DigitalStorageServiceReference.GetAssociatedDocumentsRPCRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentRefs", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentRefsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef[] GetDocumentRefs(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentRefs", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentRefsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef[]> GetDocumentRefsAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentRefsView", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentRefsViewResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader GetDocumentRefsView(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentRefsView", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentRefsViewResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader> GetDocumentRefsViewAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteDocumentCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteDocumentCFDIResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteDocumentCFDI(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteDocumentCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteDocumentCFDIResponse")]
        System.Threading.Tasks.Task DeleteDocumentCFDIAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteDocumentsCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteDocumentsCFDIResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string DeleteDocumentsCFDI(string guidSession, string[] listado);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteDocumentsCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteDocumentsCFDIResponse")]
        System.Threading.Tasks.Task<string> DeleteDocumentsCFDIAsync(string guidSession, string[] listado);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ValidateDeleteDocumentsCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/ValidateDeleteDocumentsCFDIResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] ValidateDeleteDocumentsCFDI(string guidSession, string[] listado);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ValidateDeleteDocumentsCFDI", ReplyAction="http://tempuri.org/IDigitalStorage/ValidateDeleteDocumentsCFDIResponse")]
        System.Threading.Tasks.Task<string[]> ValidateDeleteDocumentsCFDIAsync(string guidSession, string[] listado);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveMetadataApp", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveMetadataAppResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void RemoveMetadataApp(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveMetadataApp", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveMetadataAppResponse")]
        System.Threading.Tasks.Task RemoveMetadataAppAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveMetadataApps", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveMetadataAppsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsResponse RemoveMetadataApps(IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveMetadataApps", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveMetadataAppsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsResponse> RemoveMetadataAppsAsync(IxreNex.ADD.DigitalStorageServiceReference.RemoveMetadataAppsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveReference", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveReferenceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void RemoveReference(string guidSession, string guidDocument, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveReference", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveReferenceResponse")]
        System.Threading.Tasks.Task RemoveReferenceAsync(string guidSession, string guidDocument, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByGuid", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByGuidResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void RemoveAllReferencesByGuid(string guidSession, string[] references);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByGuid", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByGuidResponse")]
        System.Threading.Tasks.Task RemoveAllReferencesByGuidAsync(string guidSession, string[] references);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveAllReferenceByGuid", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveAllReferenceByGuidResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void RemoveAllReferenceByGuid(string guidSession, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveAllReferenceByGuid", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveAllReferenceByGuidResponse")]
        System.Threading.Tasks.Task RemoveAllReferenceByGuidAsync(string guidSession, string guidReference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByApplication", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByApplicationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void RemoveAllReferencesByApplication(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefApplicationType1 appType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByApplication", ReplyAction="http://tempuri.org/IDigitalStorage/RemoveAllReferencesByApplicationResponse")]
        System.Threading.Tasks.Task RemoveAllReferencesByApplicationAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefApplicationType1 appType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/SetCertificateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SetCertificate(string guidSession, string cer, string key, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/SetCertificateResponse")]
        System.Threading.Tasks.Task<string> SetCertificateAsync(string guidSession, string cer, string key, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetCertificateBase", ReplyAction="http://tempuri.org/IDigitalStorage/SetCertificateBaseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SetCertificateBase(string guidSession, string cer, string key, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetCertificateBase", ReplyAction="http://tempuri.org/IDigitalStorage/SetCertificateBaseResponse")]
        System.Threading.Tasks.Task<string> SetCertificateBaseAsync(string guidSession, string cer, string key, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetCertificateWithRFC", ReplyAction="http://tempuri.org/IDigitalStorage/SetCertificateWithRFCResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SetCertificateWithRFC(string guidSession, string cer, string key, string password, string rfc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetCertificateWithRFC", ReplyAction="http://tempuri.org/IDigitalStorage/SetCertificateWithRFCResponse")]
        System.Threading.Tasks.Task<string> SetCertificateWithRFCAsync(string guidSession, string cer, string key, string password, string rfc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetPublicCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/SetPublicCertificateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string SetPublicCertificate(string cer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetPublicCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/SetPublicCertificateResponse")]
        System.Threading.Tasks.Task<string> SetPublicCertificateAsync(string cer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetFullCSDStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetFullCSDStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.RecordCSDStatus GetFullCSDStatus(string SerialNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetFullCSDStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetFullCSDStatusResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.RecordCSDStatus> GetFullCSDStatusAsync(string SerialNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchPublicCertificateBySerie", ReplyAction="http://tempuri.org/IDigitalStorage/SearchPublicCertificateBySerieResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.CertificadoPublico SearchPublicCertificateBySerie(string Serial);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchPublicCertificateBySerie", ReplyAction="http://tempuri.org/IDigitalStorage/SearchPublicCertificateBySerieResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.CertificadoPublico> SearchPublicCertificateBySerieAsync(string Serial);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ValidatePublicCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/ValidatePublicCertificateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.ValidatePublicCerResponse ValidatePublicCertificate(string cer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ValidatePublicCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/ValidatePublicCertificateResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.ValidatePublicCerResponse> ValidatePublicCertificateAsync(string cer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchPublicCertificateDSL", ReplyAction="http://tempuri.org/IDigitalStorage/SearchPublicCertificateDSLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.ListHeadersPublicCert SearchPublicCertificateDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchPublicCertificateDSL", ReplyAction="http://tempuri.org/IDigitalStorage/SearchPublicCertificateDSLResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.ListHeadersPublicCert> SearchPublicCertificateDSLAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetDocuments", ReplyAction="http://tempuri.org/IDigitalStorage/SetDocumentsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsResponse SetDocuments(IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetDocuments", ReplyAction="http://tempuri.org/IDigitalStorage/SetDocumentsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsResponse> SetDocumentsAsync(IxreNex.ADD.DigitalStorageServiceReference.SetDocumentsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/LockCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/LockCertificateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void LockCertificate(string guidSession, string guidCertificate, bool lockDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/LockCertificate", ReplyAction="http://tempuri.org/IDigitalStorage/LockCertificateResponse")]
        System.Threading.Tasks.Task LockCertificateAsync(string guidSession, string guidCertificate, bool lockDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataApp", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataAppResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetMetadataApp(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataApp", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataAppResponse")]
        System.Threading.Tasks.Task SetMetadataAppAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataAppType type, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataApps", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataAppsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsResponse SetMetadataApps(IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataApps", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataAppsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsResponse> SetMetadataAppsAsync(IxreNex.ADD.DigitalStorageServiceReference.SetMetadataAppsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataAppNominas", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataAppNominasResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetMetadataAppNominas(string guidSession, string guidDocument, AdditionalNominas value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataAppNominas", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataAppNominasResponse")]
        System.Threading.Tasks.Task SetMetadataAppNominasAsync(string guidSession, string guidDocument, AdditionalNominas value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataAppNominas", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataAppNominasResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        AdditionalNominas GetMetadataAppNominas(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataAppNominas", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataAppNominasResponse")]
        System.Threading.Tasks.Task<AdditionalNominas> GetMetadataAppNominasAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReference", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferenceResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetReference(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef reference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReference", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferenceResponse")]
        System.Threading.Tasks.Task SetReferenceAsync(string guidSession, string guidDocument, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRef reference);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReferences", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferencesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SetReferencesResponse SetReferences(IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReferences", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferencesResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SetReferencesResponse> SetReferencesAsync(IxreNex.ADD.DigitalStorageServiceReference.SetReferencesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReferencesByTerm", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferencesByTermResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string SetReferencesByTerm(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReferencesByTerm", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferencesByTermResponse")]
        System.Threading.Tasks.Task<string> SetReferencesByTermAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReferencesByTermSync", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferencesByTermSyncResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.BooleanStatusResult[] SetReferencesByTermSync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetReferencesByTermSync", ReplyAction="http://tempuri.org/IDigitalStorage/SetReferencesByTermSyncResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.BooleanStatusResult[]> SetReferencesByTermSyncAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.MetadataDocumentRefs[] references, string term);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexDocument", ReplyAction="http://tempuri.org/IDigitalStorage/IndexDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        double IndexDocument(string indexName, string fileToIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexDocument", ReplyAction="http://tempuri.org/IDigitalStorage/IndexDocumentResponse")]
        System.Threading.Tasks.Task<double> IndexDocumentAsync(string indexName, string fileToIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchTextDocument", ReplyAction="http://tempuri.org/IDigitalStorage/SearchTextDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentResponse SearchTextDocument(IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchTextDocument", ReplyAction="http://tempuri.org/IDigitalStorage/SearchTextDocumentResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentResponse> SearchTextDocumentAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchTextDocumentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteFile", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteFileResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool DeleteFile(string indexName, string keyword, bool deleleFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteFile", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteFileResponse")]
        System.Threading.Tasks.Task<bool> DeleteFileAsync(string indexName, string keyword, bool deleleFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UpdateFileToStamp", ReplyAction="http://tempuri.org/IDigitalStorage/UpdateFileToStampResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool UpdateFileToStamp(string indexName, string keyword, string newfileName, string newStreamFileBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UpdateFileToStamp", ReplyAction="http://tempuri.org/IDigitalStorage/UpdateFileToStampResponse")]
        System.Threading.Tasks.Task<bool> UpdateFileToStampAsync(string indexName, string keyword, string newfileName, string newStreamFileBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UpdateFile", ReplyAction="http://tempuri.org/IDigitalStorage/UpdateFileResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool UpdateFile(string indexName, string keyword, string newfileName, string newStreamFileBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UpdateFile", ReplyAction="http://tempuri.org/IDigitalStorage/UpdateFileResponse")]
        System.Threading.Tasks.Task<bool> UpdateFileAsync(string indexName, string keyword, string newfileName, string newStreamFileBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocument", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocument(string indexName, string keyword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocument", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentAsync(string indexName, string keyword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentMultiReturn", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentMultiReturnResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentMultiReturn(string indexName, string keyword, string sortKeyword, bool SortReverse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentMultiReturn", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentMultiReturnResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentMultiReturnAsync(string indexName, string keyword, string sortKeyword, bool SortReverse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocument2", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocument2Response")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SearchDocument2();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocument2", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocument2Response")]
        System.Threading.Tasks.Task SearchDocument2Async();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentSort", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentSortResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentSort(string indexName, string keyword, string sortKeyword, bool SortReverse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentSort", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentSortResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentSortAsync(string indexName, string keyword, string sortKeyword, bool SortReverse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentPaging", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentPagingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentPaging(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentPaging", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentPagingResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentPagingAsync(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentMultipleValues", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentMultipleValuesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows SearchDocumentMultipleValues(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentMultipleValues", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentMultipleValuesResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.QueryViewerRows> SearchDocumentMultipleValuesAsync(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchTotalFieldGetSum", ReplyAction="http://tempuri.org/IDigitalStorage/SearchTotalFieldGetSumResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        decimal SearchTotalFieldGetSum(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchTotalFieldGetSum", ReplyAction="http://tempuri.org/IDigitalStorage/SearchTotalFieldGetSumResponse")]
        System.Threading.Tasks.Task<decimal> SearchTotalFieldGetSumAsync(string indexName, string keyword, string sortKeyword, bool SortReverse, IxreNex.ADD.DigitalStorageServiceReference.Paging paging, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, bool multipleValuesReturn);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexDirectory", ReplyAction="http://tempuri.org/IDigitalStorage/IndexDirectoryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string IndexDirectory(string indexName, string directoryPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexDirectory", ReplyAction="http://tempuri.org/IDigitalStorage/IndexDirectoryResponse")]
        System.Threading.Tasks.Task<string> IndexDirectoryAsync(string indexName, string directoryPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexDirectory_out", ReplyAction="http://tempuri.org/IDigitalStorage/IndexDirectory_outResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string IndexDirectory_out(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexDirectory_out", ReplyAction="http://tempuri.org/IDigitalStorage/IndexDirectory_outResponse")]
        System.Threading.Tasks.Task<string> IndexDirectory_outAsync(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexQuery", ReplyAction="http://tempuri.org/IDigitalStorage/IndexQueryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexQueryResponse IndexQuery(IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexQuery", ReplyAction="http://tempuri.org/IDigitalStorage/IndexQueryResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexQueryResponse> IndexQueryAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexComplexQuery", ReplyAction="http://tempuri.org/IDigitalStorage/IndexComplexQueryResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryResponse IndexComplexQuery(IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexComplexQuery", ReplyAction="http://tempuri.org/IDigitalStorage/IndexComplexQueryResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryResponse> IndexComplexQueryAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexComplexQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexInfos", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexInfosResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexInfo GetIndexInfos();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexInfos", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexInfosResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexInfo> GetIndexInfosAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexInfosNumber", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexInfosNumberResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexInfo GetIndexInfosNumber(bool getDocumentsNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexInfosNumber", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexInfosNumberResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexInfo> GetIndexInfosNumberAsync(bool getDocumentsNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexInfo", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.Index GetIndexInfo(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexInfo", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexInfoResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.Index> GetIndexInfoAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/NeedsIndexUpdateVersion", ReplyAction="http://tempuri.org/IDigitalStorage/NeedsIndexUpdateVersionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool NeedsIndexUpdateVersion(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/NeedsIndexUpdateVersion", ReplyAction="http://tempuri.org/IDigitalStorage/NeedsIndexUpdateVersionResponse")]
        System.Threading.Tasks.Task<bool> NeedsIndexUpdateVersionAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexUpdateVersion", ReplyAction="http://tempuri.org/IDigitalStorage/IndexUpdateVersionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void IndexUpdateVersion(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexUpdateVersion", ReplyAction="http://tempuri.org/IDigitalStorage/IndexUpdateVersionResponse")]
        System.Threading.Tasks.Task IndexUpdateVersionAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetProcessStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetProcessStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetProcessStatus(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetProcessStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetProcessStatusResponse")]
        System.Threading.Tasks.Task<string> GetProcessStatusAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexFile", ReplyAction="http://tempuri.org/IDigitalStorage/IndexFileResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        double IndexFile(string indexName, string fileName, string streamFileBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexFile", ReplyAction="http://tempuri.org/IDigitalStorage/IndexFileResponse")]
        System.Threading.Tasks.Task<double> IndexFileAsync(string indexName, string fileName, string streamFileBase64);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteIndex", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool DeleteIndex(string indexName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteIndex", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteIndexResponse")]
        System.Threading.Tasks.Task<bool> DeleteIndexAsync(string indexName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteStorage", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteStorageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool DeleteStorage(string name, string session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DeleteStorage", ReplyAction="http://tempuri.org/IDigitalStorage/DeleteStorageResponse")]
        System.Threading.Tasks.Task<bool> DeleteStorageAsync(string name, string session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UnLocked", ReplyAction="http://tempuri.org/IDigitalStorage/UnLockedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void UnLocked(string indexName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UnLocked", ReplyAction="http://tempuri.org/IDigitalStorage/UnLockedResponse")]
        System.Threading.Tasks.Task UnLockedAsync(string indexName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Locked", ReplyAction="http://tempuri.org/IDigitalStorage/LockedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void Locked(string indexName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Locked", ReplyAction="http://tempuri.org/IDigitalStorage/LockedResponse")]
        System.Threading.Tasks.Task LockedAsync(string indexName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UnLockedBySession", ReplyAction="http://tempuri.org/IDigitalStorage/UnLockedBySessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void UnLockedBySession(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/UnLockedBySession", ReplyAction="http://tempuri.org/IDigitalStorage/UnLockedBySessionResponse")]
        System.Threading.Tasks.Task UnLockedBySessionAsync(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/LockedBySession", ReplyAction="http://tempuri.org/IDigitalStorage/LockedBySessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void LockedBySession(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/LockedBySession", ReplyAction="http://tempuri.org/IDigitalStorage/LockedBySessionResponse")]
        System.Threading.Tasks.Task LockedBySessionAsync(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataIndex", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata GetMetadataIndex(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataIndex", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataIndexResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata> GetMetadataIndexAsync(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataIndexSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataIndexSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata GetMetadataIndexSession(string guidSession, string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetMetadataIndexSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetMetadataIndexSessionResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata> GetMetadataIndexSessionAsync(string guidSession, string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetMetadataIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataIndexResponse")]
        System.Threading.Tasks.Task SetMetadataIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataIndexSession", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataIndexSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetMetadataIndexSession(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetMetadataIndexSession", ReplyAction="http://tempuri.org/IDigitalStorage/SetMetadataIndexSessionResponse")]
        System.Threading.Tasks.Task SetMetadataIndexSessionAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexMetadata indexMetadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetSecurityIndex", ReplyAction="http://tempuri.org/IDigitalStorage/GetSecurityIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexResponse GetSecurityIndex(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetSecurityIndex", ReplyAction="http://tempuri.org/IDigitalStorage/GetSecurityIndexResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexResponse> GetSecurityIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetSecurityIndexSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetSecurityIndexSessionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionResponse GetSecurityIndexSession(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetSecurityIndexSession", ReplyAction="http://tempuri.org/IDigitalStorage/GetSecurityIndexSessionResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionResponse> GetSecurityIndexSessionAsync(IxreNex.ADD.DigitalStorageServiceReference.GetSecurityIndexSessionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetSecurityIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetSecurityIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetSecurityIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetSecurityIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetSecurityIndexResponse")]
        System.Threading.Tasks.Task SetSecurityIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetSecurityIndexMetadata", ReplyAction="http://tempuri.org/IDigitalStorage/SetSecurityIndexMetadataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetSecurityIndexMetadata(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetSecurityIndexMetadata", ReplyAction="http://tempuri.org/IDigitalStorage/SetSecurityIndexMetadataResponse")]
        System.Threading.Tasks.Task SetSecurityIndexMetadataAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DelSecurityIndex", ReplyAction="http://tempuri.org/IDigitalStorage/DelSecurityIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void DelSecurityIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DelSecurityIndex", ReplyAction="http://tempuri.org/IDigitalStorage/DelSecurityIndexResponse")]
        System.Threading.Tasks.Task DelSecurityIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DelSecurityIndexMetadata", ReplyAction="http://tempuri.org/IDigitalStorage/DelSecurityIndexMetadataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DelSecurityIndexMetadata(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DelSecurityIndexMetadata", ReplyAction="http://tempuri.org/IDigitalStorage/DelSecurityIndexMetadataResponse")]
        System.Threading.Tasks.Task DelSecurityIndexMetadataAsync(string guidSession, IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember indexSecurity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetTagsIndex", ReplyAction="http://tempuri.org/IDigitalStorage/GetTagsIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexResponse GetTagsIndex(IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetTagsIndex", ReplyAction="http://tempuri.org/IDigitalStorage/GetTagsIndexResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexResponse> GetTagsIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.GetTagsIndexRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetTagIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetTagIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetTagIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetTagIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetTagIndexResponse")]
        System.Threading.Tasks.Task SetTagIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DelTagIndex", ReplyAction="http://tempuri.org/IDigitalStorage/DelTagIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void DelTagIndex(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/DelTagIndex", ReplyAction="http://tempuri.org/IDigitalStorage/DelTagIndexResponse")]
        System.Threading.Tasks.Task DelTagIndexAsync(IxreNex.ADD.DigitalStorageServiceReference.IndexTag indexTag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Create", ReplyAction="http://tempuri.org/IDigitalStorage/CreateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void Create(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Create", ReplyAction="http://tempuri.org/IDigitalStorage/CreateResponse")]
        System.Threading.Tasks.Task CreateAsync(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/CreateIndex", ReplyAction="http://tempuri.org/IDigitalStorage/CreateIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void CreateIndex(string guidSession, string guid, string optionalDestinyDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/CreateIndex", ReplyAction="http://tempuri.org/IDigitalStorage/CreateIndexResponse")]
        System.Threading.Tasks.Task CreateIndexAsync(string guidSession, string guid, string optionalDestinyDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Reindex", ReplyAction="http://tempuri.org/IDigitalStorage/ReindexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool Reindex(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Reindex", ReplyAction="http://tempuri.org/IDigitalStorage/ReindexResponse")]
        System.Threading.Tasks.Task<bool> ReindexAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/getReindexStatus", ReplyAction="http://tempuri.org/IDigitalStorage/getReindexStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string getReindexStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/getReindexStatus", ReplyAction="http://tempuri.org/IDigitalStorage/getReindexStatusResponse")]
        System.Threading.Tasks.Task<string> getReindexStatusAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexExists", ReplyAction="http://tempuri.org/IDigitalStorage/IndexExistsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IndexExists(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexExists", ReplyAction="http://tempuri.org/IDigitalStorage/IndexExistsResponse")]
        System.Threading.Tasks.Task<bool> IndexExistsAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexTerms", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexTermsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsResponse GetIndexTerms(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexTerms", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexTermsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsResponse> GetIndexTermsAsync(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexTermsValues", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexTermsValuesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesResponse GetIndexTermsValues(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetIndexTermsValues", ReplyAction="http://tempuri.org/IDigitalStorage/GetIndexTermsValuesResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesResponse> GetIndexTermsValuesAsync(IxreNex.ADD.DigitalStorageServiceReference.GetIndexTermsValuesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Optimize", ReplyAction="http://tempuri.org/IDigitalStorage/OptimizeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool Optimize(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Optimize", ReplyAction="http://tempuri.org/IDigitalStorage/OptimizeResponse")]
        System.Threading.Tasks.Task<bool> OptimizeAsync(string index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetManagerIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetManagerIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void SetManagerIndex(string session, IxreNex.ADD.DigitalStorageServiceReference.Index index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SetManagerIndex", ReplyAction="http://tempuri.org/IDigitalStorage/SetManagerIndexResponse")]
        System.Threading.Tasks.Task SetManagerIndexAsync(string session, IxreNex.ADD.DigitalStorageServiceReference.Index index);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetManagerIndexByGuid", ReplyAction="http://tempuri.org/IDigitalStorage/GetManagerIndexByGuidResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void GetManagerIndexByGuid(string session, string indexGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetManagerIndexByGuid", ReplyAction="http://tempuri.org/IDigitalStorage/GetManagerIndexByGuidResponse")]
        System.Threading.Tasks.Task GetManagerIndexByGuidAsync(string session, string indexGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetManagerIndexByAlias", ReplyAction="http://tempuri.org/IDigitalStorage/GetManagerIndexByAliasResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void GetManagerIndexByAlias(string session, string alias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetManagerIndexByAlias", ReplyAction="http://tempuri.org/IDigitalStorage/GetManagerIndexByAliasResponse")]
        System.Threading.Tasks.Task GetManagerIndexByAliasAsync(string session, string alias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetManagerIndexes", ReplyAction="http://tempuri.org/IDigitalStorage/GetManagerIndexesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.IndexManager GetManagerIndexes(string session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetManagerIndexes", ReplyAction="http://tempuri.org/IDigitalStorage/GetManagerIndexesResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.IndexManager> GetManagerIndexesAsync(string session);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchByPageViwer", ReplyAction="http://tempuri.org/IDigitalStorage/SearchByPageViwerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerResponse SearchByPageViwer(IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchByPageViwer", ReplyAction="http://tempuri.org/IDigitalStorage/SearchByPageViwerResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerResponse> SearchByPageViwerAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchByPageViwerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchTermsGroupBy", ReplyAction="http://tempuri.org/IDigitalStorage/SearchTermsGroupByResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByResponse SearchTermsGroupBy(IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchTermsGroupBy", ReplyAction="http://tempuri.org/IDigitalStorage/SearchTermsGroupByResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByResponse> SearchTermsGroupByAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchTermsGroupByRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchRanking", ReplyAction="http://tempuri.org/IDigitalStorage/SearchRankingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.SearchRankingResponse SearchRanking(IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchRanking", ReplyAction="http://tempuri.org/IDigitalStorage/SearchRankingResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.SearchRankingResponse> SearchRankingAsync(IxreNex.ADD.DigitalStorageServiceReference.SearchRankingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Restore", ReplyAction="http://tempuri.org/IDigitalStorage/RestoreResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void Restore();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/Restore", ReplyAction="http://tempuri.org/IDigitalStorage/RestoreResponse")]
        System.Threading.Tasks.Task RestoreAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentDSL", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentDSLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader SearchDocumentDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentDSL", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentDSLResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader> SearchDocumentDSLAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetSumTotalField", ReplyAction="http://tempuri.org/IDigitalStorage/GetSumTotalFieldResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        decimal GetSumTotalField(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetSumTotalField", ReplyAction="http://tempuri.org/IDigitalStorage/GetSumTotalFieldResponse")]
        System.Threading.Tasks.Task<decimal> GetSumTotalFieldAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/canProcessIndex", ReplyAction="http://tempuri.org/IDigitalStorage/canProcessIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool canProcessIndex(string aIndex, int aTypeProcess);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/canProcessIndex", ReplyAction="http://tempuri.org/IDigitalStorage/canProcessIndexResponse")]
        System.Threading.Tasks.Task<bool> canProcessIndexAsync(string aIndex, int aTypeProcess);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentDSLDocument", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentDSLDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader SearchDocumentDSLDocument(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/SearchDocumentDSLDocument", ReplyAction="http://tempuri.org/IDigitalStorage/SearchDocumentDSLDocumentResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.PVResultHeader> SearchDocumentDSLDocumentAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ExportDocumentDSL", ReplyAction="http://tempuri.org/IDigitalStorage/ExportDocumentDSLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ExportDocumentDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType, IxreNex.ADD.DigitalStorageServiceReference.ExportDocumentDSLDocumentType documentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ExportDocumentDSL", ReplyAction="http://tempuri.org/IDigitalStorage/ExportDocumentDSLResponse")]
        System.Threading.Tasks.Task<string> ExportDocumentDSLAsync(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, IxreNex.ADD.DigitalStorageServiceReference.SortFieldType sortFieldType, IxreNex.ADD.DigitalStorageServiceReference.ViewType viewType, IxreNex.ADD.DigitalStorageServiceReference.ExportDocumentDSLDocumentType documentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/BackupIndex", ReplyAction="http://tempuri.org/IDigitalStorage/BackupIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string BackupIndex(string guidSession, string backUpPath, bool addBakFile, string configFilePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/BackupIndex", ReplyAction="http://tempuri.org/IDigitalStorage/BackupIndexResponse")]
        System.Threading.Tasks.Task<string> BackupIndexAsync(string guidSession, string backUpPath, bool addBakFile, string configFilePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ExtractZip", ReplyAction="http://tempuri.org/IDigitalStorage/ExtractZipResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ExtractZip(string guidSession, string pathSource, string restorePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/ExtractZip", ReplyAction="http://tempuri.org/IDigitalStorage/ExtractZipResponse")]
        System.Threading.Tasks.Task<string> ExtractZipAsync(string guidSession, string pathSource, string restorePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RestoreIndex", ReplyAction="http://tempuri.org/IDigitalStorage/RestoreIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string RestoreIndex(string guidSession, string sourceIndexPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/RestoreIndex", ReplyAction="http://tempuri.org/IDigitalStorage/RestoreIndexResponse")]
        System.Threading.Tasks.Task<string> RestoreIndexAsync(string guidSession, string sourceIndexPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetBackupRestoreStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetBackupRestoreStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetBackupRestoreStatusResponseGetBackupRestoreStatusResult GetBackupRestoreStatus(string guidSession, string guidProcess, double progress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetBackupRestoreStatus", ReplyAction="http://tempuri.org/IDigitalStorage/GetBackupRestoreStatusResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetBackupRestoreStatusResponseGetBackupRestoreStatusResult> GetBackupRestoreStatusAsync(string guidSession, string guidProcess, double progress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexMerger", ReplyAction="http://tempuri.org/IDigitalStorage/IndexMergerResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IndexMerger(string guidSession, string indexSource, string indexDestination, bool includeMetadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexMerger", ReplyAction="http://tempuri.org/IDigitalStorage/IndexMergerResponse")]
        System.Threading.Tasks.Task<string> IndexMergerAsync(string guidSession, string indexSource, string indexDestination, bool includeMetadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexMerger_out", ReplyAction="http://tempuri.org/IDigitalStorage/IndexMerger_outResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string IndexMerger_out(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/IndexMerger_out", ReplyAction="http://tempuri.org/IDigitalStorage/IndexMerger_outResponse")]
        System.Threading.Tasks.Task<string> IndexMerger_outAsync(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetListStorageInfo", ReplyAction="http://tempuri.org/IDigitalStorage/GetListStorageInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[] GetListStorageInfo(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetListStorageInfo", ReplyAction="http://tempuri.org/IDigitalStorage/GetListStorageInfoResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[]> GetListStorageInfoAsync(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetListStorageInfoCached", ReplyAction="http://tempuri.org/IDigitalStorage/GetListStorageInfoCachedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[] GetListStorageInfoCached(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetListStorageInfoCached", ReplyAction="http://tempuri.org/IDigitalStorage/GetListStorageInfoCachedResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.StorageBasicInfo[]> GetListStorageInfoCachedAsync(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentFieldValues", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentFieldValuesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesResponse GetDocumentFieldValues(IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocumentFieldValues", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocumentFieldValuesResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesResponse> GetDocumentFieldValuesAsync(IxreNex.ADD.DigitalStorageServiceReference.GetDocumentFieldValuesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocFieldsUniqueInPeriod", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocFieldsUniqueInPeriodResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.DigitalStorageServiceReference.MetadataField[] GetDocFieldsUniqueInPeriod(string guidSession, string[] fieldList, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocFieldsUniqueInPeriod", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocFieldsUniqueInPeriodResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.DigitalStorageServiceReference.MetadataField[]> GetDocFieldsUniqueInPeriodAsync(string guidSession, string[] fieldList, string query);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocFieldsInPeriod", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocFieldsInPeriodResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetDocFieldsInPeriod(string guidSession, string fieldName, string query, int fromDoc, int toDoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetDocFieldsInPeriod", ReplyAction="http://tempuri.org/IDigitalStorage/GetDocFieldsInPeriodResponse")]
        System.Threading.Tasks.Task<string[]> GetDocFieldsInPeriodAsync(string guidSession, string fieldName, string query, int fromDoc, int toDoc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetUsuariosResponsables", ReplyAction="http://tempuri.org/IDigitalStorage/GetUsuariosResponsablesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetUsuariosResponsables(string guidSession, int limite);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDigitalStorage/GetUsuariosResponsables", ReplyAction="http://tempuri.org/IDigitalStorage/GetUsuariosResponsablesResponse")]
        System.Threading.Tasks.Task<string[]> GetUsuariosResponsablesAsync(string guidSession, int limite);
    }
}
