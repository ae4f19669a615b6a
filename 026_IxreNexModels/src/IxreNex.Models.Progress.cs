/*
 * Carries one XML queue progress notification with the request, package and document involved, the
 * status reached and an optional message.
 */
using System;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models
{
    public class XmlQueueProgressEventArgs : EventArgs
    {
        public DownloadReqPackage Package;
        public DownloadReqDocument Document;
        public DownloadRequest Request;
        public EDownloadProgress Estatus;
        public string Message;

        /// <summary>
        /// The message defaults to null, and every field stays public and writable after
        /// construction.
        /// </summary>
        public XmlQueueProgressEventArgs(DownloadRequest request, DownloadReqPackage package, DownloadReqDocument document, EDownloadProgress estatus, string message = null) : base()
        {
            Request = request;
            this.Package = package;
            this.Document = document;
            this.Estatus = estatus;
            this.Message = message;
        }
    }
}
