using System;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    // =============================================================
    // EXCEPCIONES DE CONSISTENCIA      (Proyecto: IxreNex.ADD)
    // =============================================================

    //  ConsistencyFailException
    //  La consulta no logró confirmar un dump consistente
    //  (count estable entre consultas).
    // -------------------------------------------------------
    public class ConsistencyFailException : Exception
    {
        /// <summary>
        /// Two result counts that disagreed, letting callers log or compare both.
        /// </summary>
        public int CountFirstQuery { get; }

        public int CountSecondQuery { get; }

        public string Rfc { get; }

        /// <summary>
        /// Argument order is rfc, first count, second count, then message.
        /// </summary>
        public ConsistencyFailException(string rfc, int countFirst, int countSecond, string message)
            : base(message)
        {
            Rfc              = rfc;
            CountFirstQuery  = countFirst;
            CountSecondQuery = countSecond;
        }
    }

    //  SatUnavailableException
    //  El portal SAT no respondió como disponible tras
    //  agotar los intentos de verificación.
    // -------------------------------------------------------
    public class SatUnavailableException : Exception
    {
        public string Rfc { get; }

        /// <summary>
        /// 0 when no HTTP response was received (timeout or request error).
        /// </summary>
        public int HttpStatusCode { get; }

        /// <summary>
        /// True when the last failed attempt ended by the 10s timeout rather than caller
        /// cancellation.
        /// </summary>
        public bool IsTimeout { get; }

        /// <summary>
        /// Number of attempts made before giving up; the checker always passes 3.
        /// </summary>
        public int AttemptsExhausted { get; }

        public SatUnavailableException(
            string rfc,
            int httpStatusCode,
            bool isTimeout,
            int attempts,
            string message)
            : base(message)
        {
            Rfc = rfc;
            HttpStatusCode = httpStatusCode;
            IsTimeout = isTimeout;
            AttemptsExhausted = attempts;
        }
    }

    //  FilterMismatchException
    //  Tras aplicar un filtro, el valor obtenido en el campo
    //  del filtro NO coincidía con el valor esperado.
    // -------------------------------------------------------
    public class FilterMismatchException : Exception
    {
        public string FilterName { get; }

        public string ExpectedValue { get; }

        public string ActualValue { get; }

        /// <summary>
        /// Which try produced the mismatch, letting retries be told apart.
        /// </summary>
        public int AttemptNumber { get; }

        /// <summary>
        /// Expected and actual values are kept as strings whatever the filter type.
        /// </summary>
        public FilterMismatchException(
            string filterName,
            string expected,
            string actual,
            int attempt,
            string message)
            : base(message)
        {
            FilterName = filterName;
            ExpectedValue = expected;
            ActualValue = actual;
            AttemptNumber = attempt;
        }
    }
}
