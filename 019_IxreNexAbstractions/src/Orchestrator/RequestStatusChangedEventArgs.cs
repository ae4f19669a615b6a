/*
 * Carries to event handlers the RFC, company GUID and download GUID of a request whose status
 * changed.
 */
using System;

namespace IxreNex.Abstractions.Orchestrator
{
    public class RequestStatusChangedEventArgs : EventArgs
    {
        public string Rfc { get; }
        public Guid CompanyGuid { get; }
        public Guid DownloadGuid { get; }

        /// <summary>
        /// Stores the values as given, with no null or empty checks.
        /// </summary>
        public RequestStatusChangedEventArgs(string rfc, Guid companyGuid, Guid downloadGuid)
        {
            Rfc = rfc;
            CompanyGuid = companyGuid;
            DownloadGuid = downloadGuid;
        }
    }
}
