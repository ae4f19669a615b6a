using System;
using System.Collections.Generic;
using IxreNex.Models.Platforma;
using IxreNex.Models.Queue;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models.Download
{
    /// <summary>
    /// Class use to pass params of workers.
    /// </summary>
    public class CFDIWorkerParameter
    {
        /// <summary>
        /// This keep the list of documents to be download, this list is for the worker
        /// </summary>
        public List<DownloadReqDocument> DownloadDocs { get; set; }
        /// <summary>
        /// Package is to modify information of the package.
        /// </summary>
        public DownloadReqPackage Package { get; set; }
        /// <summary>
        /// Keep a reference of the download, to modify properties.
        /// </summary>
        public DownloadRequest DownloadRequest { get; set; }
        /// <summary>
        /// Config of the object
        /// </summary>
        public CfdiDownloadParameter CfdiDownloadParameter { get; set; }
    }

    /// <summary>
    /// Class use to return data for the table.
    /// </summary>
    public class TableResponse
    {
        /// <summary>
        /// Metadata
        /// </summary>
        public List<DownloadReqDocument> Metadata { get; set; }
        /// <summary>
        /// Flag
        /// </summary>
        public bool HasMetadata { get; set; }
        /// <summary>
        /// Success
        /// </summary>
        public bool IsOk { get; set; }
        /// <summary>
        /// Mensaje de error
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Flag selenium
        /// </summary>
        public bool SeleniumIssue { get; set; }

        /// <summary>
        /// Metadata and Error start empty rather than null; HasMetadata is not derived from the
        /// list and must be set by whoever fills it.
        /// </summary>
        public TableResponse()
        {
            // Empty list lets callers add records or bind the table without a null check.
            Metadata = new List<DownloadReqDocument>();
            Error = string.Empty;
        }
    }

    /// <summary>
    /// Arguments of the finished worker event.
    /// </summary>
    public class WorkerFinishedArgs
    {
        /// <summary>
        /// The rfc of the company.
        /// </summary>
        public string Rfc { get; set; }
        /// <summary>
        /// Guid Company.
        /// </summary>
        public Guid CompanyGuid { get; set; }
        /// <summary>
        /// Guid of the download.
        /// </summary>
        public Guid DownloadGuid { get; set; }
        /// <summary>
        /// Id of the package.
        /// </summary>
        public int PackageId { get; set; }
        /// <summary>
        /// Queue Item.
        /// </summary>
        public Queue.ServiceQueueItem ServiceQueue { get; set; }
        /// <summary>
        /// Key of the queue.
        /// </summary>
        public string ServiceKey { get; set; }
        /// <summary>
        /// Task was cancelled
        /// </summary>
        public bool WasCancelled { get; set; }
        /// <summary>
        /// Flag is error
        /// </summary>
        public bool HadError { get; set; }
    }

    /// <summary>
    /// Marked serializable, so every type reachable from Records must also be serializable for
    /// binary serialization to succeed.
    /// </summary>
    [Serializable]
    public class DownloadDetail
    {
        /// <summary>
        /// Holds only the current page; TotalRecords counts all records across pages, so page count
        /// is TotalRecords divided by pageSize rounded up, e.g. 45 records at 20 per page gives 3
        /// pages.
        /// </summary>
        public List<DownloadReqDocument> Records { get; set; }
        public int TotalRecords { get; set; }
        /// <summary>
        /// pageSize defaults to zero, so any page-count division must guard against it.
        /// </summary>
        public int pageSize { get; set; }

        /// <summary>
        /// Records starts empty so an empty page serializes as an empty list instead of null.
        /// </summary>
        public DownloadDetail()
        {
            Records = new();
        }
    }

    /// <summary>
    /// Groups a download with its two packages; either package may be left null when only one side
    /// is requested, since nothing here assigns them.
    /// </summary>
    public class ProcessParameter
    {
        public DownloadRequest Download { get; set; }
        /// <summary>
        /// Paquete de emitidos.
        /// </summary>
        public DownloadReqPackage PackageEmited { get; set; }
        /// <summary>
        /// Paquete de recibidos.
        /// </summary>
        public DownloadReqPackage PackageReceived { get; set; }
    }
}
