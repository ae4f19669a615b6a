namespace IxreNex.ADD.StampServiceReference {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="StampServiceReference.IStampService")]
    public interface IStampService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/Stamping", ReplyAction="http://tempuri.org/IStampService/StampingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string Stamping(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante comprobante, bool isDemo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/Stamping", ReplyAction="http://tempuri.org/IStampService/StampingResponse")]
        System.Threading.Tasks.Task<string> StampingAsync(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante comprobante, bool isDemo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/StampingBase", ReplyAction="http://tempuri.org/IStampService/StampingBaseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string StampingBase(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante comprobante, bool isDemo, IxreNex.ADD.StampServiceReference.AdditionalNominas value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/StampingBase", ReplyAction="http://tempuri.org/IStampService/StampingBaseResponse")]
        System.Threading.Tasks.Task<string> StampingBaseAsync(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante comprobante, bool isDemo, IxreNex.ADD.StampServiceReference.AdditionalNominas value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/Issue", ReplyAction="http://tempuri.org/IStampService/IssueResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string Issue(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante1 comprobante);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/Issue", ReplyAction="http://tempuri.org/IStampService/IssueResponse")]
        System.Threading.Tasks.Task<string> IssueAsync(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante1 comprobante);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/IssueBase", ReplyAction="http://tempuri.org/IStampService/IssueBaseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string IssueBase(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante1 comprobante);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/IssueBase", ReplyAction="http://tempuri.org/IStampService/IssueBaseResponse")]
        System.Threading.Tasks.Task<string> IssueBaseAsync(string guidSession, string guidCertificate, string password, string guidDocument, IxreNex.ADD.StampServiceReference.Comprobante1 comprobante);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/CancelStamping", ReplyAction="http://tempuri.org/IStampService/CancelStampingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string CancelStamping(string guidSession, string guidCertificate, string password, IxreNex.ADD.StampServiceReference.Cancelacion cancelacion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/CancelStamping", ReplyAction="http://tempuri.org/IStampService/CancelStampingResponse")]
        System.Threading.Tasks.Task<string> CancelStampingAsync(string guidSession, string guidCertificate, string password, IxreNex.ADD.StampServiceReference.Cancelacion cancelacion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/CancelStampingBase", ReplyAction="http://tempuri.org/IStampService/CancelStampingBaseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string CancelStampingBase(string guidSession, string guidCertificate, string password, IxreNex.ADD.StampServiceReference.Cancelacion cancelacion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/CancelStampingBase", ReplyAction="http://tempuri.org/IStampService/CancelStampingBaseResponse")]
        System.Threading.Tasks.Task<string> CancelStampingBaseAsync(string guidSession, string guidCertificate, string password, IxreNex.ADD.StampServiceReference.Cancelacion cancelacion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetProgressSetDocuments", ReplyAction="http://tempuri.org/IStampService/GetProgressSetDocumentsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.QueueProgress GetProgressSetDocuments(string guidSession, string guidQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetProgressSetDocuments", ReplyAction="http://tempuri.org/IStampService/GetProgressSetDocumentsResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.QueueProgress> GetProgressSetDocumentsAsync(string guidSession, string guidQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetCurrenPactDateTime", ReplyAction="http://tempuri.org/IStampService/GetCurrenPactDateTimeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        System.DateTime GetCurrenPactDateTime(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetCurrenPactDateTime", ReplyAction="http://tempuri.org/IStampService/GetCurrenPactDateTimeResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetCurrenPactDateTimeAsync(string guidSession);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetOriginalString", ReplyAction="http://tempuri.org/IStampService/GetOriginalStringResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string GetOriginalString(string guidSession, string guidDocument, IxreNex.ADD.StampServiceReference.MetadataType documentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetOriginalString", ReplyAction="http://tempuri.org/IStampService/GetOriginalStringResponse")]
        System.Threading.Tasks.Task<string> GetOriginalStringAsync(string guidSession, string guidDocument, IxreNex.ADD.StampServiceReference.MetadataType documentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetTimbre", ReplyAction="http://tempuri.org/IStampService/GetTimbreResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.TimbreFiscalDigital GetTimbre(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetTimbre", ReplyAction="http://tempuri.org/IStampService/GetTimbreResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.TimbreFiscalDigital> GetTimbreAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetValidationDocument", ReplyAction="http://tempuri.org/IStampService/GetValidationDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.ValidationDocument GetValidationDocument(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetValidationDocument", ReplyAction="http://tempuri.org/IStampService/GetValidationDocumentResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.ValidationDocument> GetValidationDocumentAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/HasValidationDocument", ReplyAction="http://tempuri.org/IStampService/HasValidationDocumentResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool HasValidationDocument(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/HasValidationDocument", ReplyAction="http://tempuri.org/IStampService/HasValidationDocumentResponse")]
        System.Threading.Tasks.Task<bool> HasValidationDocumentAsync(string guidSession, string guidDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/LockCertificate", ReplyAction="http://tempuri.org/IStampService/LockCertificateResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void LockCertificate(string guidSession, string guidCertificate, bool lockDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/LockCertificate", ReplyAction="http://tempuri.org/IStampService/LockCertificateResponse")]
        System.Threading.Tasks.Task LockCertificateAsync(string guidSession, string guidCertificate, bool lockDocument);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/getStatusMetadataInfo", ReplyAction="http://tempuri.org/IStampService/getStatusMetadataInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.InformationList getStatusMetadataInfo(string NameList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/getStatusMetadataInfo", ReplyAction="http://tempuri.org/IStampService/getStatusMetadataInfoResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.InformationList> getStatusMetadataInfoAsync(string NameList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/startDownloadList", ReplyAction="http://tempuri.org/IStampService/startDownloadListResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        void startDownloadList(string NameList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/startDownloadList", ReplyAction="http://tempuri.org/IStampService/startDownloadListResponse")]
        System.Threading.Tasks.Task startDownloadListAsync(string NameList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocuments", ReplyAction="http://tempuri.org/IStampService/SetDocumentsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string SetDocuments(string guidSession, string objectPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocuments", ReplyAction="http://tempuri.org/IStampService/SetDocumentsResponse")]
        System.Threading.Tasks.Task<string> SetDocumentsAsync(string guidSession, string objectPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsIssued", ReplyAction="http://tempuri.org/IStampService/SetDocumentsIssuedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string SetDocumentsIssued(string guidSession, string objectPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsIssued", ReplyAction="http://tempuri.org/IStampService/SetDocumentsIssuedResponse")]
        System.Threading.Tasks.Task<string> SetDocumentsIssuedAsync(string guidSession, string objectPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsWithStatus", ReplyAction="http://tempuri.org/IStampService/SetDocumentsWithStatusResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string SetDocumentsWithStatus(string guidSession, string objectPath, string metadataStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsWithStatus", ReplyAction="http://tempuri.org/IStampService/SetDocumentsWithStatusResponse")]
        System.Threading.Tasks.Task<string> SetDocumentsWithStatusAsync(string guidSession, string objectPath, string metadataStatus);
        
        // CODEGEN: Generating message contract since member response does not have ParameterName=response
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocument_XML", ReplyAction="http://tempuri.org/IStampService/SetDocument_XMLResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.SetDocument_XMLResponse SetDocument_XML(IxreNex.ADD.StampServiceReference.SetDocument_XMLRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocument_XML", ReplyAction="http://tempuri.org/IStampService/SetDocument_XMLResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.SetDocument_XMLResponse> SetDocument_XMLAsync(IxreNex.ADD.StampServiceReference.SetDocument_XMLRequest request);
        
        // CODEGEN: Generating message contract since member response does not have ParameterName=response
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocuments_out", ReplyAction="http://tempuri.org/IStampService/SetDocuments_outResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.SetDocuments_outResponse SetDocuments_out(IxreNex.ADD.StampServiceReference.SetDocuments_outRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocuments_out", ReplyAction="http://tempuri.org/IStampService/SetDocuments_outResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.SetDocuments_outResponse> SetDocuments_outAsync(IxreNex.ADD.StampServiceReference.SetDocuments_outRequest request);
        
        // CODEGEN: Generating message contract since member response does not have ParameterName=response
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsMetadataStreaming_out", ReplyAction="http://tempuri.org/IStampService/SetDocumentsMetadataStreaming_outResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.SetDocumentsMetadataStreaming_outResponse SetDocumentsMetadataStreaming_out(IxreNex.ADD.StampServiceReference.SetDocumentsMetadataStreaming_outRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsMetadataStreaming_out", ReplyAction="http://tempuri.org/IStampService/SetDocumentsMetadataStreaming_outResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.SetDocumentsMetadataStreaming_outResponse> SetDocumentsMetadataStreaming_outAsync(IxreNex.ADD.StampServiceReference.SetDocumentsMetadataStreaming_outRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsMetadataStreaming", ReplyAction="http://tempuri.org/IStampService/SetDocumentsMetadataStreamingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        string SetDocumentsMetadataStreaming(System.IO.Stream stream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/SetDocumentsMetadataStreaming", ReplyAction="http://tempuri.org/IStampService/SetDocumentsMetadataStreamingResponse")]
        System.Threading.Tasks.Task<string> SetDocumentsMetadataStreamingAsync(System.IO.Stream stream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateCertificatePassword", ReplyAction="http://tempuri.org/IStampService/ValidateCertificatePasswordResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool ValidateCertificatePassword(string guidSession, string guidCertificate, string password, string rfc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateCertificatePassword", ReplyAction="http://tempuri.org/IStampService/ValidateCertificatePasswordResponse")]
        System.Threading.Tasks.Task<bool> ValidateCertificatePasswordAsync(string guidSession, string guidCertificate, string password, string rfc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateCertificatePasswordBase", ReplyAction="http://tempuri.org/IStampService/ValidateCertificatePasswordBaseResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        bool ValidateCertificatePasswordBase(string guidSession, string guidCertificate, string password, string rfc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateCertificatePasswordBase", ReplyAction="http://tempuri.org/IStampService/ValidateCertificatePasswordBaseResponse")]
        System.Threading.Tasks.Task<bool> ValidateCertificatePasswordBaseAsync(string guidSession, string guidCertificate, string password, string rfc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateReceptionComprobante", ReplyAction="http://tempuri.org/IStampService/ValidateReceptionComprobanteResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.ValidationResult ValidateReceptionComprobante(string XmlComprobanteBase64, string RFC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateReceptionComprobante", ReplyAction="http://tempuri.org/IStampService/ValidateReceptionComprobanteResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.ValidationResult> ValidateReceptionComprobanteAsync(string XmlComprobanteBase64, string RFC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateReceptionComprobanteIssued", ReplyAction="http://tempuri.org/IStampService/ValidateReceptionComprobanteIssuedResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.ValidationResult ValidateReceptionComprobanteIssued(string XmlComprobanteBase64, string RFC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateReceptionComprobanteIssued", ReplyAction="http://tempuri.org/IStampService/ValidateReceptionComprobanteIssuedResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.ValidationResult> ValidateReceptionComprobanteIssuedAsync(string XmlComprobanteBase64, string RFC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateReceptionComprobanteWithoutValidation", ReplyAction="http://tempuri.org/IStampService/ValidateReceptionComprobanteWithoutValidationResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.ValidationResult ValidateReceptionComprobanteWithoutValidation(string XmlComprobanteBase64, string RFC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/ValidateReceptionComprobanteWithoutValidation", ReplyAction="http://tempuri.org/IStampService/ValidateReceptionComprobanteWithoutValidationResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.ValidationResult> ValidateReceptionComprobanteWithoutValidationAsync(string XmlComprobanteBase64, string RFC);
        
        // CODEGEN: Generating message contract since member response does not have ParameterName=response
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetDocFieldsUniqueInPeriod", ReplyAction="http://tempuri.org/IStampService/GetDocFieldsUniqueInPeriodResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.GetDocFieldsUniqueInPeriodResponse GetDocFieldsUniqueInPeriod(IxreNex.ADD.StampServiceReference.GetDocFieldsUniqueInPeriodRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetDocFieldsUniqueInPeriod", ReplyAction="http://tempuri.org/IStampService/GetDocFieldsUniqueInPeriodResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.GetDocFieldsUniqueInPeriodResponse> GetDocFieldsUniqueInPeriodAsync(IxreNex.ADD.StampServiceReference.GetDocFieldsUniqueInPeriodRequest request);
        
        // CODEGEN: Generating message contract since member response does not have ParameterName=response
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetDocFieldsInPeriod", ReplyAction="http://tempuri.org/IStampService/GetDocFieldsInPeriodResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.GetDocFieldsInPeriodResponse GetDocFieldsInPeriod(IxreNex.ADD.StampServiceReference.GetDocFieldsInPeriodRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/GetDocFieldsInPeriod", ReplyAction="http://tempuri.org/IStampService/GetDocFieldsInPeriodResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.GetDocFieldsInPeriodResponse> GetDocFieldsInPeriodAsync(IxreNex.ADD.StampServiceReference.GetDocFieldsInPeriodRequest request);
        
        // CODEGEN: Generating message contract since member response does not have ParameterName=response
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/DocumentsExist", ReplyAction="http://tempuri.org/IStampService/DocumentsExistResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreNex.ADD.StampServiceReference.DocumentsExistResponse DocumentsExist(IxreNex.ADD.StampServiceReference.DocumentsExistRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStampService/DocumentsExist", ReplyAction="http://tempuri.org/IStampService/DocumentsExistResponse")]
        System.Threading.Tasks.Task<IxreNex.ADD.StampServiceReference.DocumentsExistResponse> DocumentsExistAsync(IxreNex.ADD.StampServiceReference.DocumentsExistRequest request);
    }
}
