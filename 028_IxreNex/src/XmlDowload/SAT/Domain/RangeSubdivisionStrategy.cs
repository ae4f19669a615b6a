using System;
using System.Collections.Generic;

namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// Estrategia para subdividir rangos de fecha cuando el SAT responde con un
    /// código restrictivo que indica que el rango es demasiado grande.
    ///
    /// Estrategia de particionamiento escalonado:
    /// - Rango > 1 año → partir por año calendario
    /// - Rango > 6 meses → partir en trozos de 6 meses
    /// - Rango > 3 meses → partir en trozos de 3 meses
    /// - Rango > 1 mes → partir por mes
    /// - Rango > 1 semana → partir por mitad del rango (2 mitades)
    /// - Rango <= 7 días → partir por día
    /// </summary>
    public sealed class RangeSubdivisionStrategy
    {
        /// <summary>
        /// Profundidad máxima de subdivisión recursiva.
        /// </summary>
        public const int MaxDepth = 10;

        /// <summary>Duración mínima de rango que se acepta sin subdividir.</summary>
        public static readonly TimeSpan MinimumRange = TimeSpan.FromDays(1);

        /// <summary>
        /// Genera la lista de sub-rangos a partir de un rango original.
        /// </summary>
        /// <param name="inicio">Fecha inicio del rango original.</param>
        /// <param name="fin">Fecha fin del rango original.</param>
        /// <returns>Lista de rangos subdivididos que cubren [inicio, fin] sin huecos.</returns>
        public List<DateRange> Subdivide(DateTime inicio, DateTime fin)
        {
            // A reversed range is rejected. Equal dates are allowed and are returned as one range.
            if (fin < inicio)
                throw new ArgumentException(
                    $"Fecha final ({fin:yyyy-MM-dd}) es anterior a fecha inicial ({inicio:yyyy-MM-dd})");

            // Fractional days count, so time-of-day differences affect which tier is chosen.
            double totalDays = (fin - inicio).TotalDays;

            // Si el rango es muy pequeño, no partir
            if (totalDays <= MinimumRange.TotalDays)
                return new List<DateRange> { new DateRange(inicio, fin) };

            // Estrategia escalonada de subdivisión
            if (totalDays > 365)
                return SubdivideByYear(inicio, fin);

            // Each tier is checked from the largest down, so a 200-day range is cut into 6-month
            // chunks, not into years.
            if (totalDays > 180) // ~ 6 meses
                return SubdivideByMonths(inicio, fin, monthsPerChunk: 6);

            if (totalDays > 90) // ~ 3 meses
                return SubdivideByMonths(inicio, fin, monthsPerChunk: 3);

            if (totalDays > 30) // ~ 1 mes
                return SubdivideByMonths(inicio, fin, monthsPerChunk: 1);

            // This tier and the next one split the same way: at the floor of half the span. For
            // Jan 1–Jan 21 (20 days), the halves are Jan 1–Jan 11 and Jan 12–Jan 21.
            if (totalDays > 14) // ~ 2 semanas
            {
                var mid = inicio.AddDays(Math.Floor(totalDays / 2));
                return new List<DateRange>
                {
                    new DateRange(inicio, mid),
                    new DateRange(mid.AddDays(1), fin)
                };
            }

            if (totalDays > 7) // ~ 1 semana
            {
                var mid = inicio.AddDays(Math.Floor(totalDays / 2));
                return new List<DateRange>
                {
                    new DateRange(inicio, mid),
                    new DateRange(mid.AddDays(1), fin)
                };
            }

            // Rango <= 7 días: partición por día individual
            // (última resistencia para rangos muy saturados)
            var dailyRanges = new List<DateRange>();
            // Each day becomes its own one-day range. For Jan 1–Jan 4 this gives four ranges, with
            // both ends included.
            for (var d = inicio; d.Date <= fin.Date; d = d.AddDays(1))
            {
                dailyRanges.Add(new DateRange(d, d));
            }
            return dailyRanges;
        }

        /// <summary>
        /// Determina si un rango puede subdividirse más.
        /// </summary>
        public bool CanSubdivide(DateTime inicio, DateTime fin)
        {
            // This uses the same threshold as the early return in Subdivide: a span of one day or
            // less is not split further.
            return (fin - inicio).TotalDays > MinimumRange.TotalDays;
        }

        // ─── Privados: estrategias de partición ───────────────────────────

        /// <summary>
        /// Divide por año calendario (cada trozo termina el 31 de diciembre o en la fecha final).
        /// </summary>
        private List<DateRange> SubdivideByYear(DateTime inicio, DateTime fin)
        {
            var ranges = new List<DateRange>();
            var yearStart = inicio;

            while (yearStart <= fin)
            {
                // The year end is built from the date parts only. For 2022-03-15 to 2023-06-30
                // this gives 2022-03-15–2022-12-31 and 2023-01-01–2023-06-30.
                var yearEnd = new DateTime(yearStart.Year, 12, 31);
                var actualEnd = yearEnd < fin ? yearEnd : fin;
                ranges.Add(new DateRange(yearStart, actualEnd));
                // The next chunk starts the day after the previous end, so chunks neither overlap
                // nor leave gaps.
                yearStart = actualEnd.AddDays(1);
            }

            return ranges;
        }

        /// <summary>
        /// Divide por meses (trozos de N meses configurables).
        /// </summary>
        private List<DateRange> SubdivideByMonths(
            DateTime inicio, DateTime fin, int monthsPerChunk)
        {
            var ranges = new List<DateRange>();
            var chunkStart = inicio;
            while (chunkStart.Date <= fin.Date)
            {
                // A chunk ends the day before the same date N months later. For a 1-month chunk,
                // Jan 10 gives Jan 10–Feb 9. The last chunk is cut at the end date.
                var chunkEnd = chunkStart.AddMonths(monthsPerChunk).AddDays(-1);
                if (chunkEnd > fin) chunkEnd = fin;
                ranges.Add(new DateRange(chunkStart, chunkEnd));
                chunkStart = chunkEnd.AddDays(1);
            }
            return ranges;
        }
    }

    /// <summary>
    /// Representa un rango de fechas inmutable.
    /// </summary>
    public sealed class DateRange
    {
        public DateTime Inicio { get; private set; }
        public DateTime Fin { get; private set; }

        /// <summary>Cantidad de días en el rango (inclusivo).</summary>
        public int Days => (int)(Fin - Inicio).TotalDays + 1;

        public DateRange(DateTime inicio, DateTime fin)
        {
            Inicio = inicio;
            Fin = fin;
        }

        public override string ToString()
        {
            return $"{Inicio:yyyy-MM-dd} -> {Fin:yyyy-MM-dd} ({Days}d)";
        }
    }
}
