using System;

namespace IxreNex.DataStorage.Domain.Abstractions
{
    /// <summary>
    /// Interfaz base de dominio para entidades de empresa en los repositorios.
    /// Define el contrato mínimo que todas las entidades de empresa deben cumplir.
    /// </summary>
    public interface ICompanyEntity
    {
        /// <summary>
        /// Id is the row key inside a database. CompanyGuid and RFC are what the other contracts
        /// use to find a company across databases.
        /// </summary>
        int Id { get; set; }
        Guid CompanyGuid { get; set; }
        string RFC { get; set; }
        string Nombre { get; set; }
        string Alias { get; set; }
        bool EsDescargaAutomatica { get; set; }
        bool IncluyeEmitidos { get; set; }
        bool IncluyeRecibidos { get; set; }
        string RutaDescargados { get; set; }
        /// <summary>
        /// DSLID ties the company to its ADD list entry and to the documents sent to ADD.
        /// </summary>
        Guid DSLID { get; set; }
        bool EsActiva { get; set; }
        bool EsFavorita { get; set; }
        /// <summary>
        /// This flag is kept separately from the FIEL rows and is updated through its own
        /// repository method.
        /// </summary>
        bool TieneFIEL { get; set; }
        DateTime FechaCreacion { get; set; }
    }
}
