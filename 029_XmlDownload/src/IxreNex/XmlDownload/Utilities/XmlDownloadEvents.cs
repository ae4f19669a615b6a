/*
 * Plain data holders for the download workflow: event arguments for document progress, metadata
 * progress and scrape-count increments. It also has a request carrying a date range and login
 * data, and a record of one CFDI's metadata. Every field is public and mutable. The constructors
 * only copy their arguments, with no validation or null checks.
 */
using System;
using System.Collections.Generic;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Utilities
{
    public class XmlDownloadEventArgs : EventArgs
    {
        public EDownloadProgress eProgess;
        public DownloadReqPackage Package;
        public DownloadReqDocument DownloadDoc;
        public string Message;

        /// <summary>
        /// The document parameter comes before the package, which is the reverse of the field
        /// order, so positional callers must pass the document first. Message defaults to null
        /// here.
        /// </summary>
        public XmlDownloadEventArgs(EDownloadProgress eProgess,
            DownloadReqDocument downloadDoc,
            DownloadReqPackage package,
            string message = null)
        {
            this.eProgess = eProgess;
            this.Package = package;
            this.DownloadDoc = downloadDoc;
            this.Message = message;
        }
    }

    public class ProcessRequest
    {
        public DateTime fromDate;
        public DateTime toDate;
        public string loginData;

        public ProcessRequest(DateTime fromDate, DateTime toDate, string loginData)
        {
            this.fromDate = fromDate;
            this.toDate = toDate;
            this.loginData = loginData;
        }
    }

    public class XmlMetadataProgressEventArgs : EventArgs
    {
        public List<DownloadReqDocument> MetadataList;
        public DownloadReqDocument Document;
        public DownloadReqPackage Package;
        public DownloadRequest Download;
        public EDownloadProgress Estatus;
        public string Message;

        /// <summary>
        /// Unlike XmlDownloadEventArgs, Message defaults to "" rather than null; MetadataList and
        /// Document default to null.
        /// </summary>
        public XmlMetadataProgressEventArgs(EDownloadProgress estatus,
                                DownloadRequest request,
                                DownloadReqPackage package,
                                List<DownloadReqDocument> metadaList = null,
                                string message = "",
                                DownloadReqDocument document = null)
        {
            Estatus = estatus;
            Package = package;
            Download = request;
            MetadataList = metadaList;
            Message = message;
            Document = document;
        }



    }
    public class XmlIncreaseCountEventArgs : EventArgs
    {
        public DownloadRequest Request;

        public bool IncreaseScrappCount;

        public bool LimitReached;

        /// <summary>
        /// Both flags default to false, so passing only the request signals neither an increment
        /// nor a reached limit.
        /// </summary>
        public XmlIncreaseCountEventArgs(DownloadRequest request, bool increaseScrappCount = false,
            bool limitReached = false)
        {
            Request = request;
            this.IncreaseScrappCount = increaseScrappCount;
            this.LimitReached = limitReached;
        }
    }


    /// <summary>
    /// Clase para almacenar la metadata del cfdi
    /// </summary>
    public class CfdiMetada
    {
        public Guid Uuid;
        public string RfcEmisor;
        public string RfcReceptor;
        public string NombreEmisor;
        public string NombreReceptor;
        public string RfcPac;
        public DateTime FechaEmision;
        public DateTime FechaCertificacionSat;
        public double Monto;
        public string EfectoComprobante;
        public ECFDIDownloadStatus Estatus;
        /// <summary>
        /// The only nullable date in the record; FechaEmision and FechaCertificacionSat are
        /// non-nullable and hold DateTime.MinValue unless assigned.
        /// </summary>
        public DateTime? FechaCancelacion;
        public string FileLocation;

        /// <summary>
        /// Leaves every field at its default: Guid.Empty, null strings, DateTime.MinValue, 0 for
        /// Monto and null for FechaCancelacion.
        /// </summary>
        public CfdiMetada()
        {

        }

        /// <summary>
        /// The parameters alternate RFC and name for sender, then receiver (rfcSender, nameSender,
        /// rfcReceiver, nameReceiver). This differs from the field order, so swapping positional
        /// arguments would silently put names into RFC fields.
        /// </summary>
        public CfdiMetada(Guid uuid, string rfcSender, string nameSender, string rfcReceiver, string nameReceiver,
            string rfcPAC, DateTime issuedDate, DateTime stampedDate, double amount, string efectoComprobante, ECFDIDownloadStatus eCFDIDownloadStatus, DateTime? cancellationDate, string fileLocation)
        {
            Uuid = uuid;
            RfcEmisor = rfcSender;
            RfcReceptor = rfcReceiver;
            NombreEmisor = nameSender;
            NombreReceptor = nameReceiver;
            FechaEmision = issuedDate;
            FechaCertificacionSat = stampedDate;
            FechaCancelacion = cancellationDate;
            RfcPac = rfcPAC;
            Monto = amount;
            Estatus = eCFDIDownloadStatus;
            EfectoComprobante = efectoComprobante;
            FileLocation = fileLocation;

        }

    }

}
