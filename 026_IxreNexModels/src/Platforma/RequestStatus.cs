using System;
using System.Collections.Generic;

namespace IxreNex.Models.Platforma
{
    /// <summary>
    /// This class is use to consult a request
    /// </summary>
    public class RequestStatus
    {
        /// <summary>
        /// Request guid
        /// </summary>
        public List<Guid> RequestIds { get; set; }
    }

    /// <summary>
    /// This class is use to as request for the status
    /// </summary>
    public class RequestStatusResult
    {
        /// <summary>
        /// String guid for the request
        /// </summary>
        public Guid RequestID { get; set; }
        /// <summary>
        /// Estatus of the document
        /// <code>
        ///     200 = PENDIENTE;
        ///     202 = EN_PROCESO;
        ///     206 = COMPLETADO;
        ///     404 = INVALIDO;
        ///     406 = RECHAZADO;
        ///     500 = VENCIDO;
        ///     502 = ERROR_SAT;
        /// </code>
        /// </summary>
        public int StatusID { get; set; }
        /// <summary>
        /// Error message if has an error
        /// </summary>
        public string Errormessage { get; set; }
        /// <summary>
        /// Strint message detail
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Number of documents if the status is completed
        /// </summary>
        public int NumberDocuments { get; set; }
    }
}
