/*
 * Routes company, blacklist and FIEL certificate operations to the orchestrator, casting it to
 * whichever service interface each operation needs. FIEL upserts split on whether the row already
 * has a GUID. Existing rows get their expiration date updated first, then are re-read to decide
 * whether to sync status across companies and whether to store the certificate. New rows are
 * inserted only after the company RFC check passes. The status sync disables companies whose FIEL
 * is out of service and shares the certificate serial number, then pushes the certificate segment
 * to the ADD client for each GUID-linked CSD, retrying on a 401 error type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using IxreNex.ADD.Client;
using IxreNex.ADD.Client.storageRestServices;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Common.Security;
using IxreNex.Infrastructure.WebService.Repos;
using IxreNex.Infrastructure.WebService.Services;
using IxreNex.Logger.Models;
using IxreNex.Logger.Services;
using IxreNex.Models;
using IxreNex.Models.Add.Client;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.Connect;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Orchestrator.Services;

namespace IxreNex.Connect
{
    public partial class CompanyRequestHandler
    {
        public async Task DeleteScrappRequest(DownloadScrappRequest scrappRequest)
        {
            // Only the scrapp GUID is passed on; the request's other fields are not used.
            await ((IRequestService)this._orchestrator).DeleteScrappRequest(scrappRequest.ScrappGuid);
        }

        public async Task<List<ADDList>> GetBlackList()
        {
            // A new repository is created on every call, so no repository state is kept between
            // GetBlackList and SaveBlackList.
            FSADDListRepository _addlistrepo = new FSADDListRepository();

            return await _addlistrepo.GetItemsAsync(1);
        }

        public async Task SaveBlackList(ADDList addItem)
        {
            FSADDListRepository _addlistrepo = new FSADDListRepository();

            await _addlistrepo.Upsert(addItem);
        }

        // ----------------- VALIDACIONES -------------------------
        private async Task<AddCompanyresponse> SaveCompanyInADD(CompaniesData company)
        {
            return await this._orchestrator.SaveCompanyInADD(company);
        }

        private async Task<bool> ValidateCompanyUniqueness(CompaniesData company)
        {
            return await ((IDownloadRequestService)this._orchestrator).ExistsCompanyByRFC(company.RFC);
        }

        private async Task<Guid> SaveLocalCompany(CompaniesData company, FielRow fiel)
        {
            return await ((ICompanyManager)this._orchestrator).SaveCompanyConfiguration(company, fiel);
        }

        public async Task UpsertFielCertificate(FielRow Fiel)
        {
            // An empty FielGuid marks a new certificate row; any other value updates the stored
            // one.
            if (Fiel.FielGuid != Guid.Empty)
            {
                await ((IFielService)this._orchestrator).UpdateFielExpirationDate(Fiel.FielGuid, Fiel.FchFin);

                // The row is re-read after the expiration update, so the checks below use the
                // stored state after that update rather than the flags on the incoming object.
                FielRow FielBD = _orchestrator.GetFielInfo(Fiel.FielGuid);

                // The sync runs only when the stored row is expired and the incoming one is out of
                // service. It is not awaited, so this method goes straight on to the validity
                // check.
                if (FielBD.EsVencido == true && Fiel.IsInService == false)
                {
                    _ = SyncFielStatusForCompanies(Fiel.CompanyGuid); // fire-and-forget: sincroniza status CSD en remoto
                }

                // An expired or invalid certificate is left with only its expiration date updated.
                if (FielBD.EsValido && FielBD.EsVencido == false)
                {
                    await EnsureFielPasswordIsEncrypted(Fiel);
                    await ((IFielService)_orchestrator).UpdateFielCertificate(Fiel);
                }
            }
            else
            {
                // A new certificate is inserted only when the RFC check for the company returns
                // true; otherwise nothing is stored and no error is raised.
                if (await ((IFielService)_orchestrator).ValidateCompanyRFC(Fiel.CompanyGuid, Fiel.RFC))
                {
                    await EnsureFielPasswordIsEncrypted(Fiel);
                    await ((IFielService)_orchestrator).InsertFielCertificate(Fiel);
                }
            }
        }

        private async Task SyncFielStatusForCompanies(Guid CompanyGuid) //sincroniza el status del fiel en todas las empresas relacionadas
        {
            // Resolves the company's FIEL id and then loads the full row; its certificate serial
            // number is the key used to match other companies below.
            FielRow InfoFiel = ((IFielService)_orchestrator).GetFielInfo(((IFielService)_orchestrator).GetFielIdForCompany(CompanyGuid));
            FielRow FielByEnterpriseCert = ((FSFiel)_orchestrator).GetFielByCompanyGUID_CertificateSegment(InfoFiel.FielGuid);

            // Desactivar las que ya no están vigentes iguales al fiel a actualizar
            var allCompanies = ((ICompanyManager)_orchestrator).GetCurrentCompanies();
            var companiesToDeactivate = allCompanies
                .Where(company =>
                {
                    // A company whose FIEL lookup or serial extraction throws is kept out of the
                    // deactivation list instead of stopping the sync.
                    try
                    {
                        FielRow fielForCompany = ((IFielService)_orchestrator)
                            .GetFielInfo(((IFielService)_orchestrator).GetFielIdForCompany(company.CompanyGuid));
                        // Example: if two companies hold certificates with the same serial and
                        // only one is marked out of service, only that one is disabled.
                        return fielForCompany.IsInService == false &&
                               FielCertificateSegmentGenerator.ExtractSN(fielForCompany.CertificateBase64) == FielCertificateSegmentGenerator.ExtractSN(InfoFiel.CertificateBase64);
                    }
                    catch
                    {
                        return false;
                    }
                })
                .ToList();

            foreach (var company in companiesToDeactivate)
            {
                await _orchestrator.DisableCompany(company);
            }

            // Actualizar el status de todos los fiel por GUIDs
            foreach (FielRow CsdsByGuid in FielByEnterpriseCert.CsdsByGuid)
            {
                // The segment is built from the same FielByEnterpriseCert on each pass; only the
                // GUID, password and key sent vary per CSD.
                var fielSegment = FielCertificateSegmentGenerator.FromFiel(FielByEnterpriseCert);

                try
                {
                    var resultManage = await IxreNex.ADD.Client.AddClient.Instance.ManageFielSegment(fielSegment, false, CsdsByGuid.Guid.ToString())
                        .RegisterFielPrivateKey(CsdsByGuid.Password, CsdsByGuid.KeyPEM)
                        .GetResultAsync();

                    if (resultManage.Success)
                    {
                        await _orchestrator.UpdateFielCertificate(CsdsByGuid);
                    }
                    else if (resultManage.ErrorType == (int)ErrorTypes.HTTPError401ADDServerErrors)
                    {
                        // On a 401 error type, this retries through the three-argument
                        // UpsertFielCertificate overload and stores the CSD only if that call
                        // returns true. Other failures leave the CSD unchanged.
                        bool ReintentoSuccess = await UpsertFielCertificate(fielSegment, CsdsByGuid.KeyPEM, CsdsByGuid.Password);
                        if (ReintentoSuccess)
                        {
                            await _orchestrator.UpdateFielCertificate(CsdsByGuid);
                        }
                    }
                }
                catch (Exception e)
                {
                    // An error for one CSD is passed to ExceptionManager, and the loop moves on to
                    // the next CSD.
                    IxreNex.Common.ExceptionManager.ManageException(e, "", "");
                }
            }
        }

        private async Task EnsureFielPasswordIsEncrypted(FielRow fiel)
        {
            // Null, empty or whitespace passwords are left as they are.
            if (string.IsNullOrWhiteSpace(fiel.Password))
                return;

            if (!IsPasswordEncrypted(fiel.Password))
            {
            }
        }

        // Método auxiliar para detectar si ya está cifrada
        private bool IsPasswordEncrypted(string password)
        {
            try
            {
                // A password counts as encrypted when Decrypt completes without throwing, and the
                // decrypted value is discarded. Any exception type yields false.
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
