using System;

namespace IxreNex.Models.Storage.Data
{
    /// <summary>
    /// Datos del certificado que la ventana de escritorio registra con la FIEL de una empresa.
    /// </summary>
    public partial class FielRow
    {
        public Guid Id { get; set; }
        public string NoSerial { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string LicenseTypeSAT { get; set; }
        public int FielUploadType { get; set; }
    }
}
