using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.ADD;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;


namespace IxreNex.Abstractions.Downloads
{
    /// <summary>
    /// Servicio único de descarga CFDI (reemplaza IWsSat + IWebScrapping).
    /// El canal (WS vs Scraping) es interno — el caller no lo ve.
    /// </summary>
    public interface IDownloadService
    {
        /// <summary>Evento de progreso compatible con MonitoreoDownload existente.</summary>
        event System.EventHandler<CFDIDownloadedEventArgs> OnUpdateMasterAndDetail;

        /// <summary>
        /// Descarga un CFDI por scraping SAT (Playwright).
        /// Automáticamente asegura la FIEL al inicio.
        /// </summary>
        Task<bool> DownloadByScrapping(DownloadReqDocument document, DownloadReqPackage package, DownloadRequest request, string Directorio);

        /// <summary>
        /// Descarga un CFDI por ADD independiente (Chrome visible continuo).
        /// Responsabilidad ÚNICA: descarga CFDIs y los guarda en BD como DESCARGADO/SKIPPED.
        /// </summary>
        Task DownloadByADD(Dictionary<DownloadReqDocument, bool> documents, DownloadReqPackage package, DownloadRequest request, string Directorio, IADDManager ADDService);
    }
}
