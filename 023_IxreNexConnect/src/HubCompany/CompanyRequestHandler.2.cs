/*
 * Keeps a company's local records in step with the download service and the ADD REST service.
 * Scrapper download requests set the company's last download Guid, date and status, and mirror
 * them through DataStorageUtilities calls that are started but not awaited. Blacklist entries and
 * new companies are registered in or removed from ADD, and the EmpresaID or DSLID that comes back
 * is written onto local data; a DSL uniqueness check decides whether schema validation runs. FIEL
 * passwords go through ContraseniaDM.UpsertPassword before storage, and FIEL validity reported by
 * ADD is copied into DSLList and turned into a company status.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using IxreNex.Models.Storage.Data;
using IxreNex.ADD;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage;
using IxreNex.Models.ADD.Client;
using IxreNex.DataStorage;
using IxreNex.Logger;
using IxreNex.Common;
using IxreNex.Common.Security;
using IxreNex.ADD.Client;
using Microsoft.AspNet.SignalR;
using IxreNex.Abstractions.Connect;
using IxreNex.Infrastructure;
using SyvaTec.Add.Schemas.Storage;
using Newtonsoft.Json;
using SyvaTec.Common;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// Records a scrapper download request against its company. Every exception is rethrown,
        /// so callers learn when the request was not recorded.
        /// </summary>
        public async Task UpdateScrappRequest(DownloadScrappRequest scrappRequest)
        {
            try
            {
                var ServiceOperation = new DownloadServiceHandler();

                List<DownloadScrappRequest> scrap = new ScrapperDM().ObtenerTodosPendientesHTTP();
                // The whole update is skipped while ScrapperDM reports any pending HTTP request.
                // When ObtenerTodosPendientesHTTP returns one or more entries, nothing is read or
                // written for this request.
                if (scrap.Count <= 0)
                {
                    CompaniesDataDM companiesDataDM = new CompaniesDataDM();

                    CompaniesData companiesData = companiesDataDM.ObtenerPorGuid(scrappRequest.CompanyGuid);

                    // An unknown CompanyGuid is ignored, and the method completes without
                    // recording anything.
                    if (companiesData != null)
                    {
                        //Si no tiene la solicitud de los 13meses se genera, si no se le envia la que ya existia.
                        if (companiesData.UltimoDownloadGuid == null)
                        {
                            // A non-additional request reuses the 13-month request from the
                            // download service and takes its DownloadGuid, so DownloadGuid must
                            // parse as a Guid or the catch below rethrows the error. An additional
                            // request gets a fresh local Guid instead.
                            if (!scrappRequest.Adicional)
                            {
                                var req = ServiceOperation.Get13MonthsRequest(companiesData.CompanyGuid);
                                scrappRequest.DownloadGuid = Guid.Parse(req.DownloadGuid);
                            }
                            else
                            {
                                Guid guid = Guid.NewGuid();
                                scrappRequest.DownloadGuid = guid;
                            }
                            // The chosen Guid is stored with Actualizar right away. This
                            // first-request path returns before the WindowsServices save and the
                            // date and status updates below, so a company's first request only
                            // sets UltimoDownloadGuid.
                            companiesData.UltimoDownloadGuid = scrappRequest.DownloadGuid;
                            companiesDataDM.Actualizar(companiesData);
                            // Task.Run is not awaited, so the storage update may finish after this
                            // method returns, and its exceptions never reach the catch below. The
                            // true flag marks this first-request call; the later path passes
                            // false.
                            Task.Run(() => DataStorageUtilities.UpdateCompanyLastDownloadGuidAsync(scrappRequest.CompanyGuid, companiesData.UltimoDownloadGuid ?? new Guid(), true));

                            return;
                        }
                        //Aqui se actualiza el Request Type
                        if (scrappRequest.RequestType == nameof(RequestType.WindowsServices))
                        {
                            // Only requests whose RequestType equals the name of
                            // RequestType.WindowsServices are saved through
                            // DownloadRequestProcessor. Other types still get the company fields
                            // updated below.
                            await new DownloadRequestProcessor().SaveScrappRequest(scrappRequest);
                        }

                        //Se actualiza los datos del ultimo request
                        DataStorageDataContext.TryExecute(db => db.CompaniesData.Attach(companiesData, true));

                        // companiesData was attached to the data context as modified just before
                        // these assignments. They are written by the SubmitChanges call at the
                        // end, not by Actualizar.
                        companiesData.UltimoDownloadGuid = scrappRequest.DownloadGuid;
                        companiesData.FechaUltimaDescarga = DateTime.Now;
                        companiesData.EstatusCuenta = scrappRequest.AccountStatus;
                        // These three storage updates are fire-and-forget, like the one above. The
                        // date call reads DateTime.Now separately, so the mirrored date can differ
                        // slightly from FechaUltimaDescarga.
                        Task.Run(() => DataStorageUtilities.UpdateCompanyLastDownloadGuidAsync(scrappRequest.CompanyGuid, scrappRequest.DownloadGuid, false));
                        Task.Run(() => DataStorageUtilities.UpdateCompanyLastDownloadDateAsync(scrappRequest.CompanyGuid, DateTime.Now));
                        Task.Run(() => DataStorageUtilities.UpdateCompanyAccountStatusAsync(scrappRequest.CompanyGuid, Version.AccountStatus.ACTIVO));
                        // SubmitChanges persists the attached companiesData. It runs once the
                        // background tasks have been started, not once they have finished.
                        tryAndWait(db => db.SubmitChanges());
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            
        }

        /// <summary>
        /// Deletes the 13-month request from the download service, only when the company exists
        /// locally. Failures are swallowed.
        /// </summary>
        public async Task DeleteScrappRequest(DownloadScrappRequest scrappRequest)
        {
            try
            {
                CompaniesDataDM companiesDataDM = new CompaniesDataDM();

                // The local lookup only decides whether the remote call is made. The delete itself
                // is keyed by the stored CompanyGuid and the request's DownloadGuid.
                CompaniesData companiesData = companiesDataDM.ObtenerPorGuid(scrappRequest.CompanyGuid);

                if (companiesData != null)
                {
                    DownloadServiceHandler downloadServiceHandler = new DownloadServiceHandler();
                    var request = downloadServiceHandler.Delete13MonthsRequest(companiesData.CompanyGuid, scrappRequest.DownloadGuid);
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Devuelve la lista de empresas que están en la blacklist (rechazadas) desde la base de datos local.
        /// </summary>
        public async Task<List<ADDList>> GetBlackList()
        {
            // ListBlackList runs on a thread-pool thread, so the caller's thread is not blocked by
            // the database read.
            var source = await Task.Run(() => new ADDListDM().ListBlackList());
            // Each row is copied into a new ADDList holding only RFC, Nombre and blackListReason.
            // A null RFC or Nombre becomes an empty string, and every other field keeps its
            // default.
            return source.Select(x => new ADDList
            {
                RFC = x.RFC ?? string.Empty,
                Nombre = x.Nombre ?? string.Empty,
                blackListReason = x.blackListReason
            }).ToList();
        }

        /// <summary>
        /// Guarda o elimina una empresa del ADDList según la lista activa indicada.
        /// El servicio asigna el EmpresaID al registrar. No confiar en el EmpresaID recibido del cliente.
        /// </summary>
        public async Task SaveBlackList(ADDList addItem)
        {
            // Usar SIEMPRE un EmpresaID fresco del servicio para evitar error 709.
            _restServiceClient = null;
            // The same client instance serves both the register branch and the delete branch
            // below.
            var operations = GetRestServiceClient();

            if (addItem.ADDActive)
            {
                // Registrar en ADD y capturar el EmpresaID generado por el servicio
                var response = await operations.AddCompanyAsync(new AddCompanyRequest
                {
                    CompanyRFC = addItem.RFC,
                    CompanyName = addItem.Nombre ?? string.Empty
                });

                // A response without data throws before any ADDList row is touched, so ADDActive
                // stays unchanged in that case.
                if (response.data == null)
                    throw new Exception("No se pudo registrar la empresa en ADD.");

                // Persistir el EmpresaID devuelto por la API en lugar del que envió el cliente
                if (response.data?.Id != null && response.data.Id != Guid.Empty)
                {
                    // Only a non-empty Id replaces EmpresaID; with an empty Id the row keeps its
                    // old EmpresaID, but ADDActive is still set below. The UPDATE matches by RFC,
                    // so every ADDList row with that RFC gets the new EmpresaID. ExecuteCommand
                    // sends the {0} and {1} values as command parameters.
                    addItem.EmpresaID = response.data.Id;
                    DataStorageDataContext.TryExecute(db =>
                        db.ExecuteCommand("UPDATE ADDList SET EmpresaID = {0} WHERE RFC = {1}", addItem.EmpresaID, addItem.RFC)
                    );
                }
            }
            else
            {
                // Deactivation deletes in ADD by the EmpresaID carried on the incoming item. Any
                // result other than success == true throws, using the service's ErrorMessage when
                // it has one, and skips the ADDActive update.
                var result = await operations.DeleteCompanyAsync(addItem.EmpresaID.ToString());
                if (result.success != true)
                    throw new Exception(result.ErrorMessage ?? "No se pudo eliminar la empresa de ADD.");
            }

            // Actualizar el booleano ADDActive; el EmpresaID solo se guarda al registrar.
            DataStorageDataContext.TryExecute(db =>
                db.ExecuteCommand("UPDATE ADDList SET ADDActive = {0} WHERE RFC = {1}", addItem.ADDActive, addItem.RFC)
            );
        }

        /// <summary>
        /// Registers the company in ADD and copies the returned DSLID onto the passed object in
        /// memory; the company is not persisted here. After a DSL uniqueness check, schema
        /// validation may clear DSLID again. The raw AddCompanyAsync response is returned whatever
        /// the later steps decide.
        /// </summary>
        private async Task<AddCompanyresponse> SaveCompanyInADD(CompaniesData company)
        {
            var companyInADDRequest = new AddCompanyRequest();
            companyInADDRequest.CompanyRFC = company.RFC;
            companyInADDRequest.CompanyName = company.Nombre;

            var addedCompanyInADDResponse = await GetRestServiceClient().AddCompanyAsync(companyInADDRequest);

            // DSLID is overwritten only when ADD returns one, so a DSLID already on company
            // survives a response without it. The two other branches only log, telling a missing
            // DSLID apart from missing data.
            if (addedCompanyInADDResponse.data != null && addedCompanyInADDResponse.data.DSLID != null)
            {
                company.DSLID = addedCompanyInADDResponse.data.DSLID;
            }
            else if (addedCompanyInADDResponse.data != null)
            {
                await LogMessageAsync($"Empresa {company.RFC}: el ADD no devolvió DSLID, valor no se actualizará.");
            }
            else
            {
                await LogErrorMessageAsync($"Empresa {company.RFC}: respuesta del ADD sin datos ({addedCompanyInADDResponse.success}).");
            }

            // Validate company uniqueness
            bool isValidCompany = await ValidateCompanyUniqueness(company);

            // Validation runs only for a company that passed the uniqueness check and got data
            // back. Otherwise DSLID stays as set above.
            if (isValidCompany && addedCompanyInADDResponse.data != null)
            {
                try
                {
                    // The callback only writes to the console, so a deactivation request from ADD
                    // during validation changes nothing here.
                    var result = await GetRestServiceClient().Validaesquema(addedCompanyInADDResponse.data.DSLID.ToString(), (guid) =>
                    {
                        Console.WriteLine($"{DateTime.Now:HH:mm:ss} [SCHEMA] {company.Nombre}: ADD solicitó desactivar (Validaesquema callback). Ignorando — empresa activa con DSLID.");
                    });

                    // Revisar el error 701 (empresa no reconocida por el SAT)
                    if (result.Item2 != null && result.Item2.ErrorCode == "701") 
                    {
                        // Error code 701 clears the DSLID assigned above. Any exception from
                        // Validaesquema is swallowed and leaves DSLID as it was.
                        company.DSLID = null;
                    }
                }
                catch (Exception ex)
                {
                }
            }

            return addedCompanyInADDResponse;
        }
        /// <summary>
        /// Returns false when the remote list gives no usable Id or DSLID. It also returns false
        /// when an active local company in that DSL already has the same RFC or the same Nombre.
        /// Otherwise it returns true.
        /// </summary>
        private async Task<bool> ValidateCompanyUniqueness(CompaniesData company)
        {
            // Check if company with same RFC exists in same DSL
            var existingCompaniesResponse = await GetRestServiceClient().GetCompaniesAsync();

            // Only the first company in the remote list is used. With an empty list,
            // FirstOrDefault yields the default tuple, whose null DSLID makes the check below
            // return false.
            var (guidEmpresa, dslIdEmpresa,razonSocial) = existingCompaniesResponse.data.Select(a => (a.Id, a.DSLID, a.RazonSocial)).FirstOrDefault();

            if (guidEmpresa == null || dslIdEmpresa == null)
            {
                return false;
            }

            // Local active companies are filtered by the DSLID of that first remote company.
            var existingCompanies = (await GetCompaniesAsync()).Where(x => x.EsActiva && x.DSLID == dslIdEmpresa).ToList();

            // Check RFC uniqueness within the same DSL
            bool hasSameRfcInDsl = existingCompanies.Any(c => c.RFC == company.RFC);

            // Example: the first remote company has DSLID D, and an active local company with
            // DSLID D and RFC X exists. Checking another company with RFC X returns false here,
            // before names are compared. The log shows the checked company's own DSLID.
            if (hasSameRfcInDsl)
            {
                await LogMessageAsync($"Empresa con RFC {company.RFC} ya existe en DSL {company.DSLID}");
                return false;
            }

            // Check name uniqueness within the same DSL
            bool hasSameNameInDsl = existingCompanies.Any(c => c.Nombre == company.Nombre);

            // Names match only by exact, case-sensitive string equality.
            if (hasSameNameInDsl)
            {
                await LogMessageAsync($"Empresa con nombre {company.Nombre} ya existe en DSL {company.DSLID}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The company and its FIEL are inserted only when no local row exists for
        /// company.CompanyGuid. An existing company leaves both tables and fiel untouched, and the
        /// CompanyGuid is returned either way.
        /// </summary>
        private async Task<Guid> SaveLocalCompany(CompaniesData company, FielRow fiel)
        {
            return await Task.Run(() =>
            {
                var localCompany = new CompaniesDataDM().Obtener(company.CompanyGuid);

                if (localCompany == null)
                {
                    // The FIEL is tied to the company before insert, replacing any CompanyGuid it
                    // carried.
                    fiel.CompanyGuid = company.CompanyGuid;

                    // If a password was provided, encrypt and store it
                    if (!string.IsNullOrEmpty(fiel.Password))
                    {
                        string passwordFiel = fiel.Password;
                        // fiel.Password is replaced by whatever UpsertPassword returns, so the
                        // caller's FielRow no longer holds the value it passed in. An empty
                        // password is stored as null.
                        fiel.Password = new ContraseniaDM().UpsertPassword(company.CompanyGuid, passwordFiel);
                    }
                    else
                    {
                        fiel.Password = null;
                    }

                    // The company row is inserted before the FIEL row.
                    new CompaniesDataDM().Insertar(company);
                    new FielDM().Insertar(fiel);
                }

                return company.CompanyGuid;
            });
        }

        /// <summary>
        /// Inserta o actualiza la FIEL local de la empresa
        /// </summary>
        public async Task UpsertFielCertificate(FielRow Fiel)
        {
            await Task.Run(() =>
            {
                var fielDM = new FielDM();
                // A null argument completes without doing anything.
                if (Fiel != null)
                {
                    // Encriptar el password para almacenamiento local
                    if (!string.IsNullOrEmpty(Fiel.Password))
                    {
                        string passwordFiel = Fiel.Password;
                        // As in SaveLocalCompany, the caller's FielRow has its Password
                        // overwritten with the value UpsertPassword returns.
                        Fiel.Password = new ContraseniaDM().UpsertPassword(Fiel.CompanyGuid, passwordFiel);
                    }
                    else
                    {
                        Fiel.Password = null;
                    }

                    // Actualizar o insertar registro local
                    var localFiel = fielDM.Obtener(Fiel.CompanyGuid);
                    // Whether a FIEL row already exists for the CompanyGuid decides between update
                    // and insert.
                    if (localFiel != null)
                        fielDM.Actualizar(Fiel);
                    else
                        fielDM.Insertar(Fiel);
                }
            });
        }
        
        /// <summary>
        /// Sincroniza el estatus de la FIEL reportado por SAT desde ADD hacia storagedm.DSLList.
        /// </summary>
        private async Task SyncFielStatusForCompanies(Guid CompanyGuid)
        {
            // Any exception below is caught at the end and only printed to the console. That
            // includes a missing company row for the DSLList record.
            try
            {
                // Buscar la FIEL registrada para la empresa
                var dslFiel = await Task.Run(() =>
                {
                    var dslFielDM = new IxreNex.DataStorage.DSLListDM();
                    return dslFielDM.Obtener(CompanyGuid);
                });



                // Without a DSLList row for this company there is nothing to update.
                if (dslFiel == null) return;

                // Obtener todas las empresas del DSL
                var companies = (await GetCompaniesAsync()).Where(x => x.EsActiva).ToList();
                // The DSLID of the company named by the DSLList row selects ADDList rows whose
                // CompanyGuid equals it, and only the first row is checked with VactiveAddClient.
                // The async Select yields a task, which Task.Run unwraps so the await returns the
                // tuple. The value deconstructed as DSLID is that row's CompanyGuid, and a failed
                // check yields an empty EmpresaID.
                var (RFC, EmpresaID, DSLID) =await Task.Run(() =>
                {
                    Guid? guidempresa = new CompaniesDataDM().Obtener(dslFiel.CompanyGUID).DSLID;
                    var addListDM = new ADDListDM().ListAll().Where(w=> w.CompanyGuid == guidempresa).Take(1).Select(async w =>
                    {
                        var response = await new IxreNex.Services.DSL.VactiveAddClient().ConsultarAsync(w.RFC, CancellationToken.None);
                        if (response.ok && response.code == 200)
                            return (w.RFC, w.EmpresaID, w.CompanyGuid);

                        return (null, Guid.Empty, Guid.Empty);
                    }).FirstOrDefault();                                        
                    return addListDM;
                });
                // An empty EmpresaID ends the sync without changes. It comes either from a failed
                // check or from a stored empty value.
                if (EmpresaID ==  Guid.Empty)
                {
                    return;
                }
                var companiesInResponse = (await GetRestServiceClient().GetCompaniesAsync()).data;

                // Remote companies are narrowed to Id == EmpresaID and paired with active local
                // companies whose CompanyGuid also equals EmpresaID. The sync therefore only
                // continues when an active local company shares the remote company's Id.
                var SelectedCompany = companiesInResponse.Where(x => x.Id == EmpresaID).Select(x=>
                    new
                    {
                        InvalidFielCertificate = x.InvalidFielCertificate,
                        FielMessageError = x.FielMessageError,
                        DateStartFiel = x.DateStartFiel,
                        DateEndFiel = x.DateEndFiel,
                        CompanyName = x.RazonSocial ?? x.RazonSocial,
                        CompanyGuid = x.Id,
                        inClientDSL = x.InClientDSL,
                        DSLID = x.DSL ?? Guid.Empty
                    }).SelectMany(c => companies, (c, a) => new { ADDFiel = c, Empresa = a }).Where(w => w.Empresa.CompanyGuid == EmpresaID).FirstOrDefault();

                if (SelectedCompany != null)
                {
                    var empresaActual = new CompaniesDataDM().Obtener(CompanyGuid);
                   
                    // empresaModificada only carries the status computed below. If no branch sets
                    // Status, it keeps its default value.
                    var empresaModificada = new StorageControlOperations();
                    empresaModificada.CompanyGuid = CompanyGuid;                    

                    // Verificar si ya existen registros para esta empresa
                    int countData = await Task.Run(() =>
                    {
                        return new FielDM().Listar(CompanyGuid).Count;
                    });

                    // Rules apply only when ADD reports an end date and at least one local FIEL
                    // row exists. An end date after now gives ADMIN, except that a company in the
                    // client DSL with an empty DSL id gets no status; any other end date gives
                    // EXPLOCIONFIEL. Example: end date tomorrow, inClientDSL true, DSL null mapped
                    // to Guid.Empty, so Status is left unset.
                    if (SelectedCompany.ADDFiel.DateEndFiel != null)
                    {
                        if (countData > 0)
                        {                            
                            if (SelectedCompany.ADDFiel.DateEndFiel > DateTime.Now)
                            {
                                if (SelectedCompany.ADDFiel.inClientDSL)
                                {
                                    if (SelectedCompany.ADDFiel.DSLID != Guid.Empty)
                                        empresaModificada.Status = Version.AccountStatus.ADMIN;
                                }
                                else
                                {
                                    empresaModificada.Status = Version.AccountStatus.ADMIN;
                                }
                            }
                            else
                            {
                                empresaModificada.Status = Version.AccountStatus.EXPLOCIONFIEL;
                            }
                            
                        }
                    }

                    // These fields are set on dslFiel and saved to DSLList.
                    dslFiel.EstatusFiel = SelectedCompany.ADDFiel.InvalidFielCertificate ? (int)Version.SATFiel.INVALIDO : (int)Version.SATFiel.VIGENTE;
                    // EstatusFiel, set just above, is INVALIDO when ADD flags the certificate as
                    // invalid and VIGENTE otherwise. The dates and message are copied as ADD
                    // reports them.
                    dslFiel.fechaInicial = SelectedCompany.ADDFiel.DateStartFiel;
                    dslFiel.fechaFinal = SelectedCompany.ADDFiel.DateEndFiel;
                    dslFiel.mensajeadicional = SelectedCompany.ADDFiel.FielMessageError;
                    // DSLList is written on every matched sync, whether or not a status was chosen
                    // above.
                    await Task.Run(() => new IxreNex.DataStorage.DSLListDM().Actualizar(dslFiel));

                    await Task.Run(() =>
                    {
                        var companiesDM = new CompaniesDataDM();

                        CompaniesData companiesData = companiesDM.Obtener(CompanyGuid);

                        // empresaActual, read before the DSLList update, serves only as an
                        // existence check. The write goes to the freshly loaded companiesData,
                        // whose MessageError receives the status name.
                        if (empresaActual != null)
                        {
                            companiesData.MessageError = empresaModificada.Status.ToString();
                            new CompaniesDataDM().Actualizar(companiesData);
                        }
                    });
                    // The end-date and FIEL-count conditions are tested again after the writes. A
                    // FIEL still in date calls FielWithoutPendingRequests, regardless of the
                    // inClientDSL and DSL id checks that gate ADMIN.
                    if (SelectedCompany.ADDFiel.DateEndFiel != null)
                    {
                        if (countData > 0)
                        {                                
                            if (SelectedCompany.ADDFiel.DateEndFiel > DateTime.Now)
                            {
                                new DescargasRestManager().FielWithoutPendingRequests(CompanyGuid, true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are not rethrown, so callers cannot tell a failed sync from one that
                // found nothing to do.
                Console.WriteLine($"Error al sincronizar FIEL desde ADD: {ex.Message}");
            }
        }
        
        /// <summary>
        /// Verifica si el password de la FIEL ya está encriptado y lo registra en el log
        /// </summary>
        private async Task EnsureFielPasswordIsEncrypted(FielRow fiel)
        {
            // A null FIEL or an empty password returns without logging.
            if (fiel == null || string.IsNullOrEmpty(fiel.Password))
            {
                return;
            }
            
            // Verificar si la contraseña ya está encriptada
            bool isAlreadyEncrypted = IsPasswordEncrypted(fiel.Password);
            
            // A password judged unencrypted only produces a log entry; fiel.Password is not
            // changed here. The catch covers a failure of that logging call.
            if (!isAlreadyEncrypted)
            {
                try
                {
                    await LogMessageAsync("Asegurando encriptación de contraseña");
                }
                catch (Exception ex)
                {
                    await LogErrorMessageAsync($"Error al encriptar contraseña: {ex.Message}");
                }
            }
        }
        
        /// <summary>
        /// Verifica si una contraseña ya está encriptada
        /// </summary>
        private bool IsPasswordEncrypted(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }
            
            try
            {
                // The test is only whether EncryptAndDecrypt.Decrypt throws. Any string it
                // decrypts without an exception counts as encrypted, and the decrypted value is
                // discarded.
                EncryptAndDecrypt.Decrypt(password);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
