namespace ComponenteFiscal.Domain.Schemas
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    internal class ComprobanteConcepto
    {

        private object[] itemsField;

        private string cantidadField;

        private string unidadField;

        private string noIdentificacionField;

        private string descripcionField;

        private string valorUnitarioField;

        private string importeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Parte", typeof(ComprobanteConceptoParte))]
        [System.Xml.Serialization.XmlElementAttribute("InformacionAduanera", typeof(t_InformacionAduanera))]
        [System.Xml.Serialization.XmlElementAttribute("ComplementoConcepto", typeof(ComprobanteConceptoComplementoConcepto))]
        [System.Xml.Serialization.XmlElementAttribute("CuentaPredial", typeof(ComprobanteConceptoCuentaPredial))]
        public object[] Items
        {
            get
            {
                afbwqxcew.bexhazcjh();
                return this.itemsField;
            }
            set
            {
                rekmzasgn.udkebynkd();
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cantidad
        {
            get
            {
                zsfggsebh.ivebcqhpr();
                return this.cantidadField;
            }
            set
            {
                yxmxgiwmy.cljskhqci();
                this.cantidadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unidad
        {
            get
            {
                hsvvmtjgq.rymmcbovt();
                return this.unidadField;
            }
            set
            {
                ttrcocyxm.eyqkfoygr();
                this.unidadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noIdentificacion
        {
            get
            {
                uyszjtayn.alyiyunsk();
                return this.noIdentificacionField;
            }
            set
            {
                xdrrzwwia.xjdslnili();
                this.noIdentificacionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string descripcion
        {
            get
            {
                lifblecri.bjrwvwquk();
                return this.descripcionField;
            }
            set
            {
                ltvfknslw.ocfxspdbz();
                this.descripcionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string valorUnitario
        {
            get
            {
                wyympbtjn.vubmqhvmw();
                return this.valorUnitarioField;
            }
            set
            {
                izbxljrzh.yxelzzczv();
                this.valorUnitarioField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string importe
        {
            get
            {
                atpqeqhmx.qihrhybms();
                return this.importeField;
            }
            set
            {
                nsaihxsru.rzgydomfz();
                this.importeField = value;
            }
        }
    }
}
