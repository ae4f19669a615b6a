/*
 * Resolves the retry and subdivision settings once from a GlobalParameters, taking each value only
 * when it is positive and otherwise falling back to the matching Default constant. A null argument
 * yields all defaults. The properties have private setters, so values are fixed after
 * construction, and the final checks keep the delay ceiling at or above the base delay.
 */
using IxreNex.Models.Connect;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Configuracion parametrica del Self-Healing Engine.
    /// Valores tomados de GlobalParameters con fallback a defaults.
    /// </summary>
    public sealed class ResilienceConfig
    {
        public const int DefaultMaxRetries = 5;
        public const int DefaultBaseDelayMs = 30000;
        public const int DefaultMaxDelayMs = 300000;
        public const int DefaultMaxDepth = 10;
        public const int DefaultInterRequestDelayMs = 5000;

        public int MaxRetriesPerChannel { get; private set; }
        public int BaseRetryDelayMs { get; private set; }
        public int MaxRetryDelayMs { get; private set; }
        public int SubdivisionMaxDepth { get; private set; }
        public int SubdivisionInterRequestDelayMs { get; private set; }

        public ResilienceConfig(GlobalParameters gp)
        {
            // Zero or negative counts as not configured, the same as a missing GlobalParameters.
            MaxRetriesPerChannel = (gp != null && gp.MaxRetriesPerChannel > 0)
                ? gp.MaxRetriesPerChannel
                : DefaultMaxRetries;

            BaseRetryDelayMs = (gp != null && gp.BaseRetryDelayMs > 0)
                ? gp.BaseRetryDelayMs
                : DefaultBaseDelayMs;

            MaxRetryDelayMs = (gp != null && gp.MaxRetryDelayMs > 0)
                ? gp.MaxRetryDelayMs
                : DefaultMaxDelayMs;

            SubdivisionMaxDepth = (gp != null && gp.SubdivisionMaxDepth > 0)
                ? gp.SubdivisionMaxDepth
                : DefaultMaxDepth;

            SubdivisionInterRequestDelayMs = (gp != null && gp.SubdivisionInterRequestDelayMs > 0)
                ? gp.SubdivisionInterRequestDelayMs
                : DefaultInterRequestDelayMs;

            if (MaxRetriesPerChannel <= 0) MaxRetriesPerChannel = DefaultMaxRetries;
            if (BaseRetryDelayMs <= 0) BaseRetryDelayMs = DefaultBaseDelayMs;
            // Example: a base of 60000 with a maximum of 20000 raises the maximum to 60000, so the
            // ceiling never sits below the base delay.
            if (MaxRetryDelayMs < BaseRetryDelayMs) MaxRetryDelayMs = BaseRetryDelayMs;
        }
    }
}
