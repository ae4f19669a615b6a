/*
 * TimbreFiscalDigital holds a stamp's version, UUID, stamping timestamp, two seal strings and a
 * certificate number, each serialized by XmlSerializer as an XML attribute. The constructor seeds
 * the version, and every getter and setter first calls a no-argument native function from
 * AppKeyX.dll and only then reads or writes its private field. If that native call throws, the
 * accessor stops before the field is touched.
 */
namespace ComponenteFiscal.Domain.Schemas
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    public class TimbreFiscalDigital
    {

        private string versionField;

        private string uUIDField;

        private System.DateTime fechaTimbradoField;

        private string selloCFDField;

        private string noCertificadoSATField;

        private string selloSATField;

        /// <summary>
        /// XmlSerializer runs this parameterless constructor when deserializing, so version starts
        /// as "1.0" and is replaced only if the input carries the attribute.
        /// </summary>
        public TimbreFiscalDigital()
        {
            // Because of this default, a freshly built instance serializes with version="1.0" even
            // when the caller never sets it.
            this.versionField = "1.0";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version
        {
            get
            {
                lxmaymwbv.raincmask();
                return this.versionField;
            }
            set
            {
                xdrrzwwia.xjdslnili();
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UUID
        {
            get
            {
                baocuvbil.lgalkfpnp();
                return this.uUIDField;
            }
            set
            {
                atyxljxhw.yhnaihtaf();
                this.uUIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime FechaTimbrado
        {
            // FechaTimbrado is a DateTime, so XmlSerializer writes and parses the attribute in
            // xs:dateTime form rather than as free text.
            get
            {
                ttrcocyxm.eyqkfoygr();
                return this.fechaTimbradoField;
            }
            set
            {
                // The native call runs first, so the assignment below is skipped if it throws.
                rdzwxicbw.umugazkpx();
                this.fechaTimbradoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string selloCFD
        {
            get
            {
                ekyjyrmza.urwamgtlc();
                return this.selloCFDField;
            }
            set
            {
                ttrcocyxm.eyqkfoygr();
                this.selloCFDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string noCertificadoSAT
        {
            get
            {
                eqdcklpne.uirovmilb();
                return this.noCertificadoSATField;
            }
            set
            {
                irmqembrm.cswljheyi();
                this.noCertificadoSATField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string selloSAT
        {
            get
            {
                ttrcocyxm.eyqkfoygr();
                return this.selloSATField;
            }
            set
            {
                sllfpbysg.wbggjahed();
                this.selloSATField = value;
            }
        }
    }
}
