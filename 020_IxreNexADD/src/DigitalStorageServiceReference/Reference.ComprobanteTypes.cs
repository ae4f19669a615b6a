namespace IxreNex.ADD.DigitalStorageServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Comprobante", Namespace="http://www.sat.gob.mx/cfd/2")]
    public class Comprobante1 : object, System.ComponentModel.INotifyPropertyChanged {
        public Comprobante1() {
            jayfrtnzm.stlrolpbx();
        }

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

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ComprobanteEmisor1 Emisor {
            get {
                jayfrtnzm.stlrolpbx();
                return this.emisorField;
            }
            set {
                voalpkdmw.xpsvzfeng();
                this.emisorField = value;
                this.RaisePropertyChanged("Emisor");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ComprobanteReceptor1 Receptor {
            get {
                krepwdiok.khiosmdhq();
                return this.receptorField;
            }
            set {
                xdrrzwwia.xjdslnili();
                this.receptorField = value;
                this.RaisePropertyChanged("Receptor");
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Concepto", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        public ArrayOfComprobanteConceptoConcepto1[] Conceptos {
            get {
                iuxqnzium.qjseinirz();
                return this.conceptosField;
            }
            set {
                zrpkqkotj.qmuaumxqk();
                this.conceptosField = value;
                this.RaisePropertyChanged("Conceptos");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ComprobanteImpuestos1 Impuestos {
            get {
                gfcnqaokf.deaucldry();
                return this.impuestosField;
            }
            set {
                cjovpinzy.ivaeiqdwv();
                this.impuestosField = value;
                this.RaisePropertyChanged("Impuestos");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ComprobanteComplemento1 Complemento {
            get {
                gfcnqaokf.deaucldry();
                return this.complementoField;
            }
            set {
                vnybuhktf.fielypnqn();
                this.complementoField = value;
                this.RaisePropertyChanged("Complemento");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ComprobanteAddenda1 Addenda {
            get {
                twpoftxum.oambgdnbn();
                return this.addendaField;
            }
            set {
                sllfpbysg.wbggjahed();
                this.addendaField = value;
                this.RaisePropertyChanged("Addenda");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                vzkseilpc.qmiidvaao();
                return this.versionField;
            }
            set {
                juhukpkjw.izseusfro();
                this.versionField = value;
                this.RaisePropertyChanged("version");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string serie {
            get {
                vpdibdfmk.yoalqjwep();
                return this.serieField;
            }
            set {
                rtqjlhenw.yrfexynqr();
                this.serieField = value;
                this.RaisePropertyChanged("serie");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string folio {
            get {
                jzrqxtpmm.xpmiqqtkw();
                return this.folioField;
            }
            set {
                jfaxoowix.tktxquljn();
                this.folioField = value;
                this.RaisePropertyChanged("folio");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime fecha {
            get {
                vnybuhktf.fielypnqn();
                return this.fechaField;
            }
            set {
                njvoryuei.wwcxrviah();
                this.fechaField = value;
                this.RaisePropertyChanged("fecha");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string sello {
            get {
                juhukpkjw.izseusfro();
                return this.selloField;
            }
            set {
                njvoryuei.wwcxrviah();
                this.selloField = value;
                this.RaisePropertyChanged("sello");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string noAprobacion {
            get {
                gzbycesxx.mvzrnhkfl();
                return this.noAprobacionField;
            }
            set {
                opcrgkgyv.xtzdsstdo();
                this.noAprobacionField = value;
                this.RaisePropertyChanged("noAprobacion");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string anoAprobacion {
            get {
                jfiihmnnn.jokvxiwdo();
                return this.anoAprobacionField;
            }
            set {
                ltvfknslw.ocfxspdbz();
                this.anoAprobacionField = value;
                this.RaisePropertyChanged("anoAprobacion");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formaDePago {
            get {
                eqdcklpne.uirovmilb();
                return this.formaDePagoField;
            }
            set {
                ahtbtpgpr.ocpyqvndx();
                this.formaDePagoField = value;
                this.RaisePropertyChanged("formaDePago");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noCertificado {
            get {
                wzqraoatv.wybiolczu();
                return this.noCertificadoField;
            }
            set {
                sfsacilki.dduvowofx();
                this.noCertificadoField = value;
                this.RaisePropertyChanged("noCertificado");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string certificado {
            get {
                jayfrtnzm.stlrolpbx();
                return this.certificadoField;
            }
            set {
                moddsyrvu.udismjcib();
                this.certificadoField = value;
                this.RaisePropertyChanged("certificado");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string condicionesDePago {
            get {
                opcrgkgyv.xtzdsstdo();
                return this.condicionesDePagoField;
            }
            set {
                zkiokodxp.fyzakfbcz();
                this.condicionesDePagoField = value;
                this.RaisePropertyChanged("condicionesDePago");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal subTotal {
            get {
                uikqrnebe.ugzaslmyv();
                return this.subTotalField;
            }
            set {
                lifblecri.bjrwvwquk();
                this.subTotalField = value;
                this.RaisePropertyChanged("subTotal");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal descuento {
            get {
                bhtfbtuvu.ljwoeeozm();
                return this.descuentoField;
            }
            set {
                usnelswvk.dwdqavfbv();
                this.descuentoField = value;
                this.RaisePropertyChanged("descuento");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool descuentoSpecified {
            get {
                xapeukzle.fjyofrazq();
                return this.descuentoFieldSpecified;
            }
            set {
                notoqzzpp.qlolualcf();
                this.descuentoFieldSpecified = value;
                this.RaisePropertyChanged("descuentoSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string motivoDescuento {
            get {
                psmrbqwpz.byzaavckr();
                return this.motivoDescuentoField;
            }
            set {
                psmrbqwpz.byzaavckr();
                this.motivoDescuentoField = value;
                this.RaisePropertyChanged("motivoDescuento");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TipoCambio {
            get {
                ttrcocyxm.eyqkfoygr();
                return this.tipoCambioField;
            }
            set {
                wzqraoatv.wybiolczu();
                this.tipoCambioField = value;
                this.RaisePropertyChanged("TipoCambio");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Moneda {
            get {
                rekmzasgn.udkebynkd();
                return this.monedaField;
            }
            set {
                opcrgkgyv.xtzdsstdo();
                this.monedaField = value;
                this.RaisePropertyChanged("Moneda");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal total {
            get {
                eqdcklpne.uirovmilb();
                return this.totalField;
            }
            set {
                notoqzzpp.qlolualcf();
                this.totalField = value;
                this.RaisePropertyChanged("total");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ComprobanteTipoDeComprobante1 tipoDeComprobante {
            get {
                ecrekmrqy.tqslgemjg();
                return this.tipoDeComprobanteField;
            }
            set {
                moddsyrvu.udismjcib();
                this.tipoDeComprobanteField = value;
                this.RaisePropertyChanged("tipoDeComprobante");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string metodoDePago {
            get {
                rekmzasgn.udkebynkd();
                return this.metodoDePagoField;
            }
            set {
                vzkseilpc.qmiidvaao();
                this.metodoDePagoField = value;
                this.RaisePropertyChanged("metodoDePago");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LugarExpedicion {
            get {
                usnelswvk.dwdqavfbv();
                return this.lugarExpedicionField;
            }
            set {
                rtuafpewd.nnnuluwvr();
                this.lugarExpedicionField = value;
                this.RaisePropertyChanged("LugarExpedicion");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NumCtaPago {
            get {
                oummzsjoq.rfmdjyhmx();
                return this.numCtaPagoField;
            }
            set {
                usnelswvk.dwdqavfbv();
                this.numCtaPagoField = value;
                this.RaisePropertyChanged("NumCtaPago");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FolioFiscalOrig {
            get {
                errgofazi.ezuqrekrt();
                return this.folioFiscalOrigField;
            }
            set {
                notoqzzpp.qlolualcf();
                this.folioFiscalOrigField = value;
                this.RaisePropertyChanged("FolioFiscalOrig");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SerieFolioFiscalOrig {
            get {
                juhukpkjw.izseusfro();
                return this.serieFolioFiscalOrigField;
            }
            set {
                uikqrnebe.ugzaslmyv();
                this.serieFolioFiscalOrigField = value;
                this.RaisePropertyChanged("SerieFolioFiscalOrig");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime FechaFolioFiscalOrig {
            get {
                cjovpinzy.ivaeiqdwv();
                return this.fechaFolioFiscalOrigField;
            }
            set {
                xapeukzle.fjyofrazq();
                this.fechaFolioFiscalOrigField = value;
                this.RaisePropertyChanged("FechaFolioFiscalOrig");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FechaFolioFiscalOrigSpecified {
            get {
                errgofazi.ezuqrekrt();
                return this.fechaFolioFiscalOrigFieldSpecified;
            }
            set {
                cfrfrpdcb.dyupswzha();
                this.fechaFolioFiscalOrigFieldSpecified = value;
                this.RaisePropertyChanged("FechaFolioFiscalOrigSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MontoFolioFiscalOrig {
            get {
                jfiihmnnn.jokvxiwdo();
                return this.montoFolioFiscalOrigField;
            }
            set {
                ibntngvze.jackjundl();
                this.montoFolioFiscalOrigField = value;
                this.RaisePropertyChanged("MontoFolioFiscalOrig");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MontoFolioFiscalOrigSpecified {
            get {
                slqfflxmz.xigtujdeo();
                return this.montoFolioFiscalOrigFieldSpecified;
            }
            set {
                wpmmrmtzp.nifssasjt();
                this.montoFolioFiscalOrigFieldSpecified = value;
                this.RaisePropertyChanged("MontoFolioFiscalOrigSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                jfiihmnnn.jokvxiwdo();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                cjseghxnt.ezbnhptnt();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            yznkyrhxo.unrwlsyza();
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sat.gob.mx/cfd/2")]
    public class ComprobanteEmisor1 : object, System.ComponentModel.INotifyPropertyChanged {
        public ComprobanteEmisor1() {
            arcggtqxi.fxfbkbjbx();
        }

        private t_UbicacionFiscal1 domicilioFiscalField;

        private t_Ubicacion1 expedidoEnField;

        private ComprobanteEmisorRegimenFiscal1[] regimenFiscalField;

        private string rfcField;

        private string nombreField;

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public t_UbicacionFiscal1 DomicilioFiscal {
            get {
                njvoryuei.wwcxrviah();
                return this.domicilioFiscalField;
            }
            set {
                vazeiucwz.wbbiqhfob();
                this.domicilioFiscalField = value;
                this.RaisePropertyChanged("DomicilioFiscal");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public t_Ubicacion1 ExpedidoEn {
            get {
                rekmzasgn.udkebynkd();
                return this.expedidoEnField;
            }
            set {
                irmqembrm.cswljheyi();
                this.expedidoEnField = value;
                this.RaisePropertyChanged("ExpedidoEn");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RegimenFiscal", Order=2)]
        public ComprobanteEmisorRegimenFiscal1[] RegimenFiscal {
            get {
                omxtfviet.saizsjddg();
                return this.regimenFiscalField;
            }
            set {
                hixujmvev.qexzimqoc();
                this.regimenFiscalField = value;
                this.RaisePropertyChanged("RegimenFiscal");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rfc {
            get {
                zkiokodxp.fyzakfbcz();
                return this.rfcField;
            }
            set {
                qfyfntgfu.xkkfunapm();
                this.rfcField = value;
                this.RaisePropertyChanged("rfc");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nombre {
            get {
                fatnznvct.bnqkvloln();
                return this.nombreField;
            }
            set {
                moddsyrvu.udismjcib();
                this.nombreField = value;
                this.RaisePropertyChanged("nombre");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                wpmmrmtzp.nifssasjt();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                pburjniky.bxkfjlhhi();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sat.gob.mx/cfd/2")]
    public class ComprobanteEmisorRegimenFiscal1 : object, System.ComponentModel.INotifyPropertyChanged {
        public ComprobanteEmisorRegimenFiscal1() {
            lciewxznk.rfzwiumym();
        }

        private string regimenField;

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Regimen {
            get {
                uikqrnebe.ugzaslmyv();
                return this.regimenField;
            }
            set {
                ibntngvze.jackjundl();
                this.regimenField = value;
                this.RaisePropertyChanged("Regimen");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                uikqrnebe.ugzaslmyv();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                zmdjnygvs.zenthesde();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            wcpspxugn.ivpcqmowl();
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sat.gob.mx/cfd/2")]
    public class ComprobanteReceptor1 : object, System.ComponentModel.INotifyPropertyChanged {
        public ComprobanteReceptor1() {
            taxrfowvq.edlkivcug();
        }

        private t_Ubicacion1 domicilioField;

        private string rfcField;

        private string nombreField;

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public t_Ubicacion1 Domicilio {
            get {
                voalpkdmw.xpsvzfeng();
                return this.domicilioField;
            }
            set {
                ofzpvxulh.ygallpfnl();
                this.domicilioField = value;
                this.RaisePropertyChanged("Domicilio");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rfc {
            get {
                voalpkdmw.xpsvzfeng();
                return this.rfcField;
            }
            set {
                rekmzasgn.udkebynkd();
                this.rfcField = value;
                this.RaisePropertyChanged("rfc");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string nombre {
            get {
                oummzsjoq.rfmdjyhmx();
                return this.nombreField;
            }
            set {
                jzrqxtpmm.xpmiqqtkw();
                this.nombreField = value;
                this.RaisePropertyChanged("nombre");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                izbxljrzh.yxelzzczv();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                ibntngvze.jackjundl();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            errgofazi.ezuqrekrt();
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sat.gob.mx/cfd/2")]
    public class ArrayOfComprobanteConceptoConcepto1 : object, System.ComponentModel.INotifyPropertyChanged {
        public ArrayOfComprobanteConceptoConcepto1() {
            uyszjtayn.alyiyunsk();
        }

        private t_InformacionAduanera1[] informacionAduaneraField;

        private ArrayOfComprobanteConceptoConceptoComplementoConcepto1 complementoConceptoField;

        private ArrayOfComprobanteConceptoConceptoCuentaPredial1 cuentaPredialField;

        private ArrayOfComprobanteConceptoConceptoParte1[] parteField;

        private decimal cantidadField;

        private string unidadField;

        private string noIdentificacionField;

        private string descripcionField;

        private decimal valorUnitarioField;

        private decimal importeField;

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        [System.Xml.Serialization.XmlElementAttribute("InformacionAduanera", Order=0)]
        public t_InformacionAduanera1[] InformacionAduanera {
            get {
                voalpkdmw.xpsvzfeng();
                return this.informacionAduaneraField;
            }
            set {
                uyszjtayn.alyiyunsk();
                this.informacionAduaneraField = value;
                this.RaisePropertyChanged("InformacionAduanera");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ArrayOfComprobanteConceptoConceptoComplementoConcepto1 ComplementoConcepto {
            get {
                bhtfbtuvu.ljwoeeozm();
                return this.complementoConceptoField;
            }
            set {
                jfaxoowix.tktxquljn();
                this.complementoConceptoField = value;
                this.RaisePropertyChanged("ComplementoConcepto");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ArrayOfComprobanteConceptoConceptoCuentaPredial1 CuentaPredial {
            get {
                twpoftxum.oambgdnbn();
                return this.cuentaPredialField;
            }
            set {
                lxmaymwbv.raincmask();
                this.cuentaPredialField = value;
                this.RaisePropertyChanged("CuentaPredial");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Parte", Order=3)]
        public ArrayOfComprobanteConceptoConceptoParte1[] Parte {
            get {
                wffpfyocs.tvmopbwlz();
                return this.parteField;
            }
            set {
                atpqeqhmx.qihrhybms();
                this.parteField = value;
                this.RaisePropertyChanged("Parte");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal cantidad {
            get {
                vzkseilpc.qmiidvaao();
                return this.cantidadField;
            }
            set {
                ltvfknslw.ocfxspdbz();
                this.cantidadField = value;
                this.RaisePropertyChanged("cantidad");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unidad {
            get {
                lpswvmegv.dyigjmirz();
                return this.unidadField;
            }
            set {
                afbwqxcew.bexhazcjh();
                this.unidadField = value;
                this.RaisePropertyChanged("unidad");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noIdentificacion {
            get {
                hsugeqpad.bnxkvvbih();
                return this.noIdentificacionField;
            }
            set {
                usnelswvk.dwdqavfbv();
                this.noIdentificacionField = value;
                this.RaisePropertyChanged("noIdentificacion");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string descripcion {
            get {
                iuxqnzium.qjseinirz();
                return this.descripcionField;
            }
            set {
                rtqjlhenw.yrfexynqr();
                this.descripcionField = value;
                this.RaisePropertyChanged("descripcion");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal valorUnitario {
            get {
                izbxljrzh.yxelzzczv();
                return this.valorUnitarioField;
            }
            set {
                krepwdiok.khiosmdhq();
                this.valorUnitarioField = value;
                this.RaisePropertyChanged("valorUnitario");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal importe {
            get {
                lifblecri.bjrwvwquk();
                return this.importeField;
            }
            set {
                ibntngvze.jackjundl();
                this.importeField = value;
                this.RaisePropertyChanged("importe");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                omxtfviet.saizsjddg();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                zkiokodxp.fyzakfbcz();
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            cjovpinzy.ivaeiqdwv();
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedHandler;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
