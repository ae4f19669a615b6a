/*
 * Names the status codes SAT responses carry. Members are not declared in numeric order, so 303
 * follows 5006. Solicitud_Con_Exito (5000) marks success.
 */
namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public enum ECodigoMensajesSAT
    {
        Usuario_No_Valido = 300,
        Solicitud_Con_Exito = 5000,
        XML_Mal_Formado = 301,
        Sello_Mal_Formado = 302,
        Certificado_Revocado = 304,
        Certificado_Invalido = 305,
        Error_No_Controlado = 404,
        Error_Interno = 5006,
        Sello_no_corresponde = 303,
        Tercero_no_autorizado = 5001,
        Solicitudes_Agotadas = 5002,
        Tope_Maximo = 5003,
        Informacion_No_Encontrada = 5004,
        Solicitud_Existente = 5005,
        Paquete_No_Existe = 5007,
        Maximo_descargas = 5008

    }
}
