using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Application.Services.Downloads
{
    /// <summary>
    /// El servicio de descarga de CFDI que recibe el orquestador (IDownloadService): un CFDI
    /// que ya está en la carpeta de emitidos o recibidos de la solicitud (su XML o el acuse de
    /// cancelación) se da por descargado y se avisa; los que faltan los bajan los canales.
    /// </summary>
    public class CfdiDownloadService : Abstractions.Downloads.IDownloadService
    {
        private readonly GlobalParameters _parameters;
        private readonly IProcessManager _processManager;

        public event EventHandler<CFDIDownloadedEventArgs> OnUpdateMasterAndDetail;

        public CfdiDownloadService(GlobalParameters parameters, IProcessManager processManager)
        {
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
        }

        public async Task<bool> DownloadByScrapping(DownloadReqDocument document, DownloadReqPackage package, DownloadRequest request, string Directorio)
        {
            // A document not found locally is neither marked nor reported. It stays pending for
            // the channels.
            var archivo = BuscarArchivoLocal(document, Directorio);
            if (archivo == null)
                return false;
            await _processManager.UpdateDocumentFindInLocalOrADD(request.Rfc, request.GuidCompany, document.Id, archivo, document.UrlDescarga, false, false);
            OnUpdateMasterAndDetail?.Invoke(this, new CFDIDownloadedEventArgs(request, package, new List<DownloadReqPackage> { package }, document));
            return true;
        }

        public async Task DownloadByADD(Dictionary<DownloadReqDocument, bool> documents, DownloadReqPackage package, DownloadRequest request, string Directorio, IADDManager ADDService)
        {
            // The keys are copied first because assigning values while enumerating Keys would
            // invalidate the enumerator. Each entry ends up true only if the document was found
            // locally.
            foreach (var document in documents.Keys.ToList())
                documents[document] = await DownloadByScrapping(document, package, request, Directorio);
        }

        private string BuscarArchivoLocal(DownloadReqDocument document, string directorio)
        {
            if (string.IsNullOrWhiteSpace(directorio))
                return null;
            // A null folder parameter combines as "", so the search falls back to directorio
            // itself. A rooted folder parameter makes Path.Combine discard directorio.
            var carpeta = Path.Combine(directorio.Trim(), (document.EsEmitidos ? _parameters.EmitedCFDIFolderPath : _parameters.ReceivedCFDIFolderPath)?.Trim() ?? "");
            // The XML is checked before the cancellation acuse, and the first existing file wins.
            foreach (var nombre in new[] { $"{document.Uuid}.xml", $"acusesolcan_{document.Uuid}.pdf" })
            {
                var ruta = Path.Combine(carpeta, nombre);
                if (File.Exists(ruta))
                    return ruta;
            }
            return null;
        }
    }
}
