/*
 * Wraps a digital-storage web service and a login service so that documents can be imported. The
 * constructor reads the configuration once and copies the base address into a static field. The
 * static Validate and GetCompanies methods read that field, so an ADDManager instance must be
 * created before either of them is called. ImportByOne turns each document's XML into a metadata
 * envelope and writes it to a temp folder, then reads it back as Base64 and indexes it only when a
 * UUID search finds no existing hit. It raises a progress event after each document. createSession
 * logs in with the configured credentials and stores a per-company session object on the session
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SyvaTec.Common;
using System.IO;
using System.Xml;
using System.ServiceModel;
using SaciEntities.Sessions.Etc;
using SaciEntities.Sessions;
using SyvaTec.Common.ConfigSACI;

namespace SyvaTec.Web
{
    public class ADDManager
    {
        /// <summary>
        /// Holds the service base address plus the login name and password that createSession uses.
        /// It is created in the constructor.
        /// </summary>
        ConfigurationManagementLocal cm;

        /// <summary>
        /// This field is static, so each new ADDManager overwrites it with its own configuration's
        /// address. ImportByOne reads cm.endpoint directly instead of this field.
        /// </summary>
        static String endpoint;
        #region events

        // this delegate type will be used for the
        // event handler. As you can see it requires
        // an object and ProgressEventArgs
        public delegate void ImportProgressHandler(object sender, ProgressEventArgs args);

        // a class to store the event args (derived from EventArgs)
        public class ProgressEventArgs : EventArgs
        {
            /// <summary>
            /// Carries the value given to RaiseImportProgressEvent unchanged; ImportByOne always
            /// sends 15.
            /// </summary>
            public int Progress;

            public ProgressEventArgs(int progress)
            {
                Progress = progress;
            }
        }

        // an instance of this event handler type
        public event ImportProgressHandler OnImportProgress;
        #endregion

        #region Constants
        private const int k_CampoNombre_Mgw00001 = 1;
        private const int k_CampoRuta_Mgw00001 = 2;
        private const int k_CampoIdEmpresa_Param = 0;
        private const int k_CampoRFCEmpresa_Param = 1;

        private const int k_AdminPAQ = 1;
        private const int k_Comercial = 2;
        private const int k_Britevex_SDK = 3;
        private const int k_Britevex_SDKVersion = 4;
        private const double k_Britevex_SDKVersionCompatible = 7.3;
        private const int k_Facturacion = 5;
        private const int k_FacturaElectronica = 6;


        private const string k_Nombre_Archivo_Bit = "Importar_Secudoc_";
        private const string k_Archivo_Registros = "Registros.xml";

        private const int k_Mensaje_Limpiar = 0;
        private const int k_Mensaje_Error = 1;
        private const int k_Mensaje_Advertencia = 2;

        private const int k_VueltaCargados = 500;
        #endregion

        #region Constructors
        /// <summary>
        /// Inicializa nueva instancia de la clase
        /// </summary>
        public ADDManager()
        {
            cm = new ConfigurationManagementLocal();

            endpoint = cm.endpoint;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Progreso de importación ADD
        /// </summary>
        /// <param name="progress">Porcentaje de avance</param>
        public void RaiseImportProgressEvent(int progress)
        {
            // The null check prevents a NullReferenceException when no handler has subscribed to
            // OnImportProgress; in that case the call does nothing.
            bool bOnEvent = OnImportProgress != null;
            if (bOnEvent)
            {
                OnImportProgress(this, new ProgressEventArgs(progress));
            }
        }


        /// <summary>
        /// Logs in first because the ObSession needs the guid that the Login response carries. The
        /// object Login returns replaces the local session, so the Session returned here is the
        /// logged-in one. The company UUID goes into ControlTagSaci.GuidDSL, and the object is
        /// stored on the session service under the key "ObSession".
        /// </summary>
        public Session createSession(string uuidCompany)
        {
            Session s = new Session();
            s.user = new User();
            s.aplication = new Aplication();

            SyvaTec.Web.SecurityService.SecurityServicesClient sec = new SyvaTec.Web.SecurityService.SecurityServicesClient();
            s.user.name = cm.name;
            s.user.password = cm.pass;
            s = sec.Login(s);

            ObSession ojbetoSesion = new SaciEntities.Sessions.Etc.ObSession();
            ojbetoSesion.ControlTagSaci = new SaciEntities.Sessions.Etc.ControlTagSaci();
            ojbetoSesion.ControlTagSaci.GuidDSL = uuidCompany;
            ojbetoSesion.Guid = s.guid;
            ojbetoSesion.User = s.user.name;
            SyvaTec.Web.SessionsServices.SessionServicesClient x = new SyvaTec.Web.SessionsServices.SessionServicesClient();
            x.SetValueObSession(s, "ObSession", ojbetoSesion);
            return s;
        }

        /// <summary>
        /// Importación por documento
        /// </summary>
        /// <param name="documents">Documentos a importar</param>
        /// <param name="indexName">Nombre del índice</param>
        public List<Document> ImportByOne(List<Document> documents, String indexName)
        {
            // Every envelope goes to one fixed TEMPXML folder under the user temp path.
            // CreateDirectory does nothing if the folder already exists, so repeated imports reuse
            // it.
            String path = Path.Combine(Path.GetTempPath(), "TEMPXML");
            System.IO.Directory.CreateDirectory(path);

            // The target address is built once from this instance's configuration and then
            // assigned to each per-document client below.
            Uri targetEndPoint = new Uri(cm.endpoint + "/digitalstorage");
            foreach (Document document in documents)
            {
                try
                {
                    // SE GENERA EL METADATA DE DOCUMENTO XML
                    XmlElement xmlBody = DSLCommon.Serializer.GetXMLElement(document.XML);

                    // The hash is computed over the literal UTF-8 XML declaration joined to the
                    // element's OuterXml, not over document.XML itself.
                    String hash = DSLCommon.Util.GetHashCodeFromString("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xmlBody.OuterXml);

                    if (xmlBody != null)
                    {
                        // Wraps the parsed body as an uncompressed body-type document. Its
                        // serialized form becomes the Document element of the metadata below.
                        DSLCommon.Document temporal = new DSLCommon.Document();
                        temporal.Body = xmlBody;
                        temporal.Compressed = false;
                        temporal.Type = DSLCommon.DocumentType.ofBODY;

                        DSLCommon.Metadata metadataDocument = new DSLCommon.Metadata();
                        metadataDocument.Hash = hash;
                        metadataDocument.TimeStamp = DateTime.Now;
                        metadataDocument.Type = DSLCommon.MetadataType.mtBODY;
                        metadataDocument.GuidDocument = document.UUID;
                        metadataDocument.Document = DSLCommon.Serializer.GetXMLElement(DSLCommon.Serializer.SerializeObject(temporal));
                        metadataDocument.MetadataApp = new DSLCommon.MetadataMetadataApp();

                        List<XmlElement> list = new List<XmlElement>();
                        // A single IMPORT application parameter carries the mtEstatusSINREVISAR
                        // status, and its serialized value is the only element placed in
                        // MetadataApp.Any.
                        DSLCommon.MetadataAppParam x = new DSLCommon.MetadataAppParam();
                        x.AppType = DSLCommon.MetadataAppType.IMPORT;
                        x.ValueProperty = ((DSLCommon.MetadataEstatus)(DSLCommon.MetadataEstatus.mtEstatusSINREVISAR)).ToString();

                        list.Add(DSLCommon.Serializer.GetXMLElement(DSLCommon.Serializer.SerializeObject(x.Value, x.TypeValue)));
                        metadataDocument.MetadataApp.Any = list.ToArray();

                        string output = DSLCommon.Serializer.SerializeObject(metadataDocument);

                        UTF8Encoding encoding = new UTF8Encoding();
                        byte[] dataArray = encoding.GetBytes(output);

                        // The envelope is named after the document UUID: for example, UUID abc
                        // yields abc.xml in the TEMPXML folder. WriteAllText overwrites any
                        // earlier file with that name.
                        File.WriteAllText(Path.Combine(path, document.UUID + ".xml"), output);                        
                    }

                    // SE BUSCA EL DOCUMENTO 
                    String documentPath = Path.Combine(path, document.UUID + ".xml");
                    String fileName = Path.GetFileName(documentPath);
                    // The envelope is read back from disk and Base64-encoded as UTF-8, because
                    // IndexFile receives the file content as a Base64 string together with the
                    // file name.
                    StreamReader r = new StreamReader(documentPath);
                    String text = r.ReadToEnd();
                    r.Close();
                    String textBase64 = EncodeTo64UTF8(text);

                    // SE VAN A SUBIR AL ADD
                    SyvaTec.Web.DigitalStorageServices.DigitalStorageClient digitalStorageClient = new SyvaTec.Web.DigitalStorageServices.DigitalStorageClient();
                    try
                    {
                        digitalStorageClient.Endpoint.Address = new EndpointAddress(targetEndPoint);
                        int bytes = System.Text.Encoding.ASCII.GetByteCount(textBase64);
                        // The query takes the form "uuid:abc" with its quotes, for example.
                        // IndexFile runs only when the search reports zero hits, so importing the
                        // same UUID again does not index it a second time.
                        String query = "\"uuid:" + document.UUID + "\"";
                        SyvaTec.Web.DigitalStorageServices.QueryViewerRows rows = digitalStorageClient.SearchDocument(indexName, query);
                        if (rows.totalHits == 0)
                        {
                            digitalStorageClient.IndexFile(indexName, fileName, textBase64);
                        }
                    }
                    finally
                    {
                        // Close on a faulted channel throws. Catching that here and calling Abort
                        // releases the channel without letting the cleanup error escape from the
                        // finally block.
                        try
                        {
                            digitalStorageClient.Close();
                        }
                        catch
                        {
                            digitalStorageClient.Abort();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure for this document sets Uploaded to false, and the loop moves on
                    // to the next document. A successful upload leaves Uploaded as it was.
                    document.Uploaded = false;
                }
                catch
                {
                    document.Retrieved = false;
                }

                // The same value, 15, is raised after each document, whether it succeeded or
                // failed. The value does not grow with the number of documents processed.
                this.RaiseImportProgressEvent(15);
            }
            // The method returns the same list instance, with failed documents flagged in place.
            return documents;
        }

        /// <summary>
        /// Returns a three-way string: "1" when the index already holds a document with this UUID,
        /// "0" when the search finds none, and "X" when the search fails (the error is logged
        /// first). The Uri is built before the try block, so an exception from building it reaches
        /// the caller instead of producing "X".
        /// </summary>
        public static String Validate(String UUID, String indexName)
        {
            Uri targetEndPoint = new Uri(endpoint + "/digitalstorage");
            try
            {
                SyvaTec.Web.DigitalStorageServices.DigitalStorageClient digitalStorageClient = new SyvaTec.Web.DigitalStorageServices.DigitalStorageClient();
                digitalStorageClient.Endpoint.Address = new EndpointAddress(targetEndPoint);
                String query = "\"uuid:" + UUID + "\"";
                SyvaTec.Web.DigitalStorageServices.QueryViewerRows rows = digitalStorageClient.SearchDocument(indexName, query);
                if (rows.totalHits == 0)
                {
                    return "0";
                }
                return "1";
            }
            catch (Exception ex)
            {
                SyvaTec.Utils.ExceptionManager.ManageException(ex, "Validate", "");
                return "X";
            }
        }

        /// <summary>
        /// For example, "hi" becomes the bytes 0x68 0x69 and then "aGk=". ImportByOne uses this
        /// method on the envelope text.
        /// </summary>
        public String EncodeTo64UTF8(string m_enc)
        {
            byte[] bytes;

            bytes = System.Text.Encoding.UTF8.GetBytes(m_enc);
            string returnValue = Convert.ToBase64String(bytes);
            return returnValue;
        }

        /// <summary>
        /// Reads a DataContract XML string into T. With DtdProcessing.Prohibit set, the reader
        /// throws when the input contains a DTD, so such input fails instead of being parsed.
        /// </summary>
        public T Deserialize<T>(string serialized)
        {
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            using (var stringReader = new StringReader(serialized))
            using (var xmlTextReader = new XmlTextReader(stringReader))
            {
                xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                return (T)serializer.ReadObject(xmlTextReader);
            }
        }

        /// <summary>
        /// Obtiene las compañia
        /// </summary>
        public static SyvaTec.Web.DigitalStorageServices.IndexInfo GetCompanies()
        {
            // This instance is created up front so that a failed connection or call logs the
            // caught exception and returns this empty IndexInfo instead of null.
            SyvaTec.Web.DigitalStorageServices.IndexInfo list = new SyvaTec.Web.DigitalStorageServices.IndexInfo();
            Uri targetEndPoint;
            SyvaTec.Web.DigitalStorageServices.DigitalStorageClient digitalStorageClient;
            try
            {
                targetEndPoint = new Uri(endpoint + "/digitalstorage");
                // The address is logged before the client is created, so it is recorded even when
                // the call below fails.
                Logger.Write("Conectando con ADD en " + targetEndPoint);
                digitalStorageClient = new SyvaTec.Web.DigitalStorageServices.DigitalStorageClient();
                digitalStorageClient.Endpoint.Address = new EndpointAddress(targetEndPoint);
                list = digitalStorageClient.GetIndexInfosNumber(false);
            }
            catch (Exception ex)
            {
                SyvaTec.Utils.ExceptionManager.ManageException(ex, "GetCompanies", "");
            }
            return list;
        }
        #endregion
    }
}
