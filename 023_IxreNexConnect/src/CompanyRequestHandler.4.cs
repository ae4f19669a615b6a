/*
 * Handles company FIEL credentials and schema updates. It re-encrypts FIEL passwords that cannot
 * be decrypted, keeps only the file names of their certificate and key, and saves the record. It
 * runs a schema update for each company through the REST client, pushes per-company errors and a
 * final completion event to the SignalR groups mapped to each company GUID, and keeps the last
 * error response in _ResultadoProceso. It also reads companies from the storage query facade with
 * different filters.
 */
using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SyvaTec.Common;
using IxreNex.Abstractions.Connect;
using IxreNex.ADD.Client;
using IxreNex.Common;
using IxreNex.Common.Security;
using IxreNex.Connect.Services;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect
{
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// Any exception from Decrypt is taken to mean the password is stored in plain text. When
        /// decryption succeeds, nothing is changed or saved.
        /// </summary>
        public async Task ValidateAndUpdateFielPasswords(FielRow fiel)
        {
            try
            {
                // Primero desencriptamos para ver si existe
                string desencriptada = EncryptAndDecrypt.Decrypt(fiel.Password);
            }
            catch (Exception)
            {
                // Si falla es porque nunca fue encriptada
                // Recuperamos la cadena en texto plano y ciframos
                string encriptada = EncryptAndDecrypt.Encrypt(fiel.Password);
                fiel.Password = encriptada;

                // Solo actualizamos el nombre de los certificados en la base de datos ya que si es
                // un certificaro nuevo estara mal la ruta por está en une entorno local para pruebas
                // por lo que  hacemos limpiamos la ruta y solo dejamos el nombre.
                fiel.CertificateName = Path.GetFileName(fiel.CertificateFullPath);
                fiel.KeyName = Path.GetFileName(fiel.KeyFullPath);

                // The record is written only on the re-encryption path, with the encrypted
                // password and the trimmed names together.
                await _storageFacade.ActualizarFielAsync(fiel);
            }
        }

        private async Task ValidateAndUpdateSchemasAsync(IHubContext<ICompanyServicePush> _hubContext, List<CompaniesData> companies, bool isUnique)
        {
            var totalCompanies = companies.Count;

            var currentIndex = 0;

            foreach (var currentCompany in companies)
            {
                currentIndex++;

                var companyGuid = currentCompany.CompanyGuid;

                try
                {
                    // DSLID is passed as the string guid. Progress and message callbacks are
                    // tagged with the company name before they are forwarded.
                    var result = await _restServiceClient.Actualizaresquema(guid: Convert.ToString(currentCompany.DSLID), actionIsUnique: isUnique, progress: percentage => ReportCompanyProgress(companyName: currentCompany.Nombre, companyPercent: percentage),
                    message => ReportCompanyMessage(companyName: currentCompany.Nombre, message));

                    // An error is kept only when there is no action result. Each later failing
                    // company overwrites _ResultadoProceso, so the last error wins.
                    if (result.ActualizaresquemaActionResult == null && result.ErrorResponse != null)
                    {
                        _ResultadoProceso = result.ErrorResponse;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, MethodBase.GetCurrentMethod()?.ToString() + " Error al validar y actualizar esquemas para la empresa " + currentCompany.Nombre + ": " + ex.Message, "");

                    // Global progress uses the one-based index. For the 2nd of 4 companies this
                    // gives 2.0 / 4 * 100 = 50. Converting to double avoids integer division,
                    // which would give 0.
                    var progressEvent = new SchemaUpdateProgressEventArgs
                    {
                        CompanyName = currentCompany.Nombre,
                        CompanyProgress = 0,  // Progreso a nivel de empresa
                        GlobalProgress = (Convert.ToDouble(currentIndex) / totalCompanies) * 100,
                        Message = " Error en " + currentCompany.Nombre + ": " + ex.Message
                    };

                    // Sends the error event to every connection group mapped to this company at
                    // once and waits for all of them.
                    await Task.WhenAll(CompanyConnectionMapper.GetConnectionsForCompany(companyGuid)
                        .Select(connectionGroup => _hubContext.Clients.Group(connectionGroup).SchemaUpdateProgress(progressEvent)));
                }
            }

            var finalEvent = new SchemaUpdateProgressEventArgs
            {
                CompanyName = "Todas",
                CompanyProgress = 100,
                GlobalProgress = 100,
                Message = "Proceso de actualización de esquemas finalizado."
            };

            // Runs after the loop, so every company gets the completion event, including those
            // that failed. An empty list sends nothing.
            foreach (var company in companies)
            {
                await Task.WhenAll(CompanyConnectionMapper.GetConnectionsForCompany(company.CompanyGuid)
                    .Select(connectionGroup => _hubContext.Clients.Group(connectionGroup).SchemaUpdateProgress(finalEvent)));
            }
        }

        private async Task<List<CompaniesData>> ObtenerEmpresasConFielYMontoTotal(string rfc)
        {
            // Construir la consulta
            var companies = (await _storageQueryFacade.ObtenerTodasEmpresasAsync()).AsQueryable();

            // Keeps only companies whose DSLID is null. A blank rfc adds no further filter.
            // Otherwise RFC is matched ignoring case.
            companies = companies.Where(x => x.DSLID == null);

            if (!string.IsNullOrWhiteSpace(rfc))
                companies = companies.Where(x => x.RFC.Equals(rfc, StringComparison.OrdinalIgnoreCase));

            return [.. companies];
        }

        private async Task<List<CompaniesData>> ObtenerEmpresasConFiel()
        {
            // A null result from the facade becomes an empty list.
            return (await _storageQueryFacade.ObtenerTodasEmpresasAsync())
                ?.ToList()
                ?? [];
        }

        private async Task<List<string>> ObtenerListaConexionesEmpresas()
        {
            var companies = await _storageQueryFacade.ObtenerTodasEmpresasAsync();

            // Only companies flagged TieneFIEL are returned, as GUID strings.
            var connections = companies.Where(x => x.TieneFIEL).Select(x => x.CompanyGuid.ToString()).ToList();

            return connections;
        }

        private async Task<string> GetAdditionalInformationFielAsync(FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays)
        {
            // Hands the whole lookup to FielValidator, passing the query facade and the
            // impersonator.
            var additionalInformation = await FielValidator.GetAdditionalInformationFielAsync(_storageQueryFacade, _impersonator, status, CompanyGuid, rfc, onlySpecificDays);

            return additionalInformation;
        }
    }
}
