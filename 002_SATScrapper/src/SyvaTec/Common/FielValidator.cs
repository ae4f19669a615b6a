using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Common.Security;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;

namespace SyvaTec.Common
{
    /// <summary>
    /// Classifies a company's FIEL certificate, renders its status as text, CSS class and HTML, and
    /// recognises SAT rejections caused by a bad certificate.
    /// </summary>
    public static partial class FielValidator
    {
        private static readonly HashSet<int> _codigosErrorCertificadoSAT = new HashSet<int>
        {
            302,
            303,
            304,
            305,
            309
        };

        /// <summary>
        /// Must stay aligned with EsFielEnEstadoError and with the red branch of
        /// GetStatusFielColor, which cover the same three statuses.
        /// </summary>
        private static readonly HashSet<FielStatus> _errorStatuses = new HashSet<FielStatus>
        {
            FielStatus.Vencida,
            FielStatus.Revocado,
            FielStatus.NoUbicado
        };

        /// <summary>
        /// Runs synchronously; the Task only wraps the result.
        /// </summary>
        public static async Task<bool> IsCertificateValid(string certData)
        {
            return FileAndFielExtensions.IsCertificateValid(certData);
        }

        /// <summary>
        /// Returns null for empty input. Otherwise it returns whole days left, negative once
        /// expired.
        /// </summary>
        private static int? GetDaysUntilCertificateExpires(string certData)
        {
            int? daysUntilExpiration = null;

            if (!string.IsNullOrEmpty(certData))
            {
                var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(certData));
                // The cast truncates toward zero and uses local time. For example, 30.9 days left
                // gives 30, and 0.5 days past expiry gives 0.
                daysUntilExpiration = (int)(certificate.NotAfter - DateTime.Now).TotalDays;
            }

            return daysUntilExpiration;
        }

        public static async Task<FielStatus> GetStatusFielAsync(IStorageQueryFacade _storageQueryFacade, IImpersonationService _impersonator, Guid CompanyGuid)
        {
            // An empty guid and a missing record both return PendientePorValidar. No switch handles it, so it
            // shows as "Por Validar" with EstatusInfo rather than as an error.
            if (CompanyGuid == Guid.Empty)
                return FielStatus.PendientePorValidar;

            try
            {
                var fielData = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(CompanyGuid);

                if (fielData is null)
                    return FielStatus.PendientePorValidar;

                string CertificateB64 = string.Empty;
                bool exists = true;

                // File checks and reads run through the impersonator. The record is NoUbicado if
                // either the certificate or the key file is absent. The certificate is still read
                // whenever its own file exists.
                _impersonator.Ejecutar(() =>
                {
                    if (!fielData.CertificateFullPath.ExistsFile() || !fielData.KeyFullPath.ExistsFile())
                        exists = false;

                    if (fielData.CertificateFullPath.ExistsFile())
                        CertificateB64 = fielData.CertificateFullPath.LoadFileToB64();
                });

                if (!exists)
                    return FielStatus.NoUbicado;

                // Every certificate that fails validation is reported as Vencida. This method
                // never returns Revocado.
                if (await IsCertificateValid(CertificateB64))
                {
                    var status = FielStatus.Vigente;

                    var daysUntilExpiration = GetDaysUntilCertificateExpires(CertificateB64);
                    // The 30-day threshold matches the default window in
                    // GetAdditionalInformationFielAsync. A PorVencer certificate therefore gets a
                    // message there when onlySpecificDays is false.
                    if (daysUntilExpiration.HasValue &&
                        daysUntilExpiration <= 30)
                        status = FielStatus.PorVencer;

                    return status;
                }

                return FielStatus.Vencida;
            }
            catch (Exception)
            {
                // Any failure, including a malformed certificate, falls back to the neutral PendientePorValidar
                // status instead of an error status.
                return FielStatus.PendientePorValidar;
            }
        }

        public static string GetStatusFielText(FielStatus status)
        {
            // PendientePorValidar and any unlisted status fall through to "Por Validar".
            string statusDescription = "Por Validar";

            switch (status)
            {
                case FielStatus.Vigente:
                    statusDescription = "Vigente";
                    break;
                case FielStatus.PorVencer:
                    statusDescription = "Por Vencer";
                    break;
                case FielStatus.Vencida:
                    statusDescription = "Vencida";
                    break;
                case FielStatus.Revocado:
                    statusDescription = "Revocado";
                    break;
                case FielStatus.NoUbicado:
                    statusDescription = "No Ubicado";
                    break;
            }

            return statusDescription;
        }

