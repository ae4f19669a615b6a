using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Common;
using IxreNex.Common;
using IxreNex.Infrastructure;
using IxreNex.Models;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.Communication;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect
{
    /// <summary>
    /// ==============================================================================
    /// CompanyRequestHandler.cs - Versión 2.2 (Migrado desde obtenerRequest.cs v1.5)
    /// ==============================================================================
    /// PROPÓSITO:
    /// Manejador de solicitudes de descarga desde el cliente.
    ///
    /// RESPONSABILIDADES:
    /// - Procesar requests de descarga de XMLs de empresas
    /// - Coordinar Fiels y Companies
    /// - Consultar y actualizar el estatus de los FIELs
    ///
    /// QUÉ NO HACE:
    /// - No realiza descargas del SAT directamente
    /// - No ejecuta polling HTTP directo
    ///
    /// PATRÓN DE ENCAPSULACIÓN (v2.0):
    /// Este handler usa StorageQueryFacade y StorageFacade como ÚNICO punto de acceso.
    ///
    /// DEPENDENCIAS:
    /// - StorageQueryFacade (consultas v2.0)
    /// - StorageFacade (comandos/escritura v2.0)
    /// - FielValidator (estatus y validación de FIELs)
    /// </summary>
    public partial class CompanyRequestHandler
    {
        #region Método Principal

        /// <summary>
        /// ===========================================================================
        /// INIT - Inicializa el proceso de solicitud de descarga XML
        /// ===========================================================================
        /// MIGRADO desde: obtenerRequest.init() v1.5
        ///
        /// QUÉ HACE:
        /// 1. Obtiene lista de FIELs activos
        /// 2. Marca las empresas con FIEL para conversión
        /// 3. Por cada FIEL válido actualiza la hora de última verificación
        /// </summary>
        public async Task<bool> InitiateXmlDownloadRequest()
        {
            try
            {
                // 1. Obtener lista de empresas y estadísticas desde v2.0
                var activeFiels = await GetActiveFiels();
                // This runs before the empty-list check. Matching FIELs are therefore marked
                // AskedToConvert even when the method then returns false because there are no
                // active FIELs.
                var companyIds  = await GetCompanyIdsForFiel();

                // A null or empty list returns false without processing anything. Any exception
                // also returns false, so a false result does not say which case happened.
                if (activeFiels == null || !activeFiels.Any())
                {
                    Console.WriteLine("[SIGNALR][WARN] No hay FIELs activos para procesar");
                    return false;
                }

                // 2. Procesar cada FIEL
                await ProcessFielBatch(activeFiels);

                return true;
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "CompanyRequestHandler.InitiateXmlDownloadRequest");
                return false;
            }
        }

        #endregion

        #region Métodos Privados - Migrados desde obtenerRequest.cs v1.5

        /// <summary>
        /// ===========================================================================
        /// SCORE - Obtiene FIELs activos desde base de datos v2.0
        /// ===========================================================================
        /// MIGRADO desde: obtenerRequest.score() v1.5
        /// </summary>
        private async Task<List<FielRow>> GetActiveFiels()
        {
            
            var fielList = await _storageQueryFacade.GetFielsActivosAsync();
            return fielList;

        }

        /// <summary>
        /// ===========================================================================
        /// getIdCompanies - Obtiene Companies con FIEL desde base de datos v2.0
        /// ===========================================================================
        /// MIGRADO desde: obtenerRequest.score() v1.5
        ///
        /// QUÉ HACE:
        /// - Cruza los FIELs con las empresas existentes
        /// - Marca cada FIEL encontrado para conversión
        /// - Devuelve los Guid de las empresas, o null si no hay ninguna
        /// </summary>
        private async Task<List<Guid>> GetCompanyIdsForFiel()
        {
            var fiels = await GetAllFiels();
            var companies = await GetAllCompanies();
            // Duplicate company Guids collapse in the set, which only serves as a membership
            // lookup.
            var companyIds = new HashSet<Guid>(companies.Select(c => c.CompanyGuid));
            // Keeps only non-null FIELs with a non-empty CompanyGuid that matches an existing
            // company. Several FIELs for one company are all kept, so two FIELs for the same
            // company yield that Guid twice in the returned list.
            var result = fiels.Where(f => f != null && f.CompanyGuid != Guid.Empty && companyIds.Contains(f.CompanyGuid) ).ToList();
            if(result.Any())
            {
                // Updates are awaited one at a time. If one fails, the FIELs before it stay marked
                // and the exception reaches the caller's catch.
                foreach (var fiel in result)
                {
                    fiel.AskedToConvert = YesNo.YES;
                    await UpdateFiel(fiel);
                }
                return result.Select(f => f.CompanyGuid).ToList();
            }
            // Returns null rather than an empty list when nothing matches, so callers must check
            // for null.
            return null;
        }

        /// <summary>
        /// Procesa lote de FIELs
        /// </summary>
        private async Task ProcessFielBatch(List<FielRow> fiels)
        {
            int processed = 0;
            int errors = 0;
            int skipped = 0;

            foreach (var fiel in fiels)
            {
                // An exception on one FIEL is counted and the loop continues, so one bad row never
                // stops the batch.
                try
                {
                    // Validar requisitos mínimos
                    if (string.IsNullOrEmpty(fiel.PublicKeyFile))
                    {
                        skipped++;
                        continue;
                    }

                    // A FIEL with no public key file or no LastInvoice is skipped and counted
                    // separately from errors.
                    if (fiel.LastInvoice == null)
                    {
                        skipped++;
                        continue;
                    }

                    // Procesar FIEL
                    ProcessSingleFiel(fiel);
                    processed++;
                }
                catch (Exception ex)
                {
                    errors++;
                }
            }
        }

        /// <summary>
        /// ===========================================================================
        /// PROCESS_SINGLE_FIEL - Actualiza la hora de última verificación del FIEL
        /// ===========================================================================
        /// MIGRADO desde: obtenerRequest.checarFiel() v1.5
        /// </summary>
        private void ProcessSingleFiel(FielRow fiel)
        {
            Task.Run(() => _storageFacade.UpdateHoraUltimaVerificacionAsync(fiel.CompanyGuid, fiel.FielGuid)).GetAwaiter().GetResult();
        }

        #endregion

        #region Consultas de estatus y guardado

        /// <summary>
        /// Obtiene la última solicitud de scrapping de la empresa
        /// </summary>
        public async Task<DownloadScrappRequest> GetLastScrappRequestAsync(Guid companyGuid)
        {
            // CancellationToken.None means the caller cannot cancel this lookup.
            return await _storageQueryFacade.ObtenerUltimoScrappRequestAsync(companyGuid, CancellationToken.None);
        }

        /// <summary>
        /// Obtiene el estatus del FIEL de la empresa
        /// </summary>
        public async Task<FielStatus> GetStatusFielAsync(Guid CompanyGuid)
        {
            return await FielValidator.GetStatusFielAsync(_storageQueryFacade, _impersonator, CompanyGuid);
        }

        /// <summary>
        /// Obtiene el detalle del estatus del FIEL y, si cambió, lo guarda en la empresa
        /// </summary>
        public async Task<FielStatusDetails> GetStatusFielDetails(Guid CompanyGuid, string rfc)
        {
            var details = await FielValidator.GetStatusFielDetails(_storageQueryFacade, _impersonator, CompanyGuid, rfc);
            var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(CompanyGuid, CancellationToken.None);
            // A null stored status becomes an empty string. Both sides are trimmed and
            // upper-cased, so " Vigente" and "VIGENTE" compare equal.
            var currentStatus = company.UltimoEstatusFiel?.ToString().Trim().ToUpper() ?? string.Empty;

            // The status is written only when it differs, so repeated queries with an unchanged
            // status cause no write.
            if (details.spanHtml.ToString().Trim().ToUpper() != currentStatus)
            {
                // Stores spanHtml as returned, not the trimmed upper-case form used for the
                // comparison.
                await _storageFacade.ActualizarEstatusFielEmpresaAsync(company.CompanyGuid, details.spanHtml, CancellationToken.None);
            }

            return details;
        }

        /// <summary>
        /// Obtiene el estatus del FIEL como HTML
        /// </summary>
        public async Task<string> GetStatusFielSpanHtml(Guid CompanyGuid, string rfc)
        {
            return await FielValidator.GetStatusFielSpanHtml(_storageQueryFacade, _impersonator, CompanyGuid, rfc);
        }

        /// <summary>
        /// Valida el certificado recibido
        /// </summary>
        public static async Task<bool> IsCertificateValid(string certData)
        {
            return await FielValidator.IsCertificateValid(certData);
        }

        /// <summary>
        /// Ejecuta una notificación al cliente registrando cualquier error
        /// </summary>
        private static async Task SafeNotifyAsync<T>(Action<string, T> action, string connectionId, T payload, string operationName)
        {
            try
            {
                // The action runs synchronously. Any exception is logged with the operation name
                // and connection id and then swallowed, so a failed notification never reaches the
                // caller.
                action(connectionId, payload);
            }
            catch (Exception ex)
            {
                IxreNex.Common.ExceptionManager.ManageException(ex, "DownloadNotificationService - " + operationName + " para cliente " + connectionId + ": " + ex.Message, "");
            }
        }

        /// <summary>
        /// Guarda un elemento de la lista ADD
        /// </summary>
        public async Task SaveADDListItemAsync(ADDList addItem)
        {
            await _storageFacade.GuardarADDListItemAsync(addItem, CancellationToken.None);
        }

        /// <summary>
        /// Guarda la empresa
        /// </summary>
        public async Task SaveCompanyAsync(CompaniesData company)
        {
            await _storageFacade.GuardarEmpresaAsync(company, CancellationToken.None);
        }

        #endregion
    }
}
