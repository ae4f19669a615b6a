namespace ComponenteFiscal.Domain
{
    public enum Status
    {
        Success,
        Error
    }

    public class Error
    {
        /// <summary>
        /// Número del error del componente (el de InternalException); 0 cuando no trae número.
        /// </summary>
        public int Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Resultado de una operación del componente: Error queda en null cuando Status es Success.
    /// </summary>
    public class ActionResult
    {
        public Status Status { get; set; }
        public Error Error { get; set; }
        public bool IsSigned { get; set; }
        /// <summary>
        /// La firma en Base64 cuando IsSigned.
        /// </summary>
        public string Signature { get; set; }
    }
}
