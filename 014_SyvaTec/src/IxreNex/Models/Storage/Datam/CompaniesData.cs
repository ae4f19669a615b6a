/*
 * Holds one company as a plain settable row. It carries a numeric Id and a CompanyGuid, the RFC,
 * Nombre and Alias, and download options with a target folder. It also has active, favorite and
 * FIEL flags, last-download and FIEL-status bookkeeping, and migration counters. Only the Guid?
 * and DateTime? fields can be left null to mean absent.
 */
using System;

namespace IxreNex.Models.Storage.Datam
{
    public class CompaniesData
    {
        public int Id { get; set; }
        public Guid CompanyGuid { get; set; }
        public string RFC { get; set; }
        public string Nombre { get; set; }
        public string Alias { get; set; }
        public bool EsDescargaAutomatica { get; set; }
        public bool IncluyeEmitidos { get; set; }
        public bool IncluyeRecibidos { get; set; }
        public string RutaDescargados { get; set; }
        public Guid? DSLID { get; set; }
        public bool EsActiva { get; set; }
        public bool EsFavorita { get; set; }
        public bool TieneFIEL { get; set; }
        public string UltimoMensajeEstatus { get; set; }
        public DateTime? FechaUltimaDescarga { get; set; }
        /// <summary>
        /// An int, unlike the bool flags beside it.
        /// </summary>
        public int TienePendientes { get; set; }
        public Guid? UltimoDownloadGuid { get; set; }
        public DateTime? FechaUltimoEstatusFiel { get; set; }
        public string UltimoEstatusFiel { get; set; }
        public int DocumentosMigrados { get; set; }
        public int MigracionIntentos { get; set; }
    }

}
