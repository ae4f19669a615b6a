using System;

namespace IxreNex.XmlDownload.Queue.Domain.Specifications
{
    /// <summary>
    /// Especificación para determinar si una compañía tiene credenciales válidas
    /// para ser elegible en una ventana de scanning o balance de trabajadores.
    /// </summary>
    public class CompanyEligibilitySpec
    {
        /// <summary>
        /// Determina si la compañía es elegible.
        /// </summary>
        /// <param name="rfc">RFC de la compañía.</param>
        /// <param name="ultimoEstatusFiel">Estatus de la FIEL ("Vigente", "Vencida", "Revocado", "Rechazada", "No Ubicado").</param>
        public bool IsSatisfiedBy(string rfc, string ultimoEstatusFiel)
        {
            // A company with no RFC is never eligible, whatever its FIEL status.
            if (string.IsNullOrEmpty(rfc))
            {
                return false;
            }

            if (IsFielInErrorState(ultimoEstatusFiel))
            {
                return false;
            }

            return true;
        }

        internal bool IsFielInErrorState(string estatusFiel)
        {
            // A missing or blank status counts as not in error, so such a company stays eligible.
            if (string.IsNullOrWhiteSpace(estatusFiel)) return false;

            // Matching is by substring and case-insensitive, so a longer status text containing
            // one of these words also fails; "Vigente" and any unlisted status pass.
            return estatusFiel.IndexOf("Vencida", StringComparison.OrdinalIgnoreCase) >= 0
                   || estatusFiel.IndexOf("Revocado", StringComparison.OrdinalIgnoreCase) >= 0
                   || estatusFiel.IndexOf("No Ubicado", StringComparison.OrdinalIgnoreCase) >= 0
                   || estatusFiel.IndexOf("Rechazada", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
