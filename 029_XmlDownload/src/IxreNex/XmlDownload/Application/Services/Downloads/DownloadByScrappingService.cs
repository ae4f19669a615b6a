using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using SyvaTec.Repository;
using Microsoft.Playwright;
using System.Runtime.CompilerServices;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.XmlDownload.PlatformCFDI;
using SyvaTec.Add.Schemas.AddDocument;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.ADD.Client;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Application.Services.Downloads
{
    public class DownloadByScrappingService : IDownloadByScrappingService
    {
        public event CFDIDownloadedHandler CFDIDownloaded;

        private readonly GlobalParameters _parameters;
       
        public DownloadByScrappingService(GlobalParameters parameters)
        {
            _parameters = parameters;            
        }

        public async Task<bool> DownloadByScrapping(DownloadReqDocument document, DownloadReqPackage package, DownloadRequest request, string Directorio)
        {


            bool state = false;

            var sinArchivosCancelados = false;

            // A null SoloElementosCancelados counts as false, so cancelled documents are ignored
            // by default.
            sinArchivosCancelados = request.SoloElementosCancelados.GetValueOrDefault();

            if (document.EstatusDescarga == IxreNex.Models.ECFDIDownloadStatus.Waiting)
            {

                #region Directorio de descarga
                string fullPath = Directorio.Trim();

                // Issued and received invoices are kept in separate folders under the base
                // directory, and both local file checks look only in the chosen one.
                fullPath = document.EsEmitidos ? (Path.Combine(fullPath, _parameters.EmitedCFDIFolderPath.Trim())) :
                           (Path.Combine(fullPath, _parameters.ReceivedCFDIFolderPath.Trim()));

                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
                #endregion

                try
                {
                    // verificar si exite el fichero con el uuid de cfdi, si existe no se necesita descargar el archvo y solo se actualiza la informacion.
                    var uuidCfdifile = Path.Combine(fullPath, string.Format("{0}.xml", document.Uuid.ToString()));
                    if (File.Exists(uuidCfdifile))
                    {
                        document.Directorio = uuidCfdifile;
                        document.EstatusDescarga = IxreNex.Models.ECFDIDownloadStatus.Downloaded;
                        state = true;
                    }
                    else
                    {
                        // buscar y verificar que exista algún acuse de cancelacion con el uuid real del cfdi 
                        var uuidAcucaCfdifile = Path.Combine(fullPath, string.Format("acusesolcan_{0}.pdf", document.Uuid.ToString()));
                        // The cancellation receipt counts as a completed download when the invoice
                        // XML is absent.
                        if (File.Exists(uuidAcucaCfdifile))
                        {
                            document.Directorio = uuidAcucaCfdifile;
                            document.EstatusDescarga = IxreNex.Models.ECFDIDownloadStatus.Downloaded;
                            state = true;
                        }
                    }

                    //Se marca caso aparte y mas sencillo los documentos ya cancelados y no se desea descargar o que ya no pertenzece al proceso de descarga
                    //Se descarta los archivos cancelados que ya estan cancelados previamente
                    if (document.EstatusDescarga == IxreNex.Models.ECFDIDownloadStatus.Waiting && document.Estatus == "Cancelado" && !sinArchivosCancelados)
                    {
                        document.EstatusDescarga = IxreNex.Models.ECFDIDownloadStatus.IgnoredByUser;
                        document.UrlDescarga = ".";
                        document.ScrapWaitLink = false;
                        await XmlRepositoryManager.Instance.UpdateDocument(document);
                    }
                    else
                    {
                        //Se actualizan los que tienen estatus indefinido o sea que no tiene url de descarga debido a que en el proceso de descarga omitio la ruta
                        if (state && string.IsNullOrWhiteSpace(document.UrlDescarga))
                        {
                            document.UrlDescarga = ".";
                            document.ScrapWaitLink = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged, not thrown; the method goes on to report whatever
                    // status was already set.
                    ExceptionManager.ManageException(ex, "DownloadByScrapping", string.Empty);
                }
            }
            else
            {
                // Documents not in Waiting are skipped with false and raise no event.
                return state;
            }

            //Se actualiza a los documentos que pertenecen al actual proceso de descarga
            if (document.EstatusDescarga != IxreNex.Models.ECFDIDownloadStatus.None && document.EstatusDescarga !=
                IxreNex.Models.ECFDIDownloadStatus.Waiting)
                CFDIDownloaded?.Invoke(this, new XmlQueueProgressEventArgs(request, package, document, EDownloadProgress.Finished, default));

            return state;
        }

        /// <summary>
        /// Lazily yields lists of at most size items; the last batch may be shorter and an empty
        /// source yields nothing.
        /// </summary>
        public static IEnumerable<List<T>> ChunkBy<T>(IEnumerable<T> source, int size)
        {
            var list = new List<T>(size);

            foreach (var item in source)
            {
                list.Add(item);

                if (list.Count == size)
                {
                    yield return list;

                    // A new list is allocated after each yield instead of clearing the old one,
                    // because callers may keep earlier batches and clearing would empty them.
                    // Example: 7 items with size 3 give batches of 3, 3 and 1.
                    list = new List<T>(size);
                }
            }

            if (list.Count > 0)
                yield return list;
        }

    }
}
