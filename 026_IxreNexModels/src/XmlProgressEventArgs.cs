using IxreNex.Models.Storage.Descargas;
using System;

namespace IxreNex.Models
{
    /// <summary>
    /// Uses public fields, not properties, so binding or serialization that only reads properties
    /// will not see them.
    /// </summary>
    public class XmlProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Progreso del proceso del Scrapper 
        /// </summary>
        public EDownloadProgress eProgess;

        /// <summary>
        /// El proceso actual con el ID de paquete y request ID
        /// </summary>
        public DownloadReqPackage Package;

        /// <summary>
        /// El proceso actual con el ID de paquete y request ID
        /// </summary>
        public DownloadRequest Download;

        /// <summary>
        /// Mensaje generico de progreso
        /// </summary>
        public string Message;

        /// <summary>
        /// Mensaje generico de progreso
        /// </summary>
        /// <param name="request">La descarga actual con el ID de paquete y request ID</param>
        public XmlProgressEventArgs ( 
            EDownloadProgress eProgess, 
            DownloadReqPackage package, 
            DownloadRequest request, 
            string message = null)
        {
            // The parameter shares the field's name, so this. is needed or the field would never
            // be assigned.
            this.eProgess = eProgess;
            Package = package;
            // The request is stored in the field named Download.
            Download = request;
            // Defaults to null when the caller gives no message.
            Message = message;
        }
    }
}
