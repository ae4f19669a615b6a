using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Entry tracked by the polling queue. Holds the GUID, metadata,
    /// per-request callbacks and timeout tracking state.
    /// </summary>
    public class PlatformPollEntry
    {
        /// <summary>
        /// Identifies the request being polled. OnReady and OnFailed receive this whole entry, not
        /// just the GUID.
        /// </summary>
        public Guid RequestId { get; set; }
        public DateTime RegisteredAt { get; set; }

        // Package context - set at registration time
        public DownloadReqPackage Package { get; set; }
        public DownloadRequest Request { get; set; }
        public CfdiDownloadParameter CfdiParam { get; set; }

        /// <summary>
        /// CancellationToken del paquete.
        /// </summary>
        public CancellationToken PackageToken { get; set; }

        // Callbacks fired when the request becomes ready or exhausts timeout
        public Func<PlatformPollEntry, RequestStatusResult, Task> OnReady { get; set; }
        /// <summary>
        /// The string argument carries the failure reason. Per the comment above, this also fires
        /// when the timeout is exhausted.
        /// </summary>
        public Func<PlatformPollEntry, string, Task> OnFailed { get; set; }

        // Diagnostic: tracks whether the warning was already emitted
        public bool WarnEmitted { get; set; } = false;

        // Diagnostic: counter for consecutive poll errors for this GUID
        public int ConsecutivePollErrors { get; set; } = 0;
    }
}
