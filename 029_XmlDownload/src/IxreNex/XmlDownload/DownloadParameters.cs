using System.Collections.Generic;
using IxreNex.Schemas.DownloadOrchestrator;
using IxreNex.XmlDownload.PlatformCFDI.Models;

namespace IxreNex.XmlDownload
{
	/// <summary>
	/// Define la estructura para contener la información de solicitud del paquete para descarga.
	/// </summary>
	public class DownloadParameters
	{
		/// <summary>
		/// Solicitud....
		/// </summary>
		public DownloadRequest Download { get; set; }

		/// <summary>
		/// Paquete a descargar.
		/// </summary>
		public DownloadReqPackage Package { get; set; }

		/// <summary>
		/// Documentos....
		/// </summary>
		public List<DownloadReqDocument> Metadata { get; set; }

		/// <summary>
		/// Configuración de descarga.
		/// </summary>
		public CfdiDownloadParameter RequestConfig { get; set; }

		/// <summary>
		/// Número total de peticiones de descarga de un Paquete de Empresa encontradas en la cola de descargas
		/// </summary>
		public int  ScrappTotalRequest { get; set; }

		/// <summary>
		/// Stores the references as given, with no null checks, so every member may be null.
		/// </summary>
		public DownloadParameters(DownloadRequest download, DownloadReqPackage package, List<DownloadReqDocument> metadata, CfdiDownloadParameter requestConfig, int scrappTotalRequest)
		{
			Download = download;
			Package = package;
			Metadata = metadata;
			RequestConfig = requestConfig;
			// Number of download requests for the same company package found in the download
			// queue.
			ScrappTotalRequest = scrappTotalRequest;
		}
	}
}
