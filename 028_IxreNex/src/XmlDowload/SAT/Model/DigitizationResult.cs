using System;

using System.Xml.Serialization;



namespace IxreNex.XmlDowload.SAT.Model
{
    /// <summary>
    /// representa los datos que se han creado despues de hacer la petición de digitalizacion
    /// </summary>
    internal class DigitizationResult
    {
        #region Properties
        /// <summary>
        /// CreateDate is not nullable, so an unset value reads DateTime.MinValue rather than null.
        /// </summary>
        private DateTime m_CreateDate;
        /// <summary>
        /// Null means no ready date has been recorded. Test HasValue before reading Value.
        /// </summary>
        private DateTime? m_ReadyDate;
        private string m_Status;
        private string m_StatusDetail;
        /// <summary>
        /// Both counts start at zero. Nothing here keeps them non-negative or checks them against
        /// the number of documents requested.
        /// </summary>
        private int m_ConvertedDocuments;
        private int m_DocumentsWithError;

        /// <summary>
        /// Fecha en que se creo la petición
        /// </summary>
        public virtual DateTime CreateDate
        {
            get { return m_CreateDate; }
            set { m_CreateDate = value; }
        }
        /// <summary>
        /// fecha con la que se completa la petición de digitalizacion
        /// </summary>
        public virtual DateTime? ReadyDate
        {
            get { return m_ReadyDate; }
            set { m_ReadyDate = value; }
        }
        /// <summary>
        /// Estado en el que se completa la petición de digitalizacion
        /// </summary>
        public virtual string Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        /// <summary>
        /// Detalle del estado en el que se completa la petición de digitalizacion,
        /// </summary>
        public virtual string StatusDetail
        {
            get { return m_StatusDetail; }
            set { m_StatusDetail = value; }
        }
        /// <summary>
        /// [ENTITY] # Numero de documentos convertidos
        /// </summary>
        public virtual int ConvertedDocuments
        {
            get { return m_ConvertedDocuments; }
            set { m_ConvertedDocuments = value; }
        }
        /// <summary>
        /// [ENTITY] # Numero de documentos que no se convirtieron
        /// </summary>
        public virtual int DocumentsWithError
        {
            get { return m_DocumentsWithError; }
            set { m_DocumentsWithError = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Crea una nueva Instancia de DigitizationResult
        /// </summary>
        public DigitizationResult()
        {

        }
        #endregion
    }
}
