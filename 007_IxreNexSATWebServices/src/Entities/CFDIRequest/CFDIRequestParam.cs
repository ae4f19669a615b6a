namespace IxreNex.SATWebServices.Entities.CFDIRequest
{
    /// <summary>
    /// Parameters for CFDI request allowed.
    /// </summary>
    public class CFDIRequestParam
    {
        /// <summary>
        /// Date start string format.
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Dates are plain strings; nothing here checks their format or order.
        /// </summary>
        public string EndDate { get; set; }

        public string Rfc { get; set; }

        public string Type { get; set; }
}
}
