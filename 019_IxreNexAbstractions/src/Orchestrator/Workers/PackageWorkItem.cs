/*
 * Groups the service key, request, package, CFDI parameters, RFC and company GUID that describe
 * one package of work as settable properties.
 */
using System;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.Download;

namespace IxreNex.Abstractions.Orchestrator.Workers
{
    public class PackageWorkItem
    {
        public ServiceKey Key { get; set; }
        public DownloadRequest Request { get; set; }
        public DownloadReqPackage Package { get; set; }
        public CfdiDownloadParameter CfdiParam { get; set; } // Descarga CFDI
        /// <summary>
        /// Rfc starts null and GuidCompany starts as Guid.Empty until assigned, and nothing here
        /// checks them.
        /// </summary>
        public string Rfc { get; set; }
        public Guid GuidCompany { get; set; }
    }
}
