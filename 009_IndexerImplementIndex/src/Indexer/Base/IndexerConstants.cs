/*
 * Collects the string keys and numeric limits shared across the indexer: search settings, document
 * metadata field names, and field names grouped by document kind. Every member is a public const,
 * so its value is copied into each assembly that uses it at compile time; after changing a value,
 * every such assembly must be rebuilt to see it.
 */
using Indexer.Implement.Index;

namespace Indexer.Base
{
    public class IndexerConstants
    {
        #region search constants
        public const string DEFAULT_FIELD_TO_RETURN = "path";
        /// <summary>
        /// Holds "total", the same string as COMPROBANTE_TOTAL, so both constants name one field.
        /// </summary>
        public const string total_TO_RETURN = "total";
        public const int MAX_HITS = 100000;
        public const string NUMERIC_FIELD = "#";
        public const int DEFAULT_PAGING = 25;
        public const int MAX_HITS_DOCUMENT_REF = 510;
        #endregion

        #region Metadata constants
        /// <summary>
        /// Metadata keys mix camelCase, lowercase and Spanish words, and several contain spaces, as
        /// in "emisor rfc"; each value is the exact key text, spaces and case included.
        /// </summary>
        public const string METADATA_TYPE = "type";
        public const string METADATA_HASH = "hash";
        public const string METADATA_STATUS = "status";
        public const string GUID_DOCUMENT = "guid";
        public const string GUID_REFERENCE = "guidReference";
        public const string APP_TYPE_REFERENCE = "appTypeReference";
        public const string DOCUMENT_REFERENCE = "DocumentReferences";
        public const string APP_STATUS = "appStatus";
        public const string CONTENTS = "contents";
        public const string METADATA_USER_RESPONSIBLE = "usuarioresponsable"; 
        public const string METADATA_REFERENCE_APP = "referencia";
        public const string METADATA_NOTES_APP = "observaciones";
        public const string METADATA_TIME_STAMP = "timeStamp";
        public const string NO_PAYMENT_STATUS = "appNoPaymentStatus";
        public const string ESTADO_VALIDACION = "estado validacion";
        public const string METADATA_PROCESS_APP = "proceso";
        public const string EMISOR_RFC = "emisor rfc";
        public const string EMISOR_NOMBRE = "emisor nombre";
        public const string RECEPTOR_RFC = "receptor rfc";
        public const string RECEPTOR_NOMBRE = "receptor nombre";
        public const string COMPROBANTE_FECHA = "fecha";
        public const string COMPROBANTE_FOLIO = "folio";
        public const string COMPROBANTE_TOTAL = "total";
        public const string COMPROBANTE_SERIE = "serie";
        public const string COMPROBANTE_TIPO = "tipocomprobante";
        public const string UUID = "uuid";
        public const string TIPO_CAMBIO = "tipocambiop";
        #endregion
        #region Nomina_Metadata constants
        /// <summary>
        /// Payroll keys start with "Nom " including the space, except NOM_TIPO_SALARIO, whose value
        /// "NomTipoSalario" has no space.
        /// </summary>
        public const string NOM_NUM_EMPLEADO = "Nom NumEmpleado";
        public const string NOM_REGISTRO_PATRONAL = "Nom RegistroPatronal";
        public const string NOM_PERIODICIDAD_PAGO = "Nom PeriodicidadPago";
        public const string NOM_DEPARTAMENTO = "Nom Departamento";
        public const string NOM_NUM_SEGURO_SOCIAL = "Nom NumSeguridadSocial";
        public const string NOM_FECHA_PAGO = "Nom FechaPago";
        public const string NOM_SUB_TOTAL = "Nom SubTotal";
        public const string NOM_DESCUENTO = "Nom Descuento";
        public const string NOM_RETENCION = "Nom Retencion";
        public const string NOM_FECHA_INICIAL_PAGO = "Nom FechaInicialPago";
        public const string NOM_FECHA_FINAL_PAGO = "Nom FechaFinalPago";
        public const string NOM_PERIODO = "Nom Periodo";
        public const string NOM_EJERCICIO = "Nom Ejercicio";
        public const string NOM_NETO_RECIBO = "Nom NetoRecibo";
        public const string NOM_TIPO_SALARIO = "NomTipoSalario";
        public const string NOM_PERIODICIDAD_PAGO_DESC = "Nom PeriodicidadPagoDesc";        
        #endregion

        #region Contabilidad Electronica constants
        public const string CONT_RFC = "rfc";
        public const string CONT_IMPORTE = "importe";
        /// <summary>
        /// CONT_MES and CONT_ANIO start with a capital letter, while CONT_RFC and CONT_IMPORTE are
        /// all lowercase.
        /// </summary>
        public const string CONT_MES = "Mes";
        public const string CONT_ANIO = "Anio";
        public const string CONT_TOTAL_CUENTAS = "TotalCtas";
        public const string CONT_EMISION_DATE = "EmisionDate";
        public const string CONT_TIPO_SOLICITUD = "TipoSolicitud";
        public const string CONT_NUM_ORDEN_TRAMITE = "NumOrdenTramite";

        public const string CONT_TIPO_ENVIO = "TipoEnvio";
        #endregion

        #region Retenciones constants
        public const string RET_CLAVE_DESCRIPCION = "ClaveDescripcion"; 
        /// <summary>
        /// "folioStr" is a different key from COMPROBANTE_FOLIO ("folio").
        /// </summary>
        public const string RET_FOLIO = "folioStr";

        #endregion

        #region Certificate
        public const string CERT_SERIAL_NUMBER = "SerialNumber";
        #endregion

        #region Other Documents
        public const string OTHER_DOCUMENT_TYPE = "documentType";
        public const string OTHER_ARCHIVO_ORIGEN = "archivo origen";
        #endregion

        #region Acuse
        /// <summary>
        /// "noOperacion" differs from PAGO_NUM_OPERACION ("numoperacion") in both spelling and
        /// case.
        /// </summary>
        public const string ACUSE_NO_OPERACION = "noOperacion";
        public const string ACUSE_XML_GUID = "GuidAcuseXML";
        public const string ACUSE_PDF_GUID = "GuidAcusePDF";
        #endregion

        #region Periodo Description
        public const string PERIODO_DESC = "periodoDesc";
        #endregion

        #region FileName
        public const string FILE_NAME = "FileName";
        #endregion
        
        #region Complemento de Pago
        public const string PAGO_NUM_OPERACION = "numoperacion";
        public const string PAGO_FORMA_PAGO = "formadepagop";
        public const string PAGO_MONEDA = "monedap";
        /// <summary>
        /// PAGO_IMPORTE and PAGO_MONTO both hold "monto", so they name the same field.
        /// </summary>
        public const string PAGO_IMPORTE = "monto";
        public const string PAGO_RFCCTA_ORDENANTE = "rfcemisorctaord";
        public const string PAGO_CUENTA_ORDENANTE = "ctaordenante";
        public const string PAGO_RFCCTA_BENEFICIARIO = "rfcemisorctaben";
        public const string PAGO_CUENTA_BENEFICIARIO = "ctabeneficiario";
        public const string PAGO_MONTO = "monto";
        #endregion
    }
}
