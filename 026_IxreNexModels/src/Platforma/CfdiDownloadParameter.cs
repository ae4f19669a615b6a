using System;

namespace IxreNex.Models.Platforma
{
    /// <summary>
    /// Representa los parametros de descarga de CFDI del SAT
    /// </summary>
    [Serializable]
    public partial class CfdiDownloadParameter
    {
        /// <summary>
        /// Obtiene y establece el token (se debe de guardar en un archivo)
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// Obtiene y establece el path del certificado.
        /// </summary>
        public string PathCert { get; set; }
        /// <summary>
        /// Obtiene y establece el path de la llave.
        /// </summary>
        public string PathKey { get; set; }
        /// <summary>
        /// Obtiene y establece la contraseña.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Obtiene y establece el Rfc (Rfc de la sesión activa).
        /// </summary>
        public string Rfc { get; set; }
        /// <summary>
        /// Obtiene y establece la ruta destino o carpeta destino de la descarga
        /// </summary>
        public string Directory { get; set; }
        /// <summary>
        /// Fecha inicial (va en formato 2022-01-01) solo se requiere en el caso de querer hacer una descarga de metadata
        /// </summary>
        public DateTime FromDate { get; set; }
        /// <summary>
        /// Fecha final (va en formato 2022-01-10) solo se requiere en el caso de querer hacer una descarga de metadata
        /// </summary>
        public DateTime ToDate { get; set; }
        /// <summary>
        /// Indica que solo se incluyen cancelados
        /// </summary>
        public bool OnlyCancelledItems { get; set; }
        /// <summary>
        /// Indica que incluye metadata de emitidos
        /// </summary>
        public bool IncludeEmmited { get; set; }
        /// <summary>
        /// Indica que incluye metadata de recibidos
        /// </summary>
        public bool IncludeReceived { get; set; }
        /// <summary>
        /// Es posible dejarlo en blanco.
        /// </summary>
        public Guid guidCompany { get; set; }
        /// <summary>
        /// Representa la prioridad del proceso de descarga
        /// </summary>
        public int Prioridad { get; set; }


        /// <summary>
        /// Constructor predeterminado.
        /// </summary>
        public CfdiDownloadParameter()
        {
            //Inicializa las variables
            Token = string.Empty;
            // Every string starts empty rather than null, so callers can check length or
            // concatenate paths without a null test; a caller that skips a field still sends an
            // empty value.
            PathCert = string.Empty;
            PathKey = string.Empty;
            Password = string.Empty;
            Rfc = string.Empty;
            // Both dates default to today, so an untouched parameter describes a one-day range
            // whose start equals its end.
            FromDate = DateTime.Today;
            ToDate = DateTime.Today;
            // Received documents are included by default while emitted ones stay off (false), and
            // cancelled-only filtering is off; guidCompany stays Guid.Empty and Prioridad stays
            // zero.
            IncludeReceived = true;
            // Directory is empty until set, so any path built from it resolves relative to the
            // current working directory.
            Directory = string.Empty;
        }

    }
}