        public static string GetStatusFielColor(FielStatus status)
        {
            // PendientePorValidar and any unlisted status fall through to EstatusInfo.
            string statusColor = "EstatusInfo";

            switch (status)
            {
                case FielStatus.Vigente:
                    statusColor = "EstatusGreen";
                    break;
                case FielStatus.PorVencer:
                    statusColor = "EstatusYellow";
                    break;
                case FielStatus.Vencida:
                // All statuses in _errorStatuses render red.
                case FielStatus.NoUbicado:
                case FielStatus.Revocado:
                    statusColor = "EstatusRed";
                    break;
            }

            return statusColor;
        }

        public static async Task<string> GetAdditionalInformationFielAsync(IStorageQueryFacade _storageQueryFacade, IImpersonationService _impersonator, FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays = false)
        {
            string additionalInformation = string.Empty;

            // Without an rfc no message is built for any status.
            if (string.IsNullOrEmpty(rfc))
                return additionalInformation;

            // With onlySpecificDays, a warning appears only when the truncated day count is
            // exactly one of these values. Days 29 through 8 yield no text.
            HashSet<int> onlySpecificDaysList = new HashSet<int>
            {
                30, 7, 1, 0, -1
            };

            switch (status)
            {
                case FielStatus.PorVencer:
                    var fielData = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(CompanyGuid);

                    if (fielData is null)
                        return string.Empty;

                    string CertificateB64 = string.Empty;

                    _impersonator.Ejecutar(() =>
                    {
                        // No existence check is done here. The caller is expected to pass
                        // PorVencer only after GetStatusFielAsync has confirmed the file exists.
                        CertificateB64 = fielData.CertificateFullPath.LoadFileToB64();
                    });

                    var daysUntilExpiration = GetDaysUntilCertificateExpires(CertificateB64);
                    // && binds tighter than ||, so each mode is tested as its own pair.
                    if (daysUntilExpiration.HasValue &&
                        (!onlySpecificDays && daysUntilExpiration <= 30 ||
                         onlySpecificDays && onlySpecificDaysList.Contains(daysUntilExpiration.Value)))
                        additionalInformation = $"Tu FIEL {rfc} está próxima a vencer. Le quedan {daysUntilExpiration} días de vigencia. Te recomendamos renovarla lo antes posible para evitar contratiempos.";
                    break;
                case FielStatus.Vencida:
                    additionalInformation = $"Tu FIEL {rfc} ha vencido. Renueva para continuar con tus descargas.";
                    break;
                case FielStatus.NoUbicado:
                    additionalInformation = $"Los certificados de la FIEL {rfc}, no se encuentran en la ubicación referenciada.";
                    break;
                case FielStatus.Revocado:
                    additionalInformation = $"Tu FIEL {rfc} esta revocada. Te recomendamos renovarla lo antes posible para evitar contratiempos.";
                    break;
            }

            return additionalInformation;
        }

        public static async Task<string> GetStatusFielSpanHtml(IStorageQueryFacade _storageQueryFacade, IImpersonationService _impersonator, Guid CompanyGuid, string rfc)
        {
            // Returned unchanged when rfc is empty or anything below throws.
            string spanHtml = $"<span class=\"{GetStatusFielColor(FielStatus.PendientePorValidar)}\">{GetStatusFielText(FielStatus.PendientePorValidar)}</span>";

            if (string.IsNullOrEmpty(rfc))
                return spanHtml;

            try
            {
                // Obtenemos el estatus de la Fiel
                var status = await GetStatusFielAsync(_storageQueryFacade, _impersonator, CompanyGuid);

                // Passing true limits the PorVencer tooltip to the specific countdown days.
                string additionalInformation = await GetAdditionalInformationFielAsync(_storageQueryFacade, _impersonator, status, CompanyGuid, rfc, true);

                spanHtml = GenerateSpanHtml(status, additionalInformation);
            }
            catch (Exception)
            {
            }

            return spanHtml;
        }

