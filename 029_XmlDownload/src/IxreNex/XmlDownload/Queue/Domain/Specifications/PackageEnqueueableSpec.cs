using System;
using System.Collections.Generic;
using IxreNex.Models.Const;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Queue.Domain.Specifications
{
    /// <summary>
    /// Especificación que determina si un paquete individual es encolable
    /// en una ventana de scanning, nucleando las validaciones locales (sin DB).
    /// La validación de LastProcessedAt (que requiere DB) es responsabilidad del orquestador.
    /// </summary>
    public class PackageEnqueueableSpec
    {
        /// <summary>
        /// Determina si el paquete es encolable.
        /// </summary>
        /// <param name="package">El paquete a evaluar.</param>
        /// <param name="activeKeys">Keys de compañía-paquete ya en cola o en proceso.</param>
        /// <param name="activeRequestGuids">DownloadGuids ya en cola o en proceso.</param>
        /// <param name="now">Instante actual.</param>
        /// <returns>True si el paquete es encolable.</returns>
        public bool IsSatisfiedBy(
            DownloadReqPackage package,
            HashSet<string> activeKeys,
            HashSet<Guid> activeRequestGuids,
            DateTime now)
        {
            // activeKeys and activeRequestGuids must not be null; only package is checked. now is
            // not used by these checks.
            if (package == null)
            {
                return false;
            }

            // Same "company-id" form as the keys in activeKeys; a format change here must match
            // how those keys are built.
            var key = string.Concat(package.GuidCompany, "-", package.Id);

            if (activeKeys.Contains(key))
            {
                return false;
            }

            // Only freshly initialized packages or those whose status ends in the retryable-error
            // suffix qualify; a null status fails.
            bool estadoValido = package.EstatusDescarga == EstadoDescargaConst.INICIALIZADA
                                || package.EstatusDescarga == EstadoDescargaConst.ERROR_REINTENTABLE;

            if (!estadoValido)
            {
                return false;
            }

            // Only one package per download request may be queued or in process at a time.
            if (activeRequestGuids.Contains(package.DownloadGuid))
            {
                return false;
            }

            return true;
        }
    }
}
