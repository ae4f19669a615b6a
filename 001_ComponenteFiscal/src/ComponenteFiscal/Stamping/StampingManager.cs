/*
 * Runs one stamping request and turns the outcome into a StampingResult. It validates the
 * configuration, finds the Document entry that matches the XML's root element, runs the first
 * registered client with that entry's XSLT file, and copies the TFD, its string and the balance
 * and extra information into the result. Any exception after validation goes to setError, which
 * marks the result as Error. A missing configuration, connection or license instead throws code
 * 126 to the caller.
 */
using ComponenteFiscal.Domain;
using ComponenteFiscal.Interfaces;
using ComponenteFiscal.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Net;

namespace ComponenteFiscal.Stamping
{
    class StampingManager : IStamping
    {
        /// <summary>
        /// Rebuilt at the start of each StampDocument call; setError writes into it, so it must
        /// exist before setError runs.
        /// </summary>
        StampingResult r1;
        string xmlstr;
        List<string> errors;
        IStampingClient client;
        List<IStampingClient> clients;
        public StampingManager()
        {
            clients = new List<IStampingClient> { new StampingClient_3_2() };
        }
        public StampingResult StampDocument(StampingConfiguration configuration, Documents documentConfiguration)
        {
            r1 = new StampingResult { result = new ActionResult() };
            // SenderConfig is not checked here; if it is null the failure happens inside the try
            // and comes back as an error result.
            if (configuration == null || configuration.Connection == null || configuration.LicenseConfig == null)
            {
                throw new InternalException("La configuración necesaria para efectuar el Timbrado no se ha ingresado.", 126);
            }
            try
            {

                // Replaces the process-wide callback on each call; from then on every HTTPS
                // connection in the process accepts a server certificate only when there are no
                // SSL policy errors.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((object parent, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; });

                Document doc = SchemaConfig.getDocumentByName(new XmlUtil().getRootElementName(configuration.SenderConfig.XmlDocument), documentConfiguration);
                if (doc == null)
                {
                    throw new InternalException("No se ha configurado el Documento según el XML ingresado.", 150);
                }
                client = clients.First();
                client.GetStamp(configuration, doc.XSLTfile);
                r1.tfd = client.TFD;
                r1.informacionAdicional = client.InformacionAdicional;
                r1.informacionSaldo = client.InformacionSaldo;
                r1.tfdString = client.StrTFD;
                // Success is set only after every copy above has finished; an exception before
                // this leaves the status to setError.
                r1.result.Status = Domain.Status.Success;
                xmlstr = client.Xml;
            }
            catch (Exception ex) { setError(ex); }
            return r1;
        }
        void setError(Exception error, string message = "")
        {
            if (errors == null)
            {
                errors = new List<string>();
            }
            r1.result.Status = Domain.Status.Error;
            // FaultException is matched by type name. Its detail element's text becomes the
            // message, and if reading the detail fails the message stays as passed in.
            if (error.GetType().Name.Contains("FaultException"))
            {
                try
                {
                    message = ((System.ServiceModel.FaultException)(object)error).CreateMessageFault().GetDetail<System.Xml.XmlElement>().InnerText;
                }
                catch (Exception) { }
            }
            // For SOAP exceptions the Detail node's text becomes the message; a failed cast or a
            // null Detail leaves the message unchanged.
            if (error.GetType().Name.Contains("Soap"))
            {
                try
                {
                    message = ((System.Web.Services.Protocols.SoapException)(object)error).Detail.InnerText;
                }
                catch (Exception) { }
            }
            // With an inner exception the text is the inner exception's full ToString, then " | ",
            // then the outer message; without one it is only the outer message. For example:
            // "Exception: <inner> | <outer>. | Message: <detail>".
            r1.result.Error = new Domain.Error { Message = string.Format("Exception: {0}. | Message: {1}", error != null ? (error.InnerException != null ? (error.InnerException != null ? error.InnerException.ToString() + " | " + error.Message : error.Message) : error.Message) : "NO_EXCEPTION", message) };
        }
    }

}
