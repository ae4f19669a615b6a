using IxreNex.ADD.Client;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Abstractions.Orchestrator;
using System.Collections.Generic;
using System.Linq;
using System;
using SyvaTec.Add.Schemas;
using SyvaTec.Add.Schemas.AddDocument;
using System.Threading.Tasks;
using IxreNex.Models;

namespace IxreNex.XmlDownload
{
    /// <summary>
    /// Clase que se encarga de actualizar los metadatos de los documentos XML almacenados en ADD.
    /// </summary>
    public class XmlQueueUpdateADD
    {
        IStorageRestServiceOperations _storage;
        readonly IProcessManager _processManager;

        /// <summary>
        /// Constructor de la clase XmlQueueUpdadeADD.
        /// </summary>
        /// <param name="UUID">UUID de la empresa.</param>
        /// <param name="SACIEndpoint">Enpoint del servicio.</param>
        /// <param name="ProcessManager">Instancia del manejador de tareas asíncronas.</param>
        public XmlQueueUpdateADD(string UUID, string SACIEndpoint, IProcessManager ProcessManager)
        {
            _processManager = ProcessManager;
            // nameof yields the literal class name, so the service URL is the endpoint plus
            // "/storageRestServices"; renaming the class changes the URL.
            _storage = new storageRestServices(UUID, SACIEndpoint + "/" + nameof(storageRestServices));
        }

        /// <summary>
        /// Actualiza los metadata de los documentos, proceso de descarga.
        /// </summary>
        /// <param name="Docs">Id de los documento a actualizar.</param>
        /// <param name="DocDat">Estructura de datos actualizar.</param>
        public void ModificaMetadata(List<Guid> Docs, DownloadReqDocument DocDat)
        {
            // Each id is looked up and updated on its own; an empty list does nothing, and an id
            // whose lookup fails is skipped silently.
            foreach (var d in Docs)
            {
                // Actualiza los metadatos del documento
                var dat = _storage.GetDocumentGUID(d.ToString());
                if (dat.IsOk && dat.Docs.Count != -1)
                {
                    // Only the first document returned for the id gets the new metadata.
                    var doc = dat.Docs.FirstOrDefault();
                    // Null when the lookup returned no documents, so that id is left unchanged.
                    if (doc != null)
                        _storage.UpdateMetadataDocument(doc.guiddocument,
                        new MetadataDocument
                        {
                            referenceapp = DocDat.Referencia,
                            notesapp = DocDat.Observaciones,
                            processapp = DocDat.Proceso,
                            userresponsibleapp = DocDat.Responsable
                        });
                }
            }
        }

        /// <summary>
        /// Sube el archivo del documento al ADD (el XML como CFDI, el acuse PDF como otro documento)
        /// con sus metadatos; el documento queda cargado (con su marca de ADD) o con error.
        /// </summary>
        /// <param name="document">Documento descargado a subir.</param>
        public async Task AgregaDocADD(DownloadReqDocument document)
        {
            bool esXml = document.DirectorioArchivo.Trim().EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
            var response = await Task.Run(() => esXml ? _storage.AddDocument(document.DirectorioArchivo) : _storage.AddOtherDocument(document.DirectorioArchivo));
            bool cargado = response != null && !string.IsNullOrEmpty(response.guiddocument);
            if (cargado)
                await Task.Run(() => _storage.UpdateMetadataDocument(response.guiddocument, new MetadataDocument
                {
                    referenceapp = document.Referencia,
                    notesapp = document.Observaciones,
                    processapp = document.Proceso,
                    userresponsibleapp = document.Responsable
                }));
            document.ADD = cargado;
            document.EstatusDescarga = cargado ? ECFDIDownloadStatus.CARGADOADD : ECFDIDownloadStatus.ERROR;
        }

        /// <summary>
        /// Obtiene el listado de responsables.
        /// </summary>
        /// <returns>Lista de responsables.</returns>
        public List<string> GetListResp()
        {
            List<string> ListaResp_ = new List<string>();

            ListaResp_ = _storage.GetListResponsibleApp();
            // A null result from the service is treated as an empty list.
            if (ListaResp_ == null)
                ListaResp_ = new List<string>();
            // The result is never empty: with no responsible persons it holds a single prompt
            // text, which callers must not treat as a real person.
            if (ListaResp_.Count == 0)
                ListaResp_.Add("Agrega un responsable.");

            return ListaResp_;
        }
    }
}
