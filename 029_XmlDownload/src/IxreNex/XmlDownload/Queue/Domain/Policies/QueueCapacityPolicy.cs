using System;

namespace IxreNex.XmlDownload.Queue.Domain.Policies
{
    public class QueueCapacityPolicy
    {
        /// <summary>
        /// Per-buffer maximums for one fill cycle.
        /// </summary>
        public struct CapacityDistribution
        {
            public int MaxUrgent;
            public int MaxHigh;
            public int MaxLow;
        }

        /// <summary>
        /// Distributes the queue capacity among the visible buffers according to the given high-priority percentage.
        /// </summary>
        /// <param name="totalCapacity">Total available capacity.</param>
        /// <param name="highPriorityPercentage">Decimal ratio (e.g., 0.8 for 80%).</param>
        /// <param name="urgentAvailable">Amount of free slots in UrgentChannel.</param>
        /// <param name="highAvailable">Amount of free slots in HighChannel.</param>
        /// <param name="lowAvailable">Amount of free slots in LowChannel.</param>
        /// <returns>Struct containing the maximum items per buffer.</returns>
        public CapacityDistribution Calculate(
            int totalCapacity,
            decimal highPriorityPercentage,
            int urgentAvailable,
            int highAvailable,
            int lowAvailable)
        {
            if (totalCapacity < 0)
                throw new ArgumentOutOfRangeException(nameof(totalCapacity), "La capacidad no puede ser negativa.");

            if (highPriorityPercentage < 0m || highPriorityPercentage > 1m)
                throw new ArgumentOutOfRangeException(nameof(highPriorityPercentage), "El porcentaje debe estar entre 0.0 y 1.0.");

            // Urgent takes all its free slots first, even beyond totalCapacity; the high/low split
            // uses only what remains, floored at zero.
            var maxUrgent = urgentAvailable;
            var baseForSplit = Math.Max(0, totalCapacity - maxUrgent);

            // The decimal product is truncated toward zero. Example: total 100, urgent 10, pct 0.8
            // gives base 90, high min(72, highAvailable).
            var maxHigh = Math.Min((int)(baseForSplit * highPriorityPercentage), highAvailable);

            // Low gets the rest of the base, including what High left unused because its free
            // slots were fewer; with base 90, high 30 and lowAvailable 100, low is 60.
            var remainingForLow = baseForSplit - maxHigh;
            var maxLow = Math.Min(remainingForLow, lowAvailable);

            return new CapacityDistribution
            {
                MaxUrgent = maxUrgent,
                MaxHigh = maxHigh,
                MaxLow = maxLow
            };
        }
    }
}
