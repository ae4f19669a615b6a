/*
 * Holds, as a plain mutable record, the data kept after a request to the SAT web service: RFC,
 * request type, date range, document count, status and an optional digitization result. Each
 * property is a direct get/set over its private field with no validation, so callers must fill it
 * and keep values consistent themselves.
 */
using System;

namespace IxreNex.XmlDowload.SAT.Model
{
    /// <summary>
    /// Representa los datos que se han creado despues de realizar la Solicitud al WebService de SAT
    /// </summary>
    internal class DownloadRequestResult
    {
        #region Properties

        /// <summary>
        /// Stays Guid.Empty until assigned.
        /// </summary>
        private Guid m_ID;
        private String m_RFC;
        private String m_RequestType;
        private DateTime m_CreateDate;
        /// <summary>
        /// StartDate and EndDate are not checked for order here.
        /// </summary>
        private DateTime m_StartDate;
        private DateTime m_EndDate;
        private int m_NumberDocuments;
        /// <summary>
        /// StatusId and Status are stored separately; nothing here keeps them in sync.
        /// </summary>
        private int m_StatusId;
        private String m_Status;
        private String m_ErrorMessage;
        /// <summary>
        /// These four nullable IDs stay null when no value was assigned.
        /// </summary>
        private Nullable<Guid> m_IdentityID;
        private Nullable<Guid> m_ResourceID;
        private Nullable<Guid> m_ServiceID;
        private Nullable<Guid> m_InstanceID;
        /// <summary>
        /// Null until a digitization result is attached.
        /// </summary>
        private DigitizationResult m_Digitization;

        public Guid ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
        public String RFC { get { return m_RFC; } set { m_RFC = value; } }
        public String RequestType { get { return m_RequestType; } set { m_RequestType = value; } }
        public DateTime CreateDate { get { return m_CreateDate; } set { m_CreateDate = value; } }
        public DateTime StartDate { get { return m_StartDate; } set { m_StartDate = value; } }
        public DateTime EndDate { get { return m_EndDate; } set { m_EndDate = value; } }
        public int NumberDocuments { get { return m_NumberDocuments; } set { m_NumberDocuments = value; } }
        public int StatusId { get { return m_StatusId; } set { m_StatusId = value; } }
        public String Status { get { return m_Status; } set { m_Status = value; } }
        public String ErrorMessage { get { return m_ErrorMessage; } set { m_ErrorMessage = value; } }
        /// <summary>
        /// Only these last five properties are virtual, so a subclass can override them but not the
        /// others.
        /// </summary>
        public virtual Nullable<Guid> IdentityID { get { return m_IdentityID; } set { m_IdentityID = value; } }
        public virtual Nullable<Guid> ResourceID { get { return m_ResourceID; } set { m_ResourceID = value; } }
        public virtual Nullable<Guid> ServiceID { get { return m_ServiceID; } set { m_ServiceID = value; } }
        public virtual Nullable<Guid> InstanceID { get { return m_InstanceID; } set { m_InstanceID = value; } }
        public virtual DigitizationResult Digitization { get { return m_Digitization; } set { m_Digitization = value; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializa una nueva Instancia de DownloadRequestResult
        /// </summary>
        public DownloadRequestResult()
        {

        }
        #endregion
    }
}
