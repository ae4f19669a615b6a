/*
 * Retry and timeout settings for a SignalR client, defaulting to 300000 for invoke timeout and
 * maximum reconnection time, backoff base 1000, factor 2 and maximum delay 60000.
 */
namespace IxreNex.Models.Cliente
{
    public partial class SignalRClientConfig
    {
        public int InvokeTimeoutMs { get; set; }

        public int MaxReconnectionTimeMs { get; set; }

        public int BackoffBaseMs { get; set; }

        public int BackoffFactor { get; set; }

        public int BackoffMaxDelayMs { get; set; }

        public SignalRClientConfig()
        {
            InvokeTimeoutMs = 300000;
            MaxReconnectionTimeMs = 300000;
            BackoffBaseMs = 1000;
            BackoffFactor = 2;
            BackoffMaxDelayMs = 60000;
        }
    }
}
