/*
 * Property bags that ThroughputMonitor fills and serializes with Json.NET as one line of the daily
 * throughput log. The property names become the JSON field names, so renaming a property changes
 * the log format.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.Infrastructure
{
    internal class ThroughputSnapshot
    {
        public DateTime Timestamp { get; set; }
        public QueueState Queues { get; set; }
        public WorkerState Workers { get; set; }
        public CounterState Counters { get; set; }
        public bool IsStalled { get; set; }
        public List<BlockingKeyInfo> BlockingKeys { get; set; }
    }

    /// <summary>
    /// Per-priority queue lengths and active-key counts copied from the cycle state.
    /// </summary>
    internal class QueueState
    {
        public int UrgentSize { get; set; }
        public int UrgentActiveKeys { get; set; }
        public int HighSize { get; set; }
        public int HighActiveKeys { get; set; }
        public int LowSize { get; set; }
        public int LowActiveKeys { get; set; }
    }

    /// <summary>
    /// Worker dictionary sizes, polling in-flight count and buffer size for the cycle.
    /// </summary>
    internal class WorkerState
    {
        public int WsSatCount { get; set; }
        public int WsPlatCount { get; set; }
        public int ScrapingCount { get; set; }
        public int PollingInflightCount { get; set; }
        public int BufferCount { get; set; }
    }

    /// <summary>
    /// Typed long to hold the lifetime Interlocked counters without narrowing.
    /// </summary>
    internal class CounterState
    {
        public long Started { get; set; }
        public long Completed { get; set; }
        public long Errored { get; set; }
    }

    internal class BlockingKeyInfo
    {
        public string Key { get; set; }
        public string Component { get; set; }
        public double AgeMinutes { get; set; }
    }
}
