/*
 * Holds form input values as a flat set of read/write properties. Each property reads and writes
 * only its own backing field, with no validation, conversion or change notification. Whatever a
 * caller assigns, including null or empty strings, is returned unchanged.
 */
using System;

namespace IxreNex.WF.Model
{
    /// <summary>
    /// Clase para el traspaso de datos de la forma al backend
    /// </summary>
    public partial class CompanyFormInputModel
    {
        #region Private Fields
        /// <summary>
        /// String fields start as null until set, so code reading cer, key, rfc or the other text
        /// properties must handle null when the form never assigned them.
        /// </summary>
        private string _cer;
        private string _key;
        private string _password;
        private string _rfc;
        private string _razonSocial;
        private string _companyName;
        private string _companyADD;
        private string _guidADD;
        /// <summary>
        /// Boolean flags default to false, so a new instance reports checkAutomaticDownload,
        /// checkEmitidos, checkRecibidos and configPanelHidden as off until they are set.
        /// </summary>
        private bool _checkAutomaticDownload;
        private bool _checkEmitidos;
        private bool _checkRecibidos;
        private string _fileSavePath;
        private bool _configPanelHidden;
        /// <summary>
        /// Defaults to Guid.Empty until assigned. Nothing here rejects that value, so a caller that
        /// needs a real company identifier has to check for it.
        /// </summary>
        private Guid _companyGuid;
        private string _companySelecction;
        private string _windowRoute;
        #endregion

        #region Properties
        public string cer
        {
            get { return _cer; }
            set { _cer = value; }
        }
        public string key
        {
            get { return _key; }
            set { _key = value; }
        }
        /// <summary>
        /// The password is kept exactly as assigned, as a plain string; the setter does not trim,
        /// mask or validate it.
        /// </summary>
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        public string rfc
        {
            get { return _rfc; }
            set { _rfc = value; }
        }
        public string razonSocial
        {
            get { return _razonSocial; }
            set { _razonSocial = value; }
        }
        public string companyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }
        public string companyADD
        {
            get { return _companyADD; }
            set { _companyADD = value; }
        }
        public string guidADD
        {
            get { return _guidADD; }
            set { _guidADD = value; }
        }
        public bool checkAutomaticDownload
        {
            get { return _checkAutomaticDownload; }
            set { _checkAutomaticDownload = value; }
        }
        public bool checkEmitidos
        {
            get { return _checkEmitidos; }
            set { _checkEmitidos = value; }
        }
        public bool checkRecibidos
        {
            get { return _checkRecibidos; }
            set { _checkRecibidos = value; }
        }
        public string fileSavePath
        {
            get { return _fileSavePath; }
            set { _fileSavePath = value; }
        }
        public bool configPanelHidden
        {
            get { return _configPanelHidden; }
            set { _configPanelHidden = value; }
        }
        /// <summary>
        /// companyGuid is a Guid value type and can never be null. guidADD is a separate string
        /// that is not parsed or compared against it.
        /// </summary>
        public Guid companyGuid
        {
            get { return _companyGuid; }
            set { _companyGuid = value; }
        }
        public string companySelecction
        {
            get { return _companySelecction; }
            set { _companySelecction = value; }
        }
        public string windowRoute
        {
            get { return _windowRoute; }
            set { _windowRoute = value; }
        }
        #endregion
    }
}
