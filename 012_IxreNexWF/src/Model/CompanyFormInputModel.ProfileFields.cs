using System;
using IxreNex.Models.Storage.Data;

namespace IxreNex.WF.Model
{
    /// <summary>
    /// Los campos de la forma de la empresa con los nombres que lee CompanyProfileService.SaveCompanyProfile.
    /// </summary>
    public partial class CompanyFormInputModel
    {
        public string razonsocial { get => razonSocial; set => razonSocial = value; }
        public string nombre { get => companyName; set => companyName = value; }
        public string pathDownload { get => fileSavePath; set => fileSavePath = value; }
        public bool isAutomatic { get => checkAutomaticDownload; set => checkAutomaticDownload = value; }
        public bool isCompanyEmited { get => checkEmitidos; set => checkEmitidos = value; }
        public bool isCompanyReceived { get => checkRecibidos; set => checkRecibidos = value; }
        /// <summary>
        /// Guid de la empresa en el ADD (DSLID); ceros cuando no tiene.
        /// </summary>
        public string cuid { get => guidADD; set => guidADD = value; }
        public bool haveNomina { get; set; }
        public string exportGuid { get; set; }
        public string ezpGuidExport { get; set; }
        public string importGuid { get; set; }
        /// <summary>
        /// El .cer en Base64 que la página tiene de la empresa (el que se le envió con fileSelected).
        /// </summary>
        public string cerb64 { get; set; }
        /// <summary>
        /// "true" cuando la empresa se da de alta también en el ADD.
        /// </summary>
        public string isNewAdd { get; set; }

        /// <summary>
        /// La empresa que la forma describe, para guardarla sin FIEL.
        /// </summary>
        public static implicit operator CompaniesData(CompanyFormInputModel form) => new CompaniesData
        {
            CompanyGuid = form.companyGuid,
            Nombre = string.IsNullOrEmpty(form.razonsocial) ? form.nombre : form.razonsocial,
            RFC = form.rfc,
            IncluyeEmitidos = form.isCompanyEmited,
            IncluyeRecibidos = form.isCompanyReceived,
            IncluyeNomina = form.haveNomina,
            EsDescargaAutomatica = form.isAutomatic,
            RutaDescargados = form.pathDownload,
            DSLID = Guid.TryParse(form.cuid, out var dslid) && dslid != Guid.Empty ? dslid : (Guid?)null,
            ExportGuid = form.exportGuid,
            ImportGuid = form.importGuid
        };
    }
}
