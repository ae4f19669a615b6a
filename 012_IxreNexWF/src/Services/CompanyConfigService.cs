/*
 * Connects the frontend's company screens to the company proxy and the FIEL validator. Each public
 * method performs one action and replies through SendToFrontendAsync under a fixed event name.
 * Loading sends the company and its FIEL together in one JSON object. Saving deserializes
 * CompaniesData from the frontend's JSON and stores it. Validation maps FielValidator's result
 * onto the flags the modal reads. Failures are logged through ExceptionManager. Loading and
 * opening the creation modal send nothing back on error, while saving and validation send an error
 * payload.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ComponenteFiscal.Servicios;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models.Storage.Data;

namespace IxreNex.WF.Services
{
    public class CompanyConfigService
    {
        private readonly IMainFormContext _context;

        public CompanyConfigService(IMainFormContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Obtiene empresa + FIEL y envía al frontend para abrir modal de edición.
        /// </summary>
        public async Task LoadConfigAsync(Guid companyGuid)
        {
            try
            {
                var company = await _context.CompanyProxy.GetCompany(companyGuid);
                // Both reads run one after the other, and a failure in either means nothing is
                // sent.
                var fiel    = await _context.CompanyProxy.GetFiel(companyGuid);

                // The frontend receives {"company": ..., "fiel": ...}, using the anonymous type's
                // property names as keys.
                var json = JsonConvert.SerializeObject(new { company, fiel }, Formatting.None);

                await _context.SendToFrontendAsync("openCompanyConfigModal", json);
            }
            catch (Exception ex)
            {
                // The error is only logged, so the edit modal simply does not open.
                ExceptionManager.ManageException(ex, nameof(LoadConfigAsync), "");
            }
        }

        /// <summary>
        /// Indica al frontend que abra el modal de creación de empresa.
        /// </summary>
        public async Task ShowCreationFormDataAsync()
        {
            try
            {
                // An empty JSON object is sent because the creation modal needs no initial data.
                await _context.SendToFrontendAsync("openCompanyCreationModal", "{}");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(ShowCreationFormDataAsync), "");
            }
        }

        /// <summary>
        /// Guarda o actualiza una empresa desde el JSON que envía el frontend.
        /// </summary>
        public async Task SaveCompanyAsync(string configJson)
        {
            try
            {
                var data = JsonConvert.DeserializeObject<CompaniesData>(configJson);
                await _context.CompanyProxy.SaveCompany(data);
                // "onCompanySaved" is sent only after SaveCompany completes without throwing.
                await _context.SendToFrontendAsync("onCompanySaved", "{}");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(SaveCompanyAsync), "");
                // The exception text is appended to the fixed prefix under the key "mensaje".
                await _context.SendToFrontendAsync(
                    "showError",
                    JsonConvert.SerializeObject(new { mensaje = "Error al guardar empresa: " + ex.Message })
                );
            }
        }

        /// <summary>
        /// Valida que los archivos de la FIEL sean un par .cer/.key coherente y de e.firma.
        /// Envía el resultado al frontend.
        /// </summary>
        public async Task ValidateFielFilesAsync(string certPath, string keyPath, string companyRfc)
        {
            try
            {
                FielValidator.Resultado resultado = FielValidator.Validar(certPath, keyPath, companyRfc);

                // esFirma and esFiel both mirror Valida, and esCSD is always false. Dates use the
                // round-trip "o" format, for example 2020-01-01T00:00:00.0000000.
                var payload = new
                {
                    esValida     = resultado.Valida,
                    mensaje      = resultado.MensajeError,
                    esFirma      = resultado.Valida,
                    esFiel       = resultado.Valida,
                    esCSD        = false,
                    vigenciaInicio = resultado.FechaInicio.ToString("o"),
                    vigenciaFin    = resultado.FechaFin.ToString("o"),
                    rfcCert        = resultado.RfcCertificado,
                    noCert         = resultado.NumeroCertificado
                };

                await _context.SendToFrontendAsync("onValidacionFiel", JsonConvert.SerializeObject(payload));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(ValidateFielFilesAsync), "");
                // This fallback carries only esValida and mensaje, so no dates, RFC or certificate
                // number reach the frontend.
                await _context.SendToFrontendAsync(
                    "onValidacionFiel",
                    JsonConvert.SerializeObject(new
                    {
                        esValida = false,
                        mensaje  = "Error al leer los archivos. Verifique que sean archivos válidos."
                    })
                );
            }
        }

        /// <summary>
        /// Extrae el RFC del campo SERIALNUMBER del subject del certificado.
        /// Formatos conocidos: "...OID.2.5.4.45=ABCD123456XY6 / CURP..." o "SERIALNUMBER=ABC,CURP"
        /// </summary>
        private static string ExtractRfcFromSubject(string subject)
        {
            // The subject is split on commas, and each trimmed part is tested against both
            // prefixes case-insensitively. The first part that matches either prefix decides the
            // result.
            var partes = subject.Split(new[] { ',' });
            foreach (var parte in partes)
            {
                var p = parte.Trim();
                if (p.StartsWith("OID.2.5.4.45=", StringComparison.OrdinalIgnoreCase))
                {
                    var valor = p.Substring("OID.2.5.4.45=".Length).Trim();
                    // Quitar " / CURP" o " /CURP"
                    var idx = valor.IndexOf('/');
                    // For example, "OID.2.5.4.45=AAA010101AAA / X" gives "AAA010101AAA". If the
                    // slash is the first character (idx 0), or there is no slash, the whole value
                    // is returned.
                    return idx > 0 ? valor.Substring(0, idx).Trim() : valor;
                }
                if (p.StartsWith("SERIALNUMBER=", StringComparison.OrdinalIgnoreCase))
                {
                    var valor = p.Substring("SERIALNUMBER=".Length).Trim();
                    var idx = valor.IndexOf('/');
                    return idx > 0 ? valor.Substring(0, idx).Trim() : valor;
                }
            }
            // An empty string is returned when no part carries either prefix.
            return "";
        }
    }
}
