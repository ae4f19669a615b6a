/*
 * Storage row shapes for companies and for certificate and key records. CompaniesData uses typed
 * Guid and bool values, while CompanyRepo and FielRow keep identifiers as strings.
 */
using System;

namespace IxreNex.Schemas.Storage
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

        /// <summary>
        /// Nullable, so a company record can exist with no DSLID set.
        /// </summary>
        public Guid? DSLID { get; set; }

        public bool EsActiva { get; set; }

        public bool EsFavorita { get; set; }

        public bool TieneFIEL { get; set; }
    }

    public class CompanyRepo
    {
        public int Id { get; set; }

        /// <summary>
        /// Held as a string, unlike the Guid in CompaniesData, so values must be parsed before
        /// comparing the two.
        /// </summary>
        public string CompanyGuid { get; set; }
    }

    public class FielRow
    {
        public string Id { get; set; }

        public string CertificateName { get; set; }

        public string CertificateFullPath { get; set; }

        public string CertificateB64 { get; set; }

        public string KeyName { get; set; }

        public string KeyFullPath { get; set; }

        public string KeyB64 { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Stored as an int rather than a bool.
        /// </summary>
        public int AskedToConvert { get; set; }
    }
}
