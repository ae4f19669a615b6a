using IxreNex.Models;
using IxreNex.XmlDownload.PlatformCFDI.Models;

namespace IxreNex.XmlDowload.SAT.Model
{
    /// <summary>
    /// Representa la respuesta del WebService de SAT al realizar la solicitud
    /// </summary>
    public class RequestSatResponse : RespuestaSAT
    {
        /// <summary>
        /// Inicializa una nueva Instancia de RequestSatResponse
        /// </summary>
        public RequestSatResponse()
        {
        }
    }
    /// <summary>
    /// Representa la respuesta del WebService de SAT en la verificación de la Solicitud
    /// </summary>
    public class VerifySatResponse : RespuestaSAT
    {
        /// <summary>
        /// True only for Aceptada, EnProceso or Terminada. Rechazada, Vencida, Error and any other
        /// state give false.
        /// </summary>
        public bool responseReceived
        {
            get
            {
                return this.CodigoSolicitud == EEstadoSolicitudSAT.Aceptada ||
                    this.CodigoSolicitud == EEstadoSolicitudSAT.EnProceso ||
                    this.CodigoSolicitud == EEstadoSolicitudSAT.Terminada;
            }
        }

        /// <summary>
        /// Only Terminada means the packages can be downloaded.
        /// </summary>
        public bool IsPackageReady
        {
            get { return (this.CodigoSolicitud == EEstadoSolicitudSAT.Terminada); }
        }
        private EEstadoSolicitudSAT m_CodigoSolicitud;
        private ECodigoMensajesSAT m_CodigoMensaje;
        private int m_NumeroCFDIs;

        public EEstadoSolicitudSAT CodigoSolicitud { get { return m_CodigoSolicitud; } set { m_CodigoSolicitud = value; } }
        public ECodigoMensajesSAT CodigoMensaje { get { return m_CodigoMensaje; } set { m_CodigoMensaje = value; } }
        public int NumeroCFDIs { get { return m_NumeroCFDIs; } set { m_NumeroCFDIs = value; } }

        /// <summary>
        /// This is an OR of both codes. A request in one of the three accepted states counts as ok
        /// even when CodigoEstatus is not Solicitud_Con_Exito.
        /// </summary>
        public override bool IsOk()
        {
            return this.CodigoEstatus == ECodigoMensajesSAT.Solicitud_Con_Exito ||
                this.CodigoSolicitud == EEstadoSolicitudSAT.Aceptada ||
                this.CodigoSolicitud == EEstadoSolicitudSAT.EnProceso ||
                this.CodigoSolicitud == EEstadoSolicitudSAT.Terminada;
        }


        /// <summary>
        /// This can be true while IsOk is also true. For example, CodigoEstatus Solicitud_Con_Exito
        /// with CodigoMensaje Informacion_No_Encontrada (the request found nothing) satisfies both,
        /// so the order in which callers test them decides the outcome.
        /// </summary>
        public bool isOkAndRejected()
        {
            return (this.CodigoEstatus == ECodigoMensajesSAT.Solicitud_Con_Exito &&
                this.CodigoMensaje == ECodigoMensajesSAT.Informacion_No_Encontrada) ||
                (this.CodigoSolicitud == EEstadoSolicitudSAT.Rechazada ||
                this.CodigoSolicitud == EEstadoSolicitudSAT.Vencida ||
                this.CodigoSolicitud == EEstadoSolicitudSAT.Error);
        }

        public VerifySatResponse()
        {
        }
    }
    /// <summary>
    /// Representa la respuesta del WebService de SAT en la descarga de los paquetes
    /// </summary>
    public class DownloadSatResponse : RespuestaSAT
    {
        public DownloadSatResponse()
        {

        }
    }
}
