namespace IxreNex.Models.Storage.Data
{
    /// <summary>
    /// Últimas versiones de los esquemas del ADD: el de CFDI y el de retenciones.
    /// </summary>
    public class SchemaLastVersion
    {
        public string cfdi { get; set; }
        public string retenciones { get; set; }
    }

    /// <summary>
    /// La empresa y el tipo de archivos de esquema por los que se pregunta si hay una descarga en
    /// curso.
    /// </summary>
    public class SchemaDataValidate
    {
        public System.Guid CompanyGuid { get; set; }
        public IxreNex.Models.DownloadedFilesDocType Type { get; set; }
    }
}

namespace IxreNex.Models
{
    /// <summary>Archivos de esquema que se descargan por empresa.</summary>
    public enum DownloadedFilesDocType
    {
        CfdiSchema,
        ReceptionSchema
    }

    /// <summary>Esquemas fiscales por actualizar: CFDI, retenciones (recepción) o todos.</summary>
    public enum FiscalDocumentType
    {
        CfdiSchema,
        ReceptionSchema,
        All
    }
}
