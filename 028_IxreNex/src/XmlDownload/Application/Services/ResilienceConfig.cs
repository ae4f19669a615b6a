using IxreNex.Models.Connect;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Configuración de resiliencia por canal de descarga CFDI.
    /// Read-only: se inyecta desde GlobalParameters.
    /// </summary>
    public sealed class ResilienceConfig
    {
        // ── Defaults ──────────
        public const int DefaultMaxRetries = 5;
        public const int DefaultBaseDelayMs = 30000;        // 30s
        public const int DefaultMaxDelayMs = 300000;        // 5min
        public const int DefaultMaxDepth = 10;
        public const int DefaultInterRequestDelayMs = 5000; // 5s

        // ── Propiedades de solo lectura ──────────────────────────────────
        public int MaxRetriesPerChannel { get; private set; }
        public int BaseRetryDelayMs { get; private set; }
        public int MaxRetryDelayMs { get; private set; }
        public int SubdivisionMaxDepth { get; private set; }
        public int SubdivisionInterRequestDelayMs { get; private set; }

        /// <summary>
        /// Constructor principal — lee de GlobalParameters.
        /// NULL-safe: aplica defaults cuando la BD no tiene los valores.
        /// </summary>
        public ResilienceConfig(GlobalParameters gp)
        {
            // A value of zero, a negative value or a null parameters object each fall back to the
            // default; only positive values are taken.
            MaxRetriesPerChannel = (gp != null && gp.MaxRetriesPerChannel > 0) ? gp.MaxRetriesPerChannel : DefaultMaxRetries;
            BaseRetryDelayMs = (gp != null && gp.BaseRetryDelayMs > 0) ? gp.BaseRetryDelayMs : DefaultBaseDelayMs;
            MaxRetryDelayMs = (gp != null && gp.MaxRetryDelayMs > 0) ? gp.MaxRetryDelayMs : DefaultMaxDelayMs;
            SubdivisionMaxDepth = (gp != null && gp.SubdivisionMaxDepth > 0) ? gp.SubdivisionMaxDepth : DefaultMaxDepth;
            SubdivisionInterRequestDelayMs = (gp != null && gp.SubdivisionInterRequestDelayMs > 0) ? gp.SubdivisionInterRequestDelayMs : DefaultInterRequestDelayMs;

            // Clamp para evitar valores absurdos o incoherentes
            if (MaxRetriesPerChannel > 20) MaxRetriesPerChannel = 20;
            // The base delay is raised to at least one second, and the maximum is then raised to
            // match the base, so the maximum is never below the base. Example: base 500 and max
            // 200 become 1000 and 1000.
            if (BaseRetryDelayMs < 1000) BaseRetryDelayMs = 1000;
            if (MaxRetryDelayMs < BaseRetryDelayMs) MaxRetryDelayMs = BaseRetryDelayMs;
        }
    }
}
