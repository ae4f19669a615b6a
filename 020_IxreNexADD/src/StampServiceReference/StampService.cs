using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace IxreNex.ADD.StampServiceReference {
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "t_UbicacionFiscal", Namespace = "http://www.sat.gob.mx/cfd/2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class t_UbicacionFiscal1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string calleField;
        
        private string noExteriorField;
        
        private string noInteriorField;
        
        private string coloniaField;
        
        private string localidadField;
        
        private string referenciaField;
        
        private string municipioField;
        
        private string estadoField;
        
        private string paisField;
        
        private string codigoPostalField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        public t_UbicacionFiscal1() {
            iuxqnzium.qjseinirz();
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string calle {
            get {
                atpqeqhmx.qihrhybms();
                return this.calleField;
            }
            set {
                sfsacilki.dduvowofx();
                this.calleField = value;
                this.RaisePropertyChanged("calle");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noExterior {
            get {
                vnybuhktf.fielypnqn();
                return this.noExteriorField;
            }
            set {
                calgppqwb.elwxpdkze();
                this.noExteriorField = value;
                this.RaisePropertyChanged("noExterior");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noInterior {
            get {
                rdzwxicbw.umugazkpx();
                return this.noInteriorField;
            }
            set {
                rqvkowook.dmbqrrmku();
                this.noInteriorField = value;
                this.RaisePropertyChanged("noInterior");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string colonia {
            get {
                lciewxznk.rfzwiumym();
                return this.coloniaField;
            }
            set {
                psmrbqwpz.byzaavckr();
                this.coloniaField = value;
                this.RaisePropertyChanged("colonia");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string localidad {
            get {
                rtuafpewd.nnnuluwvr();
                return this.localidadField;
            }
            set {
                iuxqnzium.qjseinirz();
                this.localidadField = value;
                this.RaisePropertyChanged("localidad");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string referencia {
            get {
                nsaihxsru.rzgydomfz();
                return this.referenciaField;
            }
            set {
                vpdibdfmk.yoalqjwep();
                this.referenciaField = value;
                this.RaisePropertyChanged("referencia");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string municipio {
            get {
                omxtfviet.saizsjddg();
                return this.municipioField;
            }
            set {
                wpmmrmtzp.nifssasjt();
                this.municipioField = value;
                this.RaisePropertyChanged("municipio");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string estado {
            get {
                ttrcocyxm.eyqkfoygr();
                return this.estadoField;
            }
            set {
                wyympbtjn.vubmqhvmw();
                this.estadoField = value;
                this.RaisePropertyChanged("estado");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pais {
            get {
                cfrfrpdcb.dyupswzha();
                return this.paisField;
            }
            set {
                iwqzrojqd.czlovwejj();
                this.paisField = value;
                this.RaisePropertyChanged("pais");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codigoPostal {
            get {
                twpoftxum.oambgdnbn();
                return this.codigoPostalField;
            }
            set {
                bhtfbtuvu.ljwoeeozm();
                this.codigoPostalField = value;
                this.RaisePropertyChanged("codigoPostal");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                esjojioes.drydkpvya();
                this.propertyChangedHandler += value;
            }
            remove {
                wffpfyocs.tvmopbwlz();
                this.propertyChangedHandler -= value;
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            hixujmvev.qexzimqoc();
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Comprobante", Namespace = "http://www.sat.gob.mx/cfd/2")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Comprobante1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ComprobanteEmisor1 emisorField;

        private ComprobanteReceptor1 receptorField;
        
        private ArrayOfComprobanteConceptoConcepto1[] conceptosField;
        
        private ComprobanteImpuestos1 impuestosField;
        
        private ComprobanteComplemento1 complementoField;
        
        private ComprobanteAddenda1 addendaField;
        
        private string versionField;
        
        private string serieField;
        
        private string folioField;
        
        private System.DateTime fechaField;
        
        private string selloField;
        
        private string noAprobacionField;
        
        private string anoAprobacionField;
        
        private string formaDePagoField;
        
        private string noCertificadoField;
        
        private string certificadoField;
        
        private string condicionesDePagoField;
        
        private decimal subTotalField;
        
        private decimal descuentoField;
        
        private bool descuentoFieldSpecified;
        
        private string motivoDescuentoField;
        
        private string tipoCambioField;
        
        private string monedaField;
        
        private decimal totalField;
        
        private ComprobanteTipoDeComprobante1 tipoDeComprobanteField;
        
        private string metodoDePagoField;
        
        private string lugarExpedicionField;
        
        private string numCtaPagoField;
        
        private string folioFiscalOrigField;
        
        private string serieFolioFiscalOrigField;
        
        private System.DateTime fechaFolioFiscalOrigField;
        
        private bool fechaFolioFiscalOrigFieldSpecified;
        
        private decimal montoFolioFiscalOrigField;
        
        private bool montoFolioFiscalOrigFieldSpecified;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        public Comprobante1() {
            niyaddrse.jcewayvfi();
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public ComprobanteEmisor1 Emisor {
            get {
                nsaihxsru.rzgydomfz();
                return this.emisorField;
            }
            set {
                rekmzasgn.udkebynkd();
                this.emisorField = value;
                this.RaisePropertyChanged("Emisor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public ComprobanteReceptor1 Receptor {
            get {
                ofzpvxulh.ygallpfnl();
                return this.receptorField;
            }
            set {
                sfsacilki.dduvowofx();
                this.receptorField = value;
                this.RaisePropertyChanged("Receptor");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order = 2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Concepto", IsNullable = false)]
        public ArrayOfComprobanteConceptoConcepto1[] Conceptos {
            get {
                rtqjlhenw.yrfexynqr();
                return this.conceptosField;
            }
            set {
                jfaxoowix.tktxquljn();
                this.conceptosField = value;
                this.RaisePropertyChanged("Conceptos");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public ComprobanteImpuestos1 Impuestos {
            get {
                vjrxixjrs.eqylgxjfy();
                return this.impuestosField;
            }
            set {
                jfaxoowix.tktxquljn();
                this.impuestosField = value;
                this.RaisePropertyChanged("Impuestos");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public ComprobanteComplemento1 Complemento {
            get {
                rekmzasgn.udkebynkd();
                return this.complementoField;
            }
            set {
                ttrcocyxm.eyqkfoygr();
                this.complementoField = value;
                this.RaisePropertyChanged("Complemento");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public ComprobanteAddenda1 Addenda {
            get {
                zsfggsebh.ivebcqhpr();
                return this.addendaField;
            }
            set {
                lpswvmegv.dyigjmirz();
                this.addendaField = value;
                this.RaisePropertyChanged("Addenda");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                moddsyrvu.udismjcib();
                return this.versionField;
            }
            set {
                cjseghxnt.ezbnhptnt();
                this.versionField = value;
                this.RaisePropertyChanged("version");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serie {
            get {
                cfrfrpdcb.dyupswzha();
                return this.serieField;
            }
            set {
                kyjfgoyjg.tofoazdpp();
                this.serieField = value;
                this.RaisePropertyChanged("serie");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string folio {
            get {
                rgwanzhqo.intrrgzyb();
                return this.folioField;
            }
            set {
                iprhqgkqx.cbmybavew();
                this.folioField = value;
                this.RaisePropertyChanged("folio");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime fecha {
            get {
                iwqzrojqd.czlovwejj();
                return this.fechaField;
            }
            set {
                bhtfbtuvu.ljwoeeozm();
                this.fechaField = value;
                this.RaisePropertyChanged("fecha");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sello {
            get {
                kyjfgoyjg.tofoazdpp();
                return this.selloField;
            }
            set {
                calgppqwb.elwxpdkze();
                this.selloField = value;
                this.RaisePropertyChanged("sello");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string noAprobacion {
            get {
                vjrxixjrs.eqylgxjfy();
                return this.noAprobacionField;
            }
            set {
                hyiavaemj.pznmsyvad();
                this.noAprobacionField = value;
                this.RaisePropertyChanged("noAprobacion");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string anoAprobacion {
            get {
                fatnznvct.bnqkvloln();
                return this.anoAprobacionField;
            }
            set {
                errgofazi.ezuqrekrt();
                this.anoAprobacionField = value;
                this.RaisePropertyChanged("anoAprobacion");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formaDePago {
            get {
                rgwanzhqo.intrrgzyb();
                return this.formaDePagoField;
            }
            set {
                vzkseilpc.qmiidvaao();
                this.formaDePagoField = value;
                this.RaisePropertyChanged("formaDePago");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noCertificado {
            get {
                twpoftxum.oambgdnbn();
                return this.noCertificadoField;
            }
            set {
                heeiarvfd.ygagsysnc();
                this.noCertificadoField = value;
                this.RaisePropertyChanged("noCertificado");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string certificado {
            get {
                sarwjaqrf.ggeueaxrf();
                return this.certificadoField;
            }
            set {
                usnelswvk.dwdqavfbv();
                this.certificadoField = value;
                this.RaisePropertyChanged("certificado");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string condicionesDePago {
            get {
                psmrbqwpz.byzaavckr();
                return this.condicionesDePagoField;
            }
            set {
                eqdcklpne.uirovmilb();
                this.condicionesDePagoField = value;
                this.RaisePropertyChanged("condicionesDePago");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal subTotal {
            get {
                vaqzhkoiw.crbsajeah();
                return this.subTotalField;
            }
            set {
                uyszjtayn.alyiyunsk();
                this.subTotalField = value;
                this.RaisePropertyChanged("subTotal");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal descuento {
            get {
                xapeukzle.fjyofrazq();
                return this.descuentoField;
            }
            set {
                vazeiucwz.wbbiqhfob();
                this.descuentoField = value;
                this.RaisePropertyChanged("descuento");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool descuentoSpecified {
            get {
                lxmaymwbv.raincmask();
                return this.descuentoFieldSpecified;
            }
            set {
                eqdcklpne.uirovmilb();
                this.descuentoFieldSpecified = value;
                this.RaisePropertyChanged("descuentoSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string motivoDescuento {
            get {
                zkiokodxp.fyzakfbcz();
                return this.motivoDescuentoField;
            }
            set {
                krepwdiok.khiosmdhq();
                this.motivoDescuentoField = value;
                this.RaisePropertyChanged("motivoDescuento");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TipoCambio {
            get {
                vzkseilpc.qmiidvaao();
                return this.tipoCambioField;
            }
            set {
                omxtfviet.saizsjddg();
                this.tipoCambioField = value;
                this.RaisePropertyChanged("TipoCambio");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Moneda {
            get {
                nsaihxsru.rzgydomfz();
                return this.monedaField;
            }
            set {
                afbwqxcew.bexhazcjh();
                this.monedaField = value;
                this.RaisePropertyChanged("Moneda");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal total {
            get {
                arcggtqxi.fxfbkbjbx();
                return this.totalField;
            }
            set {
                vvgzcdvuw.ayfzkyyzp();
                this.totalField = value;
                this.RaisePropertyChanged("total");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ComprobanteTipoDeComprobante1 tipoDeComprobante {
            get {
                taxrfowvq.edlkivcug();
                return this.tipoDeComprobanteField;
            }
            set {
                juhukpkjw.izseusfro();
                this.tipoDeComprobanteField = value;
                this.RaisePropertyChanged("tipoDeComprobante");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string metodoDePago {
            get {
                ahtbtpgpr.ocpyqvndx();
                return this.metodoDePagoField;
            }
            set {
                yznkyrhxo.unrwlsyza();
                this.metodoDePagoField = value;
                this.RaisePropertyChanged("metodoDePago");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LugarExpedicion {
            get {
                atpqeqhmx.qihrhybms();
                return this.lugarExpedicionField;
            }
            set {
                vzkseilpc.qmiidvaao();
                this.lugarExpedicionField = value;
                this.RaisePropertyChanged("LugarExpedicion");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NumCtaPago {
            get {
                niyaddrse.jcewayvfi();
                return this.numCtaPagoField;
            }
            set {
                opcrgkgyv.xtzdsstdo();
                this.numCtaPagoField = value;
                this.RaisePropertyChanged("NumCtaPago");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FolioFiscalOrig {
            get {
                cjseghxnt.ezbnhptnt();
                return this.folioFiscalOrigField;
            }
            set {
                iuxqnzium.qjseinirz();
                this.folioFiscalOrigField = value;
                this.RaisePropertyChanged("FolioFiscalOrig");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SerieFolioFiscalOrig {
            get {
                yxmxgiwmy.cljskhqci();
                return this.serieFolioFiscalOrigField;
            }
            set {
                ssqzsofuk.mquysorht();
                this.serieFolioFiscalOrigField = value;
                this.RaisePropertyChanged("SerieFolioFiscalOrig");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime FechaFolioFiscalOrig {
            get {
                lxmaymwbv.raincmask();
                return this.fechaFolioFiscalOrigField;
            }
            set {
                nsaihxsru.rzgydomfz();
                this.fechaFolioFiscalOrigField = value;
                this.RaisePropertyChanged("FechaFolioFiscalOrig");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FechaFolioFiscalOrigSpecified {
            get {
                arcggtqxi.fxfbkbjbx();
                return this.fechaFolioFiscalOrigFieldSpecified;
            }
            set {
                wpmmrmtzp.nifssasjt();
                this.fechaFolioFiscalOrigFieldSpecified = value;
                this.RaisePropertyChanged("FechaFolioFiscalOrigSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MontoFolioFiscalOrig {
            get {
                krepwdiok.khiosmdhq();
                return this.montoFolioFiscalOrigField;
            }
            set {
                uemjiagsk.cmzfooipq();
                this.montoFolioFiscalOrigField = value;
                this.RaisePropertyChanged("MontoFolioFiscalOrig");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MontoFolioFiscalOrigSpecified {
            get {
                rdzwxicbw.umugazkpx();
                return this.montoFolioFiscalOrigFieldSpecified;
            }
            set {
                wzqraoatv.wybiolczu();
                this.montoFolioFiscalOrigFieldSpecified = value;
                this.RaisePropertyChanged("MontoFolioFiscalOrigSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                lxmaymwbv.raincmask();
                this.propertyChangedHandler += value;
            }
            remove {
                notoqzzpp.qlolualcf();
                this.propertyChangedHandler -= value;
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            twpoftxum.oambgdnbn();
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/2")]
    public class ComprobanteEmisor1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private t_UbicacionFiscal1 domicilioFiscalField;
        
        private t_Ubicacion1 expedidoEnField;
        
        private ComprobanteEmisorRegimenFiscal1[] regimenFiscalField;
        
        private string rfcField;
        
        private string nombreField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        public ComprobanteEmisor1() {
            krepwdiok.khiosmdhq();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public t_UbicacionFiscal1 DomicilioFiscal {
            get {
                rgwanzhqo.intrrgzyb();
                return this.domicilioFiscalField;
            }
            set {
                arcggtqxi.fxfbkbjbx();
                this.domicilioFiscalField = value;
                this.RaisePropertyChanged("DomicilioFiscal");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public t_Ubicacion1 ExpedidoEn {
            get {
                wzqraoatv.wybiolczu();
                return this.expedidoEnField;
            }
            set {
                vpdibdfmk.yoalqjwep();
                this.expedidoEnField = value;
                this.RaisePropertyChanged("ExpedidoEn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RegimenFiscal", Order = 2)]
        public ComprobanteEmisorRegimenFiscal1[] RegimenFiscal {
            get {
                iwqzrojqd.czlovwejj();
                return this.regimenFiscalField;
            }
            set {
                lciewxznk.rfzwiumym();
                this.regimenFiscalField = value;
                this.RaisePropertyChanged("RegimenFiscal");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rfc {
            get {
                xdrrzwwia.xjdslnili();
                return this.rfcField;
            }
            set {
                lpswvmegv.dyigjmirz();
                this.rfcField = value;
                this.RaisePropertyChanged("rfc");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nombre {
            get {
                vjrxixjrs.eqylgxjfy();
                return this.nombreField;
            }
            set {
                epxjnjdqt.sqlvfuata();
                this.nombreField = value;
                this.RaisePropertyChanged("nombre");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                lciewxznk.rfzwiumym();
                this.propertyChangedHandler += value;
            }
            remove {
                heeiarvfd.ygagsysnc();
                this.propertyChangedHandler -= value;
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            voalpkdmw.xpsvzfeng();
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/2")]
    public class ComprobanteEmisorRegimenFiscal1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string regimenField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        public ComprobanteEmisorRegimenFiscal1() {
            rdzwxicbw.umugazkpx();
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Regimen {
            get {
                slqfflxmz.xigtujdeo();
                return this.regimenField;
            }
            set {
                swsxnpjdm.nfsldpeye();
                this.regimenField = value;
                this.RaisePropertyChanged("Regimen");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                foxpfxckn.wutaiopsh();
                this.propertyChangedHandler += value;
            }
            remove {
                zmdjnygvs.zenthesde();
                this.propertyChangedHandler -= value;
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            jfiihmnnn.jokvxiwdo();
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/2")]
    public class ComprobanteReceptor1 : object, System.ComponentModel.INotifyPropertyChanged {
        
        private t_Ubicacion1 domicilioField;
        
        private string rfcField;
        
        private string nombreField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;
        
        public ComprobanteReceptor1() {
            swsxnpjdm.nfsldpeye();
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public t_Ubicacion1 Domicilio {
            get {
                vzkseilpc.qmiidvaao();
                return this.domicilioField;
            }
            set {
                jayfrtnzm.stlrolpbx();
                this.domicilioField = value;
                this.RaisePropertyChanged("Domicilio");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rfc {
            get {
                njvoryuei.wwcxrviah();
                return this.rfcField;
            }
            set {
                vnybuhktf.fielypnqn();
                this.rfcField = value;
                this.RaisePropertyChanged("rfc");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nombre {
            get {
                kyjqahcxr.bunvpyxug();
                return this.nombreField;
            }
            set {
                lpswvmegv.dyigjmirz();
                this.nombreField = value;
                this.RaisePropertyChanged("nombre");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                calgppqwb.elwxpdkze();
                this.propertyChangedHandler += value;
            }
            remove {
                psmrbqwpz.byzaavckr();
                this.propertyChangedHandler -= value;
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            rtuafpewd.nnnuluwvr();
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
