/*
 * Maps an integer error code to one of five classifications by checking four fixed static sets in
 * a set order, and returns Unknown for any code in none of them. IsTransient goes through Classify
 * and also counts Unknown as transient, while the other three predicates look up their single set
 * directly.
 */
using System.Collections.Generic;
using IxreNex.Abstractions.Orchestrator;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Clasificador de codigos de error del SAT DescargaMasiva.
    /// </summary>
    public sealed class ErrorClassifier : IErrorClassifier
    {
        /// <summary>
        /// The four sets share no code, so the order of checks in Classify does not change any
        /// result; a code added to two sets would take the first match.
        /// </summary>
        private static readonly HashSet<int> TerminalCodes = new HashSet<int> { 5001, 5004, 5008, 5011 };
        private static readonly HashSet<int> SubdivisionCodes = new HashSet<int> { 5002 };
        private static readonly HashSet<int> TransientCodes = new HashSet<int> { 408, 404 };
        private static readonly HashSet<int> GracefulCodes = new HashSet<int> { 5005 };

        public ErrorClassification Classify(int errorCode)
        {
            if (TerminalCodes.Contains(errorCode)) return ErrorClassification.Terminal;
            if (SubdivisionCodes.Contains(errorCode)) return ErrorClassification.Subdivision;
            if (TransientCodes.Contains(errorCode)) return ErrorClassification.Transient;
            if (GracefulCodes.Contains(errorCode)) return ErrorClassification.Graceful;
            return ErrorClassification.Unknown;
        }

        public bool IsTransient(int errorCode)
        {
            // Unknown is treated as retryable: a code such as 500, found in no set, gives true
            // here.
            var c = Classify(errorCode);
            return c == ErrorClassification.Transient || c == ErrorClassification.Unknown;
        }

        /// <summary>
        /// These look up their set directly rather than calling Classify, which agrees with
        /// Classify only while the sets stay disjoint.
        /// </summary>
        public bool IsTerminal(int errorCode) { return TerminalCodes.Contains(errorCode); }
        public bool RequiresSubdivision(int errorCode) { return SubdivisionCodes.Contains(errorCode); }
        public bool IsGracefulWithdrawal(int errorCode) { return GracefulCodes.Contains(errorCode); }
    }
}
