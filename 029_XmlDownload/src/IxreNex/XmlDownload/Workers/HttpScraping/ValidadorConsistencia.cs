/*
 * Decides whether a scraping query's folio list can be trusted by running a second query and
 * comparing it with the first. When the configuration turns checking off, it logs a skip and
 * reports consistent at once. Otherwise it waits, runs the caller-supplied second query under a
 * linked token with its own timeout, and builds a ResultadoVerificacion. That result draws on
 * folio counts, a label check and blank-cell counts on the last two pages. Logging goes through
 * the shared worker logger and happens only when the SCRAP category is enabled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    internal class ValidadorConsistencia
    {
        private readonly ConsistencyConfig _config;
        private static readonly IWorkerLogger _wlog = WorkerLogger.Instance;

        public ValidadorConsistencia(ConsistencyConfig config)
        {
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public async Task<ResultadoVerificacion> VerificarAsync(
            SatQueryResult primeraConsulta,
            Func<CancellationToken, Task<SatQueryResult>> ejecutarSegundaConsulta,
            ConsistencyLogContext contextoLog,
            CancellationToken ct)
        {
            // Built before the configuration check so that the skip log can carry the first run's
            // folio count. primeraConsulta and its Folios must be non-null.
            string baseLogPrimera = FormatBaseLog(contextoLog, primeraConsulta.Folios.Count);

            if (!_config.VerificarConsistencia)
            {
                Log(
                    "[CONSISTENCY_SKIP]",
                    $"{baseLogPrimera} Motivo:VALIDACION_DESACTIVADA");

                return new ResultadoVerificacion(consistente: true);
            }

            // A zero or negative configured delay falls back to 500 ms, so the second query never
            // starts at once.
            TimeSpan delayAntesSegunda = _config.DelayAntesSegundaConsulta > TimeSpan.Zero
                ? _config.DelayAntesSegundaConsulta
                : TimeSpan.FromMilliseconds(500);

            await Task.Delay(delayAntesSegunda, ct).ConfigureAwait(false);

            using (var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                // The timeout cancels only the linked token handed to the second query. The
                // caller's ct is left untouched.
                cts.CancelAfter(_config.TimeoutSegundaConsulta);

                SatQueryResult segundaConsulta = await ejecutarSegundaConsulta(cts.Token).ConfigureAwait(false);
                if (segundaConsulta == null)
                    throw new ArgumentNullException(nameof(ejecutarSegundaConsulta), "La segunda consulta no puede retornar null.");

                bool cantidadIgual = primeraConsulta.Folios.Count == segundaConsulta.Folios.Count;
                bool lb4PresenteSegunda = segundaConsulta.ContieneLabelMaximoCFDI();

                int blancosSegunda = 0;
                int penultimoBlanco = 0;
                int ultimosDosBlancos = 0;

                // Blank counts are taken only when every page was visited. Otherwise all three
                // stay 0 and the paging test passes.
                if (segundaConsulta.TodasLasPaginasVisitadas)
                {
                    blancosSegunda = segundaConsulta.ContarCeldasEnBlancoEnUltimaPagina();
                    penultimoBlanco = segundaConsulta.ContarCeldasEnBlancoEnPenultimaPagina();
                    ultimosDosBlancos = blancosSegunda + penultimoBlanco;
                }

                // The threshold applies to the blanks on the last two pages together: 10 + 7 = 17
                // passes, while 10 + 8 = 18 does not.
                bool paginadoSegundaConsistente = ultimosDosBlancos < 18;

                // Tags are joined with a leading '+'. For example, differing counts, unvisited
                // pages and no label give "+CANTIDAD_DIFIERE+PAGINADO_OK+NO_LB4_ENCONTRADO".
                string criteriosFalladosSegunda = "";

                if (!cantidadIgual) criteriosFalladosSegunda += "+CANTIDAD_DIFIERE";
                if (paginadoSegundaConsistente) criteriosFalladosSegunda += "+PAGINADO_OK";
                if (!lb4PresenteSegunda) criteriosFalladosSegunda += "+NO_LB4_ENCONTRADO";

                // Equal counts, or the label present on the second run. The paging test only
                // marks the log: it passes whenever not every page was visited.
                bool consistente =
                    cantidadIgual
                    || lb4PresenteSegunda;

                // The second run's QueryFailed is passed through, but it does not affect
                // consistente.
                return new ResultadoVerificacion(
                    consistente: consistente,
                    segundaQueryFailed: segundaConsulta.QueryFailed,
                    criteriosFallados: criteriosFalladosSegunda,
                    cantidadSegunda: segundaConsulta.Folios.Count,
                    blancosUltimaSegunda: blancosSegunda,
                    blancosPenultimaSegunda: penultimoBlanco);
            }
        }

        private static string FormatBaseLog(ConsistencyLogContext ctx, int cantidadPrimera)
        {
            return $"RFC:{ctx.Rfc} PKG:{ctx.PackageId} " +
                   $"Rango:{ctx.FechaInicio:yyyy-MM-dd}~{ctx.FechaFin:yyyy-MM-dd} " +
                   $"Tipo:{ctx.TipoConsulta} CantidadPrimera:{cantidadPrimera}";
        }

        /// <summary>
        /// The caller formats the message even when logging is off; only the write is skipped.
        /// </summary>
        private static void Log(string tag, string message)
        {
            if (WorkerLogger.Instance.IsEnabled("SCRAP"))
                _wlog.Infrastructure("SCRAP", tag, message);
        }
    }
}
