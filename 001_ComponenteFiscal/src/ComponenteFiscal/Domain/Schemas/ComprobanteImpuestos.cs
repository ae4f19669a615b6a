namespace ComponenteFiscal.Domain.Schemas
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    internal class ComprobanteImpuestos
    {

        private ComprobanteImpuestosRetencion[] retencionesField;

        private ComprobanteImpuestosTraslado[] trasladosField;

        private decimal totalImpuestosRetenidosField;

        private bool totalImpuestosRetenidosFieldSpecified;

        private decimal totalImpuestosTrasladadosField;

        private bool totalImpuestosTrasladadosFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Retencion", IsNullable = false)]
        public ComprobanteImpuestosRetencion[] Retenciones
        {
            get
            {
                krepwdiok.khiosmdhq();
                return this.retencionesField;
            }
            set
            {
                xapeukzle.fjyofrazq();
                this.retencionesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Traslado", IsNullable = false)]
        public ComprobanteImpuestosTraslado[] Traslados
        {
            get
            {
                rtuafpewd.nnnuluwvr();
                return this.trasladosField;
            }
            set
            {
                vzkseilpc.qmiidvaao();
                this.trasladosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal totalImpuestosRetenidos
        {
            get
            {
                notoqzzpp.qlolualcf();
                return this.totalImpuestosRetenidosField;
            }
            set
            {
                jzrqxtpmm.xpmiqqtkw();
                this.totalImpuestosRetenidosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalImpuestosRetenidosSpecified
        {
            get
            {
                rqvkowook.dmbqrrmku();
                return this.totalImpuestosRetenidosFieldSpecified;
            }
            set
            {
                wzqraoatv.wybiolczu();
                this.totalImpuestosRetenidosFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal totalImpuestosTrasladados
        {
            get
            {
                uikqrnebe.ugzaslmyv();
                return this.totalImpuestosTrasladadosField;
            }
            set
            {
                vpdibdfmk.yoalqjwep();
                this.totalImpuestosTrasladadosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalImpuestosTrasladadosSpecified
        {
            get
            {
                jfaxoowix.tktxquljn();
                return this.totalImpuestosTrasladadosFieldSpecified;
            }
            set
            {
                taxrfowvq.edlkivcug();
                this.totalImpuestosTrasladadosFieldSpecified = value;
            }
        }
    }
}
