#pragma warning disable 1591

namespace SyvaTec.Web.DigitalStorageServices {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum SearcherParamType {
        
        /// <remarks/>
        RFC,
        
        /// <remarks/>
        SERIE,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum IndexScope {
        
        /// <remarks/>
        UNDEFINED,
        
        /// <remarks/>
        LOCAL,
        
        /// <remarks/>
        WINDOWS_AZURE_CLOUD,
        
        /// <remarks/>
        AMAZON,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ViewType {
        
        /// <remarks/>
        Emitidos,
        
        /// <remarks/>
        Recibidos,
        
        /// <remarks/>
        OtrosDoctos,
        
        /// <remarks/>
        Referenciados,
        
        /// <remarks/>
        Observaciones,
        
        /// <remarks/>
        MetadataApp,
        
        /// <remarks/>
        ReciboNomina,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    public enum RecordCSDStatusEdo_certificado {
        
        /// <remarks/>
        Activo,
        
        /// <remarks/>
        Revocado,
        
        /// <remarks/>
        Caduco,
        
        /// <remarks/>
        NA,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum MemberType {
        
        /// <remarks/>
        GROUP,
        
        /// <remarks/>
        USER,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum MemberTagType {
        
        /// <remarks/>
        COMPANY_NAME,
        
        /// <remarks/>
        RFC,
        
        /// <remarks/>
        COMPANY_PATH,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum SortFieldType {
        
        /// <remarks/>
        BYTE,
        
        /// <remarks/>
        INT,
        
        /// <remarks/>
        STRING,
        
        /// <remarks/>
        CUSTOM,
        
        /// <remarks/>
        FLOAT,
        
        /// <remarks/>
        LONG,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TagType {
        
        /// <remarks/>
        STRING,
        
        /// <remarks/>
        CUSTOMIZED,
        
        /// <remarks/>
        INFORMATION_LIST,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataVisibility {
        
        /// <remarks/>
        t_public,
        
        /// <remarks/>
        t_private,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataStatus {
        
        /// <remarks/>
        active,
        
        /// <remarks/>
        inactive,
        
        /// <remarks/>
        canceled,
        
        /// <remarks/>
        deleted,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataFilePermissions {
        
        /// <remarks/>
        R,
        
        /// <remarks/>
        W,
        
        /// <remarks/>
        RW,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataAppsAppType {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        MetadataEstatusApp,
        
        /// <remarks/>
        ReferenceApp,
        
        /// <remarks/>
        NotesApp,
        
        /// <remarks/>
        UserResponsibleApp,
        
        /// <remarks/>
        NoPaymentStatusApp,
        
        /// <remarks/>
        ValidationStatus,
        
        /// <remarks/>
        SourceFile,
        
        /// <remarks/>
        AdditionalNominas,
        
        /// <remarks/>
        AdditionalAccounting,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.britevex.com")]
    public enum MetadataAppType {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        MetadataEstatusApp,
        
        /// <remarks/>
        ReferenceApp,
        
        /// <remarks/>
        NotesApp,
        
        /// <remarks/>
        UserResponsibleApp,
        
        /// <remarks/>
        NoPaymentStatusApp,
        
        /// <remarks/>
        ValidationStatus,
        
        /// <remarks/>
        SourceFile,
        
        /// <remarks/>
        AdditionalNominas,
        
        /// <remarks/>
        AdditionalAccounting,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataType {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        CFD,
        
        /// <remarks/>
        CFDI,
        
        /// <remarks/>
        Certificate,
        
        /// <remarks/>
        Metadata,
        
        /// <remarks/>
        Acuse,
        
        /// <remarks/>
        TimbreFiscal,
        
        /// <remarks/>
        ValidationResult,
        
        /// <remarks/>
        Other,
        
        /// <remarks/>
        Accounting,
        
        /// <remarks/>
        Balanza,
        
        /// <remarks/>
        CatalogoCuentas,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataDocumentRefAggregationType {
        
        /// <remarks/>
        Asc,
        
        /// <remarks/>
        Desc,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MetadataType", Namespace="http://www.britevex.com")]
    public enum MetadataType1 {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        CFD,
        
        /// <remarks/>
        CFDI,
        
        /// <remarks/>
        Certificate,
        
        /// <remarks/>
        Metadata,
        
        /// <remarks/>
        Acuse,
        
        /// <remarks/>
        TimbreFiscal,
        
        /// <remarks/>
        ValidationResult,
        
        /// <remarks/>
        Other,
        
        /// <remarks/>
        Accounting,
        
        /// <remarks/>
        Balanza,
        
        /// <remarks/>
        CatalogoCuentas,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.britevex.com")]
    public enum MetadataDocumentRefApplicationType {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        Comercial,
        
        /// <remarks/>
        Contabilidad,
        
        /// <remarks/>
        Bancos,
        
        /// <remarks/>
        ADD,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MetadataDocumentRefApplicationType", Namespace="http://www.britevex.com")]
    public enum MetadataDocumentRefApplicationType1 {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        Comercial,
        
        /// <remarks/>
        Contabilidad,
        
        /// <remarks/>
        Bancos,
        
        /// <remarks/>
        ADD,
    }
}
#pragma warning restore 1591
