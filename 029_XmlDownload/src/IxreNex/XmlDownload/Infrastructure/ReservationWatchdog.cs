using System;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Infrastructure
{
    /// <summary>
    /// Vigila el registro de reservas de canal: libera las reservas cuyo TTL venció, para que
    /// una llave no quede tomada por un worker que ya no existe.
    /// </summary>
    public class ReservationWatchdog : IReservationWatchdog
    {
        private readonly IChannelReservationRegistry _registry;
        private readonly WorkerLogger _logger;

        public ReservationWatchdog(IChannelReservationRegistry registry, WorkerLogger logger)
        {
            _registry = registry ?? throw new ArgumentNullException(nameof(registry));
            _logger = logger;
        }

        public void Execute()
        {
            foreach (var (key, entry) in _registry.GetExpiredReservations())
            {
                _registry.ForceRelease(key);
                if (_logger != null && _logger.IsEnabled("INFRA"))
                    _logger.Infrastructure("INFRA", nameof(ReservationWatchdog), "ReservaVencida",
                        $"{key} canal={entry.Channel} edad={entry.Age} motivo={entry.Reason}");
            }
        }
    }
}
