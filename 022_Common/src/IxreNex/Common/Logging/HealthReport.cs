/*
 * Holds one cycle's health figures as plain settable properties with no logic or validation, so
 * each value keeps its default (zero, false, null, TimeSpan.Zero) until a caller assigns it.
 */
using System;

namespace IxreNex.Common.Logging
{
    /// <summary>
    /// Reporte de salud del agente después de cada ciclo
    /// </summary>
    public class HealthReport
    {
        // ── Ciclo ──
        public int Ciclo { get; set; }
        public TimeSpan DuracionCiclo { get; set; }

        // ── Empresas ──
        public int EmpresasConFielVigente { get; set; }
        /// <summary>
        /// Nothing ties these counts to each other or keeps them non-negative.
        /// </summary>
        public int EmpresasConFielError { get; set; }
        public int EmpresasProcesadas { get; set; }

        // ── Conectividad ──
        public bool PortalSatOk { get; set; }
        public bool PlataformaOk { get; set; }
        public bool CarpetaAccesible { get; set; }
        /// <summary>
        /// May remain null; nothing links it to CarpetaAccesible.
        /// </summary>
        public string RutaCarpeta { get; set; }

        // ── Paquetes ──
        public int PaquetesEnCola { get; set; }
        public int PaquetesCompletados { get; set; }

        // ── Errores ──
        public int ErroresSAT { get; set; }
    }
}
