/*
 * Requests a CFDI download from the platform for one package and reports the outcome through
 * events. Callers fill in urlApi and urlCripto before calling ProcessDownload, because they are
 * read only when the platform service is configured. ProcessDownload clears the package's
 * CfdiRequestId and asks the platform for a request id covering downloadRequest's date range. On
 * success it stores the id, sets EstatusDescarga to 1 and raises OnCFDIRequested. An exception is
 * logged and raised as OnError instead. In every case OnDone fires afterwards with the same
 * package.
 */
using System;
using System.Threading.Tasks;
using System.Text.Json;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
namespace IxreNex.XmlDownload
{
    internal class XmlCFDIRequestDownloadService
    {
        /// <summary>
        /// Supplies the RFC and the FechaInicial/FechaFinal range, and is attached to every event
        /// argument raised here.
        /// </summary>
        internal DownloadRequest downloadRequest;
        internal CfdiDownloadParameter cfdiDownloadParameter;
        /// <summary>
        /// The constructor does not set this field or urlCripto; they stay null until a caller
        /// assigns them.
        /// </summary>
        internal string urlApi;
        internal string urlCripto;
        internal ServiceKey serviceKey;
        internal event ProcessStartedHandler OnProcessStarted;
        internal event CFDIRequestedHandler OnCFDIRequested;
        internal event ProcessUpdateHandler OnProcessUpdate;
        internal event ServiceDoneHandler OnDone;
        internal event ErrorHandler OnError;

        internal delegate void CFDIRequestedHandler(object sender, XmlProgressEventArgs args);
        internal delegate void ErrorHandler(object sender, XmlProgressEventArgs args);
        internal delegate void ProcessStartedHandler(object sender, XmlProgressEventArgs args);
        internal delegate void ProcessUpdateHandler(object sender, XmlQueueProgressEventArgs args);
        internal delegate void ServiceDoneHandler(object sender, XmlProgressEventArgs args);

        /// <summary>
        /// urlApi and urlCripto are not parameters here, so the instance is not ready to request
        /// until they are assigned.
        /// </summary>
        public XmlCFDIRequestDownloadService(
            ServiceKey key,
            DownloadRequest download
            , CfdiDownloadParameter cfdiDownloadParameter
            )
        {
            serviceKey = key;
            downloadRequest = download;
            this.cfdiDownloadParameter = cfdiDownloadParameter;
        }

        /// <summary>
        /// Proceso de recuperación de registros CFDI
        /// </summary>
        /// <param name="package">Paquete de registros a recuperar</param>
        /// <returns>Resultado de la operación</returns>
        public async Task ProcessDownload(DownloadReqPackage package)
        {
            // A null package skips the platform request, but OnDone is still raised, with a null
            // package.
            if (package != null)
            {
                package.CfdiRequestId = string.Empty;
                // Limpiar el campo CfdiRequestId antes de la nueva solicitud
                package = await RequestPlatformDownloadCFDI(package);
            }

            // OnDone also runs after OnError, so subscribers get an error followed by a done
            // notification for the same package.
            this.RaiseDoneEvent(package);
        }

        /// <summary>
        /// Solicitar la presentación de las facturas en la plataforma
        /// </summary>
        /// <param name="package"></param>
        /// <returns></returns>
        private async Task<DownloadReqPackage> RequestPlatformDownloadCFDI(DownloadReqPackage package)
        {

                try
                {
                    // A new platform service is built for each request, configured from the
                    // parameter passed to the constructor.
                    var downloadPlatform = new IxreNex.XmlDownload.PlatformCFDI.Services.PlatformDownloadService(cfdiDownloadParameter);
                    downloadPlatform.PlatformConfiguration(urlApi, urlCripto);

                    var cfdiRequestConfig = new CfdiRequestConfig()
                    {
                        StartDate = downloadRequest.FechaInicial,
                        EndDate = downloadRequest.FechaFinal
                    };

                    // EsEmitidos selects issued documents; otherwise received documents are
                    // requested.
                    if (package.EsEmitidos)
                    {
                        cfdiRequestConfig.TypeRequest = DocumentTypeEnum.Issuedg; //Emitidos
                    }
                    else
                    {
                        cfdiRequestConfig.TypeRequest = DocumentTypeEnum.ReceivedR; //Recibidos
                    }

                    var reqCf = await downloadPlatform.SendRequest(cfdiRequestConfig);
                    // A null or empty id leaves CfdiRequestId empty and the status unchanged, and
                    // raises neither OnCFDIRequested nor OnError.
                    if (!string.IsNullOrEmpty(reqCf))
                    {
                        package.CfdiRequestId = reqCf.ToString();
                        package.EstatusDescarga = 1;
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WSPLAT] RFC: {downloadRequest.Rfc} - CFDI {package.CfdiRequestId} exitosa");
                        this.RaiseCFDIRequestedEvent(package);
                    }
                }
                catch (Exception ex)
                {

                    // The exception is handled here and not rethrown, so the package goes back to
                    // ProcessDownload with an empty CfdiRequestId.
                    ExceptionManager.ManageException(ex, "RequestPlatformDownloadCFDI", "");
                    this.RaiseErrorEvent(package, ex.Message);
                }
            return package;

        }


        public void RaiseCFDIRequestedEvent(DownloadReqPackage package)
        {
            if (OnCFDIRequested != null)
            {
                OnCFDIRequested(this, new XmlProgressEventArgs(EDownloadProgress.CFDIRequested, package, downloadRequest));
            }
        }

        /// <summary>
        /// The true flag makes any reference to this method a compile-time error.
        /// </summary>
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void RaiseProcessUpdateEvent(DownloadReqPackage package)
        {
            if (OnProcessUpdate != null)
            {
                OnProcessUpdate(this, new XmlQueueProgressEventArgs(downloadRequest, package, null, EDownloadProgress.ProcessAborted));
            }
        }

        /// <summary>
        /// The progress value is CFDIDownloaded regardless of whether the request succeeded.
        /// </summary>
        private void RaiseDoneEvent(DownloadReqPackage package, string message = null)
        {
            if (OnDone != null)
            {
                OnDone(this, new XmlProgressEventArgs(EDownloadProgress.CFDIDownloaded, package, downloadRequest , message));
            }
        }
        /// <summary>
        /// The message carries the exception text from RequestPlatformDownloadCFDI.
        /// </summary>
        private void RaiseErrorEvent(DownloadReqPackage package, string message = null)
        {
            if (OnError != null)
            {
                OnError(this, new XmlProgressEventArgs(EDownloadProgress.CFDIDownloadFailed, package, downloadRequest, message));
            }
        }
    }
}