        private static string GenerateSpanHtml(FielStatus status, string additionalInformation)
        {
            var spanHtml = string.Empty;

            try
            {
                // A tooltip icon is prepended only when there is text to show.
                if (!string.IsNullOrEmpty(additionalInformation))
                {
                    additionalInformation = "<i class=\"fas fa-exclamation-triangle\"\r\n" +
                                            "                    data-bs-toggle=\"tooltip\"\r\n" +
                                            "                    data-bs-placement=\"bottom\"\r\n" +
                                            "                    title=\"" + System.Net.WebUtility.HtmlEncode(additionalInformation) + "\"\r\n" +
                                            "                    style=\"margin-right: 5px;\"></i>";
                }

                spanHtml = $"<span class=\"{GetStatusFielColor(status)}\">{additionalInformation}{GetStatusFielText(status)}</span>";
            }
            catch
            {
            }

            return spanHtml;
        }

        public static bool IsFielStatusInErrorList(FielStatus status)
        {
            return _errorStatuses.Contains(status);
        }

        public static async Task<FielStatusDetails> GetStatusFielDetails(IStorageQueryFacade _storageQueryFacade, IImpersonationService _impersonator, Guid CompanyGuid, string rfc)
        {
            var details = new FielStatusDetails();

            try
            {
                var status = await GetStatusFielAsync(_storageQueryFacade, _impersonator, CompanyGuid);
                details.status = status;
                details.isFielStatusInErrorList = IsFielStatusInErrorList(status);

                // With the specific-days filter, additionalInformation can be empty even for
                // PorVencer.
                var additionalInformation = await GetAdditionalInformationFielAsync(_storageQueryFacade, _impersonator, status, CompanyGuid, rfc, true);
                details.additionalInformation = additionalInformation;

                details.spanHtml = GenerateSpanHtml(status, additionalInformation);
            }
            catch
            {
                // On failure the details are forced into an error state, so callers stop downloads
                // rather than proceed with an unknown certificate.
                details.status = FielStatus.NoUbicado;
                details.isFielStatusInErrorList = true;
                details.additionalInformation = string.Empty;
                details.spanHtml = string.Empty;
            }

            return details;
        }


        /// <summary>
        /// Detecta si un motivo de rechazo del SAT corresponde a errores de certificado inválido.
        /// Estos errores indican que el certificado no es válido y debe manejarse diferente.
        /// </summary>
        /// <param name="motivoRechazo">Motivo de rechazo retornado por el SAT</param>
        /// <returns>True si es un error de certificado inválido</returns>
        public static bool EsErrorDeCertificadoSAT(string motivoRechazo)
        {
            // Null or empty reasons are never treated as certificate errors.
            if (string.IsNullOrEmpty(motivoRechazo))
                return false;

            // Buscar indicadores de error de certificado en el mensaje
            if (motivoRechazo.IndexOf("no fue posible validarlo", StringComparison.OrdinalIgnoreCase) >= 0 ||
                motivoRechazo.IndexOf("E.FIRMA no está vigente", StringComparison.OrdinalIgnoreCase) >= 0 ||
                motivoRechazo.IndexOf("E.FIRMA está revocada", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Detecta si un código de mensaje SAT corresponde a errores de certificado inválido.
        /// </summary>
        /// <param name="codigoMensajeSAT">Código de mensaje del SAT</param>
        /// <returns>True si es un error de certificado inválido</returns>
        public static bool EsErrorDeCertificadoSAT(int codigoMensajeSAT)
        {
            // Only the codes listed in _codigosErrorCertificadoSAT count; every other code returns
            // false.
            return _codigosErrorCertificadoSAT.Contains(codigoMensajeSAT);
        }

        /// <summary>
        /// Verifica si el estatus de una FIEL corresponde a un estado que no debe intentar descargas SAT
        /// (Vencida, Revocada o No Ubicada).
        /// </summary>
        /// <param name="ultimoEstatusFiel">Estatus de la FIEL</param>
        /// <returns>True si la FIEL está en estado que no permite descargas SAT</returns>
        public static bool EsFielEnEstadoError(string ultimoEstatusFiel)
        {
            // Blank or null status is treated as not blocking downloads.
            if (string.IsNullOrWhiteSpace(ultimoEstatusFiel))
                return false;

            // The substrings are the uppercased texts from GetStatusFielText for Vencida, Revocado
            // and NoUbicado. Renaming those texts silently stops this match. The match is by
            // substring, so any stored text containing them also counts.
            var estatusUpper = ultimoEstatusFiel.ToUpperInvariant();
            return estatusUpper.Contains("VENCIDA") ||
                   estatusUpper.Contains("REVOCADO") ||
                   estatusUpper.Contains("NO UBICADO");
        }
    }
}
