/*
 * Holds the download request status of each company, keyed by company GUID and loaded once from
 * the repository in the constructor, and returns them as a list. It also turns a download
 * request's progress state and counts into Spanish status text. It can raise an update event to
 * listeners and reports any exception a handler throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IxreNex.Schemas;
using IxreNex.Schemas.DownloadOrchestrator;
using SyvaTec.Utils;

namespace IxreNex.XmlDownload.Observers
{
	public class CompaniesStatusObserver : OrchestratorObserver
	{
		/// <summary> Reporta el estado de cada empresa en la descarga </summary>
		public delegate void CompanyObserverEventHandler(CompanyDownloadRequestStatus args);

		/// <summary>
		/// Evento notificador cuando cambia el estado de una empresa
		/// </summary>
		public event CompanyObserverEventHandler OnStatusUpdated;

		/// <summary>
		/// Lista del estado de cada empresa en tranmisión
		/// </summary>
		public Dictionary<string, CompanyDownloadRequestStatus> companiesRequests;

		public CompaniesStatusObserver()
		{
			companiesRequests = new Dictionary<string, CompanyDownloadRequestStatus>();
			// If the query or the dictionary build fails, for example on two statuses with the
			// same company GUID, the error is reported and the empty dictionary assigned above
			// stays.
			try
			{
				// QUERIES
				var allRequests = XmlRepositoryManager.Instance.GetOverallRequestStatus();
				companiesRequests = allRequests.ToDictionary(r => r.CompanyGuid);
			}
			catch (Exception ex)
			{
				ExceptionManager.ManageException(ex, "CompaniesStatusObserver:" + ex.Message);
			}
		}

		public List<CompanyDownloadRequestStatus> GetRequestStatuses()
		{
			return companiesRequests.Values.ToList();
		}


		private void RaiseStatusUpdatedEvent(CompanyDownloadRequestStatus status)
		{
			if (OnStatusUpdated != null)
			{
				try
				{
					// A throwing handler is reported, not propagated, but handlers after it in the
					// multicast list do not run.
					OnStatusUpdated(status);
				}
				catch(Exception ex)
				{
					ExceptionManager.ManageException(ex, "RaiseStatusUpdatedEvent: " + ex.Message);
				}
			}
		}


		private string GetDownloadStatus(DownloadRequest request, int totalDescargados)
		{
			var status = "Pendiente";

			// Clamp so the text never shows more downloaded than the total; 12 of 10 becomes "10
			// de 10".
			if (totalDescargados > request.TotalDocumentos)
			{
				totalDescargados = request.TotalDocumentos;
			}

			// Unparseable states and states with no case here keep "Pendiente".
			if (Enum.TryParse<EDownloadProgress>(request.EstatusDescarga, out var estatus))
			{
				switch (estatus)
				{
					case EDownloadProgress.INTERRUPTED:
						status = "Interrumpido";
						break;
					case EDownloadProgress.ERROR:
						status = "Error de descarga";
						break;
					case EDownloadProgress.COMPLETED:
						status = "Descarga Completa, sin documentos";
						if (request.TotalDocumentos > 0)
						{
							status = "Descarga Completa " + $"{totalDescargados} de {request.TotalDocumentos}";
						}
						break;
					case EDownloadProgress.NOT_STARTED:
						if (request.TotalDocumentos == 0)
						{
							// && binds tighter than ||, so one included side, emitted or received,
							// being completed is enough.
							if (request.IncluyeEmitidos && request.EstatusEmitidos == (byte)EDownloadProgress.COMPLETED
								|| request.IncluyeRecibidos && request.EstatusRecibidos == (byte)EDownloadProgress.COMPLETED)
							{
								status = "Procesando, No se encontraron documentos";
							}
							else
							{
								status = string.IsNullOrEmpty(request.Estatus) ? "Procesando" : request.Estatus ?? "";
							}
						}
						else
						{
							// Keeps only the text after the last dash: Estatus "Paso 2 -
							// Descargando" with 4 of 10 gives "4 de 10 - Descargando".
							var statusMessage = !string.IsNullOrEmpty(request.Estatus) ? " - " + (request.Estatus.Contains("-") ? request.Estatus.Split('-')
								.Last()
								.Trim() : request.Estatus) : "";
							status = $"{totalDescargados} de {request.TotalDocumentos}" + statusMessage;
						}
						break;
				}
			}

			return status;
		}
	}
}
