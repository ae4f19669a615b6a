/*
 * Sends cancellation metadata for a company's documents as a JSON PUT to a storage REST endpoint.
 * setMetadata turns each CancelDocEntity into a DocumentMetaEntity with a cancel date, a fixed
 * "Cancelado" status and a cancel status label, and skips entries whose uuid begins with "000". It
 * wraps the results in a ListDocMetaEntity for GeneralRest to send. Failures come back as a
 * returned string instead of being thrown.
 */
using System;
using System.Collections.Generic;
using ConfigurationManagement;
using DSLCommon.Rest;
using System.Net;
using Importador_Documentos.RestServices.Entities;

namespace Importador_Documentos.RestServices
{
    public class RestServicesLayer
    {
        public string setMetadata(string guidCompany, List<CancelDocEntity> docs)
        {
            try
            {
                // The company GUID is the last path segment, and the base URL is read from
                // configuration on every call.
                GeneralRest rest = new GeneralRest(getSaciURL() + "storageRestServices/addapi/servicios/metadata/" + guidCompany);
                rest.request.Timeout = 3000;
                rest.request.Method = "PUT";
                rest.request.ContentType = "application/json";
                rest.request.ContentLength = 0;


                ListDocMetaEntity lstDocs = new ListDocMetaEntity();
                lstDocs.data = new List<DocumentMetaEntity>();
                for (int i = 0; i < docs.Count; i++)
                {
                    DocumentMetaEntity entDoc = new DocumentMetaEntity();
                    entDoc.guiddocument = docs[i].guidDocument;
                    DateTime dt = DateTime.Parse(docs[i].cancelDate);
                    // Skipped documents are left out of the payload, so the list sent can be
                    // shorter than docs or even empty.
                    if (!isStampingDemo(docs[i].uuid))
                    {
                        entDoc.metadata = new List<MetaEntity>();
                        // The cancel date is parsed with the current culture and rewritten with an
                        // unpadded hour, so nine in the morning becomes 9:05:00 rather than
                        // 09:05:00.
                        entDoc.metadata.Add(getAttrMetadata("CancelDate", dt.ToString("yyyy-MM-dd H:mm:ss")));
                        entDoc.metadata.Add(getAttrMetadata("MetadataEstatusApp", "Cancelado"));
                        entDoc.metadata.Add(getAttrMetadata("CancelStatus", getCancelStatus(docs[i].cancelStatus)));
                        lstDocs.data.Add(entDoc);
                    }
                }



                // The response text is returned as is. A WebException yields "400", and any other
                // exception, including a failed date parse, yields an empty string.
                return rest.getRestString(lstDocs);
            }
            catch (WebException)
            {
                return "400";
            }
            catch (Exception)
            {
                return "";
            }
        }
        private MetaEntity getAttrMetadata(String field, String value)
        {
            MetaEntity entMetadata = new MetaEntity();
            entMetadata.Field = field;
            entMetadata.Value = value;

            return entMetadata;
        }
        private string getSaciURL()
        {
            IConfigurationManagement configManagment = new Config();
            // UseSSL must hold text that Convert.ToBoolean accepts. False picks SaciEndPoint and
            // true picks SaciEndPointSSL.
            if (!Convert.ToBoolean(configManagment.GetValueToString("ConfigurationClient", "SaciClient", "UseSSL")))
            {
                return configManagment.GetValueToString("ConfigurationClient", "SaciClient", "SaciEndPoint");
            }
            else
            {
                return configManagment.GetValueToString("ConfigurationClient", "SaciClient", "SaciEndPointSSL");
            }
        }
        private string getCancelStatus(string cancelStatus)
        {
            string status = "";
            // Codes "2", "3" and "4" map to fixed labels. Any other code, including null, gives an
            // empty label.
            switch (cancelStatus)
            {
                case "2":
                    status = "Plazo Vencido";
                    break;
                case "3":
                    status = "Sin Aceptación";
                    break;
                case "4":
                    status = "Con Aceptación";
                    break;
                default:
                    break;
            }
            return status;
        }
        private bool isStampingDemo(String uuid)
        {
            return uuid.Substring(0, 3).Equals("000");
        }
    }
}
