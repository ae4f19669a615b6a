/*
 * Gives document kinds and value kinds readable text names through Description attributes, which
 * can be read by reflection to turn a value into its label or to find a value from a label.
 */
using System;
using System.ComponentModel;

namespace Indexer.Implement.Index.Viewer
{
    /// <summary>
    /// Values run without gaps from 0 to 20, and each description matches its member name apart
    /// from case.
    /// </summary>
    internal enum DocumentType
    {
        [Description("Cfdi")]
        CFDI = 0,
        [Description("Cfd")]
        CFD = 1,
        [Description("Certificate")]
        CERTIFICATE = 2,
        [Description("Undefined")]
        UNDEFINED = 3,
        [Description("Other")]
        OTHER = 4,
        [Description("Acuse")]
        ACUSE = 5,
        [Description("ValidationResult")]
        VALIDATIONRESULT = 6,
        [Description("Polizas")]
        POLIZAS = 7,
        [Description("Balanza")]
        BALANZA = 8,
        [Description("Balanza13")]
        BALANZA13 = 9,
        [Description("CatalogoCuentas")]
        CATALOGOCUENTAS = 10,
        [Description("Retenciones")]
        RETENCIONES = 11,
        [Description("AuxiliarCtas")]
        AUXILIARCTAS = 12,
        [Description("AuxiliarFolios")]
        AUXILIARFOLIOS = 13,
        [Description("DPIVA")]
        DPIVA = 14,
        [Description("AcuseDPIVA")]
        AcuseDPIVA = 15,
        [Description("CatalogoCuentas13")]
        CATALOGOCUENTAS13 = 16,
        [Description("AuxiliarCtas13")]
        AUXILIARCTAS13 = 17,
        /// <summary>
        /// Description "AuxiliarFolios13" is distinct from AUXILIARCTAS13, so looking up by description
        /// resolves to this type.
        /// </summary>
        [Description("AuxiliarFolios13")]
        AUXILIARFOLIOS13 = 18,
        [Description("Polizas13")]
        POLIZAS13 = 19,

        [Description("Pago")]
        PAGO = 20
    }


    /// <summary>
    /// Inside this namespace an unqualified Type resolves to this enum rather than System.Type,
    /// because names declared in the namespace are found before the using System directive;
    /// System.Type must be written out in full here.
    /// </summary>
    internal enum Type
    {
        [Description("Float")]
        FLOAT = 0,
        [Description("String")]
        STRING = 1
    }
}
