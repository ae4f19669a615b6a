namespace SyvaTec.Web.DigitalStorageServices
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchByPageViwer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchByPageViwerRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public TermViewer[] terms;
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public QueryTerm[] QueryTerms;
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public Range[] range;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public PageInfo pageInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
        public SortOrder sort;
        
        public SearchByPageViwerRequest() {
        }
        
        public SearchByPageViwerRequest(TermViewer[] terms, QueryTerm[] QueryTerms, Range[] range, PageInfo pageInfo, SortOrder sort) {
            this.terms = terms;
            this.QueryTerms = QueryTerms;
            this.range = range;
            this.pageInfo = pageInfo;
            this.sort = sort;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchByPageViwerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchByPageViwerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public PageViewer SearchByPageViwerResult;
        
        public SearchByPageViwerResponse() {
        }
        
        public SearchByPageViwerResponse(PageViewer SearchByPageViwerResult) {
            this.SearchByPageViwerResult = SearchByPageViwerResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchTermsGroupBy", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchTermsGroupByRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public TermViewer[] terms;
        
        public SearchTermsGroupByRequest() {
        }
        
        public SearchTermsGroupByRequest(TermViewer[] terms) {
            this.terms = terms;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchTermsGroupByResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchTermsGroupByResponse {
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string[] SearchTermsGroupByResult;
        
        public SearchTermsGroupByResponse() {
        }
        
        public SearchTermsGroupByResponse(string[] SearchTermsGroupByResult) {
            this.SearchTermsGroupByResult = SearchTermsGroupByResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchRanking", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchRankingRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public TermViewer[] terms;
        
        public SearchRankingRequest() {
        }
        
        public SearchRankingRequest(TermViewer[] terms) {
            this.terms = terms;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SearchRankingResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SearchRankingResponse {
        
        [System.Xml.Serialization.XmlArrayAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://tempuri.org/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string[] SearchRankingResult;
        
        public SearchRankingResponse() {
        }
        
        public SearchRankingResponse(string[] SearchRankingResult) {
            this.SearchRankingResult = SearchRankingResult;
        }
    }
}
