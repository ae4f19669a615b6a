namespace IxreNex.SATWebServices.Entities.CFDIRequest
{
    /// <summary>
    /// Parameters with the request ID for CFDI request.
    /// </summary>
    public class CFDIResponseParam
    {
        /// <summary>
        /// The query identifier travels as a string, not a Guid.
        /// </summary>
        public string OperationID { get; set; }
    }
}
