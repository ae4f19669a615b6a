namespace IxreNex.ADD.DigitalStorageServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IndexComplexQueryResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class IndexComplexQueryResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public string[] IndexComplexQueryResult;
        
        public IndexComplexQueryResponse() {
        }
        
        public IndexComplexQueryResponse(string[] IndexComplexQueryResult) {
            this.IndexComplexQueryResult = IndexComplexQueryResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSecurityIndex", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetSecurityIndexRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string index;
        
        public GetSecurityIndexRequest() {
        }
        
        public GetSecurityIndexRequest(string index) {
            this.index = index;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSecurityIndexResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetSecurityIndexResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexResult;
        
        public GetSecurityIndexResponse() {
        }
        
        public GetSecurityIndexResponse(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexResult) {
            this.GetSecurityIndexResult = GetSecurityIndexResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSecurityIndexSession", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetSecurityIndexSessionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string guidSession;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string index;
        
        public GetSecurityIndexSessionRequest() {
        }
        
        public GetSecurityIndexSessionRequest(string guidSession, string index) {
            this.guidSession = guidSession;
            this.index = index;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSecurityIndexSessionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetSecurityIndexSessionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexSessionResult;
        
        public GetSecurityIndexSessionResponse() {
        }
        
        public GetSecurityIndexSessionResponse(IxreNex.ADD.DigitalStorageServiceReference.IndexSecurityMember[] GetSecurityIndexSessionResult) {
            this.GetSecurityIndexSessionResult = GetSecurityIndexSessionResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTagsIndex", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetTagsIndexRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string index;
        
        public GetTagsIndexRequest() {
        }
        
        public GetTagsIndexRequest(string index) {
            this.index = index;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTagsIndexResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetTagsIndexResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.IndexTag[] GetTagsIndexResult;
        
        public GetTagsIndexResponse() {
        }
        
        public GetTagsIndexResponse(IxreNex.ADD.DigitalStorageServiceReference.IndexTag[] GetTagsIndexResult) {
            this.GetTagsIndexResult = GetTagsIndexResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIndexTerms", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetIndexTermsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string index;
        
        public GetIndexTermsRequest() {
        }
        
        public GetIndexTermsRequest(string index) {
            this.index = index;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIndexTermsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetIndexTermsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public string[] GetIndexTermsResult;
        
        public GetIndexTermsResponse() {
        }
        
        public GetIndexTermsResponse(string[] GetIndexTermsResult) {
            this.GetIndexTermsResult = GetIndexTermsResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIndexTermsValues", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetIndexTermsValuesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string index;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string field;
        
        public GetIndexTermsValuesRequest() {
        }
        
        public GetIndexTermsValuesRequest(string index, string field) {
            this.index = index;
            this.field = field;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIndexTermsValuesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetIndexTermsValuesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public string[] GetIndexTermsValuesResult;
        
        public GetIndexTermsValuesResponse() {
        }
        
        public GetIndexTermsValuesResponse(string[] GetIndexTermsValuesResult) {
            this.GetIndexTermsValuesResult = GetIndexTermsValuesResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchByPageViwer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchByPageViwerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.QueryTerm[] QueryTerms;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.Range[] range;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public IxreNex.ADD.DigitalStorageServiceReference.PageInfo pageInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchByPageViwerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchByPageViwerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public IxreNex.ADD.DigitalStorageServiceReference.PageViewer SearchByPageViwerResult;
        
        public SearchByPageViwerResponse() {
        }
        
        public SearchByPageViwerResponse(IxreNex.ADD.DigitalStorageServiceReference.PageViewer SearchByPageViwerResult) {
            this.SearchByPageViwerResult = SearchByPageViwerResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchTermsGroupBy", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchTermsGroupByRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms;
        
        public SearchTermsGroupByRequest() {
        }
        
        public SearchTermsGroupByRequest(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            this.terms = terms;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchTermsGroupByResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchTermsGroupByResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public string[] SearchTermsGroupByResult;
        
        public SearchTermsGroupByResponse() {
        }
        
        public SearchTermsGroupByResponse(string[] SearchTermsGroupByResult) {
            this.SearchTermsGroupByResult = SearchTermsGroupByResult;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchRanking", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchRankingRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms;
        
        public SearchRankingRequest() {
        }
        
        public SearchRankingRequest(IxreNex.ADD.DigitalStorageServiceReference.TermViewer[] terms) {
            this.terms = terms;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchRankingResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchRankingResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.Xml.Serialization.XmlArray()]
        public string[] SearchRankingResult;
        
        public SearchRankingResponse() {
        }
        
        public SearchRankingResponse(string[] SearchRankingResult) {
            this.SearchRankingResult = SearchRankingResult;
        }
    }
}
