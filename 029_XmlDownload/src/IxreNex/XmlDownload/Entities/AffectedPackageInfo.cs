/*
 * Plain settable data record for one affected package, held in the list of
 * ADDSyncCompletedEventArgs.
 */
using System;

namespace IxreNex.XmlDownload.Entities
{
    internal class AffectedPackageInfo
    {
        public string Rfc { get; set; }
        public Guid GuidCompany { get; set; }
        public Guid DownloadGuid { get; set; }
        public int PackageId { get; set; }
        public int CargadosADD { get; set; }
        public int Rollback { get; set; }
    }
}
