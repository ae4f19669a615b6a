/*
 * Event data that pairs a download request with a string id; handlers can replace the request
 * after construction, but the id stays fixed.
 */
using System;
using IxreNex.Schemas.DownloadOrchestrator;
namespace SyvaTec.Web
{
    public class ScrappProgressEventArgs : EventArgs
    {
        DownloadRequest request;
        public DownloadRequest Request { get => request; set => request = value; }
        readonly string id;
        public string Id { get => id; }
        /// <summary>
        /// The request goes through the public setter, while the id has no setter and can only be
        /// set here.
        /// </summary>
        public ScrappProgressEventArgs(DownloadRequest Request, string id)
        {
            this.Request = Request;
            this.id = id;
        }
    }
}
