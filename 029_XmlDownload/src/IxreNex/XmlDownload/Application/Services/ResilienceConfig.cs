using IxreNex.Models.Connect;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Configuración de resiliencia del worker, leída desde GlobalParameters.
    /// Centraliza las constantes de reintento y subdivisión.
    /// Si GlobalParameters no trae un valor válido (0 o negativo) se usa la constante por defecto.
    /// </summary>
    public sealed class ResilienceConfig
    {
        // ── Valores por defecto ────
        public const int DefaultMaxRetries          = 5;
        /// <summary>
        /// Defaults: 30000 ms is 30 s base delay, 300000 ms is a 5 minute cap, 5000 ms between
        /// subdivision requests.
        /// </summary>
        public const int DefaultBaseDelayMs         = 30000;
        public const int DefaultMaxDelayMs          = 300000;
        public const int DefaultMaxDepth            = 10;
        public const int DefaultInterRequestDelayMs = 5000;

        public int MaxRetriesPerChannel { get; private set; }
        public int BaseRetryDelayMs { get; private set; }
        public int MaxRetryDelayMs { get; private set; }
        public int SubdivisionMaxDepth { get; private set; }
        public int SubdivisionInterRequestDelayMs { get; private set; }

        /// <summary>
        /// A null gp is allowed and gives all defaults; each value falls back on its own, so one
        /// bad setting does not reset the others.
        /// </summary>
        public ResilienceConfig(GlobalParameters gp)
        {
            // Cada campo cae a su constante por defecto si el valor es 0 o negativo
            MaxRetriesPerChannel = (gp != null && gp.MaxRetriesPerChannel > 0)
                                    ? gp.MaxRetriesPerChannel : DefaultMaxRetries;
            BaseRetryDelayMs = (gp != null && gp.BaseRetryDelayMs > 0)
                                    ? gp.BaseRetryDelayMs : DefaultBaseDelayMs;
            MaxRetryDelayMs = (gp != null && gp.MaxRetryDelayMs > 0)
                                    ? gp.MaxRetryDelayMs : DefaultMaxDelayMs;
            SubdivisionMaxDepth = (gp != null && gp.SubdivisionMaxDepth > 0)
                                    ? gp.SubdivisionMaxDepth : DefaultMaxDepth;
            SubdivisionInterRequestDelayMs = (gp != null && gp.SubdivisionInterRequestDelayMs > 0)
                                    ? gp.SubdivisionInterRequestDelayMs : DefaultInterRequestDelayMs;

            // Sanity clamping — si el valor de BD pasa por encima del límite
            // de seguridad, se ajusta al default
            if (MaxRetriesPerChannel > 20)
                MaxRetriesPerChannel = DefaultMaxRetries;
            // A base delay over 600000 ms (10 minutes) goes back to the 30000 default, not to
            // 600000. This runs before the next check, so the cap is compared against the
            // corrected base.
            if (BaseRetryDelayMs > 600000)
                BaseRetryDelayMs = DefaultBaseDelayMs;
            // The cap is raised to the base, never the base lowered, so the cap never sits below
            // the base. For example base 60000 with cap 20000 leaves both at 60000.
            if (MaxRetryDelayMs < BaseRetryDelayMs)
                MaxRetryDelayMs = BaseRetryDelayMs;
        }
    }
}
