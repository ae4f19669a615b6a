namespace SyvaTec.Web.DigitalStorageServices
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DigitalStorageClient : System.ServiceModel.ClientBase<IDigitalStorage>, IDigitalStorage
    {
        
        public DigitalStorageClient()
        {
        }
        
        public DigitalStorageClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public DigitalStorageClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public DigitalStorageClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public DigitalStorageClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public Comprobante GetComprobanteCFDI(string guidSession, string guidDocument)
        {
            return base.Channel.GetComprobanteCFDI(guidSession, guidDocument);
        }
        
        public Comprobante1 GetComprobanteCFD(string guidSession, string guidDocument)
        {
            return base.Channel.GetComprobanteCFD(guidSession, guidDocument);
        }
        
        public Acuse GetAcuse(string guidSession, string guidDocument)
        {
            return base.Channel.GetAcuse(guidSession, guidDocument);
        }
        
        public GetDocumentStatusResponseGetDocumentStatusResult GetDocumentStatus(string guidSession, string guidDocument)
        {
            return base.Channel.GetDocumentStatus(guidSession, guidDocument);
        }
        
        public ActualStatus GetActualDocumentStatus(string guidSession, string guidDocument)
        {
            return base.Channel.GetActualDocumentStatus(guidSession, guidDocument);
        }
        
        public CertificateInfo GetCertificateInfo(string guidSession, string guidCertificate)
        {
            return base.Channel.GetCertificateInfo(guidSession, guidCertificate);
        }
        
        public CertificateInfo[] GetCertificateList(string guidSession)
        {
            return base.Channel.GetCertificateList(guidSession);
        }
        
        public string GetXMLDocument(string guidSession, string guidDocument)
        {
            return base.Channel.GetXMLDocument(guidSession, guidDocument);
        }
        
        public Comprobante GetComprobanteCFDIByUUID(string guidSession, string uuidDocument)
        {
            return base.Channel.GetComprobanteCFDIByUUID(guidSession, uuidDocument);
        }
        
        public Metadata GetMetadata(string guidSession, string guidDocument)
        {
            return base.Channel.GetMetadata(guidSession, guidDocument);
        }
        
        public string GetMetadataApp(string guidSession, string guidDocument, MetadataAppType type)
        {
            return base.Channel.GetMetadataApp(guidSession, guidDocument, type);
        }
        
        public MetadataType1 GetDocumentType(string guidSession, string guidDocument)
        {
            return base.Channel.GetDocumentType(guidSession, guidDocument);
        }
        
        public bool IsAssociated(string guidSession, string guidDocument)
        {
            return base.Channel.IsAssociated(guidSession, guidDocument);
        }
        
        public int GetAssociatedDocumentsCount(string guidSession, string guidReference)
        {
            return base.Channel.GetAssociatedDocumentsCount(guidSession, guidReference);
        }
        
        public DocumentRef[] GetAssociatedDocuments(string guidSession, string guidReference)
        {
            return base.Channel.GetAssociatedDocuments(guidSession, guidReference);
        }
        
        public DocumentRef[] GetAssociatedDocumentsPaging(string guidSession, string guidReference, Paging paging, string sortKeyword, bool SortReverse, SortFieldType sortFieldType)
        {
            return base.Channel.GetAssociatedDocumentsPaging(guidSession, guidReference, paging, sortKeyword, SortReverse, sortFieldType);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAssociatedDocumentsRPCResponse IDigitalStorage.GetAssociatedDocumentsRPC(GetAssociatedDocumentsRPCRequest request)
        {
            return base.Channel.GetAssociatedDocumentsRPC(request);
        }
        
        public DocumentRef[] GetAssociatedDocumentsRPC(string guidSession, string guidReference)
        {
            GetAssociatedDocumentsRPCRequest inValue = new GetAssociatedDocumentsRPCRequest();
            inValue.guidSession = guidSession;
            inValue.guidReference = guidReference;
            GetAssociatedDocumentsRPCResponse retVal = ((IDigitalStorage)(this)).GetAssociatedDocumentsRPC(inValue);
            return retVal.GetAssociatedDocumentsRPCResult;
        }
        
        public MetadataDocumentRef[] GetDocumentRefs(string guidSession, string guidDocument)
        {
            return base.Channel.GetDocumentRefs(guidSession, guidDocument);
        }
        
        public PVResultHeader GetDocumentRefsView(string guidSession, string guidDocument)
        {
            return base.Channel.GetDocumentRefsView(guidSession, guidDocument);
        }
        
        public void DeleteDocumentCFDI(string guidSession, string guidDocument)
        {
            base.Channel.DeleteDocumentCFDI(guidSession, guidDocument);
        }
        
        public void RemoveMetadataApp(string guidSession, string guidDocument, MetadataAppType type)
        {
            base.Channel.RemoveMetadataApp(guidSession, guidDocument, type);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveMetadataAppsResponse IDigitalStorage.RemoveMetadataApps(RemoveMetadataAppsRequest request)
        {
            return base.Channel.RemoveMetadataApps(request);
        }
        
        public void RemoveMetadataApps(string guidSession, string[] guidDocuments, MetadataAppType type)
        {
            RemoveMetadataAppsRequest inValue = new RemoveMetadataAppsRequest();
            inValue.guidSession = guidSession;
            inValue.guidDocuments = guidDocuments;
            inValue.type = type;
            RemoveMetadataAppsResponse retVal = ((IDigitalStorage)(this)).RemoveMetadataApps(inValue);
        }
        
        public void RemoveReference(string guidSession, string guidDocument, string guidReference)
        {
            base.Channel.RemoveReference(guidSession, guidDocument, guidReference);
        }
        
        public void RemoveAllReferencesByGuid(string guidSession, string[] references)
        {
            base.Channel.RemoveAllReferencesByGuid(guidSession, references);
        }
        
        public void RemoveAllReferenceByGuid(string guidSession, string guidReference)
        {
            base.Channel.RemoveAllReferenceByGuid(guidSession, guidReference);
        }
        
        public void RemoveAllReferencesByApplication(string guidSession, MetadataDocumentRefApplicationType1 appType)
        {
            base.Channel.RemoveAllReferencesByApplication(guidSession, appType);
        }
        
        public string SetCertificate(string guidSession, string cer, string key, string password)
        {
            return base.Channel.SetCertificate(guidSession, cer, key, password);
        }
        
        public string SetCertificateBase(string guidSession, string cer, string key, string password)
        {
            return base.Channel.SetCertificateBase(guidSession, cer, key, password);
        }
        
        public string SetPublicCertificate(string cer)
        {
            return base.Channel.SetPublicCertificate(cer);
        }
        
        public RecordCSDStatus GetFullCSDStatus(string SerialNumber)
        {
            return base.Channel.GetFullCSDStatus(SerialNumber);
        }
        
        public CertificadoPublico SearchPublicCertificateBySerie(string Serial)
        {
            return base.Channel.SearchPublicCertificateBySerie(Serial);
        }
        
        public ValidatePublicCerResponse ValidatePublicCertificate(string cer)
        {
            return base.Channel.ValidatePublicCertificate(cer);
        }
        
        public ListHeadersPublicCert SearchPublicCertificateDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, SortFieldType sortFieldType)
        {
            return base.Channel.SearchPublicCertificateDSL(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetDocumentsResponse IDigitalStorage.SetDocuments(SetDocumentsRequest request)
        {
            return base.Channel.SetDocuments(request);
        }
        
        public string[] SetDocuments(string guidSession, string objectPath)
        {
            SetDocumentsRequest inValue = new SetDocumentsRequest();
            inValue.guidSession = guidSession;
            inValue.objectPath = objectPath;
            SetDocumentsResponse retVal = ((IDigitalStorage)(this)).SetDocuments(inValue);
            return retVal.SetDocumentsResult;
        }
        
        public void LockCertificate(string guidSession, string guidCertificate, bool lockDocument)
        {
            base.Channel.LockCertificate(guidSession, guidCertificate, lockDocument);
        }
        
        public void SetMetadataApp(string guidSession, string guidDocument, MetadataAppType type, string value)
        {
            base.Channel.SetMetadataApp(guidSession, guidDocument, type, value);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetMetadataAppsResponse IDigitalStorage.SetMetadataApps(SetMetadataAppsRequest request)
        {
            return base.Channel.SetMetadataApps(request);
        }
        
        public void SetMetadataApps(string guidSession, MetadataAppObj[] apps)
        {
            SetMetadataAppsRequest inValue = new SetMetadataAppsRequest();
            inValue.guidSession = guidSession;
            inValue.apps = apps;
            SetMetadataAppsResponse retVal = ((IDigitalStorage)(this)).SetMetadataApps(inValue);
        }
        
        public void SetMetadataAppNominas(string guidSession, string guidDocument, AdditionalNominas value)
        {
            base.Channel.SetMetadataAppNominas(guidSession, guidDocument, value);
        }
        
        public AdditionalNominas GetMetadataAppNominas(string guidSession, string guidDocument)
        {
            return base.Channel.GetMetadataAppNominas(guidSession, guidDocument);
        }
        
        public void SetReference(string guidSession, string guidDocument, MetadataDocumentRef reference)
        {
            base.Channel.SetReference(guidSession, guidDocument, reference);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetReferencesResponse IDigitalStorage.SetReferences(SetReferencesRequest request)
        {
            return base.Channel.SetReferences(request);
        }
        
        public void SetReferences(string guidSession, MetadataDocumentRefs[] references)
        {
            SetReferencesRequest inValue = new SetReferencesRequest();
            inValue.guidSession = guidSession;
            inValue.references = references;
            SetReferencesResponse retVal = ((IDigitalStorage)(this)).SetReferences(inValue);
        }
        
        public string SetReferencesByTerm(string guidSession, MetadataDocumentRefs[] references, string term)
        {
            return base.Channel.SetReferencesByTerm(guidSession, references, term);
        }
        
        public double IndexDocument(string indexName, string fileToIndex)
        {
            return base.Channel.IndexDocument(indexName, fileToIndex);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchTextDocumentResponse IDigitalStorage.SearchTextDocument(SearchTextDocumentRequest request)
        {
            return base.Channel.SearchTextDocument(request);
        }
        
        public string[] SearchTextDocument(string indexName, string keyword, SearcherParamType searcherParamType)
        {
            SearchTextDocumentRequest inValue = new SearchTextDocumentRequest();
            inValue.indexName = indexName;
            inValue.keyword = keyword;
            inValue.searcherParamType = searcherParamType;
            SearchTextDocumentResponse retVal = ((IDigitalStorage)(this)).SearchTextDocument(inValue);
            return retVal.SearchTextDocumentResult;
        }
        
        public bool DeleteFile(string indexName, string keyword, bool deleleFile)
        {
            return base.Channel.DeleteFile(indexName, keyword, deleleFile);
        }
        
        public bool UpdateFile(string indexName, string keyword, string newfileName, string newStreamFileBase64)
        {
            return base.Channel.UpdateFile(indexName, keyword, newfileName, newStreamFileBase64);
        }
        
        public QueryViewerRows SearchDocument(string indexName, string keyword)
        {
            return base.Channel.SearchDocument(indexName, keyword);
        }
        
        public QueryViewerRows SearchDocumentMultiReturn(string indexName, string keyword, string sortKeyword, bool SortReverse)
        {
            return base.Channel.SearchDocumentMultiReturn(indexName, keyword, sortKeyword, SortReverse);
        }
        
        public void SearchDocument2()
        {
            base.Channel.SearchDocument2();
        }
        
        public QueryViewerRows SearchDocumentSort(string indexName, string keyword, string sortKeyword, bool SortReverse)
        {
            return base.Channel.SearchDocumentSort(indexName, keyword, sortKeyword, SortReverse);
        }
        
        public QueryViewerRows SearchDocumentPaging(string indexName, string keyword, string sortKeyword, bool SortReverse, Paging paging, SortFieldType sortFieldType)
        {
            return base.Channel.SearchDocumentPaging(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType);
        }
        
        public QueryViewerRows SearchDocumentMultipleValues(string indexName, string keyword, string sortKeyword, bool SortReverse, Paging paging, SortFieldType sortFieldType, bool multipleValuesReturn)
        {
            return base.Channel.SearchDocumentMultipleValues(indexName, keyword, sortKeyword, SortReverse, paging, sortFieldType, multipleValuesReturn);
        }
        
        public string IndexDirectory(string indexName, string directoryPath)
        {
            return base.Channel.IndexDirectory(indexName, directoryPath);
        }
        
        public string IndexDirectory_out(string guid)
        {
            return base.Channel.IndexDirectory_out(guid);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IndexQueryResponse IDigitalStorage.IndexQuery(IndexQueryRequest request)
        {
            return base.Channel.IndexQuery(request);
        }
        
        public string[] IndexQuery()
        {
            IndexQueryRequest inValue = new IndexQueryRequest();
            IndexQueryResponse retVal = ((IDigitalStorage)(this)).IndexQuery(inValue);
            return retVal.IndexQueryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IndexComplexQueryResponse IDigitalStorage.IndexComplexQuery(IndexComplexQueryRequest request)
        {
            return base.Channel.IndexComplexQuery(request);
        }
        
        public string[] IndexComplexQuery()
        {
            IndexComplexQueryRequest inValue = new IndexComplexQueryRequest();
            IndexComplexQueryResponse retVal = ((IDigitalStorage)(this)).IndexComplexQuery(inValue);
            return retVal.IndexComplexQueryResult;
        }
        
        public IndexInfo GetIndexInfos()
        {
            return base.Channel.GetIndexInfos();
        }
        
        public IndexInfo GetIndexInfosNumber(bool getDocumentsNumber)
        {
            return base.Channel.GetIndexInfosNumber(getDocumentsNumber);
        }
        
        public Index GetIndexInfo(string index)
        {
            return base.Channel.GetIndexInfo(index);
        }
        
        public bool NeedsIndexUpdateVersion(string index)
        {
            return base.Channel.NeedsIndexUpdateVersion(index);
        }
        
        public void IndexUpdateVersion(string index)
        {
            base.Channel.IndexUpdateVersion(index);
        }
        
        public string GetProcessStatus(string index)
        {
            return base.Channel.GetProcessStatus(index);
        }
        
        public double IndexFile(string indexName, string fileName, string streamFileBase64)
        {
            return base.Channel.IndexFile(indexName, fileName, streamFileBase64);
        }
        
        public bool DeleteIndex(string indexName)
        {
            return base.Channel.DeleteIndex(indexName);
        }
        
        public bool DeleteStorage(string name, string session)
        {
            return base.Channel.DeleteStorage(name, session);
        }
        
        public void UnLocked(string indexName)
        {
            base.Channel.UnLocked(indexName);
        }
        
        public void Locked(string indexName)
        {
            base.Channel.Locked(indexName);
        }
        
        public void UnLockedBySession(string guidSession)
        {
            base.Channel.UnLockedBySession(guidSession);
        }
        
        public void LockedBySession(string guidSession)
        {
            base.Channel.LockedBySession(guidSession);
        }
        
        public IndexMetadata GetMetadataIndex(string guid)
        {
            return base.Channel.GetMetadataIndex(guid);
        }
        
        public IndexMetadata GetMetadataIndexSession(string guidSession, string guid)
        {
            return base.Channel.GetMetadataIndexSession(guidSession, guid);
        }
        
        public void SetMetadataIndex(IndexMetadata indexMetadata)
        {
            base.Channel.SetMetadataIndex(indexMetadata);
        }
        
        public void SetMetadataIndexSession(string guidSession, IndexMetadata indexMetadata)
        {
            base.Channel.SetMetadataIndexSession(guidSession, indexMetadata);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSecurityIndexResponse IDigitalStorage.GetSecurityIndex(GetSecurityIndexRequest request)
        {
            return base.Channel.GetSecurityIndex(request);
        }
        
        public IndexSecurityMember[] GetSecurityIndex(string index)
        {
            GetSecurityIndexRequest inValue = new GetSecurityIndexRequest();
            inValue.index = index;
            GetSecurityIndexResponse retVal = ((IDigitalStorage)(this)).GetSecurityIndex(inValue);
            return retVal.GetSecurityIndexResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSecurityIndexSessionResponse IDigitalStorage.GetSecurityIndexSession(GetSecurityIndexSessionRequest request)
        {
            return base.Channel.GetSecurityIndexSession(request);
        }
        
        public IndexSecurityMember[] GetSecurityIndexSession(string guidSession, string index)
        {
            GetSecurityIndexSessionRequest inValue = new GetSecurityIndexSessionRequest();
            inValue.guidSession = guidSession;
            inValue.index = index;
            GetSecurityIndexSessionResponse retVal = ((IDigitalStorage)(this)).GetSecurityIndexSession(inValue);
            return retVal.GetSecurityIndexSessionResult;
        }
        
        public void SetSecurityIndex(IndexSecurityMember indexSecurity)
        {
            base.Channel.SetSecurityIndex(indexSecurity);
        }
        
        public void SetSecurityIndexMetadata(string guidSession, IndexSecurityMember indexSecurity)
        {
            base.Channel.SetSecurityIndexMetadata(guidSession, indexSecurity);
        }
        
        public void DelSecurityIndex(IndexSecurityMember indexSecurity)
        {
            base.Channel.DelSecurityIndex(indexSecurity);
        }
        
        public void DelSecurityIndexMetadata(string guidSession, IndexSecurityMember indexSecurity)
        {
            base.Channel.DelSecurityIndexMetadata(guidSession, indexSecurity);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetTagsIndexResponse IDigitalStorage.GetTagsIndex(GetTagsIndexRequest request)
        {
            return base.Channel.GetTagsIndex(request);
        }
        
        public IndexTag[] GetTagsIndex(string index)
        {
            GetTagsIndexRequest inValue = new GetTagsIndexRequest();
            inValue.index = index;
            GetTagsIndexResponse retVal = ((IDigitalStorage)(this)).GetTagsIndex(inValue);
            return retVal.GetTagsIndexResult;
        }
        
        public void SetTagIndex(IndexTag indexTag)
        {
            base.Channel.SetTagIndex(indexTag);
        }
        
        public void DelTagIndex(IndexTag indexTag)
        {
            base.Channel.DelTagIndex(indexTag);
        }
        
        public void Create(string guid)
        {
            base.Channel.Create(guid);
        }
        
        public void CreateIndex(string guidSession, string guid, string optionalDestinyDirectory)
        {
            base.Channel.CreateIndex(guidSession, guid, optionalDestinyDirectory);
        }
        
        public bool Reindex(string index)
        {
            return base.Channel.Reindex(index);
        }
        
        public string getReindexStatus()
        {
            return base.Channel.getReindexStatus();
        }
        
        public bool IndexExists(string index)
        {
            return base.Channel.IndexExists(index);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIndexTermsResponse IDigitalStorage.GetIndexTerms(GetIndexTermsRequest request)
        {
            return base.Channel.GetIndexTerms(request);
        }
        
        public string[] GetIndexTerms(string index)
        {
            GetIndexTermsRequest inValue = new GetIndexTermsRequest();
            inValue.index = index;
            GetIndexTermsResponse retVal = ((IDigitalStorage)(this)).GetIndexTerms(inValue);
            return retVal.GetIndexTermsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIndexTermsValuesResponse IDigitalStorage.GetIndexTermsValues(GetIndexTermsValuesRequest request)
        {
            return base.Channel.GetIndexTermsValues(request);
        }
        
        public string[] GetIndexTermsValues(string index, string field)
        {
            GetIndexTermsValuesRequest inValue = new GetIndexTermsValuesRequest();
            inValue.index = index;
            inValue.field = field;
            GetIndexTermsValuesResponse retVal = ((IDigitalStorage)(this)).GetIndexTermsValues(inValue);
            return retVal.GetIndexTermsValuesResult;
        }
        
        public bool Optimize(string index)
        {
            return base.Channel.Optimize(index);
        }
        
        public void SetManagerIndex(string session, Index index)
        {
            base.Channel.SetManagerIndex(session, index);
        }
        
        public void GetManagerIndexByGuid(string session, string indexGuid)
        {
            base.Channel.GetManagerIndexByGuid(session, indexGuid);
        }
        
        public void GetManagerIndexByAlias(string session, string alias)
        {
            base.Channel.GetManagerIndexByAlias(session, alias);
        }
        
        public IndexManager GetManagerIndexes(string session)
        {
            return base.Channel.GetManagerIndexes(session);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchByPageViwerResponse IDigitalStorage.SearchByPageViwer(SearchByPageViwerRequest request)
        {
            return base.Channel.SearchByPageViwer(request);
        }
        
        public PageViewer SearchByPageViwer(TermViewer[] terms, QueryTerm[] QueryTerms, Range[] range, PageInfo pageInfo, SortOrder sort)
        {
            SearchByPageViwerRequest inValue = new SearchByPageViwerRequest();
            inValue.terms = terms;
            inValue.QueryTerms = QueryTerms;
            inValue.range = range;
            inValue.pageInfo = pageInfo;
            inValue.sort = sort;
            SearchByPageViwerResponse retVal = ((IDigitalStorage)(this)).SearchByPageViwer(inValue);
            return retVal.SearchByPageViwerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchTermsGroupByResponse IDigitalStorage.SearchTermsGroupBy(SearchTermsGroupByRequest request)
        {
            return base.Channel.SearchTermsGroupBy(request);
        }
        
        public string[] SearchTermsGroupBy(TermViewer[] terms)
        {
            SearchTermsGroupByRequest inValue = new SearchTermsGroupByRequest();
            inValue.terms = terms;
            SearchTermsGroupByResponse retVal = ((IDigitalStorage)(this)).SearchTermsGroupBy(inValue);
            return retVal.SearchTermsGroupByResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchRankingResponse IDigitalStorage.SearchRanking(SearchRankingRequest request)
        {
            return base.Channel.SearchRanking(request);
        }
        
        public string[] SearchRanking(TermViewer[] terms)
        {
            SearchRankingRequest inValue = new SearchRankingRequest();
            inValue.terms = terms;
            SearchRankingResponse retVal = ((IDigitalStorage)(this)).SearchRanking(inValue);
            return retVal.SearchRankingResult;
        }
        
        public void Restore()
        {
            base.Channel.Restore();
        }
        
        public PVResultHeader SearchDocumentDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, SortFieldType sortFieldType, ViewType viewType)
        {
            return base.Channel.SearchDocumentDSL(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public PVResultHeader SearchDocumentDSLDocument(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, SortFieldType sortFieldType, ViewType viewType)
        {
            return base.Channel.SearchDocumentDSLDocument(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType);
        }
        
        public string ExportDocumentDSL(string guidSession, string keyword, int from, int to, string sortkeyword, bool sortAsc, SortFieldType sortFieldType, ViewType viewType, ExportDocumentDSLDocumentType documentType)
        {
            return base.Channel.ExportDocumentDSL(guidSession, keyword, from, to, sortkeyword, sortAsc, sortFieldType, viewType, documentType);
        }
        
        public string BackupIndex(string guidSession, string backUpPath, bool addBakFile, string configFilePath)
        {
            return base.Channel.BackupIndex(guidSession, backUpPath, addBakFile, configFilePath);
        }
        
        public string ExtractZip(string guidSession, string pathSource, string restorePath)
        {
            return base.Channel.ExtractZip(guidSession, pathSource, restorePath);
        }
        
        public string RestoreIndex(string guidSession, string sourceIndexPath)
        {
            return base.Channel.RestoreIndex(guidSession, sourceIndexPath);
        }
        
        public GetBackupRestoreStatusResponseGetBackupRestoreStatusResult GetBackupRestoreStatus(string guidSession, string guidProcess, double progress)
        {
            return base.Channel.GetBackupRestoreStatus(guidSession, guidProcess, progress);
        }
        
        public string IndexMerger(string guidSession, string indexSource, string indexDestination, bool includeMetadata)
        {
            return base.Channel.IndexMerger(guidSession, indexSource, indexDestination, includeMetadata);
        }
        
        public string IndexMerger_out(string guid)
        {
            return base.Channel.IndexMerger_out(guid);
        }
        
        public StorageBasicInfo[] GetListStorageInfo(string guidSession)
        {
            return base.Channel.GetListStorageInfo(guidSession);
        }
    }
}
