/*
 * Provides company maintenance operations for the request handler: listing companies that have a
 * DSLID, validating, deleting and re-encrypting FIEL records, deleting scrape requests, and
 * running a schema update across a list of companies. Reads go through _storageQueryFacade and
 * writes through _storageFacade. The bulk schema update calls the REST client for each company in
 * turn. It relays that client's progress and message callbacks, plus any error, to every SignalR
 * connection CompanyConnectionMapper lists for the company. When all companies are done, it sends
 * one closing event to each company's connections.
 */
namespace IxreNex.Connect.HubCompany
{
    using Microsoft.AspNet.SignalR;
    using IxreNex.Models.Storage.Data;
    using IxreNex.ADD.Client;
    using IxreNex.Abstractions.Connect;
    using IxreNex.Models.Storage;
    using IxreNex.Models;
    using SyvaTec.Add.Schemas.Storage;
    using IxreNex.Common;
    using SyvaTec.Common;
    using IxreNex.Common.Security;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using static IxreNex.Common.ExceptionManager;
    using System.IO;

    public partial class CompanyRequestHandler
    {
        public async Task<List<CompaniesData>> GetCompaniesListAsync(string rfc)
        {
            // Only companies with a DSLID are kept; the bulk update later passes DSLID.ToString()
            // to the REST client.
            var companies = (await _storageQueryFacade.ObtenerTodasEmpresasAsync()).AsQueryable()
                            .Where(x => x.DSLID != null);

            // A null, empty or whitespace RFC applies no filter, so every company with a DSLID is
            // returned; otherwise RFC must match ignoring case under the current culture.
            if (!string.IsNullOrWhiteSpace(rfc))
            {
                companies = companies.Where(x => x.RFC.Equals(rfc, StringComparison.CurrentCultureIgnoreCase));
            }

            return companies.ToList();
        }

        public async Task<string> ValidateFielAsync(FielStatus status, Guid CompanyGuid, string rfc, bool onlySpecificDays)
        {
            // Passes the storage query facade and impersonator through to FielValidator and
            // returns its message unchanged.
            var message = await FielValidator.GetAdditionalInformationFielAsync(_storageQueryFacade, _impersonator, status, CompanyGuid, rfc, onlySpecificDays);
            return message;
        }

        public async Task DeleteFielInfoAsync(Guid companyGuid)
        {
            await _storageFacade.EliminarFielAsync(companyGuid);
        }

        public async Task DeleteCompanyAsync(FielRow fiel)
        {
            // Only the FIEL's CompanyGuid is used, and the company record itself is deleted, not
            // just the FIEL.
            await _storageFacade.EliminarEmpresaAsync(fiel.CompanyGuid);
        }

        public async Task ValidateAndUpdateFielAsync(FielRow fiel)
        {
            try
            {
                // A password that decrypts without throwing counts as already encrypted, and
                // nothing is written.
                EncryptAndDecrypt.Decrypt(fiel.Password);
            }
            catch (Exception ex)
            {
                // A throw from Decrypt is taken to mean the password is plain text: it is
                // encrypted, certificate and key names are reset to the file names of their full
                // paths (C:\fiel\a.cer gives a.cer), and the row is saved.
                var pin = EncryptAndDecrypt.Encrypt(fiel.Password);
                fiel.Password = pin;
                fiel.CertificateName = System.IO.Path.GetFileName(fiel.CertificateFullPath);
                fiel.KeyName = System.IO.Path.GetFileName(fiel.KeyFullPath);
                await _storageFacade.ActualizarFielAsync(fiel);
            }
        }

        public async Task DeleteScrappRequestAsync(DownloadScrappRequest scrappRequest)
        {
            await _storageFacade.EliminarScrappRequestAsync(scrappRequest.Id);
        }

