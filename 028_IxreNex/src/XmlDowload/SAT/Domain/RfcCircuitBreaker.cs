using System;
using System.Collections.Concurrent;

namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// Circuit Breaker por RFC del emisor de CFDIs.
    ///
    /// Protege el sistema cuando un RFC específico empieza a fallar por razones
    /// de capacidad o disponibilidad en el SAT.
    ///
    /// Patrón del estado del circuito:
    /// - Closed (cerrado): Operación normal, se permite solicitar
    /// - Open (abierto): RFC en penalidad, NO se permite solicitar hasta que pase el cooldown
    /// - Half-Open (medio abierto): Período de prueba — permite 1 intento; éxito → Closed
    ///
    /// Este diseño evita cascading failures: si un RFC está saturado, los demás RFCs
    /// siguen operando sin afectarse.
    /// </summary>
    public sealed class RfcCircuitBreaker
    {
        /// <summary>
        /// There is one state per taxpayer code. Lookup ignores case, so codes differing only in
        /// letter case share the same circuit.
        /// </summary>
        private readonly ConcurrentDictionary<string, CircuitState> _circuits;
        private readonly int _failureThreshold;
        private readonly TimeSpan _openDuration;

        /// <summary>
        /// Estado interno por RFC.
        /// </summary>
        private class CircuitState
        {
            public CircuitStatus Status;
            public int ConsecutiveFailures;
            public DateTime OpenUntilUtc;
            public string LastFailureReason;
        }

        /// <summary>
        /// Crea un circuit breaker con umbrales configurables.
        /// </summary>
        /// <param name="failureThreshold">Número de fallos consecutivos antes de abrir el circuito (default: 3).</param>
        /// <param name="openDurationMinutes">Minutos que el circuito permanece abierto (default: 15).</param>
        public RfcCircuitBreaker(int failureThreshold = 3, int openDurationMinutes = 15)
        {
            _circuits = new ConcurrentDictionary<string, CircuitState>(StringComparer.OrdinalIgnoreCase);
            // The threshold is at least 1 and the open time at least 1 minute, so the circuit can
            // never open instantly or without a cooldown.
            _failureThreshold = Math.Max(failureThreshold, 1);
            _openDuration = TimeSpan.FromMinutes(Math.Max(openDurationMinutes, 1));
        }

        /// <summary>
        /// Determina si se permite una solicitud nueva para este RFC.
        /// Si el circuito está Abierto y el tiempo de cooldown ha expirado,
        /// permite un intento en estado Half-Open.
        /// </summary>
        public bool CanAttempt(string rfc)
        {
            // An empty code is never allowed, while an unknown code is always allowed.
            if (string.IsNullOrEmpty(rfc))
                return false;

            CircuitState state;
            if (!_circuits.TryGetValue(rfc, out state))
                return true; // Sin estado registrado = circuito cerrado por defecto

            if (state.Status == CircuitStatus.Closed)
                return true;

            if (state.Status == CircuitStatus.Open)
            {
                // Only the first caller after the cooldown sees the switch to HalfOpen and gets
                // true. Callers after that are refused until a success or failure is reported.
                if (DateTime.UtcNow >= state.OpenUntilUtc)
                {
                    // Transición a Half-Open: período de prueba
                    state.Status = CircuitStatus.HalfOpen;

                    if (IxreNex.Common.Logging.WorkerLogger.Instance.IsEnabled("WSSAT"))
                        IxreNex.Common.Logging.WorkerLogger.Instance.WsSat(
                            IxreNex.Common.Logging.WorkerLogLevel.Warning,
                            rfc, "0",
                            $"CIRCUIT_HALFOPEN | Cooldown expirado ({_openDuration.TotalMinutes:F0}min) — permitiendo intento de prueba");

                    return true;
                }
                return false; // Aún en cooldown
            }

            // HalfOpen: bloquear solicitudes adicionales mientras la prueba está en curso
            return false;
        }

        /// <summary>
        /// Reporter de éxito: cierra el circuito y resetea el contador de fallos.
        /// </summary>
        public void ReportSuccess(string rfc)
        {
            if (string.IsNullOrEmpty(rfc)) return;

            CircuitState state;
            if (_circuits.TryGetValue(rfc, out state))
            {
                // Both Open and HalfOpen count as open here, so recovery is logged only when the
                // state actually changes.
                bool wasOpen = state.Status != CircuitStatus.Closed;
                state.ConsecutiveFailures = 0;
                state.Status = CircuitStatus.Closed;

                if (wasOpen && IxreNex.Common.Logging.WorkerLogger.Instance.IsEnabled("WSSAT"))
                    IxreNex.Common.Logging.WorkerLogger.Instance.WsSat(
                        IxreNex.Common.Logging.WorkerLogLevel.Information,
                        rfc, "0",
                        "CIRCUIT_CLOSED | RFC recuperado tras éxito");
            }
        }

        /// <summary>
        /// Reporter de fallo: incrementa el contador de fallos consecutivos.
        /// Si se alcanza el umbral, abre el circuito y establece el tiempo de cooldown.
        /// </summary>
        /// <param name="rfc">RFC del emisor.</param>
        /// <param name="reason">Razón del fallo.</param>
        public void ReportFailure(string rfc, string reason = null)
        {
            if (string.IsNullOrEmpty(rfc)) return;

            // The first failure creates the state, so codes that have never failed use no entry.
            var state = _circuits.GetOrAdd(rfc, _ => new CircuitState());

            state.ConsecutiveFailures++;
            state.LastFailureReason = reason;

            // A failure while HalfOpen keeps the count at or above the threshold, so the circuit
            // reopens at once with a new full cooldown.
            if (state.ConsecutiveFailures >= _failureThreshold)
            {
                state.Status = CircuitStatus.Open;
                state.OpenUntilUtc = DateTime.UtcNow.Add(_openDuration);

                if (IxreNex.Common.Logging.WorkerLogger.Instance.IsEnabled("WSSAT"))
                    IxreNex.Common.Logging.WorkerLogger.Instance.WsSat(
                        IxreNex.Common.Logging.WorkerLogLevel.Error,
                        rfc, "0",
                        $"CIRCUIT_OPEN | Fallos:{state.ConsecutiveFailures}/{_failureThreshold} | Cooldown:{_openDuration.TotalMinutes:F0}min | Motivo:{reason ?? "N/A"}");
            }
        }

        /// <summary>
        /// Obtiene el estado actual del circuito para un RFC.
        /// </summary>
        public CircuitStatus GetStatus(string rfc)
        {
            CircuitState state;
            // This only reads the state. Unlike CanAttempt, it never changes an Open circuit to
            // HalfOpen.
            if (!_circuits.TryGetValue(rfc, out state))
                return CircuitStatus.Closed;

            // Verificar si el cooldown expiró (promover a Half-Open visualmente)
            if (state.Status == CircuitStatus.Open && DateTime.UtcNow >= state.OpenUntilUtc)
                return CircuitStatus.HalfOpen;

            return state.Status;
        }

        /// <summary>
        /// Número de circuitos actualmente abiertos.
        /// </summary>
        public int OpenCircuitCount
        {
            get
            {
                int count = 0;
                foreach (var kvp in _circuits)
                {
                    // A circuit whose cooldown has passed is no longer counted, even though its
                    // stored status may still be Open.
                    if (kvp.Value.Status != CircuitStatus.Closed &&
                        DateTime.UtcNow < kvp.Value.OpenUntilUtc)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Purga los circuitos cerrados sin fallos pendientes.
        /// Útil para cleanup periódico.
        /// </summary>
        public void PurgeExpired()
        {
            foreach (var kvp in _circuits)
            {
                // Only closed entries with no failures are removed. Entries that are open, or
                // still counting failures below the threshold, are kept.
                if (kvp.Value.Status == CircuitStatus.Closed && kvp.Value.ConsecutiveFailures == 0)
                {
                    CircuitState removed;
                    _circuits.TryRemove(kvp.Key, out removed);
                }
            }
        }
    }
}
