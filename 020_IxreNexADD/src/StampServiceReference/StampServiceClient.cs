namespace IxreNex.ADD.StampServiceReference
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class StampServiceClient : System.ServiceModel.ClientBase<IStampService>, IStampService
    {

        public StampServiceClient()
        {
        }

        public StampServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public StampServiceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public StampServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public StampServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public string Stamping(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante comprobante, bool isDemo)
        {
            return base.Channel.Stamping(guidSession, guidCertificate, password, guidDocument, comprobante, isDemo);
        }

        public System.Threading.Tasks.Task<string> StampingAsync(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante comprobante, bool isDemo)
        {
            return base.Channel.StampingAsync(guidSession, guidCertificate, password, guidDocument, comprobante, isDemo);
        }

        public string StampingBase(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante comprobante, bool isDemo, AdditionalNominas value)
        {
            return base.Channel.StampingBase(guidSession, guidCertificate, password, guidDocument, comprobante, isDemo, value);
        }

        public System.Threading.Tasks.Task<string> StampingBaseAsync(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante comprobante, bool isDemo, AdditionalNominas value)
        {
            return base.Channel.StampingBaseAsync(guidSession, guidCertificate, password, guidDocument, comprobante, isDemo, value);
        }

        public string Issue(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante1 comprobante)
        {
            return base.Channel.Issue(guidSession, guidCertificate, password, guidDocument, comprobante);
        }

        public System.Threading.Tasks.Task<string> IssueAsync(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante1 comprobante)
        {
            return base.Channel.IssueAsync(guidSession, guidCertificate, password, guidDocument, comprobante);
        }

        public string IssueBase(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante1 comprobante)
        {
            return base.Channel.IssueBase(guidSession, guidCertificate, password, guidDocument, comprobante);
        }

        public System.Threading.Tasks.Task<string> IssueBaseAsync(string guidSession, string guidCertificate, string password, string guidDocument, Comprobante1 comprobante)
        {
            return base.Channel.IssueBaseAsync(guidSession, guidCertificate, password, guidDocument, comprobante);
        }

        public string CancelStamping(string guidSession, string guidCertificate, string password, Cancelacion cancelacion)
        {
            return base.Channel.CancelStamping(guidSession, guidCertificate, password, cancelacion);
        }

        public System.Threading.Tasks.Task<string> CancelStampingAsync(string guidSession, string guidCertificate, string password, Cancelacion cancelacion)
        {
            return base.Channel.CancelStampingAsync(guidSession, guidCertificate, password, cancelacion);
        }

        public string CancelStampingBase(string guidSession, string guidCertificate, string password, Cancelacion cancelacion)
        {
            return base.Channel.CancelStampingBase(guidSession, guidCertificate, password, cancelacion);
        }

        public System.Threading.Tasks.Task<string> CancelStampingBaseAsync(string guidSession, string guidCertificate, string password, Cancelacion cancelacion)
        {
            return base.Channel.CancelStampingBaseAsync(guidSession, guidCertificate, password, cancelacion);
        }

        public QueueProgress GetProgressSetDocuments(string guidSession, string guidQueue)
        {
            return base.Channel.GetProgressSetDocuments(guidSession, guidQueue);
        }

        public System.Threading.Tasks.Task<QueueProgress> GetProgressSetDocumentsAsync(string guidSession, string guidQueue)
        {
            return base.Channel.GetProgressSetDocumentsAsync(guidSession, guidQueue);
        }

        public System.DateTime GetCurrenPactDateTime(string guidSession)
        {
            return base.Channel.GetCurrenPactDateTime(guidSession);
        }

        public System.Threading.Tasks.Task<System.DateTime> GetCurrenPactDateTimeAsync(string guidSession)
        {
            return base.Channel.GetCurrenPactDateTimeAsync(guidSession);
        }

        public string GetOriginalString(string guidSession, string guidDocument, MetadataType documentType)
        {
            return base.Channel.GetOriginalString(guidSession, guidDocument, documentType);
        }

        public System.Threading.Tasks.Task<string> GetOriginalStringAsync(string guidSession, string guidDocument, MetadataType documentType)
        {
            return base.Channel.GetOriginalStringAsync(guidSession, guidDocument, documentType);
        }

        public TimbreFiscalDigital GetTimbre(string guidSession, string guidDocument)
        {
            return base.Channel.GetTimbre(guidSession, guidDocument);
        }

        public System.Threading.Tasks.Task<TimbreFiscalDigital> GetTimbreAsync(string guidSession, string guidDocument)
        {
            return base.Channel.GetTimbreAsync(guidSession, guidDocument);
        }

        public ValidationDocument GetValidationDocument(string guidSession, string guidDocument)
        {
            return base.Channel.GetValidationDocument(guidSession, guidDocument);
        }

        public System.Threading.Tasks.Task<ValidationDocument> GetValidationDocumentAsync(string guidSession, string guidDocument)
        {
            return base.Channel.GetValidationDocumentAsync(guidSession, guidDocument);
        }

        public bool HasValidationDocument(string guidSession, string guidDocument)
        {
            return base.Channel.HasValidationDocument(guidSession, guidDocument);
        }

        public System.Threading.Tasks.Task<bool> HasValidationDocumentAsync(string guidSession, string guidDocument)
        {
            return base.Channel.HasValidationDocumentAsync(guidSession, guidDocument);
        }

        public void LockCertificate(string guidSession, string guidCertificate, bool lockDocument)
        {
            base.Channel.LockCertificate(guidSession, guidCertificate, lockDocument);
        }

        public System.Threading.Tasks.Task LockCertificateAsync(string guidSession, string guidCertificate, bool lockDocument)
        {
            return base.Channel.LockCertificateAsync(guidSession, guidCertificate, lockDocument);
        }

        public InformationList getStatusMetadataInfo(string NameList)
        {
            return base.Channel.getStatusMetadataInfo(NameList);
        }

        public System.Threading.Tasks.Task<InformationList> getStatusMetadataInfoAsync(string NameList)
        {
            return base.Channel.getStatusMetadataInfoAsync(NameList);
        }

        public void startDownloadList(string NameList)
        {
            base.Channel.startDownloadList(NameList);
        }

        public System.Threading.Tasks.Task startDownloadListAsync(string NameList)
        {
            return base.Channel.startDownloadListAsync(NameList);
        }

        public string SetDocuments(string guidSession, string objectPath)
        {
            return base.Channel.SetDocuments(guidSession, objectPath);
        }

        public System.Threading.Tasks.Task<string> SetDocumentsAsync(string guidSession, string objectPath)
        {
            return base.Channel.SetDocumentsAsync(guidSession, objectPath);
        }

        public string SetDocumentsIssued(string guidSession, string objectPath)
        {
            return base.Channel.SetDocumentsIssued(guidSession, objectPath);
        }

        public System.Threading.Tasks.Task<string> SetDocumentsIssuedAsync(string guidSession, string objectPath)
        {
            return base.Channel.SetDocumentsIssuedAsync(guidSession, objectPath);
        }

        public string SetDocumentsWithStatus(string guidSession, string objectPath, string metadataStatus)
        {
            return base.Channel.SetDocumentsWithStatus(guidSession, objectPath, metadataStatus);
        }

        public System.Threading.Tasks.Task<string> SetDocumentsWithStatusAsync(string guidSession, string objectPath, string metadataStatus)
        {
            return base.Channel.SetDocumentsWithStatusAsync(guidSession, objectPath, metadataStatus);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDocument_XMLResponse IStampService.SetDocument_XML(SetDocument_XMLRequest request)
        {
            return base.Channel.SetDocument_XML(request);
        }

        public ValidationDocument[] SetDocument_XML(string guidSession, UploadDocument document)
        {
            SetDocument_XMLRequest inValue = new SetDocument_XMLRequest();
            inValue.guidSession = guidSession;
            inValue.document = document;
            SetDocument_XMLResponse retVal = ((IStampService)(this)).SetDocument_XML(inValue);
            return retVal.SetDocument_XMLResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetDocument_XMLResponse> IStampService.SetDocument_XMLAsync(SetDocument_XMLRequest request)
        {
            return base.Channel.SetDocument_XMLAsync(request);
        }

        public System.Threading.Tasks.Task<SetDocument_XMLResponse> SetDocument_XMLAsync(string guidSession, UploadDocument document)
        {
            SetDocument_XMLRequest inValue = new SetDocument_XMLRequest();
            inValue.guidSession = guidSession;
            inValue.document = document;
            return ((IStampService)(this)).SetDocument_XMLAsync(inValue);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDocuments_outResponse IStampService.SetDocuments_out(SetDocuments_outRequest request)
        {
            return base.Channel.SetDocuments_out(request);
        }

        public ValidationDocument[] SetDocuments_out(string guid)
        {
            SetDocuments_outRequest inValue = new SetDocuments_outRequest();
            inValue.guid = guid;
            SetDocuments_outResponse retVal = ((IStampService)(this)).SetDocuments_out(inValue);
            return retVal.SetDocuments_outResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetDocuments_outResponse> IStampService.SetDocuments_outAsync(SetDocuments_outRequest request)
        {
            return base.Channel.SetDocuments_outAsync(request);
        }

        public System.Threading.Tasks.Task<SetDocuments_outResponse> SetDocuments_outAsync(string guid)
        {
            SetDocuments_outRequest inValue = new SetDocuments_outRequest();
            inValue.guid = guid;
            return ((IStampService)(this)).SetDocuments_outAsync(inValue);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDocumentsMetadataStreaming_outResponse IStampService.SetDocumentsMetadataStreaming_out(SetDocumentsMetadataStreaming_outRequest request)
        {
            return base.Channel.SetDocumentsMetadataStreaming_out(request);
        }

        public ValidationDocument[] SetDocumentsMetadataStreaming_out(string guid)
        {
            SetDocumentsMetadataStreaming_outRequest inValue = new SetDocumentsMetadataStreaming_outRequest();
            inValue.guid = guid;
            SetDocumentsMetadataStreaming_outResponse retVal = ((IStampService)(this)).SetDocumentsMetadataStreaming_out(inValue);
            return retVal.SetDocumentsMetadataStreaming_outResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetDocumentsMetadataStreaming_outResponse> IStampService.SetDocumentsMetadataStreaming_outAsync(SetDocumentsMetadataStreaming_outRequest request)
        {
            return base.Channel.SetDocumentsMetadataStreaming_outAsync(request);
        }

        public System.Threading.Tasks.Task<SetDocumentsMetadataStreaming_outResponse> SetDocumentsMetadataStreaming_outAsync(string guid)
        {
            SetDocumentsMetadataStreaming_outRequest inValue = new SetDocumentsMetadataStreaming_outRequest();
            inValue.guid = guid;
            return ((IStampService)(this)).SetDocumentsMetadataStreaming_outAsync(inValue);
        }

        public string SetDocumentsMetadataStreaming(System.IO.Stream stream)
        {
            return base.Channel.SetDocumentsMetadataStreaming(stream);
        }

        public System.Threading.Tasks.Task<string> SetDocumentsMetadataStreamingAsync(System.IO.Stream stream)
        {
            return base.Channel.SetDocumentsMetadataStreamingAsync(stream);
        }

        public bool ValidateCertificatePassword(string guidSession, string guidCertificate, string password, string rfc)
        {
            return base.Channel.ValidateCertificatePassword(guidSession, guidCertificate, password, rfc);
        }

        public System.Threading.Tasks.Task<bool> ValidateCertificatePasswordAsync(string guidSession, string guidCertificate, string password, string rfc)
        {
            return base.Channel.ValidateCertificatePasswordAsync(guidSession, guidCertificate, password, rfc);
        }

        public bool ValidateCertificatePasswordBase(string guidSession, string guidCertificate, string password, string rfc)
        {
            return base.Channel.ValidateCertificatePasswordBase(guidSession, guidCertificate, password, rfc);
        }

        public System.Threading.Tasks.Task<bool> ValidateCertificatePasswordBaseAsync(string guidSession, string guidCertificate, string password, string rfc)
        {
            return base.Channel.ValidateCertificatePasswordBaseAsync(guidSession, guidCertificate, password, rfc);
        }

        public ValidationResult ValidateReceptionComprobante(string XmlComprobanteBase64, string RFC)
        {
            return base.Channel.ValidateReceptionComprobante(XmlComprobanteBase64, RFC);
        }

        public System.Threading.Tasks.Task<ValidationResult> ValidateReceptionComprobanteAsync(string XmlComprobanteBase64, string RFC)
        {
            return base.Channel.ValidateReceptionComprobanteAsync(XmlComprobanteBase64, RFC);
        }

        public ValidationResult ValidateReceptionComprobanteIssued(string XmlComprobanteBase64, string RFC)
        {
            return base.Channel.ValidateReceptionComprobanteIssued(XmlComprobanteBase64, RFC);
        }

        public System.Threading.Tasks.Task<ValidationResult> ValidateReceptionComprobanteIssuedAsync(string XmlComprobanteBase64, string RFC)
        {
            return base.Channel.ValidateReceptionComprobanteIssuedAsync(XmlComprobanteBase64, RFC);
        }

        public ValidationResult ValidateReceptionComprobanteWithoutValidation(string XmlComprobanteBase64, string RFC)
        {
            return base.Channel.ValidateReceptionComprobanteWithoutValidation(XmlComprobanteBase64, RFC);
        }

        public System.Threading.Tasks.Task<ValidationResult> ValidateReceptionComprobanteWithoutValidationAsync(string XmlComprobanteBase64, string RFC)
        {
            return base.Channel.ValidateReceptionComprobanteWithoutValidationAsync(XmlComprobanteBase64, RFC);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDocFieldsUniqueInPeriodResponse IStampService.GetDocFieldsUniqueInPeriod(GetDocFieldsUniqueInPeriodRequest request)
        {
            return base.Channel.GetDocFieldsUniqueInPeriod(request);
        }

        public MetadataField[] GetDocFieldsUniqueInPeriod(string guidSession, string[] fieldList, string rfc, string fromDate, string toDate)
        {
            GetDocFieldsUniqueInPeriodRequest inValue = new GetDocFieldsUniqueInPeriodRequest();
            inValue.guidSession = guidSession;
            inValue.fieldList = fieldList;
            inValue.rfc = rfc;
            inValue.fromDate = fromDate;
            inValue.toDate = toDate;
            GetDocFieldsUniqueInPeriodResponse retVal = ((IStampService)(this)).GetDocFieldsUniqueInPeriod(inValue);
            return retVal.GetDocFieldsUniqueInPeriodResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDocFieldsUniqueInPeriodResponse> IStampService.GetDocFieldsUniqueInPeriodAsync(GetDocFieldsUniqueInPeriodRequest request)
        {
            return base.Channel.GetDocFieldsUniqueInPeriodAsync(request);
        }

        public System.Threading.Tasks.Task<GetDocFieldsUniqueInPeriodResponse> GetDocFieldsUniqueInPeriodAsync(string guidSession, string[] fieldList, string rfc, string fromDate, string toDate)
        {
            GetDocFieldsUniqueInPeriodRequest inValue = new GetDocFieldsUniqueInPeriodRequest();
            inValue.guidSession = guidSession;
            inValue.fieldList = fieldList;
            inValue.rfc = rfc;
            inValue.fromDate = fromDate;
            inValue.toDate = toDate;
            return ((IStampService)(this)).GetDocFieldsUniqueInPeriodAsync(inValue);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDocFieldsInPeriodResponse IStampService.GetDocFieldsInPeriod(GetDocFieldsInPeriodRequest request)
        {
            return base.Channel.GetDocFieldsInPeriod(request);
        }

        public string[] GetDocFieldsInPeriod(string guidSession, string fieldName, string rfc, string fromDate, string toDate, int fromDoc, int toDoc)
        {
            GetDocFieldsInPeriodRequest inValue = new GetDocFieldsInPeriodRequest();
            inValue.guidSession = guidSession;
            inValue.fieldName = fieldName;
            inValue.rfc = rfc;
            inValue.fromDate = fromDate;
            inValue.toDate = toDate;
            inValue.fromDoc = fromDoc;
            inValue.toDoc = toDoc;
            GetDocFieldsInPeriodResponse retVal = ((IStampService)(this)).GetDocFieldsInPeriod(inValue);
            return retVal.GetDocFieldsInPeriodResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDocFieldsInPeriodResponse> IStampService.GetDocFieldsInPeriodAsync(GetDocFieldsInPeriodRequest request)
        {
            return base.Channel.GetDocFieldsInPeriodAsync(request);
        }

        public System.Threading.Tasks.Task<GetDocFieldsInPeriodResponse> GetDocFieldsInPeriodAsync(string guidSession, string fieldName, string rfc, string fromDate, string toDate, int fromDoc, int toDoc)
        {
            GetDocFieldsInPeriodRequest inValue = new GetDocFieldsInPeriodRequest();
            inValue.guidSession = guidSession;
            inValue.fieldName = fieldName;
            inValue.rfc = rfc;
            inValue.fromDate = fromDate;
            inValue.toDate = toDate;
            inValue.fromDoc = fromDoc;
            inValue.toDoc = toDoc;
            return ((IStampService)(this)).GetDocFieldsInPeriodAsync(inValue);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        DocumentsExistResponse IStampService.DocumentsExist(DocumentsExistRequest request)
        {
            return base.Channel.DocumentsExist(request);
        }

        public string[] DocumentsExist(string guidSession, string[] uuidList)
        {
            DocumentsExistRequest inValue = new DocumentsExistRequest();
            inValue.guidSession = guidSession;
            inValue.uuidList = uuidList;
            DocumentsExistResponse retVal = ((IStampService)(this)).DocumentsExist(inValue);
            return retVal.DocumentsExistResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DocumentsExistResponse> IStampService.DocumentsExistAsync(DocumentsExistRequest request)
        {
            return base.Channel.DocumentsExistAsync(request);
        }

        public System.Threading.Tasks.Task<DocumentsExistResponse> DocumentsExistAsync(string guidSession, string[] uuidList)
        {
            DocumentsExistRequest inValue = new DocumentsExistRequest();
            inValue.guidSession = guidSession;
            inValue.uuidList = uuidList;
            return ((IStampService)(this)).DocumentsExistAsync(inValue);
        }
    }
}
