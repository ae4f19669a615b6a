using System;
using System.Threading.Tasks;
using IxreNex.Infrastructure;
using IxreNex.Models;
using SyvaTec.Common;

namespace optcambio.fiel
{
    /// <summary>
    /// El estado de la FIEL de una empresa ante el SAT, con su información adicional y su
    /// etiqueta HTML: las consultas de SyvaTec.Common.FielValidator sobre el almacén del servicio.
    /// </summary>
    public class SatFiel
    {
        public Task<FielStatus> GetStatus(Guid companyGuid)
            => FielValidator.GetStatusFielAsync(ServiceLocator.StorageQueryFacade, ServiceLocator.ImpersonationService, companyGuid);

        public Task<string> AdditionalInformation(FielStatus status, Guid companyGuid, string rfc, bool onlySpecificDays = false)
            => FielValidator.GetAdditionalInformationFielAsync(ServiceLocator.StorageQueryFacade, ServiceLocator.ImpersonationService, status, companyGuid, rfc, onlySpecificDays);

        public Task<string> GetStatusFielSpanHtml(Guid companyGuid, string rfc)
            => FielValidator.GetStatusFielSpanHtml(ServiceLocator.StorageQueryFacade, ServiceLocator.ImpersonationService, companyGuid, rfc);
    }
}
