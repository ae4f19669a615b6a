using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.Playwright;

namespace IxreNex.Abstractions.Playwrigh
{
    /// <summary>
    /// Interfaz para gestionar múltiples contextos de navegador por RFC
    /// </summary>
    public interface IBrowserContextManager
    {
        /// <summary>
        /// Diccionario de contextos de navegador por RFC
        /// </summary>
        ConcurrentDictionary<string, BrowserContextInfo> CompanyContexts { get; set; }

        /// <summary>
        /// Must complete before any context method is used.
        /// </summary>
        Task PlaywrightStart();
        /// <summary>
        /// Closes only the context of this RFC.
        /// </summary>
        Task CloseContextAsync(string RFC);
        /// <summary>
        /// Closes every context, for shutdown.
        /// </summary>
        Task ClosePlaywrightContexts();

        /// <summary>
        /// Returns the existing context for the RFC or creates one, so a company never has two.
        /// </summary>
        Task<BrowserContextInfo> GetOrCreateContextAsync(string RFC);
        /// <summary>
        /// Synchronous light form; MaterializeBrowserContextAsync opens the real browser context
        /// later when needed.
        /// </summary>
        BrowserContextInfo GetOrCreateLightweightContext(string rfc);
        Task<BrowserContextInfo> MaterializeBrowserContextAsync(string rfc);
        /// <summary>
        /// Replaces the stored context of an RFC with the given one, such as one with new login
        /// cookies.
        /// </summary>
        Task<BrowserContextInfo> UpdateCompanyContext(string rfc, IBrowserContextInfo newContext);

        /// <summary>
        /// Reporta error SAT para un RFC. Acumula contador y activa cooldown si se alcanza el umbral.
        /// </summary>
        void ReportSatError(string rfc);

        /// <summary>
        /// Reporta éxito SAT para un RFC. Resetea contador de errores y limpia cooldown.
        /// </summary>
        void ReportSatSuccess(string rfc);

        /// <summary>
        /// Indica si se debe replantear la sesión para un RFC (sesión fría + cooldown activo).
        /// </summary>
        bool ShouldResetSession(string rfc);

        /// <summary>
        /// Fuerza el reseteo completo de la sesión browser para un RFC:
        /// cierra el contexto actual, crea uno nuevo, realiza login fresh y rescata cookies.
        /// Invoca ReportSatSuccess al completar el login.
        /// </summary>
        Task ForceSessionResetAsync(string rfc);

        // === IN-FLIGHT LOGIN TRACKING ===
        // The SAT only supports ONE browser session per company at a time.
        // These methods prevent ADD and WsSat from having separate logins.

        /// <summary>
        /// Marks a SAT login as in-progress for the given RFC.
        /// Only ONE session per company allowed — SAT portal is single-session.
        /// Also creates a shared cancelable login signal so other consumers can cancel this login.
        /// </summary>
        void MarkLoginInProgress(string rfc);

        /// <summary>
        /// Clears the in-flight login marker for the given RFC.
        /// </summary>
        void UnmarkLoginInProgress(string rfc);

        /// <summary>
        /// Returns true if a login is currently in progress for this RFC.
        /// </summary>
        bool IsLoginInProgress(string rfc);

        /// <summary>
        /// Creates a cancelable login signal for the given RFC.
        /// Must be called before Task.Run(TryLogin) to set up cancellation + signaling.
        /// </summary>
        Task<bool> CreateLoginSignalAsync(string rfc);

        /// <summary>
        /// Completes the login signal for an RFC, notifying all consumers waiting via
        /// GetLoginSignalTask. Must be called after TryLogin finishes.
        /// </summary>
        /// <param name="rfc">The company RFC.</param>
        /// <param name="success">True if login succeeded; false if cancelled.</param>
        void CompleteLoginSignal(string rfc, bool success);

        /// <summary>
        /// Returns the login signaling task for an RFC if a login is in progress.
        /// Consumers can await this to block until the tracking login completes instead of polling.
        /// Returns false immediately if no login is in progress.
        /// </summary>
        Task<bool> GetLoginSignalTask(string rfc);
    }
}
