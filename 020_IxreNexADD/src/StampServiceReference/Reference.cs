namespace IxreNex.ADD.StampServiceReference {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    public enum TypeValidationResult {
        
        /// <remarks/>
        Error,
        
        /// <remarks/>
        Warning,
        
        /// <remarks/>
        OK,
        
        /// <remarks/>
        NA,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MetadataType", Namespace="http://www.britevex.com")]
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
        Polizas,
        
        /// <remarks/>
        Balanza,
        
        /// <remarks/>
        CatalogoCuentas,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum StatusQueue {
        
        /// <remarks/>
        Working,
        
        /// <remarks/>
        Failed,
        
        /// <remarks/>
        Finished,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    public enum UploadDocumentStatus {
        
        /// <remarks/>
        NA,
        
        /// <remarks/>
        SinEmitir,
        
        /// <remarks/>
        Emitido,
        
        /// <remarks/>
        Timbrado,
        
        /// <remarks/>
        Cancelado,
        
        /// <remarks/>
        Temporal,
        
        /// <remarks/>
        Recibido,
    }
}
