/*
 * XML serialization model of a digital fiscal stamp. Each of the seven properties is a plain
 * get/set wrapper over a backing field. XmlAttribute maps each one to an attribute of the same
 * name, so XmlSerializer reads and writes them as attributes of the element rather than as child
 * elements.
 */
using System;

namespace IxreNex.XmlDownload.Utilities
{
    public class TimbreFiscalDigital
    {
        private string versionField;
        private string uUIDField;
        private DateTime fechaTimbradoField;
        private string rfcProvCertifField;
        private string selloCFDField;
        private string noCertificadoSATField;
        private string selloSATField;

        [System.Xml.Serialization.XmlAttributeAttribute("Version")]
        public string Version
        {
            get { return versionField; }
            set { versionField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("UUID")]
        public string UUID
        {
            // UUID is held as a plain string, so its format isn't checked when read.
            get { return uUIDField; }
            set { uUIDField = value; }
        }

        /// <summary>
        /// Because this is a DateTime, XmlSerializer must parse the attribute as an xs:dateTime
        /// value; text that doesn't parse makes deserialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("FechaTimbrado")]
        public DateTime FechaTimbrado
        {
            get { return fechaTimbradoField; }
            set { fechaTimbradoField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("RfcProvCertif")]
        public string RfcProvCertif
        {
            get { return rfcProvCertifField; }
            set { rfcProvCertifField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("SelloCFD")]
        public string SelloCFD
        {
            get { return selloCFDField; }
            set { selloCFDField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("NoCertificadoSAT")]
        public string NoCertificadoSAT
        {
            get { return noCertificadoSATField; }
            set { noCertificadoSATField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("SelloSAT")]
        public string SelloSAT
        {
            get { return selloSATField; }
            set { selloSATField = value; }
        }
    }
}
