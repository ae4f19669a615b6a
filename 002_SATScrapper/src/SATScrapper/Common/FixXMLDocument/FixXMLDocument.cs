using System;
using System.Text;
using System.Xml;
using SyvaTec.Utils;

namespace SATScrapper.Common.FixXMLDocument
{
    /// <summary>
    /// Trims trailing and leading spaces from the tax and document-type values that the portal
    /// rejects when they are padded.
    /// </summary>
    public class FixXMLDocument
    {
        private static StringBuilder detailMessages;

        /// <summary>
        /// 
        ///(Corrección) Se reportaron CFDI' s con claves de Impuestos y TipoDeComprobante que tienen espacios al final de la cadena dando 
        ///como resultado fallas al momento de consultar en SAT,(y en ocasiones también para mostrar en un visor de XML , estos CFTD' s con los espacios no eran 
        ///validos en SAT y si eran mostrados en visor de XML/CFDI ) por tal motivo se ha agregado una pequeña corrección al código que se utiliza para completar y 
        ///validar el CFDI ( tomando como punto de inicio la función LTSAT.ProcesaBoveda() ), de tal manera que para estos 3 campos se hace una pequeña validación más 
        ///y se eliminan espacios insignificantes al final , de esta manera logramos que el CFDI no sea afectado por este pequeño error introducido en nuestro propio 
        ///código.
        /// 
        /// </summary>
        public static string fixCFDEnums(string xmlString)
        {
            // Any parse or processing failure returns the input unchanged, so callers always get a
            // string back, either fixed or original.
            string returnedXMLString = "";
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xmlString);
                xmlDocument = fixCFDEnums(xmlDocument);
                returnedXMLString = xmlDocument.OuterXml;
            }
            catch (System.Exception ex2)
            {
                ExceptionManager.ManageException(ex2, "fixCFDEnums", "");
                return xmlString;
            }

            return returnedXMLString;
        }

        /// <summary>
        /// The document is changed in place and the same instance is returned. The paths match by
        /// local-name, so any namespace prefix works, but the attribute names impuesto and
        /// tipoDeComprobante must match exactly, lowercase included. Documents that use other
        /// casing, or nodes that do not exist, are left untouched without error.
        /// </summary>
        public static XmlDocument fixCFDEnums(XmlDocument xmlDocument)
        {
            XmlNodeList xmlNodeList = xmlDocument.SelectNodes("/*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado']/@impuesto");
            foreach (XmlNode item in xmlNodeList)
            {
                item.Value = item.Value.Trim();
            }
            XmlNodeList xmlNodeList2 = xmlDocument.SelectNodes("/*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Retenciones']/*[local-name()='Retencion']/@impuesto");
            foreach (XmlNode item2 in xmlNodeList2)
            {
                item2.Value = item2.Value.Trim();
            }
            XmlNodeList xmlNodeList3 = xmlDocument.SelectNodes("/*[local-name()='Comprobante']/@tipoDeComprobante");
            foreach (XmlNode item3 in xmlNodeList3)
            {
                item3.Value = item3.Value.Trim();
            }
            return xmlDocument;
        }
    }
}
