using System;
using System.Collections.Generic;

namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// Responsable de subdividir un rango de fechas grande en una lista
    /// de rangos de fechas mas pequenos.
    /// Estrategia:
    /// - Rango mayor a un ano: dividir por anos
    /// - Rango mayor a 6 meses: dividir en secciones mensuales
    /// - Rango mayor a 3 meses: 2 meses por seccion
    /// - Rango mayor a 1 mes: 1 mes por seccion
    /// - Rango mayor a 14 dias: dividir mitad
    /// - Rango mayor a 7 dias: dividir mitad
    /// - Rango menor a 7 dias: dia por dia (terminal)
    /// </summary>
    public sealed class RangeSubdivisionStrategy
    {
        /// <summary>
        /// Maximo numero de niveles de subdivision recursiva.
        /// </summary>
        public const int MaxDepth = 10;

        /// <summary>
        /// Rango minimo en el que NO se subdivide mas y se ejecuta directo.
        /// </summary>
        public static readonly TimeSpan MinimumRange = TimeSpan.FromDays(1);

        /// <summary>
        /// Subdivide un rango de fechas grande en rangos mas pequenos.
        /// </summary>
        public List<DateRange> Subdivide(DateTime inicio, DateTime fin)
        {
            if (fin < inicio)
                throw new ArgumentException("Fecha final (" + fin.ToString("yyyy-MM-dd") + ") es anterior a fecha inicial (" + inicio.ToString("yyyy-MM-dd") + ")");

            // TotalDays of an inclusive range is one less than its day count: 2024-01-01 to
            // 2024-01-31 gives 30, not 31.
            double totalDays = (fin - inicio).TotalDays;

            // A range spanning at most one day (including inicio equal to fin) is returned whole,
            // as a single range.
            if (totalDays <= MinimumRange.TotalDays)
            {
                return new List<DateRange> { new DateRange(inicio, fin) };
            }

            // These thresholds are checked from largest to smallest, so only the first match
            // applies; reordering them changes which chunk size a range gets.
            if (totalDays > 365)
                return SubdivideByYear(inicio, fin);
            // Both the over-180 and the over-30 branches use one-month chunks; only the 90 to 180
            // band uses two months.
            if (totalDays > 180)
                return SubdivideByMonths(inicio, fin, 1);
            if (totalDays > 90)
                return SubdivideByMonths(inicio, fin, 2);
            if (totalDays > 30)
                return SubdivideByMonths(inicio, fin, 1);
            if (totalDays > 14)
            {
                // Halving rounds down, so the first half gets the smaller share: 20 days of
                // TotalDays gives mid at inicio plus 10, and the second half starts the next day.
                DateTime mid = inicio.AddDays(Math.Floor(totalDays / 2));
                return new List<DateRange>
                {
                    new DateRange(inicio, mid),
                    new DateRange(mid.AddDays(1), fin)
                };
            }
            if (totalDays > 7)
            {
                DateTime mid = inicio.AddDays(Math.Floor(totalDays / 2));
                return new List<DateRange>
                {
                    new DateRange(inicio, mid),
                    new DateRange(mid.AddDays(1), fin)
                };
            }

            // Dia por dia: ultimo nivel antes del rango terminal
            var result = new List<DateRange>();
            // Reached only for ranges over one and at most seven days, giving one single-day range
            // per calendar day, both ends inclusive.
            for (DateTime d = inicio; d.Date <= fin.Date; d = d.AddDays(1))
                result.Add(new DateRange(d, d));
            return result;
        }

        /// <summary>
        /// Indica si se puede subdividir mas (el rango es mayor al minimo).
        /// </summary>
        public bool CanSubdivide(DateTime inicio, DateTime fin)
        {
            // Matches the early-return test in Subdivide: true exactly when Subdivide would return
            // more than one range.
            return (fin - inicio).TotalDays > MinimumRange.TotalDays;
        }

        private List<DateRange> SubdivideByYear(DateTime inicio, DateTime fin)
        {
            var result = new List<DateRange>();
            DateTime current = inicio;
            while (current <= fin)
            {
                // The first chunk runs from inicio to year end, so it can be partial; the time of
                // day is dropped from each year end.
                DateTime endOfYear = new DateTime(current.Year, 12, 31);
                DateTime actualEnd = endOfYear < fin ? endOfYear : fin;
                result.Add(new DateRange(current, actualEnd));
                // The next chunk starts the day after the previous end, so chunks never overlap
                // and leave no gaps.
                current = actualEnd.AddDays(1);
            }
            return result;
        }

        private List<DateRange> SubdivideByMonths(DateTime inicio, DateTime fin, int monthsPerChunk)
        {
            var result = new List<DateRange>();
            DateTime current = inicio;
            while (current.Date <= fin.Date)
            {
                // Chunks are anchored on the start date, not calendar months: from Jan 15 one
                // month gives Jan 15 to Feb 14.
                DateTime chunkEnd = current.AddMonths(monthsPerChunk).AddDays(-1);
                if (chunkEnd > fin) chunkEnd = fin;
                result.Add(new DateRange(current, chunkEnd));
                current = chunkEnd.AddDays(1);
            }
            return result;
        }
    }

    /// <summary>
    /// Representa un rango de fechas continuo.
    /// </summary>
    public sealed class DateRange
    {
        public DateTime Inicio { get; private set; }
        public DateTime Fin { get; private set; }
        /// <summary>
        /// Inclusive count: the same start and end give 1. Any time-of-day fraction is truncated
        /// before adding one.
        /// </summary>
        public int Days { get { return (int)(Fin - Inicio).TotalDays + 1; } }

        public DateRange(DateTime inicio, DateTime fin)
        {
            Inicio = inicio;
            Fin = fin;
        }

        public override string ToString()
        {
            return Inicio.ToString("yyyy-MM-dd") + " -> " + Fin.ToString("yyyy-MM-dd") + " (" + Days + "d)";
        }
    }
}
