/*
 * One row of stored FIEL data for a company: certificate and key file names and paths, a password,
 * an optional FechaVencimiento and an integer AskedToConvert. Its string properties start as null!
 * and stay null until assigned.
 */
using System;

namespace IxreNex.Models.Storage.Data
{
    public partial class FielRow
    {
        public Guid CompanyGuid { get; set; }
        public string RFC { get; set; } = null!;
        public string CertificateName { get; set; } = null!;
        public string CertificateFullPath { get; set; } = null!;
        public string KeyName { get; set; } = null!;
        public string KeyFullPath { get; set; } = null!;
        public string Password { get; set; } = null!;
        public DateTime? FechaVencimiento { get; set; }
        public int AskedToConvert { get; set; }
    }
}
