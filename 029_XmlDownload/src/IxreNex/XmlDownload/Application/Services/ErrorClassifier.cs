using System;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.Application.Services
{
    // Inside the namespace, so that it is not hidden by the namespace IxreNex.Abstractions.
    using Abstractions = IxreNex.Abstractions.Orchestrator;

    /// <summary>
    /// Servicio que clasifica códigos de error de SAT en categorías operacionales.
    /// Las decisiones no dependen del mensaje de error — siempre usan el código.
    /// </summary>
    public sealed class ErrorClassifier : Abstractions.IErrorClassifier
    {
        /// <summary>Códigos terminales.</summary>
        private static readonly HashSet<int> TerminalCodes = new HashSet<int>
        {
            404,
            401,
            5002
        };

        /// <summary>Códigos que indican que el rango es demasiado grande — subdividir.</summary>
        private static readonly HashSet<int> SubdivisionCodes = new HashSet<int>
        {
            5000
        };

        /// <summary>Códigos transitorios — reintentar con backoff exponencial.</summary>
        private static readonly HashSet<int> TransientCodes = new HashSet<int>
        {
            5008,
            5011
        };

        /// <summary>Códigos de retiro benigno — NO reintentar.</summary>
        private static readonly HashSet<int> GracefulCodes = new HashSet<int>
        {
            5006
        };

        /// <summary>
        /// Checks run in a fixed order, so a code in two sets would get the first match; each code
        /// is in one set only, so 5000 comes back Subdivision.
        /// </summary>
        public Abstractions.ErrorClassification Classify(int errorCode)
        {
            if (TerminalCodes.Contains(errorCode))
                return Abstractions.ErrorClassification.Terminal;

            if (SubdivisionCodes.Contains(errorCode))
                return Abstractions.ErrorClassification.Subdivision;

            if (TransientCodes.Contains(errorCode))
                return Abstractions.ErrorClassification.Transient;

            if (GracefulCodes.Contains(errorCode))
                return Abstractions.ErrorClassification.GracefulWithdrawal;

            // Codes in no set come back Unknown, which IsTransient and RetryEngine treat as
            // retryable.
            return Abstractions.ErrorClassification.Unknown;
        }

        /// <summary>
        /// Unknown counts as transient here, so any unlisted code answers true.
        /// </summary>
        public bool IsTransient(int errorCode)
            => Classify(errorCode) == Abstractions.ErrorClassification.Transient ||
               Classify(errorCode) == Abstractions.ErrorClassification.Unknown;

        /// <summary>
        /// Reads the set directly rather than Classify, which agrees while each code is in one set.
        /// </summary>
        public bool IsTerminal(int errorCode)
            => TerminalCodes.Contains(errorCode);

        public bool RequiresSubdivision(int errorCode)
            => SubdivisionCodes.Contains(errorCode);

        public bool IsGracefulWithdrawal(int errorCode)
            => GracefulCodes.Contains(errorCode);
    }
}
