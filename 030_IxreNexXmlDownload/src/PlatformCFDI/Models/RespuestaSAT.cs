namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class RespuestaSAT
    {
        /// <summary>
        /// The base check looks only at the status code.
        /// </summary>
        public virtual bool IsOk() => this.CodigoEstatus == ECodigoMensajesSAT.Solicitud_Con_Exito;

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
        /// This is true only for Terminada, the state in which the packages can be downloaded.
        /// </summary>
        public bool responseReceived => this.CodigoSolicitud == EEstadoSolicitudSAT.Terminada;

        public EEstadoSolicitudSAT CodigoSolicitud { get; set; }

        public ECodigoMensajesSAT CodigoMensaje { get; set; }

        public int NumeroCFDIs { get; set; }

        /// <summary>
        /// Success needs both a successful status code and the request state Terminada.
        /// </summary>
        public override bool IsOk()
        {
            return this.CodigoEstatus == ECodigoMensajesSAT.Solicitud_Con_Exito
                && this.CodigoSolicitud == EEstadoSolicitudSAT.Terminada;
        }

        /// <summary>
        /// This is true when the call itself succeeded but the request was Rechazada or Vencida. A
        /// Usuario_No_Valido message code (the token refused) is excluded.
        /// </summary>
        public bool isOkAndRejected()
        {
            return this.CodigoEstatus == ECodigoMensajesSAT.Solicitud_Con_Exito
                && this.CodigoMensaje != ECodigoMensajesSAT.Usuario_No_Valido
                && (
                    this.CodigoSolicitud == EEstadoSolicitudSAT.Rechazada
                    || this.CodigoSolicitud == EEstadoSolicitudSAT.Vencida
                );
        }
    }

    public class DownloadSatResponse : RespuestaSAT { }
}
