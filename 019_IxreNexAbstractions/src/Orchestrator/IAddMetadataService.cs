using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Actualiza metadata ADD (Referencia, Responsable, Proceso) de documentos asociados
    /// a un paquete/solicitud. Reemplaza al antiguo UpdateAddMetadata(UUIDs, response)
    /// de DownloadOrchestrator.
    /// </summary>
    public interface IAddMetadataService
    {
        /// <summary>
        /// Busca los documentos por UUID en la respuesta del SAT y actualiza su metadata ADD.
        /// Si el paquete ya estaba MetadataDownload=true, ejecuta ProcessMetadataCompletion.
        /// </summary>
        Task UpdateAddMetadata(List<DownloadReqDocument> detailUuids, DownloadReqDocument response);

        /// <summary>
        /// Actualiza metadata ADD de un documento específico.
        /// </summary>
        Task ModificaMetadata(System.Guid CompanyGuid, System.Guid? DocAdd, DownloadReqDocument DocDat);

        /// <summary>
        /// Actualiza metadata ADD de múltiples documentos por lista de GUIDs.
        /// </summary>
        Task ModificaMetadataMasivo(System.Guid CompanyGuid, List<System.Guid> Docs, DownloadReqDocument DocDat);

        /// <summary>
        /// Devuelve la lista de responsables ADD conocidos.
        /// </summary>
        Task<List<string>> GetListResp(System.Guid CompanyGuid);
    }
}
