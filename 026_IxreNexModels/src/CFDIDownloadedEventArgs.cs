using IxreNex.Models.Storage.Descargas;
using System;
using System.Collections.Generic;

namespace IxreNex.Models
{
    /// <summary>
    /// Evento usado para compartir informacion detallada sobre un paquete del cfdi que esta
    /// siendo descargado
    /// </summary>
    public class CFDIDownloadedEventArgs
    {
        /// <summary>
        /// Five-digit zero-padded form of the request Id, the same text placed in EventArgs.Id.
        /// </summary>
        public string IdSolicitud { get; set; }
        public Guid GuidCompany { get; set; }
        public DownloadRequest Request { get; set; }
        public List<DownloadReqPackage> Packages { get; set; }
        public DownloadReqDocument DownloadReqDocuments { get; set; }
        public DownloadReqDocument DownloadReqDocument { get; set; }
        public ScrappProgressEventArgs EventArgs { get; set; }
        public ObservableDownloadItem Sender { get; set; }

        /// <summary>
        /// Constructor vacio
        /// </summary>
        public CFDIDownloadedEventArgs()
        {
        }

        /// <summary>
        /// Constructor del <see cref="CFDIDownloadedEventArgs"/>
        /// </summary>
        /// <param name="request">Solicitud de descarga actual</param>
        /// <param name="TargetPackage">Paquete actual de la solicitud</param>
        /// <param name="packages">Lista de los paquetes perteneientes a la solicitud</param>
        /// <param name="downloadReqDocuments">Documentos pertenecientes al paquete</param>
        public CFDIDownloadedEventArgs(DownloadRequest request, DownloadReqPackage TargetPackage, List<DownloadReqPackage> packages, DownloadReqDocument downloadReqDocuments)
        {
            // Every constructor but the empty one reads Id and GuidCompany from the request, so a
            // null request throws NullReferenceException.
            Request = request;
            Packages = packages;
            DownloadReqDocuments = downloadReqDocuments;
            // "00000" pads shorter ids and never truncates: 42 gives "00042", 123456 stays
            // "123456".
            IdSolicitud = request.Id.ToString("00000");
            GuidCompany = request.GuidCompany;
            // Shares the same request and padded Id, so progress listeners see the identical
            // identifiers.
            EventArgs = new ScrappProgressEventArgs
            {
                Request = request,
                Id = request.Id.ToString("00000")
            };
            // Only this constructor puts the target package on Sender; the other two leave it
            // unset.
            Sender = new ObservableDownloadItem
            {
                DownloadRequest = request,
                DownloadReqPackage = TargetPackage,
            };
        }

        /// <summary>
        /// Constructor del sistema
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="packages"></param>
        public CFDIDownloadedEventArgs (ObservableDownloadItem sender, List<DownloadReqPackage> packages)
        {
            // A null sender, or one with no DownloadRequest, throws before any field derived from
            // the request is filled.
            Sender = sender;
            Packages = packages;
            EventArgs = new ScrappProgressEventArgs 
            { 
                Request = sender.DownloadRequest, 
                Id = sender.DownloadRequest.Id.ToString("00000") 
            };

            Request = sender.DownloadRequest;
            Packages = packages;
            // Same five-digit padding as the first constructor, so ids stay comparable across
            // constructors.
            IdSolicitud = sender.DownloadRequest.Id.ToString("00000");
            GuidCompany = sender.DownloadRequest.GuidCompany;
        }

        /// <summary>
        /// Constructor del sistema
        /// </summary>
        /// <param name="eventargs"></param>
        /// <param name="packages"></param>
        public CFDIDownloadedEventArgs(ScrappProgressEventArgs eventargs, List<DownloadReqPackage> packages)
        {
            EventArgs = eventargs;
            Packages = packages;
            // The Sender built here holds only the request: no package, document or progress
            // state.
            Sender = new ObservableDownloadItem
            {
                DownloadRequest = eventargs.Request,
            };

            Request = eventargs.Request;
            Packages = packages;
            // eventargs.Request must be non-null, and its padded Id may differ from the
            // eventargs.Id string passed in.
            IdSolicitud = eventargs.Request.Id.ToString("00000");
            GuidCompany = eventargs.Request.GuidCompany;
        }

    }
}
