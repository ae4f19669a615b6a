using System;
using System.Linq;
using System.Threading.Tasks;
using SyvaTec.Common;
using System.IO;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubCompany
{
    public partial class CompanyRequestHandler
    {
        /// <summary>
        /// Actualiza primero la informacion en la base de datos y luego los valores en memoria de la empresa
        /// </summary>
        public async Task UpdateFielAsync(IxreNex.Models.Storage.Data.FielRow Fiel)
        {
            var caracolFiel = Fiel.Password;

            // Only an unencrypted password is encrypted, so a value already stored encrypted is
            // not encrypted a second time before saving.
            if (this.IsPasswordEncrypted(Fiel.Password) == false)
            {
                caracolFiel = IxreNex.Common.Security.EncryptAndDecrypt.Encrypt(Fiel.Password);
            }

            var fielObj = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(Fiel.CompanyGuid);

            DateTime? fechaVencimiento = null;

            // The expiry date is read under the impersonator, and it uses the plain password from
            // the request, never the encrypted copy.
            _impersonator.Ejecutar(() =>
            {
                fechaVencimiento = FielValidator.GetFielExpirationDate(Fiel.Password, Fiel.CertificateFullPath);
            });

            // A row counts as existing only when it is non-null and has a non-empty CompanyGuid;
            // anything else inserts the incoming row.
            if (fielObj != null && fielObj.CompanyGuid != Guid.Empty)
            {
                fielObj.Password = caracolFiel;
                fielObj.CompanyGuid = Fiel.CompanyGuid;
                fielObj.RFC = Fiel.RFC;
                fielObj.CertificateFullPath = Fiel.CertificateFullPath;
                fielObj.CertificateName = Path.GetFileName(Fiel.CertificateFullPath);
                fielObj.KeyFullPath = Fiel.KeyFullPath;
                fielObj.KeyName = Path.GetFileName(Fiel.KeyFullPath);
                fielObj.FechaVencimiento = fechaVencimiento;

                await _storageFacade.ActualizarFielAsync(fielObj);
            }
            else
            {
                Fiel.CertificateName = Path.GetFileName(Fiel.CertificateFullPath);
                Fiel.KeyName = Path.GetFileName(Fiel.KeyFullPath);
                Fiel.FechaVencimiento = fechaVencimiento;
                Fiel.Password = caracolFiel;

                await _storageFacade.GuardarFielAsync(Fiel);
            }

            // The status is computed after the save, so it reflects the certificate just stored.
            var estatusFiel = await FielValidator.GetStatusFielSpanHtml(this._storageQueryFacade, this._impersonator, Fiel.CompanyGuid, Fiel.RFC);
            await _storageFacade.ActualizarEstatusFielEmpresaAsync(Fiel.CompanyGuid, estatusFiel); 

            await SyncFielStatusForCompanies(Fiel.CompanyGuid);
        }
    }
}
