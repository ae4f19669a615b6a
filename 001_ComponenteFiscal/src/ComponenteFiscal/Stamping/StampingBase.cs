/*
 * Holds the state shared by stamping clients; the public properties only read fields that the
 * subclass's GetStamp_ fills in. GetStamp stores the XSLT path before calling GetStamp_, so the
 * subclass can use it when it builds the original string. getDocSign signs originalStr with the
 * sender's certificate, key and password when SignXml is set, and otherwise returns an empty
 * string. It reads stampingConfiguration and originalStr, so both must be set before it is called.
 */
using ComponenteFiscal.Domain;
using ComponenteFiscal.Domain.Schemas;
using ComponenteFiscal.Interfaces;
using ComponenteFiscal.Sign;

namespace ComponenteFiscal.Stamping
{
    abstract class StampingBase : IStampingClient, IComparer
    {
        internal string originalStr, xmlstr, tfdStr, informacionSaldo, informacionAdicional;
        internal string xsltPath;
        internal TimbreFiscalDigital tfd;
        internal StampingConfiguration stampingConfiguration;
        public string Xml { get { return xmlstr; } }
        public string StrTFD { get { return tfdStr; } }
        public string OriginalString { get { return originalStr; } }
        public TimbreFiscalDigital TFD { get { return tfd; } }
        public string InformacionSaldo { get { return informacionSaldo; } }
        public string InformacionAdicional { get { return informacionAdicional; } }
        public bool IsValue(string value)
        {
            return _isValue(value);
        }
        public abstract bool _isValue(string value);

        public abstract void GetStamp_(StampingConfiguration configuration);

        public void GetStamp(StampingConfiguration configuration, string xsltPath)
        {
            this.xsltPath = xsltPath;
            GetStamp_(configuration);
        }

        public string getDocSign()
        {
            string sign = string.Empty;

            if (stampingConfiguration.SenderConfig.SignXml)
            {
                // A new SignFactory is made on each call, so the signer name is read from the
                // SignerEntity app setting every time.
                sign = new SignFactory().Sign(stampingConfiguration.SenderConfig.cerBytes, stampingConfiguration.SenderConfig.keyBytes, stampingConfiguration.SenderConfig.Password, originalStr);
            }

            return sign;
        }
    }
}
