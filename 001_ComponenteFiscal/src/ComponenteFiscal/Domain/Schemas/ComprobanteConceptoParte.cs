namespace ComponenteFiscal.Domain.Schemas
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    internal class ComprobanteConceptoParte
    {

        private t_InformacionAduanera[] informacionAduaneraField;

        private decimal cantidadField;

        private string unidadField;

        private string noIdentificacionField;

        private string descripcionField;

        private decimal valorUnitarioField;

        private bool valorUnitarioFieldSpecified;

        private decimal importeField;

        private bool importeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("InformacionAduanera")]
        public t_InformacionAduanera[] InformacionAduanera
        {
            get
            {
                uyszjtayn.alyiyunsk();
                return this.informacionAduaneraField;
            }
            set
            {
                taxrfowvq.edlkivcug();
                this.informacionAduaneraField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal cantidad
        {
            get
            {
                esjojioes.drydkpvya();
                return this.cantidadField;
            }
            set
            {
                cfrfrpdcb.dyupswzha();
                this.cantidadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unidad
        {
            get
            {
                usnelswvk.dwdqavfbv();
                return this.unidadField;
            }
            set
            {
                vnybuhktf.fielypnqn();
                this.unidadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noIdentificacion
        {
            get
            {
                usnelswvk.dwdqavfbv();
                return this.noIdentificacionField;
            }
            set
            {
                hsvvmtjgq.rymmcbovt();
                this.noIdentificacionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string descripcion
        {
            get
            {
                vazeiucwz.wbbiqhfob();
                return this.descripcionField;
            }
            set
            {
                vaqzhkoiw.crbsajeah();
                this.descripcionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal valorUnitario
        {
            get
            {
                swsxnpjdm.nfsldpeye();
                return this.valorUnitarioField;
            }
            set
            {
                uemjiagsk.cmzfooipq();
                this.valorUnitarioField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool valorUnitarioSpecified
        {
            get
            {
                lciewxznk.rfzwiumym();
                return this.valorUnitarioFieldSpecified;
            }
            set
            {
                cjseghxnt.ezbnhptnt();
                this.valorUnitarioFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal importe
        {
            get
            {
                zmdjnygvs.zenthesde();
                return this.importeField;
            }
            set
            {
                lciewxznk.rfzwiumym();
                this.importeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool importeSpecified
        {
            get
            {
                uyszjtayn.alyiyunsk();
                return this.importeFieldSpecified;
            }
            set
            {
                epxjnjdqt.sqlvfuata();
                this.importeFieldSpecified = value;
            }
        }
    }
}
