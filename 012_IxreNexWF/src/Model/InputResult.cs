/*
 * Carries four values as independent read/write properties, each backed by its own field with no
 * validation.
 */
namespace IxreNex.WF.Model
{
    public class InputResult
    {
        #region Private Fields
        /// <summary>
        /// fileType, inputValue and rfc start as null, and configPanelHidden starts as false, until
        /// a caller sets them.
        /// </summary>
        private string _fileType;
        private string _inputValue;
        private string _rfc;
        private bool _configPanelHidden;
        #endregion

        #region Properties
        public string fileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }
        public string inputValue
        {
            get { return _inputValue; }
            set { _inputValue = value; }
        }
        public string rfc
        {
            get { return _rfc; }
            set { _rfc = value; }
        }
        public bool configPanelHidden
        {
            get { return _configPanelHidden; }
            set { _configPanelHidden = value; }
        }
        #endregion
    }
}
