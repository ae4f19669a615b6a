// The data contracts of the DigitalStorage service that the proxy (ixrenexAD.ref.cs,
// Reference.MessagesAndClient.cs, Reference.ComprobanteTypes.cs) names and that no file of the part
// declares. The enums take their values from
// 018's sibling proxy (SyvaTec.Web.DigitalStorageServices); MemberTagType holds RAZON_SOCIAL, the
// name CompanyRepository gives to 018's COMPANY_NAME. The classes carry no member that built code
// reads: they only travel through operations nothing calls.
namespace IxreNex.ADD.DigitalStorageServiceReference {
    /// <summary>
    /// Every enum here travels as the text of a member name, not its number. Reordering members
    /// changes only numeric values, which the XML does not carry. Renaming a member, or changing
    /// its case, changes the text that is sent and accepted.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum SearcherParamType {
        RFC,
        SERIE,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum IndexScope {
        /// <summary>
        /// UNDEFINED is member zero and is what an unset field of this type holds.
        /// </summary>
        UNDEFINED,
        LOCAL,
        WINDOWS_AZURE_CLOUD,
        AMAZON,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ViewType {
        Emitidos,
        Recibidos,
        OtrosDoctos,
        Referenciados,
        Observaciones,
        MetadataApp,
        ReciboNomina,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum MemberType {
        GROUP,
        USER,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum MemberTagType {
        RAZON_SOCIAL,
        RFC,
        COMPANY_PATH,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum SortFieldType {
        BYTE,
        INT,
        STRING,
        CUSTOM,
        FLOAT,
        LONG,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TagType {
        STRING,
        CUSTOMIZED,
        INFORMATION_LIST,
    }

    /// <summary>
    /// This enum and the next two sit in a different XML namespace from the tempuri ones. The
    /// namespace is part of a type's qualified name, so moving an enum between the two changes how
    /// it is matched.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.britevex.com")]
    public enum MetadataAppType {
        /// <summary>
        /// NA is member zero, so a field of this type left at its default holds NA.
        /// </summary>
        NA,
        MetadataEstatusApp,
        ReferenceApp,
        NotesApp,
        UserResponsibleApp,
        NoPaymentStatusApp,
        ValidationStatus,
        SourceFile,
        AdditionalNominas,
        AdditionalAccounting,
    }

    /// <summary>
    /// Without TypeName the serializer would name the XML type MetadataType1. The attribute keeps
    /// the wire name MetadataType whatever the C# name is.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MetadataType", Namespace="http://www.britevex.com")]
    public enum MetadataType1 {
        /// <summary>
        /// NA is member zero and is the value of an unset field of this type.
        /// </summary>
        NA,
        CFD,
        CFDI,
        Certificate,
        Metadata,
        Acuse,
        TimbreFiscal,
        ValidationResult,
        Other,
        Accounting,
        Balanza,
        CatalogoCuentas,
    }

    /// <summary>
    /// As with MetadataType1, TypeName keeps the suffix 1 off the wire name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MetadataDocumentRefApplicationType", Namespace="http://www.britevex.com")]
    public enum MetadataDocumentRefApplicationType1 {
        NA,
        Comercial,
        Contabilidad,
        Bancos,
        ADD,
    }

    /// <summary>
    /// TypeName and the SAT CFD 3 namespace give this enum the wire name
    /// ComprobanteTipoDeComprobante. The suffix 1 in the C# name never reaches the XML, so the C#
    /// type can be renamed freely, but dropping TypeName would change the wire name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ComprobanteTipoDeComprobante", Namespace="http://www.sat.gob.mx/cfd/3")]
    public enum ComprobanteTipoDeComprobante1 {
        /// <summary>
        /// XmlSerializer reads and writes an enum by its member name, so these members stay
        /// lowercase. Text such as "Ingreso" would match no member, and deserialization would throw
        /// instead of mapping it.
        /// </summary>
        ingreso,
        egreso,
        traslado,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ExportDocumentDSLDocumentType {
        /// <summary>
        /// NA is member zero and is the value of an unset field of this type.
        /// </summary>
        NA,
        CFD,
        CFDI,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ActualStatus {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Acuse {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AdditionalNominas {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class BooleanStatusResult {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CertificadoPublico {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class CertificateInfo {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Comprobante {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class DocumentRef {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MetadataDocumentRef {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MetadataDocumentRefs {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MetadataField {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MetadataAppObj {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ListHeadersPublicCert {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class PVResultHeader {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class RecordCSDStatus {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ValidatePublicCerResponse {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class GetDocumentStatusResponseGetDocumentStatusResult {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class GetBackupRestoreStatusResponseGetBackupRestoreStatusResult {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Metadata {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Paging {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ComprobanteImpuestos1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ComprobanteComplemento1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ComprobanteAddenda1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ArrayOfComprobanteConceptoConceptoParte1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ArrayOfComprobanteConceptoConceptoCuentaPredial1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ArrayOfComprobanteConceptoConceptoComplementoConcepto1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class t_Ubicacion1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class t_UbicacionFiscal1 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class t_InformacionAduanera1 {
    }
}
