/*
 * Event data tying a download request to an Id string; CFDIDownloadedEventArgs sets Id to the
 * request Id padded to five digits, so 42 becomes 00042.
 */
using IxreNex.Models.Storage.Descargas;
using System;

namespace IxreNex.Models
{
    public class ScrappProgressEventArgs : EventArgs
    {
        public DownloadRequest Request { get; set; }
        public string Id { get; set; }

        public ScrappProgressEventArgs()
        {
        }

        public ScrappProgressEventArgs(DownloadRequest request, string id)
        {
            Request = request;
            Id = id;
        }
    }
}
