namespace IxreNex.ADD.DigitalStorageServiceReference {
    
    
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
}
