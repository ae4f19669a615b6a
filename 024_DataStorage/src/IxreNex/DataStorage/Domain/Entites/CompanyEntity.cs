/*
 * Holds one company's record as settable properties behind ICompanyEntity, with no logic of its
 * own. It covers identifiers, download options, status flags, last-download and FIEL status,
 * schema update counters and a migration checkpoint. The nullable dates and the download Guid are
 * null until set.
 */
using System;
using IxreNex.DataStorage.Domain.Abstractions;

namespace IxreNex.DataStorage.Domain.Entites
{
    public class CompanyEntity : ICompanyEntity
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
        /// <summary>
        /// A Guid here, while ADDListEntity keeps DSLID as a string.
        /// </summary>
        public Guid DSLID { get; set; }
        public bool EsActiva { get; set; }
        public bool EsFavorita { get; set; }
        public bool TieneFIEL { get; set; }
        public DateTime FechaCreacion { get; set; }
        public string UltimoMensajeEstatus { get; set; }
        public DateTime? FechaUltimaDescarga { get; set; }
        /// <summary>
        /// An int rather than a bool like the other flags, so it is not limited to 0 and 1.
        /// </summary>
        public int TienePendientes { get; set; }
        public Guid? UltimoDownloadGuid { get; set; }
        public DateTime? FechaUltimoEstatusFiel { get; set; }
        public string UltimoEstatusFiel { get; set; }
        public string VotoFielInvalida { get; set; }
        public string AddSchemaVersion { get; set; }
        public int SchemaUpdateAttempts { get; set; }
        /// <summary>
        /// Checkpoint de migración: documentos migrados e intentos hechos.
        /// </summary>
        public int DocumentosMigrados { get; set; }
        public int MigracionIntentos { get; set; }





    }
}
