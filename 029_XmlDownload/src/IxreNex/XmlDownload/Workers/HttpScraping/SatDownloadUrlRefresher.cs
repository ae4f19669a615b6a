/*
 * Asks the portal again by UUID for a fresh download URL for one CFDI and turns the answer into a
 * UrlRefreshResult. The refresher holds one SatPortalNavigator, built from the caller's cookie
 * container and RFC, and disposes it when it is disposed. RefreshUrlAsync checks, in order, for a
 * failed query, an empty result, a UUID mismatch and a missing URL, and only then compares the new
 * URL with the current one. Every path sets Motivo to a readable reason.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.XmlDownload.Workers.HttpScraping
{
    /// <summary>
    /// Flags start false and strings start null, so an early return carries only Motivo and
    /// whatever was set before it.
    /// </summary>
    public sealed class UrlRefreshResult
    {
        public bool FolioEncontrado { get; set; }
        public bool UrlCambio { get; set; }
        public string NuevaUrl { get; set; }
        public bool MarcarNoDisponible { get; set; }

        public string EstadoComprobante { get; set; }
        public string EstatusCancelacion { get; set; }
        public string FechaCancelacion { get; set; }
        public string Motivo { get; set; }
    }

    public sealed class SatDownloadUrlRefresher : IDisposable
    {
        private readonly SatPortalNavigator _navigator;

        public SatDownloadUrlRefresher(CookieContainer cookies, string rfc)
        {
            _navigator = new SatPortalNavigator(cookies, rfc, senderConH2: false);
        }

        public async Task<UrlRefreshResult> RefreshUrlAsync(
            string uuid, bool esEmitidos, string urlActual, CancellationToken ct)
        {
            var result = new UrlRefreshResult();

            var query = await _navigator.QueryByUuidAsync(uuid, esEmitidos, ct).ConfigureAwait(false);

            if (query.QueryFailed)
            {
                result.Motivo = "QueryFailed — sesión HTTP posiblemente expirada";
                return result;
            }

            if (query.Items == null || query.Items.Count == 0)
            {
                result.Motivo = "Folio no encontrado en el portal SAT";
                return result;
            }

            result.FolioEncontrado = true;
            var meta = query.Items[0];

            // Only the first item is checked. A blank UUID on it counts as a match, while a
            // different one resets FolioEncontrado. The comparison trims and ignores case, and
            // uuid must be non-null whenever the item carries a UUID.
            if (!string.IsNullOrWhiteSpace(meta.Uuid) &&
                !meta.Uuid.Trim().Equals(uuid.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                result.FolioEncontrado = false;
                result.Motivo = $"UUID no coincide: buscado={uuid} obtenido={meta.Uuid}";
                return result;
            }

            result.EstadoComprobante = meta.EstadoComprobante;
            result.EstatusCancelacion = meta.EstatusCancelacion;
            result.FechaCancelacion = meta.FechaDeCancelacion;

            // The XML link wins over the PDF one. The portal host prefix is removed, so NuevaUrl
            // holds the relative part that is compared with urlActual below.
            if (!string.IsNullOrWhiteSpace(meta.UrlDescargaXml))
            {
                result.NuevaUrl = meta.UrlDescargaXml
                    .Replace("https://portalcfdi.facturaelectronica.sat.gob.mx/", "");
            }
            else if (!string.IsNullOrWhiteSpace(meta.UrlDescargaPdf))
            {
                result.NuevaUrl = meta.UrlDescargaPdf
                    .Replace("https://portalcfdi.facturaelectronica.sat.gob.mx/", "");
            }
            else
            {
                // EMI sin URL — el SAT realmente no puede descargarlo
                // REC cancelado sin URL — sigue PENDIENTE, el scraping de acuse puede recuperarlo
                bool esEmisoSinUrl = esEmitidos
                    || string.IsNullOrEmpty(meta.EstatusCancelacion);

                if (esEmisoSinUrl)
                {
                    result.MarcarNoDisponible = true;
                    result.Motivo = "Sin URL de descarga — marcado NO_DISPONIBLE";
                }
                else
                {
                    result.Motivo = "Cancelado recibido sin URL — se mantiene PENDIENTE para scraping de acuse";
                }
                return result;
            }

            // The comparison is ordinal and case-sensitive: a token that differs only in letter
            // case still counts as changed. urlActual must be in the same relative form for an
            // unchanged URL to match.
            result.UrlCambio = !string.Equals(result.NuevaUrl, urlActual, StringComparison.Ordinal);
            result.Motivo = result.UrlCambio
                ? "URL renovada con token fresco"
                : "URL idéntica — token puede estar vinculado al CFDI (no a la sesión)";

            return result;
        }

        public void Dispose() => _navigator.Dispose();
    }
}
