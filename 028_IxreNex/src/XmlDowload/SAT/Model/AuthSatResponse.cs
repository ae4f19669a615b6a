using System;
using IxreNex.XmlDownload.PlatformCFDI.Models;

namespace IxreNex.XmlDowload.SAT.Model
{
    /// <summary>
    /// Representa una respuesta del WebService de SAT
    /// </summary>
    public class RespuestaSAT
    {
        #region Properties
        ///<summary>
        ///Obtiene o establece el código que regresa el WebService de SAT
        ///</summary>
        private ECodigoMensajesSAT m_CodigoEstatus;
        private String m_Valor, m_Mensaje, m_OriginalResponse;
        
        /// <summary>
        /// Virtual: true only when CodigoEstatus equals Solicitud_Con_Exito. VerifySatResponse
        /// overrides this to also accept several request states.
        /// </summary>
        public virtual bool IsOk()
        {
            return CodigoEstatus == ECodigoMensajesSAT.Solicitud_Con_Exito;
        }
        /// <summary>
        /// If never set, CodigoEstatus holds the enum's zero value, so the result of IsOk depends
        /// on which member that is.
        /// </summary>
        public ECodigoMensajesSAT CodigoEstatus { get { return m_CodigoEstatus; } set { m_CodigoEstatus = value; } }
        public String Valor{ get { return m_Valor; } set { m_Valor = value; } }
        public String Mensaje { get { return m_Mensaje; } set { m_Mensaje = value; } }
        public String OriginalResponse { get { return m_OriginalResponse; } set { m_OriginalResponse = value; } }
        #endregion

        public RespuestaSAT()
        {
        }
    }
    /// <summary>
    /// Representa la respuesta de Autenticación del WebService de SAT
    /// </summary>
    public class AuthSatResponse : RespuestaSAT
    {
        /// <summary>
        /// Inicializa una nueva Instancia de AutheSatResponse
        /// </summary>
        public AuthSatResponse()
        { }
    }
}
