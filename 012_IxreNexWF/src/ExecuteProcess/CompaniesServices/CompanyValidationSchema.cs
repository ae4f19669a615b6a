/*
 * Checks the storage schema of each active company concurrently and, when any check fails, opens a
 * modal form to update them. A static constructor points the shared storage client at the locally
 * configured endpoint before first use. Progress is reported through the static event. Failing
 * companies are gathered into a list that the form receives along with the same client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyvaTec.Add.Client;
using IxreNex.Schemas.Storage;
using IxreNex.WF.Forms;
using IxreNex.XmlDownload;
using static SyvaTec.Add.Client.storageRestServices;

namespace IxreNex.WF.ExecuteProcess.CompaniesServices
{
    public static class CompanyValidationSchema
    {
        // Evento estático para el progreso de la validación
        public static event Action<string> OnValidationProgress;
        private static IStorageRestServiceOperations _storage = null;

        static CompanyValidationSchema()
        {
            // Obtener configuración local
            string endpoint = new SATScrapper.Common.ConfigSACI.ConfigurationManagementLocal().endpoint;
            // The service path is appended to the local endpoint, so the configured value must be
            // the base address only.
            _storage = new storageRestServices(endpoint + "/storageRestServices");
        }

        // Método que invoca el evento para reportar progreso
        private static void ReportProgress(string message)
        {
            // The null-conditional call means reporting is a no-op when nothing has subscribed.
            OnValidationProgress?.Invoke(message);
        }

        // Valida que las empresas tengan los esquemas actualizados
        public static async Task<ErrorResponse> ValidaActualizacionEsquemas(Guid? Guidempresa)
        {
            var lstCompanies = new List<CompaniesData>();
            var tasks = new List<Task>();

            // AddRange enumerates the Select right away, starting every company's validation
            // before any is awaited, so the checks run in parallel.
            tasks.AddRange(Orchestrator.Instance.ActiveCompanies.Select(async company =>
            {
                try
                {
                    ReportProgress($"Validando esquema para {company.Nombre}...");

                    var validateResult = await ExecutionTimer.MeasureExecutionTimeAsync(
                        async () => await _storage.Validaesquema(company.DSLID.ToString(),
                            cy => { Orchestrator.Instance.DisableCompany(company); }),
                        $"Validaesquema para {company.Nombre}"
                    );

                    // A null result is counted as invalid, the same as isvalid being false.
                    if (validateResult.ResultData is null || validateResult.ResultData.isvalid.Equals(false))
                    {
                        // The lock is needed because the async lambdas can resume on different
                        // threads and List is not thread-safe.
                        lock (lstCompanies)
                            lstCompanies.Add(company);

                        ReportProgress($"Esquema no válido para {company.Nombre}.");
                    }
                    else
                    {
                        if (Guidempresa is null && validateResult.ResultData is null)
                        {
                            throw new Exception(validateResult.Error.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception is caught per company, so one failure neither faults WhenAll
                    // nor adds that company to the update list.
                    ReportProgress($"Error al validar esquema de {company.Nombre}: {ex.Message}");
                }
            }));

            await Task.WhenAll(tasks);

            // Guidempresa only decides the isUnique flag passed to the form; null is returned when
            // every company passed.
            return lstCompanies.Count > 0 ? await EjecutarActualizacionEsquemas(lstCompanies, Guidempresa is not null) : null;
        }

        private static async Task<ErrorResponse> EjecutarActualizacionEsquemas(List<CompaniesData> companies, bool isUnique = false)
        {
            frmInfo frm = new frmInfo(companies, _storage, isUnique);
            frm.ShowDialog();
            // The result is read from a static field of frmInfo, not from this form instance, and
            // is returned only when the dialog closed with OK.
            return frm.DialogResult == DialogResult.OK && frmInfo._ResultadoProceso is not null ? frmInfo._ResultadoProceso : null;
        }
    }
}