        public async Task ValidateAndUpdateSchemaForAllCompanies(
            IHubContext<ICompanyServicePush> _hubContext,
            List<CompaniesData> companies,
            bool isUnique)
        {
            var totalCompanies = companies.Count;
            // currentIndex is incremented before each company's work, so global progress counts
            // the current company as done: with 4 companies the second reports (2/4)*100 = 50
            // throughout its own update.
            var currentIndex = 0;

            foreach (var currentCompany in companies)
            {
                currentIndex++;
                var companyGuid = currentCompany.CompanyGuid;
                try
                {
                    // Each company's update is awaited before the next starts, so companies are
                    // processed one at a time in list order.
                    var result = await _restServiceClient.Actualizaresquema(currentCompany.DSLID.ToString(), isUnique,
                        progress =>
                        {
                            var companyProgress = progress;
                            var progressEvent = new SchemaUpdateProgressEventArgs
                            {
                                CompanyName = currentCompany.Nombre,
                                CompanyProgress = companyProgress,
                                GlobalProgress = ((double)currentIndex / totalCompanies) * 100,
                                Message = $"Empresa {currentCompany.Nombre}: {companyProgress}%"
                            };

                            // Enviar a todas las sesiones de la empresa
                            var connectionIds = CompanyConnectionMapper.GetConnectionsForCompany(companyGuid);
                            // The send tasks are discarded rather than awaited, so the callback
                            // returns without waiting for clients to receive the progress.
                            _ = Task.WhenAll(connectionIds.Select(id =>
                                _hubContext.Clients.Client(id).CompanySchemaProgress(progressEvent)));
                        },
                        message =>
                        {
                            // Text messages reuse the progress event shape with CompanyProgress
                            // set to 0 and the message appended after the company name.
                            var progressEvent = new SchemaUpdateProgressEventArgs
                            {
                                CompanyName = currentCompany.Nombre,
                                CompanyProgress = 0,
                                GlobalProgress = ((double)currentIndex / totalCompanies) * 100,
                                Message = $"Empresa {currentCompany.Nombre}: " + message
                            };

                            // Enviar mensaje a todas las sesiones
                            var connectionIds = CompanyConnectionMapper.GetConnectionsForCompany(companyGuid);
                            _ = Task.WhenAll(connectionIds.Select(id =>
                                _hubContext.Clients.Client(id).CompanySchemaProgress(progressEvent)));
                        });

                    // When the first item is null and the second is set, the second is kept in
                    // _ResultadoProceso; a later company meeting the same case overwrites it.
                    if (result.Item1 == null && result.Item2 != null)
                    {
                        _ResultadoProceso = result.Item2;
                    }
                }
                catch (Exception ex)
                {
                    // Capturar y registrar la excepción
                    var currentMethod = System.Reflection.MethodBase.GetCurrentMethod()?.ToString();
                    // An exception for one company is logged and reported to that company's
                    // connections, and the loop goes on with the next company.
                    ManageException(ex,
                        $"{currentMethod}" +
                        $" Error al validar y actualizar esquemas para la empresa {currentCompany.Nombre}: {ex.Message}", "");

                    // Enviar un evento de error en el progreso
                    var progressEvent = new SchemaUpdateProgressEventArgs
                    {
                        CompanyName = currentCompany.Nombre,
                        CompanyProgress = 0,
                        GlobalProgress = ((double)currentIndex / totalCompanies) * 100,
                        Message = $" Error en {currentCompany.Nombre}: {ex.Message}"
                    };

                    var connectionIds = CompanyConnectionMapper.GetConnectionsForCompany(companyGuid);
                    // Unlike the callback sends, error sends are awaited before the next company
                    // starts.
                    await Task.WhenAll(connectionIds.Select(id =>
                        _hubContext.Clients.Client(id).CompanySchemaProgress(progressEvent)));
                }
            }

            // Emitir el progreso final
            var finalEvent = new SchemaUpdateProgressEventArgs
            {
                CompanyName = "Todas",
                CompanyProgress = 100,
                GlobalProgress = 100,
                Message = "Proceso de actualización de esquemas finalizado."
            };

            // The final event goes only to connections of companies in the list; an empty list
            // sends nothing, and the earlier loop then never divides by a zero count.
            foreach (var company in companies)
            {
                var connectionIds = CompanyConnectionMapper.GetConnectionsForCompany(company.CompanyGuid);
                await Task.WhenAll(connectionIds.Select(id =>
                    _hubContext.Clients.Client(id).CompanySchemaProgress(finalEvent)));
            }
        }
    }
}
