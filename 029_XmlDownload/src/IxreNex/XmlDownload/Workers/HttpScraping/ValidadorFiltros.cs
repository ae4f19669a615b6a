/*
 * Confirms that a Playwright page shows the expected search filters before scraping goes on: the
 * page URL, a checked date radio button and, when requested, a status dropdown value. Each attempt
 * checks these in that order and stops at the first mismatch. It logs the mismatch, waits 500 ms
 * and starts over, for up to three attempts. A mismatch on the last attempt throws
 * FilterMismatchException naming the failing filter. The first attempt on which every enabled
 * check passes logs success and returns true. Values are read through small scripts run in the
 * page, and missing elements read as unchecked or empty.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Playwright;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    internal class ValidadorFiltros
    {
        /// <summary>
        /// Three attempts mean at most two delays, so 1000 ms of waiting in total before the
        /// exception is thrown.
        /// </summary>
        private const int MAX_RETRIES = 3;
        private const int RETRY_DELAY_MS = 500;
        /// <summary>
        /// The selectors are placed inside single-quoted strings in the injected scripts, so they
        /// must not contain a single quote.
        /// </summary>
        private const string RADIO_SELECTOR = "#ctl00_MainContent_RdoFechas";
        private const string DROPDOWN_SELECTOR = "#ctl00_MainContent_DdlEstadoComprobante";

        private static readonly IWorkerLogger _wlog = WorkerLogger.Instance;

        public async Task<bool> ValidarAsync(
            IPage page,
            FiltrosEsperados filtrosEsperados,
            FilterLogContext contextoLog,
            CancellationToken ct)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (filtrosEsperados == null) throw new ArgumentNullException(nameof(filtrosEsperados));
            if (contextoLog == null) throw new ArgumentNullException(nameof(contextoLog));

            for (int intento = 0; intento < MAX_RETRIES; intento++)
            {
                // Cancellation is checked at the start of each attempt, and it also interrupts the
                // retry delays.
                ct.ThrowIfCancellationRequested();

                // A null on either side becomes empty, so a null expected URL matches only an
                // empty page URL. The comparison ignores case across the whole URL, query
                // included.
                string urlActual = page.Url ?? string.Empty;
                string urlEsperada = filtrosEsperados.UrlEsperada ?? string.Empty;
                if (!string.Equals(urlActual, urlEsperada, StringComparison.OrdinalIgnoreCase))
                {
                    LogMismatch(contextoLog, "URL", urlEsperada, urlActual, intento);
                    // On attempt 0 or 1 it waits and reruns every check from the URL onward. On
                    // attempt 2 it throws with intento = 2, while the message reports MAX_RETRIES,
                    // which is 3.
                    if (intento < MAX_RETRIES - 1)
                    {
                        await Task.Delay(RETRY_DELAY_MS, ct).ConfigureAwait(false);
                        continue;
                    }

                    throw new FilterMismatchException(
                        "URL",
                        urlEsperada,
                        urlActual,
                        intento,
                        $"La URL de la página no coincide tras {MAX_RETRIES} intentos. Esperada: '{urlEsperada}', Actual: '{urlActual}'");
                }

                // The script returns false when the element is absent, so a missing radio button
                // is treated like an unchecked one and retried.
                bool radioChecked = await page.EvaluateAsync<bool>(
                    $"(function() {{ var el = document.querySelector('{RADIO_SELECTOR}'); return el ? el.checked : false; }})();").ConfigureAwait(false);

                if (!radioChecked)
                {
                    // The actual value is always "false" here, because this branch runs only when
                    // the radio is unchecked.
                    LogMismatch(contextoLog, "RadioFecha", "true", radioChecked.ToString().ToLowerInvariant(), intento);
                    if (intento < MAX_RETRIES - 1)
                    {
                        await Task.Delay(RETRY_DELAY_MS, ct).ConfigureAwait(false);
                        continue;
                    }

                    throw new FilterMismatchException(
                        "RadioFecha",
                        "true",
                        radioChecked.ToString().ToLowerInvariant(),
                        intento,
                        $"El radio button {RADIO_SELECTOR} no está checked tras {MAX_RETRIES} intentos.");
                }

                if (filtrosEsperados.VerificarDropdownEstado)
                {
                    // An absent dropdown reads as an empty string, which matches only when
                    // ValorDropdownEsperado is null or empty.
                    string valorDropdown = await page.EvaluateAsync<string>(
                        $"(function() {{ var el = document.querySelector('{DROPDOWN_SELECTOR}'); return el ? el.value : ''; }})();").ConfigureAwait(false);

                    string valorEsperado = filtrosEsperados.ValorDropdownEsperado ?? string.Empty;
                    if (!string.Equals(valorDropdown, valorEsperado, StringComparison.OrdinalIgnoreCase))
                    {
                        LogMismatch(contextoLog, "DropdownEstado", valorEsperado, valorDropdown, intento);
                        if (intento < MAX_RETRIES - 1)
                        {
                            await Task.Delay(RETRY_DELAY_MS, ct).ConfigureAwait(false);
                            continue;
                        }

                        throw new FilterMismatchException(
                            "DropdownEstado",
                            valorEsperado,
                            valorDropdown,
                            intento,
                            $"El dropdown {DROPDOWN_SELECTOR} no tiene el valor esperado tras {MAX_RETRIES} intentos. Esperado: '{valorEsperado}', Actual: '{valorDropdown}'");
                    }
                }

                // Reached on the first attempt where the URL, the radio and, if enabled, the
                // dropdown all pass.
                LogOk(contextoLog, filtrosEsperados);
                return true;
            }

            return false;
        }

        private void LogMismatch(FilterLogContext ctx, string filterName, string expected, string actual, int attempt)
        {
            if (WorkerLogger.Instance.IsEnabled("SCRAP"))
                _wlog.Infrastructure("SCRAP", "[FILTER_MISMATCH]",
                    $"RFC:{ctx.Rfc} PKG:{ctx.PackageId} Filtro:{filterName} Esperado:'{expected}' Actual:'{actual}' Intento:{attempt}");
        }

        private void LogOk(FilterLogContext ctx, FiltrosEsperados filtros)
        {
            if (WorkerLogger.Instance.IsEnabled("SCRAP"))
            {
                string msg = filtros.VerificarDropdownEstado
                    ? $"URL+RadioFecha+DropdownEstado(valor:{filtros.ValorDropdownEsperado})"
                    : "URL+RadioFecha";
                _wlog.Infrastructure("SCRAP", "[FILTER_OK]",
                    $"RFC:{ctx.Rfc} PKG:{ctx.PackageId} Filtro:{msg}");
            }
        }
    }
}
