using System;

namespace IxreNex.Abstractions.Fiel
{
    /// <summary>
    /// Result of one vote, so the caller knows whether to reject the FIEL, keep waiting or clear
    /// the error.
    /// </summary>
    public enum ConsensusResult
    {
        /// <summary>No alcanza quorum aun, sigue pending.</summary>
        Pending,
        /// <summary>ErrorCode=402 ganó quorum 3+, marcar REJECTED en FielValidator.</summary>
        Terminal,
        /// <summary>ErrorCode=401 con 2 de 3 → limpiar ErrorCode, registrar DUDOSO.</summary>
        Cleared
    }

    /// <summary>
    /// Valida FIEL reportada como inválida (ErrorCode=401/402) contra múltiples canales antes de rechazar.
    /// </summary>
    public interface IFielConsensusTracker
    {
        /// <summary>
        /// Each channel counts as a separate vote for the same company.
        /// </summary>
        ConsensusResult ReportFielError(Guid companyGuid, string canal, string rfc);
        /// <summary>
        /// A success on any channel counts as evidence against rejecting the FIEL.
        /// </summary>
        void ReportSuccess(Guid companyGuid, string canal);
        /// <summary>
        /// True while votes are still open, meaning the FIEL must not be treated as either valid or
        /// rejected yet.
        /// </summary>
        bool HasPendingVotes(Guid companyGuid);
    }
}
