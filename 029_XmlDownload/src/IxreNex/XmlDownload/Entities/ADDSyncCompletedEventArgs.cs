/*
 * Event data carrying affected packages; the constructor starts the list empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.Entities
{
    internal class ADDSyncCompletedEventArgs : EventArgs
    {
        public List<AffectedPackageInfo> AffectedPackages { get; set; }

        public ADDSyncCompletedEventArgs()
        {
            AffectedPackages = new List<AffectedPackageInfo>();
        }
    }
}
