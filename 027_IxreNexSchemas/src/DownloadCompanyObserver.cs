/*
 * Tracks one company's download requests and packages, each held in a dictionary keyed by its Id,
 * and lets subscribers listen for process start, metadata, CFDI and error events. Each raise
 * helper calls its event only when it has handlers, and writes any handler exception to the
 * console instead of letting it escape. GetDownloadStatus turns a request's progress state and
 * document counts into the Spanish status text shown for it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using IxreNex.Schemas.DownloadOrchestrator;

namespace IxreNex.Schemas
{
	public partial class DownloadCompanyObserver : OrchestratorObserver
	{
		public event ObserverEventHandler OnProcessStarted;
		public event ObserverEventHandler OnMetadataDownloaded;
		public event ObserverEventHandler OnCFDIDownloaded;
		public event ObserverEventHandler OnDownloadError;
		
		public readonly string _rfc;
		public readonly string _guidCompany;

		public Dictionary<int, DownloadRequest> DownloadRequests;
		public Dictionary<int, DownloadReqPackage> DownloadReqPackages;

		/// <summary>
		/// ToDictionary throws on a null list or a repeated Id. The catch then leaves any
		/// dictionary not yet replaced empty, so a failure on packages still keeps the requests
		/// already loaded.
		/// </summary>
		public DownloadCompanyObserver(string rfc, string guidCompany, List<DownloadRequest> requests, List<DownloadReqPackage> packages)
		{
			DownloadRequests = new Dictionary<int, DownloadRequest>();
			DownloadReqPackages = new Dictionary<int, DownloadReqPackage>();
			try
			{
				_rfc = rfc;
				_guidCompany = guidCompany;
				DownloadRequests = requests.ToDictionary(r => r.Id);
				DownloadReqPackages = packages.ToDictionary(p => p.Id);
			}
			catch { }
		}
		public DownloadCompanyObserver()
		{
			DownloadRequests = new Dictionary<int, DownloadRequest>();
			DownloadReqPackages = new Dictionary<int, DownloadReqPackage>();
		}

		/// <summary>
		/// If one handler throws, later handlers on the same multicast event are not called; the
		/// exception is only printed.
		/// </summary>
		private void RaiseProcessStartedEvent(ObservableDownloadItem item)
		{
			if (OnProcessStarted != null)
			{
				try
				{
					OnProcessStarted(this, item);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
                }
			}
		}
		
		private void RaiseMetadataDownloadedEvent(ObservableDownloadItem item)
		{
			if (OnMetadataDownloaded != null)
			{
				try
				{
					OnMetadataDownloaded(this, item);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
				}
			}
		}
		private void RaiseCFDIDownloadedEvent(ObservableDownloadItem item)
		{
			if (OnCFDIDownloaded != null)
			{
				try
				{
					OnCFDIDownloaded(this, item);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
				}
			}
		}


		/// <summary>
		/// Returns "Pendiente" when EstatusDescarga does not parse to an EDownloadProgress, or
		/// names a state not handled below.
		/// </summary>
		private string GetDownloadStatus(DownloadRequest request, int totalDescargados)
		{
			string practicalStatus = "Pendiente";
			// Caps the shown count at TotalDocumentos, so 12 downloaded of 10 reads "10 de 10".
			if(totalDescargados > request.TotalDocumentos)
			{
				totalDescargados = request.TotalDocumentos;
			}
			if (Enum.TryParse(request.EstatusDescarga, out EDownloadProgress estatusActualDescarga))
			{
				switch (estatusActualDescarga)
				{
					case EDownloadProgress.DownloadCompleted:
						practicalStatus = "Descarga Completa, sin documentos";
						if (request.TotalDocumentos > 0)
						{
							practicalStatus = "Descarga Completa " + string.Format("{0} de {1}", totalDescargados, request.TotalDocumentos);
		}
						break; //break out of the switch
					case EDownloadProgress.ProcessiningXMLInfo:
						if (request.TotalDocumentos == 0)
						{
							// With no documents, a requested side that has finished means the
							// search came back empty; otherwise the request's own Estatus, or
							// "Procesando", is shown.
							if ((request.IncluyeEmitidos && request.EstatusEmitidos == EDownloadRequestStatus.Finished) || (request.IncluyeRecibidos && request.EstatusRecibidos == EDownloadRequestStatus.Finished))
							{
								practicalStatus = "Procesando, No se encontraron documentos";
							}
							else
							{
								practicalStatus = !string.IsNullOrEmpty(request.Estatus) ? request.Estatus : "Procesando";
							}
						}
						else
						{
							// Keeps only the text after the last hyphen of Estatus. For example,
							// Estatus "Paso 2 - Guardando" with 3 of 10 gives "Descargando 3 de 10
							// - Guardando".
							var downloadStatus = (!string.IsNullOrEmpty(request.Estatus) ? " - " + (!request.Estatus.Contains("-") ? request.Estatus : request.Estatus.Split('-').Last().Trim()) : "");
							practicalStatus = string.Format("Descargando {0} de {1}{2}", totalDescargados, request.TotalDocumentos, downloadStatus);
						}
						break;
					case EDownloadProgress.ErrorOnMetadataDownloaded:
						practicalStatus = "Error de descarga";
						break;
					case EDownloadProgress.Retry:
						practicalStatus = "Interrumpido";
						break;
				}
			}
			return practicalStatus;
		}
	}
}
