/*
 * Probes the SAT portal with HEAD requests for an RFC and throws SatUnavailableException when
 * three attempts in a row fail. CheckAvailabilityAsync runs the attempt loop with backoff waits
 * and hands each probe to SendHeadCheckAsync, which judges availability from the status code and
 * content type. A static per-RFC failure counter is shared by all instances and threads. Each
 * failed attempt increments it, and a success resets it to zero. Outcomes are logged only when the
 * SCRAP logging flag is on.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    // =============================================================
    // SAT AVAILABILITY CHECKER      (Proyecto: IxreNex.ADD)
    // =============================================================


    internal class SatAvailabilityChecker
    {
        private const string PORTAL_BASE_URL = "https://portalcfdi.facturaelectronica.sat.gob.mx";

        private const int HEAD_TIMEOUT_SECONDS = 10;

        private const int MAX_RETRIES = 3;

        /// <summary>
        /// Attempt i reads index i - 2, so attempt 2 waits 5 s and attempt 3 waits 15 s. The array
        /// needs at least two entries for three attempts.
        /// </summary>
        private static readonly int[] BackoffSeconds = new int[2] { 5, 15 };

        private static readonly IWorkerLogger _wlog = WorkerLogger.Instance;

        //  Contador de fallos por RFC (thread-safe)
        private static readonly ConcurrentDictionary<string, int> _failureCounters = new ConcurrentDictionary<string, int>();

        //  CheckAvailabilityAsync
        //  Ejecuta hasta 3 intentos con backoff 5s→15s.
        //  Lanza SatUnavailableException tras agotar 3 intentos.
        // -------------------------------------------------------
        public async Task CheckAvailabilityAsync(HttpClient client, string rfc, CancellationToken ct)
        {
            int lastStatusCode = 0;
            bool num = false;
            bool isTimeout = false;
            for (int i = 1; i <= 3; i++)
            {
                ct.ThrowIfCancellationRequested();
                if (i > 1)
                {
                    // If ct is cancelled, the wait ends early and a cancellation exception
                    // propagates, not SatUnavailableException.
                    await Task.Delay(BackoffSeconds[i - 2] * 1000, ct).ConfigureAwait(continueOnCapturedContext: false);
                }

                num = false;
                try
                {
                    num = await SendHeadCheckAsync(client, ct).ConfigureAwait(continueOnCapturedContext: false);
                }
                catch (TaskCanceledException) when (!ct.IsCancellationRequested)
                {
                    // The when filter separates the 10-second probe timeout, which cancels only
                    // the linked token, from caller cancellation, which is not caught here and
                    // leaves the method.
                    isTimeout = true;
                    lastStatusCode = 0;
                }
                catch (OperationCanceledException) when (!ct.IsCancellationRequested)
                {
                    isTimeout = true;
                    lastStatusCode = 0;
                }
                catch (HttpRequestException)
                {
                    isTimeout = false;
                    lastStatusCode = 0;
                }

                if (num)
                {
                    // A success resets this RFC's counter to zero.
                    _failureCounters[rfc] = 0;
                    return;
                }

                // AddOrUpdate keeps the increment atomic when several workers probe the same RFC
                // at once; an RFC's first failure stores 1.
                _failureCounters.AddOrUpdate(rfc, 1, (string _, int count) => count + 1);
                string text = (isTimeout ? "TIMEOUT" : $"HTTP_{lastStatusCode}");
                Log("SAT_UNAVAILABLE", $"RFC:{rfc} Reason:{text} Attempt:{i}/{3}");
            }

            Log("SAT_UNAVAILABLE_EXHAUSTED", $"RFC:{rfc} Attempts:{3} LastStatus:{(isTimeout ? "TIMEOUT" : lastStatusCode.ToString())}");
            // This line is reached only after all three attempts fail. The exception carries the
            // last attempt's timeout flag and status code.
            throw new SatUnavailableException(rfc, lastStatusCode, isTimeout, 3, $"Portal SAT no disponible tras {3} intentos para RFC {rfc}.");
        }

        //  SendHeadCheckAsync
        //  HEAD a la raíz del portal SAT.
        //  Criterios de disponibilidad:
        //    HTTP < 500  → disponible
        //    HTTP 5xx    → no disponible
        //    contenido no HTML → no disponible
        //    timeout 10s → no disponible
        // -------------------------------------------------------
        private async Task<bool> SendHeadCheckAsync(HttpClient client, CancellationToken ct)
        {
            using (CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                // The linked source cancels after 10 seconds or when ct fires, whichever comes
                // first, so each probe is bounded.
                linkedCts.CancelAfter(TimeSpan.FromSeconds(10.0));
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, "https://portalcfdi.facturaelectronica.sat.gob.mx"))
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, linkedCts.Token).ConfigureAwait(continueOnCapturedContext: false))
                {
                    int statusCode = (int)response.StatusCode;
                    if (statusCode >= 500)
                    {
                        return false;
                    }

                    System.Net.Http.Headers.MediaTypeHeaderValue contentType = response.Content?.Headers?.ContentType;
                    long? contentLength = response.Content?.Headers?.ContentLength;
                    // The HTML check applies only when the response declares a positive
                    // Content-Length. For example, 200 with length 512 and application/json fails,
                    // while 200 with no length or length 0 passes on status alone.
                    if (contentLength.HasValue && contentLength.Value > 0)
                    {
                        if (contentType == null || !contentType.MediaType.Equals("text/html", StringComparison.OrdinalIgnoreCase))
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
        }

        private static void Log(string tag, string message)
        {
            //  Feature flag verificado por tag — los tags de SAT availability usan prefijo SCRAP
            if (WorkerLogger.Instance.IsEnabled("SCRAP"))
            {
                _wlog.Infrastructure("SCRAP", $"[AVAILABILITY] [{tag}]", message, null);
            }
        }
    }
}
