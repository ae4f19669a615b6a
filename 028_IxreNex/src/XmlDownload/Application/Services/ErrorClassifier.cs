using System.Collections.Generic;
using IxreNex.Abstractions.Orchestrator;

namespace IxreNex.XmlDownload.Application.Services
{
    /// <summary>
    /// Clasificador de errores por código numérico SAT.
    /// NO depende de System.Configuration.
    /// </summary>
    public sealed class ErrorClassifier : IErrorClassifier
    {
        // ── Códigos terminales (no reintentar) ──────────────────────────
        // 600 = Estructura de la solicitud inválida
        // 5001 = Rango fecha excede
        // 5002 = Cap 120K alcanzado
        // 5005 = UUID ya aceptado previamente
        private static readonly HashSet<int> TerminalCodes = new HashSet<int>
        {
            600, 5001, 5002, 5005
        };

        // ── Códigos que requieren subdivisión de rango ──────────────────
        // 5003 = Solicitud excede límite de 200 resultados
        private static readonly HashSet<int> SubdivisionCodes = new HashSet<int>
        {
            5003
        };

        // ── Códigos transitorios de certificado (retry + refresh) ──────
        // 401 = Certificado inválido / bloqueado / sin privilegio
        // 402 = CSD no válido (RFC con CSD bloqueado por SAT)
        private static readonly HashSet<int> TransientCodes = new HashSet<int>
        {
            402, 401
        };

        // ── Códigos que NO son errores (SAT dice "no encontraste nada") ──
        private static readonly HashSet<int> GracefulCodes = new HashSet<int>
        {
            5004 // NoEncontroInformacion/NoHayPaquetes
        };

        /// <summary>
        /// Checks run in a fixed order, so a code listed in two sets takes the first match. Any
        /// code in no set, including unknown ones, is treated as Transient and retried.
        /// </summary>
        public ErrorClassification Classify(int errorCode)
        {
            if (TerminalCodes.Contains(errorCode)) return ErrorClassification.Terminal;
            if (SubdivisionCodes.Contains(errorCode)) return ErrorClassification.NeedsSubdivision;
            if (TransientCodes.Contains(errorCode)) return ErrorClassification.Transient;
            if (GracefulCodes.Contains(errorCode)) return ErrorClassification.GracefulWithdrawal;

            return ErrorClassification.Transient;
        }

        /// <summary>
        /// Graceful codes also count as transient here, so this returns true for 5004 even though
        /// Classify reports it separately.
        /// </summary>
        public bool IsTransient(int errorCode) =>
            Classify(errorCode) == ErrorClassification.Transient ||
            Classify(errorCode) == ErrorClassification.GracefulWithdrawal;

        /// <summary>
        /// These three read the sets directly rather than going through Classify, so they answer
        /// false for unlisted codes instead of reflecting the Transient fallback.
        /// </summary>
        public bool IsTerminal(int errorCode) => TerminalCodes.Contains(errorCode);

        public bool RequiresSubdivision(int errorCode) => SubdivisionCodes.Contains(errorCode);

        public bool IsGracefulWithdrawal(int errorCode) => GracefulCodes.Contains(errorCode);
    }
}
