using System;

namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// Estrategia de polling con backoff exponencial y jitter aleatorio.
    ///
    /// El polling SAT es asíncrono: se solicita un paquete y luego se verifica
    /// periódicamente hasta que esté listo para descargar.
    ///
    /// Ventajas:
    /// - Backoff exponencial evita hammering a SAT
    /// - Jitter aleatorio previene thundering herd de múltiples hilos
    /// - MaxBackoff acotado limita la espera entre intentos
    /// </summary>
    public sealed class PollingStrategy
    {
        /// <summary>
        /// All delays are in milliseconds and are fixed at construction.
        /// </summary>
        private readonly int _baseDelayMs;
        private readonly int _maxDelayMs;
        private readonly int _totalTimeoutMs;
        private readonly int _jitterMs;
        private readonly Random _random;
        /// <summary>
        /// Elapsed and the total timeout are measured from construction, so a new instance is
        /// needed for each package being polled.
        /// </summary>
        private readonly DateTime _startTimeUtc;
        private int _consecutiveErrors;

        /// <summary>Número de intentos de polling realizados.</summary>
        public int PollCount { get; private set; }

        /// <summary>Tiempo transcurrido desde el inicio del polling.</summary>
        public TimeSpan Elapsed => DateTime.UtcNow - _startTimeUtc;

        /// <summary>Si se ha superado el timeout total.</summary>
        public bool IsTimedOut => _totalTimeoutMs > 0 && Elapsed.TotalMilliseconds >= _totalTimeoutMs;

        /// <summary>
        /// Crea una estrategia de polling configurable.
        /// </summary>
        /// <param name="baseDelayMs">Delay inicial en milisegundos (default: 30s).</param>
        /// <param name="maxDelayMs">Delay máximo con backoff (default: 5 min).</param>
        /// <param name="totalTimeoutMs">Timeout total de polling (default: 30 min).</param>
        /// <param name="jitterMs">Jitter aleatorio máximo en milisegundos (default: 5s).</param>
        public PollingStrategy(
            int baseDelayMs = 30000,
            int maxDelayMs = 300000,
            int totalTimeoutMs = 1800000,
            int jitterMs = 5000)
        {
            // A base below 1 s is raised to 1 s, and the maximum is never below the base. A total
            // timeout below 60 s is raised to 60 s, so IsTimedOut can never fire instantly.
            _baseDelayMs = Math.Max(baseDelayMs, 1000);
            _maxDelayMs = Math.Max(maxDelayMs, _baseDelayMs);
            _totalTimeoutMs = Math.Max(totalTimeoutMs, 60000);
            _jitterMs = Math.Max(jitterMs, 0);
            // The seed mixes the tick count with the instance hash, so instances created at the
            // same moment are unlikely to share a jitter sequence.
            _random = new Random(Environment.TickCount ^ GetHashCode());
            _startTimeUtc = DateTime.UtcNow;
            _consecutiveErrors = 0;
            PollCount = 0;
        }

        /// <summary>
        /// Calcula el siguiente delay según el backoff exponencial.
        /// El primer poll espera el delay base; los siguientes duplican el delay
        /// hasta el máximo configurado.
        /// </summary>
        public int GetNextDelay()
        {
            // A normal poll counts as a success for the error backoff, so the consecutive-error
            // count restarts.
            PollCount++;
            _consecutiveErrors = 0;

            int delay = _baseDelayMs;
            if (PollCount > 1)
            {
                // The exponent is capped at 3, so growth stops at eight times the base. With the
                // defaults this gives 30 s, 30 s, 60 s, 120 s, then 240 s for every later poll,
                // plus jitter, never reaching the 300 s maximum.
                int attemptIndex = Math.Min(PollCount - 2, 3);
                delay = Math.Min(
                    _baseDelayMs * (1 << attemptIndex),
                    _maxDelayMs);
            }

            return delay + GetJitter();
        }

        /// <summary>
        /// Calcula el delay en caso de error (red, server down, token expirado).
        /// Backoff según los errores consecutivos, acotado al delay máximo.
        /// </summary>
        public int GetNextErrorDelay()
        {
            // Error polls also count toward PollCount, which affects the exponent of the next
            // normal delay.
            PollCount++;
            _consecutiveErrors++;

            // The error count is capped at 5 for the shift. With the defaults, errors 1–4 wait 60
            // s, 120 s, 240 s and 300 s, and the 300 s cap applies from then on.
            int effectiveErrors = Math.Min(_consecutiveErrors, 5);
            int delay = Math.Min(
                _baseDelayMs * (1 << (effectiveErrors & 0x0F)),
                _maxDelayMs);

            return delay + GetJitter();
        }

        /// <summary>Resetea el contador de errores consecutivos (tras una operación exitosa).</summary>
        public void ResetErrors()
        {
            _consecutiveErrors = 0;
        }

        private int GetJitter()
        {
            if (_jitterMs <= 0) return 0;
            // The upper bound is exclusive, so the jitter ranges from 0 to jitterMs−1 ms.
            return _random.Next(0, _jitterMs);
        }
    }
}
