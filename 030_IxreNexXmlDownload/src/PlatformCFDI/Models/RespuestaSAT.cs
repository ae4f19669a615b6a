namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class RespuestaSAT
    {
        /// <summary>
        /// The base check looks only at the status code.
        /// </summary>
        public virtual bool IsOk() => this.CodigoEstatus == ECodigoMensajesSAT.CODIGO_OPERACION_SATISFACTORIA;

        public ECodigoMensajesSAT CodigoEstatus { get; set; }

        public string Valor { get; set; }        

        public string Mensaje { get; set; }

        public string OriginalResponse { get; set; }
    }
    public class AuthSatResponse : RespuestaSAT { }

    public class RequestSatResponse : RespuestaSAT { }

    public class VerifySatResponse : RespuestaSAT 
    {
        /// <summary>
        /// This is true only for DOCUMENTS_COMPLETOS, so TERMINADA alone does not set it even
        /// though IsOk accepts it.
        /// </summary>
        public bool responseReceived => this.CodigoSolicitud == EEstadoSolicitudSAT.DOCUMENTOS_COMPLETOS;

        public EEstadoSolicitudSAT CodigoSolicitud { get; set; }

        public ECodigoMensajesSAT CodigoMensaje { get; set; }

        public int NumeroCFDIs { get; set; }

        /// <summary>
        /// Success needs both a successful status code and a request state of DOCUMENTOS_COMPLETOS
        /// or TERMINADA.
        /// </summary>
        public override bool IsOk()
        {
            return this.CodigoEstatus == ECodigoMensajesSAT.CODIGO_OPERACION_SATISFACTORIA
                && (
                    this.CodigoSolicitud == EEstadoSolicitudSAT.DOCUMENTOS_COMPLETOS 
                    || this.CodigoSolicitud == EEstadoSolicitudSAT.TERMINADA
                );
        }

        /// <summary>
        /// This is true when the call itself succeeded but the request was RECHAZADA or VENCIDA. A
        /// SOLICITUD_TOKEN_RECHAZADA message code is excluded.
        /// </summary>
        public bool isOkAndRejected()
        {
            return this.CodigoEstatus == ECodigoMensajesSAT.CODIGO_OPERACION_SATISFACTORIA
                && this.CodigoMensaje != ECodigoMensajesSAT.SOLICITUD_TOKEN_RECHAZADA
                && (
                    this.CodigoSolicitud == EEstadoSolicitudSAT.RECHAZADA
                    || this.CodigoSolicitud == EEstadoSolicitudSAT.VENCIDA
                );
        }
    }

    public class DownloadSatResponse : RespuestaSAT { }
}
