namespace ComponenteFiscal.Domain.Schemas
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    internal class ComprobanteImpuestosTraslado
    {

        private ComprobanteImpuestosTrasladoImpuesto impuestoField;

        private decimal tasaField;

        private decimal importeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ComprobanteImpuestosTrasladoImpuesto impuesto
        {
            get
            {
                cfrfrpdcb.dyupswzha();
                return this.impuestoField;
            }
            set
            {
                iprhqgkqx.cbmybavew();
                this.impuestoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal tasa
        {
            get
            {
                vpdibdfmk.yoalqjwep();
                return this.tasaField;
            }
            set
            {
                zmdjnygvs.zenthesde();
                this.tasaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal importe
        {
            get
            {
                vpdibdfmk.yoalqjwep();
                return this.importeField;
            }
            set
            {
                vjrxixjrs.eqylgxjfy();
                this.importeField = value;
            }
        }
    }
}
