using Microsoft.Playwright;

namespace IxreNex.Abstractions.Playwrigh
{
    /// <summary>
    /// Información y gestión del contexto de navegador asociado a una empresa.
    /// </summary>
    public interface IBrowserContextInfo
    {
        /// <summary>Contexto de navegador Playwright asociado a la empresa.</summary>
        IBrowserContext BrowserContext { get; set; }

        /// <summary>RFC de la empresa asociada al contexto.</summary>
        string RFC { get; set; }

        /// <summary>Indica si la sesión está activa.</summary>
        bool SessionActiva { get; set; }

        /// <summary>Cookies de la sesión HTTP del login SAT. Inyectadas en IScrapingService para
        /// AutentificaSat() HTTP, eliminando la dependencia del Playwright cookie store.</summary>
        System.Net.CookieContainer HttpLoginCookies { get; set; }
    }
}
