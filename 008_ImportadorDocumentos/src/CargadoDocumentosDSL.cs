/*
 * Sends a list of documents to a remote stamping service and logs the ones it reports as
 * duplicates. Carga_Documentos writes the list to a temporary file and queues it with a status. It
 * then polls the queue every ten seconds, passing the percentage to a BackgroundWorker, until the
 * queue leaves the Working state. The result is read in chunks from a session store under the
 * fixed session "Queue", unwrapped by Deserialize into a JSON string and parsed into
 * ValidationDocument items. Any failure sets Globales.gError, logs the exception and cancels the
 * worker.
 */
using DSLCommon;
using DSLCommon.Utilities;
using Newtonsoft.Json;
using SaciEntities.Sessions;
using SaciReferences.FiscalServices;
using IxreNex.ADD.SessionServiceReference;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;

namespace Importador_Documentos
{
    class CargadoDocumentosDSL
    {
        public CargadoDocumentosDSL() { }

        /// <summary>
        /// Blocks the calling thread in Thread.Sleep for the whole polling phase; aSession is used
        /// both for the stamping calls and for the periodic GetSession call.
        /// </summary>
        public void Carga_Documentos(BackgroundWorker aWorker, string aSession, List<UploadDocument> aLista, string aStatus)
        {
            try
            {
                //Validamos que la lista que se envíe no venga vacía.
                if (aLista.Count == 0) return;

                //Variables contadoras.
                int renewCounter = 0;

                //Creación de clientes Wcf.
                StampServiceClient ssc = new StampServiceClient();
                SaciEntities.Sessions.Session session = new SaciEntities.Sessions.Session();
                session.guid = aSession;
                SessionServicesClient ssClient = new SessionServicesClient();

                //Crear un archivo temporal que serializa la lista de objetos a enviar
                string pathFileList = Path.GetTempFileName();
                // Only the path, not the list itself, is passed to SetDocumentsWithStatus below.
                new FileUtils("", pathFileList).WriteBinary(aLista);

                //Se encola el envío de los documentos.
                string guidQueue = ssc.SetDocumentsWithStatus(aSession, pathFileList, aStatus);
                //Se obtiene el progreso de la cola
                QueueProgress progress = ssc.GetProgressSetDocuments(aSession, guidQueue);
                // The first progress call above sets the starting state, so a queue that is
                // already past Working skips polling and sends no progress report.
                while (progress.Status == StatusQueue.Working)
                {
                    try
                    {
                        // If this call throws, the catch below skips the report and progress keeps
                        // its previous value, so polling simply continues.
                        progress = ssc.GetProgressSetDocuments(aSession, guidQueue);

                        Thread.Sleep(10000);
                        aWorker.ReportProgress(progress.Percentage);
                    }
                    catch
                    {
                        Thread.Sleep(10000);
                    }

                    renewCounter++;

                    // With a 10-second sleep on each pass, 30 passes means about five minutes
                    // between GetSession calls on the caller's session.
                    if (renewCounter == 30)
                    {
                        ssClient.GetSession(session);
                        renewCounter = 0;
                    }
                }

                string resultado = ssc.SetDocuments_out(guidQueue);

                //Verificamos cuales ya se encuentran con el proceso realizado

                SaciEntities.Sessions.Session sessCola = new SaciEntities.Sessions.Session();
                // Results are looked up under a separate session guid, "Queue", keyed by the queue
                // guid, not under the caller's session.
                sessCola.guid = "Queue";

                int lenght = ssClient.GetValueLength(sessCola, progress.GuidQueue);
                if (lenght > 0)
                {
                    // The chunk count is the ceiling of length/4096. For 10000, lento is about
                    // 2.44, len starts at 2 and the nonzero fraction raises it to 3. For exactly
                    // 8192 it stays at 2.
                    decimal lento = Convert.ToDecimal(lenght) / 4096;
                    int len = (int)lento;
                    if ((lento % 1) != 0) { len++; }
                    StringBuilder sb = new StringBuilder();
                    // Chunk indexes are 1-based and appended in order to rebuild the whole stored
                    // value.
                    for (int i = 1; i <= len; i++)
                    {
                        sb.Append(ssClient.GetValueExt(sessCola, progress.GuidQueue, i));
                    }

                    // The stored value is a DataContract-serialized string whose content is JSON,
                    // hence the two decoding steps.
                    List<ValidationDocument> arr = JsonConvert.DeserializeObject<List<ValidationDocument>>(Deserialize<string>(sb.ToString()));

                    for (int i = 0; i < arr.Count; i++)
                    {
                        if (arr[i].Result.IsDuplicated)
                        {
                            string textoDuplicado;

                            textoDuplicado = "\r\nEl documento Serie = " + arr[i].Result.Serial + ", Folio = " + arr[i].Result.Number + ", Fecha = " + arr[i].Result.DateIssue + " ya se encuentra en el ADD";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, textoDuplicado);

                            // Only duplicated results are logged and counted; other results are
                            // not examined here.
                            Globales.gNumDocumNoCargados++;
                        }
                    }
                }
                // The stored result is removed after reading; this is reached only if nothing
                // above threw.
                ssClient.RemoveValue(sessCola.guid, progress.GuidQueue);
            }
            catch (Exception ex)
            {
                Globales.gError = "Error en el proceso de carga de documentos";
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, ex.ToString());
                aWorker.CancelAsync();
            }
        }

        #region Funciones necesarias para el envio de documentos CNX
        //Estos códigos manejan el serializado de las listas a enviar al wcf.
        public string Serialize<T>(T obj)
        {
            // Uses the runtime type of obj, whereas Deserialize uses the declared T.
            DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
            using (StringWriter f = new StringWriter())
            {
                using (XmlTextWriter k = new XmlTextWriter(f))
                {
                    serializer.WriteObject(k, obj);
                    return f.ToString();
                }
            }
        }

        public T Deserialize<T>(string serialized)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (StringReader sr = new StringReader(serialized))
            {
                using (XmlTextReader xr = new XmlTextReader(sr))
                {
                    return (T)serializer.ReadObject(xr);
                }
            }
        }
        #endregion
    }
}
