/*
 * Event argument carriers for download progress: one reports a progress state for a package and
 * its request, the other the state of one document within a package.
 */
using System;
using IxreNex.Schemas.DownloadOrchestrator;

namespace IxreNex.XmlDownload.Utilities
{
	public class XmlProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Progress state of the package this event reports.
		/// </summary>
		public EDownloadProgress eProgess;

		/// <summary>
		/// Paquete con el que está trabajando el evento
		/// </summary>
		public DownloadReqPackage Package;

		public DownloadRequest Download;

		public string Message;

		/// <summary>
		/// The request argument is stored in Download; the message may be left out and then stays
		/// null.
		/// </summary>
		public XmlProgressEventArgs(EDownloadProgress eProgess, DownloadReqPackage package, DownloadRequest request, string message = null)
		{
			this.eProgess = eProgess;
			this.Package = package;
			this.Download = request;
			this.Message = message;
		}
	}


	/// <summary>
	/// Eventos para la barra de progreso de documentos
	/// </summary>
	public class XmlQueueProgressEventArgs : EventArgs
	{
		public DownloadReqPackage Package;

		public DownloadReqDocument Document;

		public DownloadRequest Request;

		public EDownloadProgress Estatus;

		public string Message;


		public XmlQueueProgressEventArgs(DownloadRequest request, DownloadReqPackage package, DownloadReqDocument document, EDownloadProgress estatus, string message = null)
		{
			this.Request = request;
			this.Package = package;
			this.Document = document;
			this.Estatus = estatus;
			this.Message = message;
		}
	}
}
