using System;
using IxreNex.Common.Enums;

namespace IxreNex.Models.Storage.Data
{
    /// <summary>
    /// Datos de la empresa que la ventana de escritorio captura en el alta y la configuración de
    /// una empresa, y los que lee al seleccionarla.
    /// </summary>
    public partial class CompaniesData
    {
        public Guid AppDataGuid { get; set; }
        public Guid ParentGuid { get; set; }
        public string Data { get; set; }
        public bool IsValid { get; set; }
        public int LimitDownload { get; set; }
        public bool IncluyeCancelados { get; set; }
        public bool IncluyeNomina { get; set; }
        public bool NombrePorEmisor { get; set; }
        public bool NombrePorRFCEmisor { get; set; }
        public bool NombrePorCliente { get; set; }
        public bool NombrePorRFCReceptor { get; set; }
        public bool NombrePorTipoDoc { get; set; }
        public Origin OrigenDescarga { get; set; }
        public bool UsoRuta { get; set; }
        public string ExportGuid { get; set; }
        public string ImportGuid { get; set; }
        public TipoLicencia TipoLicencia { get; set; }
        public bool DSL_Active { get; set; }
        public bool EsMensual { get; set; }

        /// <summary>
        /// Mes de recepción de la empresa (1 a 12); null si no lo tiene.
        /// </summary>
        public int? MesRecepcion { get; set; }

        /// <summary>
        /// Nombre de la FIEL asociada.
        /// </summary>
        public string sdusFIELNom { get; set; }
    }
}
