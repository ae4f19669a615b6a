/*
 * Holds polling counters, latency, peak and interval values as plain settable properties with no
 * logic of their own.
 */
using System.Collections.Concurrent;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Diagnostic metrics for the polling pipeline.
    /// </summary>
    public class PlatformPollingMetrics
    {
        public long TotalPolls { get; set; }
        public long TotalGuidsPolled { get; set; }
        public long ReadyCount { get; set; }
        public long FailedCount { get; set; }
        public long TimeoutCount { get; set; }
        public long HttpErrors { get; set; }
        public long RateLimitHits { get; set; }
        /// <summary>
        /// The value is stored as given; whoever writes it decides how it is averaged.
        /// </summary>
        public double AvgPollLatencyMs { get; set; }
        public int PeakActiveCount { get; set; }
        public int CurrentIntervalMs { get; set; }
    }
}
