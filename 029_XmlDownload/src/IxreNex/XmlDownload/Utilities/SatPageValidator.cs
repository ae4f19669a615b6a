using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Playwright;

namespace IxreNex.XmlDownload.Utilities
{
    /// <summary>
    /// Valida el estado de una página del SAT después de hacer navegación o scraping.
    /// Detecta errores de servidor, timeouts y redirecciones inesperadas.
    /// </summary>
    public static class SatPageValidator
    {
        /// <summary>
        /// Valida la página actual del browser y devuelve un resultado con el tipo de error si lo hubo.
        /// No lanza excepción por sí solo — el consumidor decide qué hacer con el resultado.
        /// </summary>
        public static async Task<SatPageValidationResult> ValidateAsync(IPage page)
        {
            // A null or closed page is reported as a result, not thrown, so callers always get a
            // value back.
            if (page == null || page.IsClosed)
                return SatPageValidationResult.FromError(SatPageError.BrowserClosed, "La página es null o está cerrada.");

            // A null URL becomes empty so the substring checks below simply find no match.
            var url = page.Url ?? "";

            // 1. Redirección a página de error ASP.NET
            if (url.IndexOf("Error.aspx", StringComparison.OrdinalIgnoreCase) >= 0
                || url.IndexOf("aspxerrorpath", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // URL checks run before any script evaluation, so a redirected page is classified
                // without touching the DOM.
                return SatPageValidationResult.FromError(SatPageError.ErrorRedirect, "El portal del SAT redirigió a la página de error: " + url);
            }

            // 2. Redirección a página de login / sesión expirada
            if (url.IndexOf("lofc.jsp", StringComparison.OrdinalIgnoreCase) >= 0
                || url.IndexOf("/nidp/", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // Checked after the error-page match, so a URL matching both is reported as an
                // error redirect, not an expired session.
                return SatPageValidationResult.FromError(SatPageError.SessionExpired, "Sesión expirada del SAT detectada: " + url);
            }

            // 3. Verificar alert div de SAT (#dvAlertMaster)
            try
            {
                // Returns an empty string when the alert element is absent, so a missing alert
                // counts as no alert.
                var alertText = await page.EvaluateAsync<string>(@"
                    (function() {
                        var el = document.querySelector('#dvAlertMaster');
                        if (!el) return '';
                        return el.textContent || '';
                    })();");

                // Alert text alone is not an error; only text containing one of the service-error
                // phrases fails the check.
                if (!string.IsNullOrEmpty(alertText) && ContainsServiceError(alertText))
                {
                    return SatPageValidationResult.FromError(SatPageError.ServiceAlert, "Alerta del SAT: " + alertText.Trim());
                }
            }
            catch
            {
                // Si no se pudo leer la alerta, no es concluyente — continuar con siguiente validación
            }

            // 4. Verificar body text por errores genéricos
            try
            {
                // Text is trimmed in the page, so whitespace-only bodies reach the check below as
                // empty.
                var bodyText = await page.EvaluateAsync<string>("document.body ? document.body.innerText.trim() : ''");

                // A blank body is reported before the server-error text search, which would
                // otherwise find nothing and pass.
                if (string.IsNullOrWhiteSpace(bodyText))
                {
                    return SatPageValidationResult.FromError(SatPageError.BlankPage, "El portal del SAT respondió con página en blanco.");
                }

                if (bodyText.IndexOf("Server Error", StringComparison.OrdinalIgnoreCase) >= 0
                    || bodyText.IndexOf("Runtime Error", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return SatPageValidationResult.FromError(SatPageError.ServerError, "El portal del SAT mostró un error de servidor (Runtime Error).");
                }
            }
            catch
            {
                // Si no se pudo leer el body, puede ser que el browser se desconectó
                return SatPageValidationResult.FromError(SatPageError.BrowserNotAccessible, "No se pudo leer el contenido de la página (browser posiblemente desconectado).");
            }

            // Valid only when every check above passed or the alert read failed silently.
            return SatPageValidationResult.Ok();
        }

        /// <summary>
        /// Valida y lanza InvalidOperationException si la página tiene errores.
        /// </summary>
        public static async Task ThrowIfInvalidAsync(IPage page)
        {
            // Any result that is not valid becomes an exception carrying the same message.
            var result = await ValidateAsync(page);
            if (!result.IsValid)
            {
                throw new InvalidOperationException(result.Message);
            }
        }

        /// <summary>
        /// Lanza InvalidOperationException si el URL es una página de error del SAT.
        /// </summary>
        public static void ThrowIfErrorUrl(IPage page)
        {
            // Unlike ValidateAsync, a null or closed page is ignored here rather than treated as
            // an error.
            if (page == null || page.IsClosed)
                return;

            var url = page.Url ?? "";
            // Only the error-page redirect is checked; session, alert and body checks are not done
            // and nothing is awaited.
            if (url.IndexOf("Error.aspx", StringComparison.OrdinalIgnoreCase) >= 0
                || url.IndexOf("aspxerrorpath", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                throw new InvalidOperationException("El portal del SAT redirigió a la página de error: " + url);
            }
        }

        private static bool ContainsServiceError(string text)
        {
            // Case-insensitive substring match, so any alert containing one of these phrases
            // fails, e.g. any text containing "intente".
            return text.IndexOf("lentitud", StringComparison.OrdinalIgnoreCase) >= 0
                || text.IndexOf("Intente", StringComparison.OrdinalIgnoreCase) >= 0
                || text.IndexOf("Error en el servicio", StringComparison.OrdinalIgnoreCase) >= 0
                || text.IndexOf("no disponible", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
