/*
 * Checks each active company's schema against a storage REST service in parallel, then opens a
 * modal dialog for the companies that failed. The static constructor builds one shared client.
 * ValidateAndUpdateSchemasAsync starts one task per company, gathers the failing companies into a
 * shared list, and waits for all tasks to finish. It then passes that list to
 * ExecuteSchemaUpdateAsync, which opens frmInfo with the same client. Progress text goes out
 * through the ValidationProgress event, often from thread-pool threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyvaTec.Add.Client;
using SyvaTec.Common.ConfigSACI;
using IxreNex.Schemas.Storage;
using IxreNex.WF.Forms;
using IxreNex.WF.Utils;
using IxreNex.XmlDownload;
using static SyvaTec.Add.Client.storageRestServices;
using EventArgs = System.EventArgs;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Servicio para validar esquemas de empresas de forma asíncrona
    /// </summary>
    public static class CompanySchemaValidator
    {
        #region Singleton

        /// <summary>
        /// Raised from worker tasks, so handlers that touch controls must marshal to the UI thread
        /// themselves.
        /// </summary>
        public static event Action<string> ValidationProgress;
        private static IStorageRestServiceOperations _restServiceClient = null;

        static CompanySchemaValidator()
        {
            // The endpoint is read once per process, so later configuration changes don't reach
            // this client.
            ConfigurationManagementLocal cfg2 = new ConfigurationManagementLocal();
            string endpoint = cfg2.endpoint;
            _restServiceClient = new SyvaTec.Add.Client.storageRestServices(endpoint + "/storageRestServices");
        }

        #endregion
        private static void NotifyProgress(string message)
        {
            ValidationProgress?.Invoke(message);
        }
        
        public static async Task<ErrorResponse> ValidateAndUpdateSchemasAsync(CompaniesData _comp)
        {
            try
            {
                // The active list is not copied; it is only read here and then replaced by the
                // filtered list when a single company is requested.
                List<CompaniesData> companies = Orchestrator.Instance.ActiveCompanies;

                NotifyProgress($"Se encontraron {companies.Count} empresas para validar.");

                List<Task> tasks = new List<Task>();
                var lstcompanies = new List<CompaniesData>();
                // Null when no company is given, which later makes isUnique false.
                Guid? Guidempresa = _comp?.DSLID;

                if(_comp != null)
                       companies = companies.FindAll(z=>z.DSLID == Guidempresa).ToList();
                foreach (var company in companies)
                {
                    var task = Task.Run(async () =>
                    {
                        NotifyProgress($"Validando esquema para {company.Nombre}...");
                        try
                        {
                            // The callback disables the company in the orchestrator; when it runs
                            // depends on Validaesquema.
                            var result = await PerformanceLogger.MeasureAsync(() => _restServiceClient.Validaesquema(company.DSLID.ToString(), Cy =>
                            {
                                Orchestrator.Instance.DisableCompany(company);
                            }), $"Validaesquema para {company.Nombre}");
                            // A missing result counts as invalid, so that company is still sent to
                            // the update dialog.
                            if (result.Item1 == null || !result.Item1.isvalid)
                            {
                                // Tasks run concurrently and List<T> is not thread-safe, so adds
                                // are serialized.
                                lock (lstcompanies)
                                {
                                    lstcompanies.Add(company);
                                }

                                NotifyProgress($"Esquema no válido para {company.Nombre}.");
                            }
                            else if (result.Item2?.ErrorCode == "701") {
                                company.DSLID = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            NotifyProgress($"Error al validar esquema de {company.Nombre}: {ex.Message}");
                        }
                    });
                    tasks.Add(task);
                }

                // The continuation resumes on the caller's synchronization context, so calling
                // from the UI thread keeps the dialog there.
                await Task.WhenAll(tasks);

                return await ExecuteSchemaUpdateAsync(lstcompanies, Guidempresa.HasValue);
            }
            catch (Exception ex)
            {
                // Any failure outside the per-company tasks, including the dialog, yields null,
                // which looks the same as a cancelled dialog.
                return null;
            }
        }

        /// <summary>
        /// Ejecuta la actualización de esquemas en la UI thread de forma asíncrona
        /// </summary>
        static async Task<ErrorResponse> ExecuteSchemaUpdateAsync(List<CompaniesData> companies, bool isUnique = false)
        {
            ErrorResponse Resultado = null;
            var frmSchemaUpdate = new frmInfo(companies, _restServiceClient, isUnique);
            // Blocks until the user closes the form, even when the list is empty.
            frmSchemaUpdate.ShowDialog();

            if (frmSchemaUpdate.DialogResult == DialogResult.OK)
            {
                // The result comes from a static member of frmInfo, read only after an OK close.
                Resultado = frmInfo._ResultadoProceso;
            }
            return Resultado;
        }
    }

    /// <summary>
    /// Evento args para cuando se agrega una nueva empresa válida
    /// </summary>
    public class CompanyAddedEventArgs : EventArgs
    {
        public CompaniesData NewCompany { get; }

        public CompanyAddedEventArgs(CompaniesData newCompany)
        {
            NewCompany = newCompany;
        }
    }
}
