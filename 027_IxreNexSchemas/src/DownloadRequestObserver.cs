/*
 * Tracks a single download request and its documents, keyed by document Id, and exposes metadata,
 * CFDI, completion, error and add-uploaded events to subscribers. The raise helpers invoke an
 * event only when it has handlers, and print any handler exception to the console so it does not
 * propagate. updateDocuments replaces the whole document map, so callers pass the full current
 * list rather than changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using IxreNex.Schemas.DownloadOrchestrator;

namespace IxreNex.Schemas
{
	public partial class DownloadRequestObserver : OrchestratorObserver
	{
		public event ObserverEventHandler OnMetadataDownloaded;
		public event ObserverEventHandler OnCFDIDownloaded;
		public event ObserverEventHandler OnRequestCompleted;
		public event ObserverEventHandler OnDownloadError;
		public event ObserverEventHandler OnAddUploaded;

        private readonly Guid _downloadGuid;

		public DownloadRequest Request;
		public Dictionary<Guid, DownloadReqDocument> DownloadReqDocuments;

		/// <summary>
		/// A null request or list, or a repeated document Id, is swallowed. Fields set before the
		/// failure keep their values and the rest stay at their empty defaults.
		/// </summary>
		public DownloadRequestObserver(DownloadRequest request, List<DownloadReqDocument> documents)
		{
			Request = new DownloadRequest();
			DownloadReqDocuments = new Dictionary<Guid, DownloadReqDocument>();
			try
			{
				_downloadGuid = request.DownloadGUID;
				Request = request;
				DownloadReqDocuments = documents.ToDictionary(d => d.Id);
			}
			catch { }
		}
		public DownloadRequestObserver()
		{
			Request = new DownloadRequest();
			DownloadReqDocuments = new Dictionary<Guid, DownloadReqDocument>();
		}

		public void updateDocuments(List<DownloadReqDocument> documents)
		{
			try
			{
				// The map is reset first so that, if ToDictionary throws on a null list or a
				// duplicate Id, the observer holds an empty map rather than the previous
				// documents.
				DownloadReqDocuments = new Dictionary<Guid, DownloadReqDocument>();
				DownloadReqDocuments = documents.ToDictionary(d => d.Id);
			}
			catch { }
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
		private void RaiseAddUploadedEvent(ObservableDownloadItem item)
		{
			if (OnAddUploaded != null)
			{
				try
				{
					OnAddUploaded(this, item);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
				}
			}
		}
		private void RaiseRequestCompletedEvent(ObservableDownloadItem item)
		{
			if (OnRequestCompleted != null)
			{
				try
				{
					OnRequestCompleted(this, item);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
				}
			}
		}
	}
}
