namespace Indexer.Implement.Index.Metadata
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]    
    [DataContract]
    public class DocumentReference
    {

        private string guidField;
        private DocumentRefAggregationType aggregationTypeField;
        private DocumentRefApplicationType applicationTypeField;
        private string commentField;

        [XmlAttribute()]
        [DataMember]
        public string Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        [XmlAttribute()]
        [DataMember]
        public DocumentRefAggregationType AggregationType
        {
            get
            {
                return this.aggregationTypeField;
            }
            set
            {
                this.aggregationTypeField = value;
            }
        }

        [XmlAttribute()]
        [DataMember]
        public DocumentRefApplicationType ApplicationType
        {
            get
            {
                return this.applicationTypeField;
            }
            set
            {
                this.applicationTypeField = value;
            }
        }

        [XmlAttribute]
        [DataMember]
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="http://www.britevex.com")]
    [DataContract]
    public enum DocumentRefAggregationType
    {

        [EnumMember]
        Asc,

        [EnumMember]
        Desc,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace="http://www.britevex.com")]
    [DataContract]
    public enum DocumentRefApplicationType
    {
        [EnumMember]
        NA,

        [EnumMember]
        Comercial,

        [EnumMember]
        Contabilidad,

        [EnumMember]
        Bancos,

        [EnumMember]
        ADD,
    }
}
