/*
 * Holds a download service's subscriber lists and turns its progress into typed notifications for
 * them. Four events (process started, metadata extracted, done, error) each keep their delegate in
 * a private field, and their add/remove accessors update that field without locks. The constructor
 * stores the request, service id and download parameters that the rest of the class reads. The
 * Raise* methods wrap the current request, plus an optional package, status and message, into
 * event args and invoke whatever handlers are attached. GetScrapConfiguration merges
 * orchestrator-wide settings with the stored credentials into a SatScrapConfiguration for one
 * package.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using SyvaTec.Common;
using SyvaTec.Storage;
using SyvaTec.Utils;
using SyvaTec.Add.Schemas;
using SyvaTec.Storage;
using IxreNex.Common;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models;
using IxreNex.XmlDownload.PlatformCFDI;
using IxreNex.XmlDownload.SAT;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload
{
    internal class XmlScrappMetadataService
    {
        int waitRequestTime;
        internal int WaitRequestTime { get => waitRequestTime; set => waitRequestTime = value; }
        private ProcessStartedHandler processStarted;
        /// <summary>
        /// Subscribing takes a snapshot of the current delegate and builds a combined one from it.
        /// It then publishes the result only if the field still holds that snapshot, so two threads
        /// subscribing at once cannot overwrite each other's handler.
        /// </summary>
        internal  event ProcessStartedHandler OnProcessStarted
        {
            add
            {
                ProcessStartedHandler handler;
                ProcessStartedHandler tmpHandler = processStarted;
                do
                {
                    handler = tmpHandler;
                    ProcessStartedHandler newHandler = (ProcessStartedHandler)Delegate.Combine(handler, value);
                    // CompareExchange returns the value the field actually had. If another thread
                    // changed it after the snapshot, that value differs from handler, and the loop
                    // retries with it instead of discarding the other thread's change.
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref processStarted, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
            remove
            {
                ProcessStartedHandler handler;
                ProcessStartedHandler tmpHandler = processStarted;
                do
                {
                    handler = tmpHandler;
                    // Delegate.Remove drops the last occurrence of value from the invocation list.
                    // It leaves the list unchanged if value is absent and yields null when the
                    // last handler goes, which is why the Raise methods test for null before
                    // invoking.
                    ProcessStartedHandler newHandler = (ProcessStartedHandler)Delegate.Remove(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref processStarted, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
        }
         
        private MetadataExtractedHandler metadataExtracted;
        /// <summary>
        /// Uses the same retry-until-unchanged accessor pattern as OnProcessStarted, applied to the
        /// metadataExtracted field.
        /// </summary>
        internal event MetadataExtractedHandler OnMetadataExtracted
        {
            add
            {
                MetadataExtractedHandler handler;
                MetadataExtractedHandler tmpHandler = metadataExtracted;
                do
                {
                    handler = tmpHandler;
                    MetadataExtractedHandler newHandler = (MetadataExtractedHandler)Delegate.Combine(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref metadataExtracted, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
            remove
            {
                MetadataExtractedHandler handler;
                MetadataExtractedHandler tmpHandler = metadataExtracted;
                do
                {
                    handler = tmpHandler;
                    MetadataExtractedHandler newHandler = (MetadataExtractedHandler)Delegate.Remove(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref metadataExtracted, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
        }

        private ServiceDoneHandler done;
        /// <summary>
        /// Uses the same lock-free accessor pattern, guarding the done field that RaiseDoneEvent
        /// invokes.
        /// </summary>
        internal event ServiceDoneHandler OnDone
        {
            add
            {
                ServiceDoneHandler handler;
                ServiceDoneHandler tmpHandler = done;
                do
                {
                    handler = tmpHandler;
                    ServiceDoneHandler newHandler = (ServiceDoneHandler)Delegate.Combine(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref done, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
            remove
            {
                ServiceDoneHandler handler;
                ServiceDoneHandler tmpHandler = done;
                do
                {
                    handler = tmpHandler;
                    ServiceDoneHandler newHandler = (ServiceDoneHandler)Delegate.Remove(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref done, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
        }

        private ErrorHandler error;
        /// <summary>
        /// Uses the same lock-free accessor pattern, guarding the error field that RaiseErrorEvent
        /// invokes.
        /// </summary>
        internal event ErrorHandler OnError
        {
            add
            {
                ErrorHandler handler;
                ErrorHandler tmpHandler = error;
                do
                {
                    handler = tmpHandler;
                    ErrorHandler newHandler = (ErrorHandler)Delegate.Combine(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref error, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
            remove
            {
                ErrorHandler handler;
                ErrorHandler tmpHandler = error;
                do
                {
                    handler = tmpHandler;
                    ErrorHandler newHandler = (ErrorHandler)Delegate.Remove(handler, value);
                    tmpHandler = System.Threading.Interlocked.CompareExchange(ref error, newHandler, handler);
                }
                while (tmpHandler != handler);
            }
        }
        /// <summary>
        /// Three of the four handler shapes share XmlProgressEventArgs. Only metadata extraction
        /// uses the richer XmlMetadataProgressEventArgs, which also carries the extracted document
        /// list.
        /// </summary>
        internal delegate void ProcessStartedHandler(object sender, XmlProgressEventArgs args);
        internal delegate void MetadataExtractedHandler(object sender, XmlMetadataProgressEventArgs args);
        internal delegate void ServiceDoneHandler(object sender, XmlProgressEventArgs args);
        internal delegate void ErrorHandler(object sender, XmlProgressEventArgs args);

        /// <summary>
        /// Created together with the service instance; stopProcess disposes it.
        /// </summary>
        internal  BackgroundWorker scrappingWorker = new BackgroundWorker();
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public XmlScrappMetadataService(int Id, DownloadRequest download, CfdiDownloadParameter parameters)
        {
            // Only these three fields are set here. waitRequestTime and metadataRetryMaxCount keep
            // their default of 0 until assigned elsewhere.
            serviceId = Id;
            downloadRequest = download;
            cfdiDownloadParameter = parameters;
        }

        internal DownloadRequest downloadRequest;
        internal int serviceId;
        internal CfdiDownloadParameter cfdiDownloadParameter;
        internal int metadataRetryMaxCount;
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        private SatScrapConfiguration GetScrapConfiguration(ScrappingWorkerParameter requestConfig)
        {
            // Delays, URLs and the download folder come from the shared Orchestrator parameters,
            // cast to int. Credentials come from the cfdiDownloadParameter field set by the
            // constructor, not from requestConfig, of which only Package is read.
            // Package.EsRecibidos true selects Recibidos and false selects Emitidos. A null
            // Package throws NullReferenceException here.
            return new SatScrapConfiguration()
            {
                DelayBetweenActions =(int)Orchestrator.Instance._parameters.DelayBetweenActions,
                DelayBetweenInputs = (int)Orchestrator.Instance._parameters.DelayBetweenInputs,
                DelayWaitPage = (int)Orchestrator.Instance._parameters.DelayWaitPage,
                DownloadFoder = Orchestrator.Instance._parameters.DbLocation,
                ScrapPurpose = requestConfig.Package.EsRecibidos ? ESatScrapPurpose.Recibidos: ESatScrapPurpose.Emitidos,
                UrlEmitidos = Orchestrator.Instance._parameters.ScrapUrlEmitidos,
                UrlMetadata = Orchestrator.Instance._parameters.ScrapUrlMetadata,
                UrlRecibidos =Orchestrator.Instance._parameters.ScrapUrlRecibidos,
                UrlFielLogin = Orchestrator.Instance._parameters.ScrapFielLogin,
                UrlBase =Orchestrator.Instance._parameters.ScrapUrlBase,
                LoginData = new LoginData()
                {
                    Password = cfdiDownloadParameter.Password,
                    Cer = cfdiDownloadParameter.PathCert,
                    Key = cfdiDownloadParameter.PathKey,
                    RFC = cfdiDownloadParameter.Rfc

                }
            };
        }
        /// <summary>
        /// The initializers apply only when a caller does not overwrite them. GetScrapConfiguration
        /// replaces the three delays and the five URLs, but leaves MaxAttempts, EmitidosFoder and
        /// RecibidosFoder at their defaults (3, null, null).
        /// </summary>
        public class SatScrapConfiguration
        {
            public string EmitidosFoder { get; set; }
            public string RecibidosFoder { get; set; }
            public string DownloadFoder { get; set; }
            public ESatScrapPurpose ScrapPurpose { get; set; }

            public int DelayBetweenInputs { get; set; } = 500;

            public int DelayBetweenActions { get; set; } = 700;

            public int DelayWaitPage { get; set; } = 50000;
            /// <summary>
            /// Being a Byte, the attempt count is limited to the range 0 to 255.
            /// </summary>
            public Byte MaxAttempts { get; set; } = 3;

            public LoginData LoginData { get; set; }

            public string UrlBase { get; set; } = "https://portalcfdi.facturaelectronica.sat.gob.mx";
            public string UrlRecibidos { get; set; } = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaReceptor.aspx";
            public string UrlEmitidos { get; set; } = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx";
            public string UrlMetadata { get; set; } = "https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaDescargaMasiva.aspx";
            public string UrlFielLogin { get; set; } = "https://cfdiau.sat.gob.mx/nidp/app/login?id=SATx509Custom";
        }

       /// <summary>
       /// Bundles the request, the package being processed and its download parameters, so a single
       /// object can be handed to the scraping step.
       /// </summary>
       public class ScrappingWorkerParameter
        {
            public DownloadRequest Download { get; set; }
            public DownloadReqPackage Package { get; set; }
            public CfdiDownloadParameter CfdiDownloadParameter { get; set; }
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void stopProcess()
        {
            scrappingWorker.Dispose();
        }

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reports Fatal on every completion, without looking at e.Error, e.Cancelled or
            // e.Result, and with no message.
            RaiseDoneEvent(EDownloadProgress.Fatal);
            return;
        }




        #region ProcessStarted

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void RaiseProcessStartedEvent(EDownloadProgress progress, DownloadReqPackage package)
        {
            if (processStarted != null)
            {
                // The message argument is always null here; only the progress value and package
                // vary per call.
                processStarted(this, new XmlProgressEventArgs(progress, package, downloadRequest, null));
            }
        }
        #endregion

        #region MetadataExtracted

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public void RaiseMetadataExtractedEvent(EDownloadProgress progress, DownloadReqPackage package, List<DownloadReqDocument> metadaList = null)
        {
            if (metadataExtracted != null)
            {
                // Passes an empty string rather than null for the text argument, and null for the
                // last one. When no list is supplied, metadaList is null too, so handlers must
                // handle a missing list.
                metadataExtracted(this, new XmlMetadataProgressEventArgs(progress, downloadRequest, package, metadaList, "", null));
            }
        }
        #endregion
        #region Done
        private void RaiseDoneEvent(EDownloadProgress estatus, string message = null)
        {
            if (done != null)
            {
                // Done is reported per request, so the package slot is null and handlers must not
                // expect one.
                done(this, new XmlProgressEventArgs(estatus, null, downloadRequest, message));
            }
        }
        #endregion

        #region EventsError

        [Obsolete("2025/09/14 No tiene referencias ", true)]
        private void RaiseErrorEvent(DownloadReqPackage package, string message = null)
        {
            package.EstatusDescarga = EDownloadProgress.Fatal.ToString();
            // The package status is set to "Fatal" before the subscriber check, so it changes even
            // when nobody listens. A null package throws NullReferenceException instead.
            if (error != null)
            {
                error(this, new XmlProgressEventArgs(EDownloadProgress.Fatal, package, downloadRequest, message));
            }
        }
        #endregion


        #region Obsoletos
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public class ProcessMetadataResponse
        {
            /// <summary>
            /// The list starts empty rather than null, so readers can enumerate it without a null
            /// check.
            /// </summary>
            public List<DownloadReqDocument> documents { get; set; } = new List<DownloadReqDocument>();
            /// <summary>
            /// HasDocuments is an independent flag. Nothing here derives it from documents.Count,
            /// so the two can disagree unless the filler keeps them in step.
            /// </summary>
            public bool HasDocuments { get; set; }
            public bool IsError { get; set; }

            public string ErrorMessage { get; set; } = string.Empty;
        }
        [Obsolete("2025/09/14 No tiene referencias ", true)]
        public class ProcessMetadataRequest
        {
            /// <summary>
            /// Carries a document id, package, company and date range. Nothing here checks that
            /// FromDate precedes ToDate.
            /// </summary>
            public Guid DocumentId { get; set; }
            public int PackageId { get; set; }
            public string CompanyId { get; set; }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
        }

        #endregion
    }
}
