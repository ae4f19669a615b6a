namespace IxreNex.SATWebServices.Entities.Request
{
    /// <summary>
    /// Result of one query request; a list of these forms RequestResponse.Operations.
    /// </summary>
    public class Operation
    {
        private string _operationID;
        
        private string _typeRequest;
        
        private int _code;
        
        private string _message;

        /// <summary>
        /// Starts with empty strings and a zero Code, so no getter returns null unless a setter
        /// stores null.
        /// </summary>
        public Operation()
        {
            this._operationID = string.Empty;
            this._typeRequest = string.Empty;
            this._code = 0;
            this._message = string.Empty;
        }

        /// <summary>
        /// UUID del request generado
        /// </summary>
        public string OperationID
        {
            get
            {
                string e = this._operationID;
                return e;
            }
            set { this._operationID = value; }
        }

        /// <summary>
        /// Tipo de request re14 o re15 -> Comprobante emitidos = 1 ; Comprobantes recibidos = 2  
        /// </summary>
        public string TypeRequest
        {
            get
            {
                string e = this._typeRequest;
                return e;
            }
            set { this._typeRequest = value; }
        }

        /// <summary>
        /// Codigo de respuesta, en caso de aceptado ó 5000 las iporfmaciones del UUID se encuentran en el OperationID
        /// </summary>
        public int Code
        {
            get
            {
                int e = this._code;
                return e;
            }
            set { this._code = value; }
        }

        /// <summary>
        /// Descripcion de codigo de respuesta (HTTP).
        /// </summary>
        public string Message
        {
            get
            {
                string e = this._message;
                return e;
            }
            set { this._message = value; }
        }
    }
}
